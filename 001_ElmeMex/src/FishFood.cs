/*
 * Moves a fish-food animation each FixedUpdate along a four-state zig-zag while lowering y by
 * fMoveGravity every step; with the default -1 this raises y by 1 per step. It destroys the
 * animation once y reaches 690. Awake fills a dictionary mapping each state to its move method.
 * MoveFishFood runs the handler for the current state, then checks the height. zigZagCount drives
 * the transitions between states.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishFood : MonoBehaviour
{
	#region inside Enum Def

	public enum STATE
	{
		LEFT = 0,
		LEFT_STAY = 1 ,
		RIGHT = 2,
		RIGHT_STAY = 3
	}

	private delegate void Del_Function( );

	#endregion

	#region Variable
	private AnimationPlay aniFishFoodPlay;
	/// <summary>
	/// The default cycle: LEFT runs 16 steps (count 1–16, x −8), LEFT_STAY 4 (count 17–20), RIGHT
	/// 16 (count 19 down to 4, x +8) and RIGHT_STAY 4 (count 3 to 0). That makes 40 steps with no
	/// net x change and y raised by 40.
	/// </summary>
	private int zigZagCount;
	private float fMoveGravity = -1.0F;
	private float fZigZag = 0.5F;
	private int fishFoodLevelIndex = -1;
	/// <summary>
	/// The field is never assigned at start, so it holds the enum default LEFT (0) and the cycle
	/// begins moving left.
	/// </summary>
	private FishFood.STATE foodState;
	private Dictionary<FishFood.STATE,FishFood.Del_Function> DicFoodState = new Dictionary<FishFood.STATE, FishFood.Del_Function>( );
	#endregion
	
	#region Properties

	public int FishFoodLevelIndex
	{
		get {return fishFoodLevelIndex;}
		set {fishFoodLevelIndex = value;}
	}

	/// <summary>
	/// This must be assigned before the first FixedUpdate, because every state handler and the
	/// height check read it.
	/// </summary>
	public AnimationPlay AniFishFoodPlay
	{
		get{ return aniFishFoodPlay;   }
		set{ aniFishFoodPlay = value;   }
	}

	#endregion

	#region function

	void MoveFishFood( )
	{
		// This relies on Init_Delegate having run in Awake; a state without an entry would throw
		// KeyNotFoundException.
		DicFoodState[ foodState ] ( );
		CheckFishFoodDestroy( );
	}

	//왼쪽으로 지그재그로 가다가 멈춰
	void MOVE_LEFT( )
	{
		zigZagCount ++;

		// The state switches when the count reaches 16, but the position still moves left on that
		// step.
		if ( zigZagCount >= 16 )
		{
			foodState = FishFood.STATE.LEFT_STAY;
		}

		AniFishFoodPlay.SetPosition( AniFishFoodPlay.GetPosition().x - fZigZag, AniFishFoodPlay.GetPosition().y - fMoveGravity );
	}

	void MOVE_LEFTSTAY( )
	{
		zigZagCount ++;

		if ( zigZagCount >= 20 )
		{
			foodState = FishFood.STATE.RIGHT;
		}

		AniFishFoodPlay.SetPosition( AniFishFoodPlay.GetPosition().x, AniFishFoodPlay.GetPosition().y - fMoveGravity );
	}

	void MOVE_RIGHT( )
	{
		zigZagCount --;

		if ( zigZagCount <= 4 )
		{
			foodState = FishFood.STATE.RIGHT_STAY;
		}

		AniFishFoodPlay.SetPosition( AniFishFoodPlay.GetPosition().x + fZigZag , AniFishFoodPlay.GetPosition().y - fMoveGravity );		
	}

	void MOVE_RIGHTSTAY( )
	{
		zigZagCount --;

		if ( zigZagCount <= 0 )
		{
			foodState = FishFood.STATE.LEFT;
		}

		AniFishFoodPlay.SetPosition( AniFishFoodPlay.GetPosition().x, AniFishFoodPlay.GetPosition().y - fMoveGravity );		
	}

	void Init_Delegate( )
	{
		DicFoodState.Add( FishFood.STATE.LEFT, this.MOVE_LEFT );			//왼쪽으로 이동
		DicFoodState.Add( FishFood.STATE.LEFT_STAY, this.MOVE_LEFTSTAY );	//왼쪽으로 이동 후 멈춰
		DicFoodState.Add( FishFood.STATE.RIGHT, this.MOVE_RIGHT );			//오른쪽으로 이동
		DicFoodState.Add( FishFood.STATE.RIGHT_STAY, this.MOVE_RIGHTSTAY );	//오른쪽으로 이동 후 멈춰
	}

	void CheckFishFoodDestroy( )
	{
		if ( AniFishFoodPlay.GetPosition().y >= 690.0F )
		{
			DestroyFishFood( );
		}
	}

	public void DestroyFishFood( )
	{
		// Only the animation is removed from AquariumPlay's list and destroyed; this component and
		// its GameObject stay.
		AquariumPlay.shared.GetListFishFoodObject().Remove( AniFishFoodPlay );
	    
		aniFishFoodPlay.Destroy();
		aniFishFoodPlay = null;
	}
    #endregion

	#region Event

	void Awake( )
	{
		Init_Delegate( );
	}

	void FixedUpdate ( )
	{
		MoveFishFood( );
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit == true) return;
		// During application quit the handler dictionary is left uncleared.
		DicFoodState.Clear( );
	}

	#endregion

}
