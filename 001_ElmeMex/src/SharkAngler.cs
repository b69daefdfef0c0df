using UnityEngine;

/// <summary>
/// The angler of the shark minigame. It walks left and right along the bottom of the screen (A/D
/// keys or holding the left or right half of the bottom band) while sharks rise at it. A hit costs
/// stamina and gives one second of cover; at no stamina the round ends and the result shows.
/// </summary>
public class SharkAngler : MonoBehaviour
{
	const float MAX_STAMINA = 3f;
	const float MOVE_SPEED = 400f;
	const float HIT_GUARD_TIME = 1f;
	const float MIN_X = 100f;
	const float MAX_X = 860f;

	public static SharkAngler shared = null;

	protected internal AnimationPlay	animationPlay;
	public float						fStamina = MAX_STAMINA;
	float								fGuardTime;
	int									touchDirection;
	int									touchFingerID = -1;

	void Awake()
	{
		shared = this;

		AnglerInfoData anglerData = AnglerInfo.shared.GetAnglerInfo(StageManager.shared.angler);
		animationPlay = AnimationPlay.CreateAnimationPlay(BF2FilePath.CHARACTER + anglerData.ResourceFile + ".ANI", (int)enANGLER_ANI.STAND_DEFAULT);
		animationPlay.gameObject.name = "SharkAngler";
		animationPlay.SetPosition(480f, 600f);
		animationPlay.SetScale(StageManager.shared.GetfStageRatio());
		animationPlay.bEndAnimation = false;
		animationPlay.SetMaxLoopCnt(0);
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.C, animationPlay);

		InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, 223);
	}

	bool IsPlaying()
	{
		return BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() == 0
			&& GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd()
			&& fStamina > 0;
	}

	void FixedUpdate()
	{
		if(IsPlaying() == false)
		{
			return;
		}

		int direction = touchDirection;
		if(Input.GetKey(KeyCode.A))
		{
			direction = -1;
		}
		else if(Input.GetKey(KeyCode.D))
		{
			direction = 1;
		}
		if(direction != 0)
		{
			Vector2 vPos = animationPlay.GetPosition();
			vPos.x = Mathf.Clamp(vPos.x + direction * MOVE_SPEED * Time.deltaTime, MIN_X, MAX_X);
			animationPlay.SetPosition(vPos);
			animationPlay.bXFlip = direction < 0;
		}

		// The angler blinks while covered after a hit.
		if(fGuardTime > 0)
		{
			fGuardTime -= Time.deltaTime;
			float fAlpha = (fGuardTime <= 0 || ((int)(fGuardTime * 10) % 2) == 0) ? 1f : 0.4f;
			animationPlay.SetColor(new Color(1f, 1f, 1f, fAlpha));
		}
	}

	/// <summary>
	/// Returns false, changing nothing, while covered after a hit or once the round is over.
	/// </summary>
	public bool AddStamina(float fValue)
	{
		if(fStamina <= 0 || (fValue < 0 && fGuardTime > 0))
		{
			return false;
		}

		fStamina = Mathf.Clamp(fStamina + fValue, 0f, MAX_STAMINA);
		if(fValue < 0)
		{
			fGuardTime = HIT_GUARD_TIME;
			StageVibrate.shared.VibrateScratch(0.5f);
		}
		GUIStageMinigameSharkStamina.shared.SetGauge(fStamina / MAX_STAMINA, false, fValue < 0, false);

		if(fStamina <= 0)
		{
			animationPlay.SetColor(Color.white);
			GUIStageMinigameSharkAttack.shared.Hide();
			GUIStageMinigameSharkStamina.shared.Hide();
			GUIStageMinigameSharkResult.shared.Show();
		}
		return true;
	}

	/// <summary>
	/// Only the bottom band, where the left and right buttons sit, steers the angler.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(IsPlaying() == false || touch.GetLTScreenPositionRate().y < 480f)
		{
			return false;
		}
		touchFingerID = touch.fingerId;
		TouchMove(vLTPos, touch);
		return true;
	}

	public void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		if(touch.fingerId != touchFingerID)
		{
			return;
		}
		touchDirection = touch.GetLTScreenPositionRate().x < BF2Screen.center.x ? -1 : 1;
	}

	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		if(touch.fingerId != touchFingerID)
		{
			return;
		}
		touchFingerID = -1;
		touchDirection = 0;
	}

	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		shared = null;
		InputControl.shared.DEL_DelegateMethod(223);
	}
}
