/*
 * Shows frames per second averaged over each updateInterval, on a GUIText coloured red below 10,
 * yellow below 30 and green otherwise, or else on a tk2dTextMesh.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	float accum = 0;
	int frames = 0;
	float timeleft;
	public float updateInterval = 0.5f;

	void Start()
	{
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Instantaneous rate scaled by timeScale: a 0.02 s frame at timeScale 1 adds 50, and the
		// interval's average is this sum over the frame count.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
            if (guiText != null)
            {
                guiText.text = format + " / " + Application.targetFrameRate;
				
				if(fps < 10)
					guiText.material.color = Color.red;
				else 
				    if(fps < 30)
						guiText.material.color = Color.yellow;
					else
						guiText.material.color = Color.green;
            }
            else if (gameObject.GetComponent<tk2dTextMesh>() != null)
            {
                gameObject.GetComponent<tk2dTextMesh>().text = format;
            }

			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
