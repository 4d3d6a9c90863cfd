using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
	int frameCount = 0;
	float prevTime = 0.0f;
	public Text FPSText;

	// Use this for initialization
	void Start ()
	{
		frameCount = 0;
		prevTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		++frameCount;
		// Averages over windows of at least 0.5 s, e.g. 30 frames in 0.5 s shows FPS:60.
		float time = Time.realtimeSinceStartup - prevTime;
		
		if (time >= 0.5f) {
			FPSText.text = "FPS:" + frameCount / time;
			
			frameCount = 0;
			prevTime = Time.realtimeSinceStartup;
		}
	}
}
