/*
 * Shows the average frame rate at the bottom-left of the screen, recomputed every half second,
 * only on development builds.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    float accum = 0.0f;
    int frames = 0;
    float timeleft;
    string lastFps;
    private float updateInterval = 0.5F; 

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
		if(!GKVersion.IsDev)
			return;

        timeleft -= Time.deltaTime;
        // Adds the instantaneous rate each frame, so 30 frames of 1/60 s each average to 60.00 at
        // timeScale 1.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0f)
        {
            lastFps = "FPS - " + (accum / frames).ToString("f2");

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    void OnGUI()
    {
		if(!GKVersion.IsDev)
			return;
        GUI.Label(new Rect(0, Screen.height - 20, 100, 20), lastFps);
    }
}
