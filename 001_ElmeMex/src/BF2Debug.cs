/*
 * Draws a red FPS readout and the screen resolution; Update counts frames and, once a second or
 * more has passed, publishes the count and restarts it.
 */
using UnityEngine;

public class BF2Debug : MonoBehaviour
{
	int		fps_count;
	float	timeTemp;
	string  strString;
	
	void Awake()
	{
		fps_count = 0;
		timeTemp = Time.time;
		strString = "FPS : 0";
	}
	
	void OnGUI()
	{
		GUI.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
		
		GUI.Label(new Rect(10.0f, 10.0f, 150.0f, Screen.height - 30) , strString);
		
		GUI.Label(new Rect(10.0f, 30.0f, 150.0f, Screen.height - 30) ,
			"Resoultion : " + Screen.width + "x" + Screen.height);
	}

	void Update()
	{
		if (Time.time - timeTemp >= 1.0f)
		{
			timeTemp = Time.time;
			strString = string.Format("FPS : {0}", fps_count);
			fps_count = 0;
		}
		fps_count++;
	}
}
