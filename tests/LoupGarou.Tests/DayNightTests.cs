/*
 * Builds a sun with one village sprite and drives DayNightScript through SendMessage. The rotation
 * grows by itself and matches the sun's negated z angle. Manual night turns the sun to 240 and
 * darkens the sprite, manual day stops it at 60 with the red channel above 1, and Auto makes it
 * turn again.
 */
using UnityEngine;
using Xunit;

// Job 24: the scene's sun, as the start program builds it.
public class DayNightTests
{
    [Fact]
    public void Sun_TurnsByItself_ManualDayOrNight_AutoResumes()
    {
        Player.NewScene();
        GameObject sun = new GameObject("Soleil");
        DayNightScript dayNight = sun.AddComponent<DayNightScript>();
        SpriteRenderer village = new GameObject("Village").AddComponent<SpriteRenderer>();
        dayNight.objectsRenders = new[] { village };

        Player.Wait(0.3);
        Assert.True(dayNight.actualRot > 0);
        Assert.Equal(-dayNight.actualRot, sun.transform.eulerAngles.z, 3);

        sun.SendMessage("LG_DayNight_Manual", false);
        Assert.True(Player.Until(() => System.Math.Abs(dayNight.actualRot - 240) < 0.01, 10));
        Player.Frame();
        Assert.True(village.color.r < 0.5f);

        sun.SendMessage("LG_DayNight_Manual", true);
        Assert.True(Player.Until(() => System.Math.Abs(dayNight.actualRot - 60) < 0.01, 10));
        // Waiting 0.2 s after 60 is reached proves that manual mode holds the sun still.
        Player.Wait(0.2);
        Assert.Equal(60, dayNight.actualRot, 2);
        Assert.True(village.color.r > 1);

        sun.SendMessage("LG_DayNight_Auto");
        Player.Wait(0.2);
        Assert.True(dayNight.actualRot > 60);
    }
}
