using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0;
    private float timeleft; // Left time for current interval

    // Use this for initialization
    void Start()
    {
        if (!GetComponent<GUIText>())
        {
            print("FramesPerSecond needs a GUIText component!");
            // Turns itself off when there is no GUIText, so Update never touches a missing
            // component.
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    // Update is called once per frame
    void Update()
    {
    	if (SaveLoadController.isDebug()){
	        timeleft -= Time.deltaTime;
	        // Each frame adds timeScale / deltaTime, and the shown value is the average. For
	        // example, 30 frames of 1/60 s at timeScale 1 show 60.00. It only samples while debug
	        // is on.
	        accum += Time.timeScale / Time.deltaTime;
	        ++frames;
	
	        // Interval ended - update GUI text and start new interval
	        if (timeleft <= 0.0)
	        {
	            // display two fractional digits (f2 format)
	            GetComponent<GUIText>().text = "" + (accum / frames).ToString("f2");
	            timeleft = updateInterval;
	            accum = 0;
	            frames = 0;
	        }
      	}
    }
}
