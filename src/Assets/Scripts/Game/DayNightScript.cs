/*
 * Runs a day/night cycle by advancing an angle in degrees, tinting every listed sprite from that
 * angle and, in automatic mode, turning this object about z to match. Manual mode stops the
 * automatic advance and starts a coroutine that moves the angle in 100 steps toward 60 for day or
 * 240 for night. Update tints from the angle in both modes, so the coroutine only changes the
 * angle and the rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DayNightScript : MonoBehaviour
{
    private bool auto = true;
    public SpriteRenderer[] objectsRenders;
    public float actualRot = 0;

    private void Update()
    {
        // Advances 5 degrees per second, so a full turn of 360 takes 72 seconds.
        if (auto)
            actualRot += 1 * Time.deltaTime * 5;

        float rot = Mathf.PI * -actualRot / 180;

        foreach (SpriteRenderer r in objectsRenders)
        {
            // Red and green are 1 - 0.65·sin(rot); at actualRot 270, sin is 1 and they drop to
            // 0.35, a deep blue, while at 90 sin is -1 and they rise to 1.65.
            r.color = new Color(1-Mathf.Sin(rot) * 0.65f, 1-Mathf.Sin(rot) * 0.65f, 1);
        }

        // Wraps at most once per call, for example 361 becomes 1.
        actualRot = actualRot > 360 ? actualRot - 360 : actualRot;

        //Afficher le soleil
        if(auto)
        {
            Vector3 rotation = transform.eulerAngles;
            rotation.z = -actualRot;
            transform.eulerAngles = rotation;
        }
    }

    public void LG_DayNight_Auto()
    {
        auto = true;
    }

    public void LG_DayNight_Manual(bool day)
    {
        auto = false;
        StartCoroutine(Slerp(day));
    }

    private IEnumerator Slerp(bool day)
    {
        float step;
        if (day)
        {
            float max = 60;
            // Spreads the distance to the target over 100 waits of at least 0.01 s; from actualRot
            // 300 the step is (60 - 300) / 100 = -2.4, so the angle runs backwards instead of
            // wrapping forward.
            step = (max - actualRot) / 100;
            for (int i = 0; i < 100; i++)
            {
                actualRot += step;
                actualRot = actualRot > 360 ? actualRot - 360 : actualRot;

                Vector3 rotation = transform.eulerAngles;
                rotation.z = -actualRot;
                transform.eulerAngles = rotation;

                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            float max = 240;
            step = (max - actualRot) / 100;
            for (int i = 0; i < 100; i++)
            {
                actualRot += step;
                actualRot = actualRot > 360 ? actualRot - 360 : actualRot;

                Vector3 rotation = transform.eulerAngles;
                rotation.z = -actualRot;
                transform.eulerAngles = rotation;

                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
