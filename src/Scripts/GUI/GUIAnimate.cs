/*
 * Contract for GUI elements that play an animation step by step through an IEnumerator.
 */
using UnityEngine;
using System.Collections;

public interface GUIAnimate {
    IEnumerator StepByStepAnimation();
}
