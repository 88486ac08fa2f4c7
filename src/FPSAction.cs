/*
 * At Awake, optionally keeps the screen awake and sets the target frame rate to fps, then turns
 * vsync off.
 */
using UnityEngine;

public class FPSAction : MonoBehaviour {

    public bool upspeed = false;
    public int fps = 60;
    public bool neversleep = true;


    void Awake()
    {
        if (neversleep)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (upspeed)
            Application.targetFrameRate = fps;

        QualitySettings.vSyncCount = 0;
    }
}
