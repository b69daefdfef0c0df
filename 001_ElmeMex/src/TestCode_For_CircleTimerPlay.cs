/*
 * Places a circle timer at screen center and cycles a rate from 1 down toward 0 every five
 * seconds.
 */
using UnityEngine;

public class TestCode_For_CircleTimerPlay : MonoBehaviour
{
	CircleTimerPlay timerPlay;
	float fRemainingRate = 1;
	
	void Start()
	{
		timerPlay = CircleTimerPlay.CreateCircleTimerPlay(PlayObjectRoot.shared, 100, 0, 0f, Color.white, false, null);
		timerPlay.SetPosition(BF2Screen.center);
	}
	
	void Update()
	{
		fRemainingRate -= Time.deltaTime/5;
		if (fRemainingRate < 0)
			fRemainingRate++;
	}
}
