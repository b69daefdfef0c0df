/*
 * Keeps a shared biting state: a success flag, a power value that Init resets to zero with the
 * flag cleared, and public minimum and maximum values of 1.5 and 3.5.
 */
using UnityEngine;

public class BF2AccBiting
{
	public static BF2AccBiting shared;
	
	private bool bitingSuccess;
	private float accPower;
	private Vector3 stayAcc;
	
	public float ACC_BITING_MIN_VALUE = 1.5f;
	public float ACC_BITING_MAX_VALUE = 3.5f;
	
	public bool BitingSuccess
	{
		set { bitingSuccess = value; }
		get { return bitingSuccess; }
	}
	
	public float AccPower
	{
		set {  }
		get { return accPower; }
	}
	
	public void Init()
	{
		accPower = 0;
		
		bitingSuccess = false;
	}
	
	public void AddAccelerometer(Vector3 vAcc)
	{
		
		
	}
}
