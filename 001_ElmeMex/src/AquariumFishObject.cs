using UnityEngine;

/// <summary>
/// A fish swimming in the aquarium, on its fish animation. It crosses the tank's editor rect to
/// and fro with a slow bob, turns now and then, and darts off for a second when a touch lands near
/// it. Food in the tank draws it: it darts to the nearest and eats it, which feeds it. Touching it
/// opens its info dialog. Its spot, speed and turns follow a random sequence of its own, seeded by
/// its serial, so a fish swims the same way each time its tank is shown.
/// </summary>
public class AquariumFishObject : MonoBehaviour
{
	const float SWIM_SPEED = 40f;
	const float ESCAPE_RATE = 4f;
	const float TOUCH_AREA = 150f;
	const float EAT_AREA = 20f;

	protected internal CatchedFishInfo	catchedFishInfo;
	protected internal AnimationPlay	aniPlay;
	float								fDirection = 1f;
	float								fSpeed = SWIM_SPEED;
	float								fBaseY;
	float								fWave;
	float								fTurnTime;
	float								fEscapeTime;
	System.Random						rand;

	/// <summary>
	/// Places the fish at a random spot of the tank, sized by its grade.
	/// </summary>
	public void Init(CatchedFishInfo catchedFishInfo_, AnimationPlay aniPlay_)
	{
		catchedFishInfo = catchedFishInfo_;
		aniPlay = aniPlay_;
		rand = new System.Random((int)catchedFishInfo.sn);

		SERect rc = AquariumPlay.shared.GetCurrentAquariumEditorRect();
		Vector2 vPos = new Vector2(Range(rc.left + 60f, rc.right - 60f), Range(rc.top + 80f, rc.bottom - 80f));
		fBaseY = vPos.y;
		fWave = Range(0f, Mathf.PI * 2f);
		fDirection = rand.Next(2) == 0 ? -1f : 1f;
		fSpeed = SWIM_SPEED * Range(0.7f, 1.3f);
		fTurnTime = Range(3f, 8f);

		float fScale = 0.5f + 0.1f * (int)catchedFishInfo.userFishInfo.grade;
		aniPlay.SetScale(fScale * fDirection, fScale);
		aniPlay.SetPosition(vPos);
		aniPlay.SeekFrameRandom();
	}

	void FixedUpdate()
	{
		if(aniPlay == null || AquariumPlay.shared == null)
		{
			return;
		}

		SERect rc = AquariumPlay.shared.GetCurrentAquariumEditorRect();
		Vector2 vPos = aniPlay.GetPosition();
		if(SwimToFood(vPos))
		{
			return;
		}

		fTurnTime -= Time.deltaTime;
		if(fEscapeTime > 0)
		{
			fEscapeTime -= Time.deltaTime;
		}
		if(fTurnTime <= 0 && fEscapeTime <= 0)
		{
			Turn();
		}

		float fSpeedNow = fSpeed * AquariumPlay.shared.fAdjustFishSpeed * (fEscapeTime > 0 ? ESCAPE_RATE : 1f);
		vPos.x += fDirection * fSpeedNow * Time.deltaTime;
		if((vPos.x < rc.left + 40f && fDirection < 0) || (vPos.x > rc.right - 40f && fDirection > 0))
		{
			Turn();
		}

		fWave += Time.deltaTime;
		fBaseY = Mathf.Clamp(fBaseY, rc.top + 40f, rc.bottom - 40f);
		vPos.y = fBaseY + Mathf.Sin(fWave) * 8f;
		aniPlay.SetPosition(vPos);
	}

	bool SwimToFood(Vector2 vPos)
	{
		AnimationPlay aniFood = null;
		foreach(AnimationPlay ani in AquariumPlay.shared.GetListFishFoodObject())
		{
			if(ani != null && (aniFood == null || Vector2.Distance(ani.GetPosition(), vPos) < Vector2.Distance(aniFood.GetPosition(), vPos)))
			{
				aniFood = ani;
			}
		}
		if(aniFood == null)
		{
			return false;
		}

		Vector2 vTo = aniFood.GetPosition() - vPos;
		if(vTo.magnitude < EAT_AREA)
		{
			FishFood food = aniFood.GetComponent<FishFood>();
			catchedFishInfo.AddFishLifeTime(food.FishFoodLevelIndex);
			food.DestroyFishFood();
			return true;
		}
		if((vTo.x < 0) != (fDirection < 0))
		{
			Turn();
		}
		vPos += vTo.normalized * Mathf.Min(vTo.magnitude, fSpeed * AquariumPlay.shared.fAdjustFishSpeed * ESCAPE_RATE * Time.deltaTime);
		fBaseY = vPos.y;
		aniPlay.SetPosition(vPos);
		return true;
	}

	float Range(float fMin, float fMax)
	{
		return fMin + (fMax - fMin) * (float)rand.NextDouble();
	}

	void Turn()
	{
		fDirection = -fDirection;
		fTurnTime = Range(3f, 8f);
		Vector2 vScale = aniPlay.GetScale();
		aniPlay.SetScale(Mathf.Abs(vScale.x) * fDirection, vScale.y);
	}

	public bool IsTouchFish(Vector2 vLTPos)
	{
		return aniPlay.checkBoundaryRectWithPoint(vLTPos);
	}

	public bool IsTouchFishArea(Vector2 vLTPos)
	{
		return Vector2.Distance(aniPlay.GetWorldPosition(), vLTPos) < TOUCH_AREA;
	}

	public void ACT_ShowFishInfo()
	{
		// The dialog's texts, in the order AquariumFishInfo reads them: notice, stars, name, points,
		// weight and length, coin time; and its state icon (0 morph, 1 normal, 2 any other).
		SEUIDialogOption.InitSEUIDialogOption();
		BF2TableElementFish tableFish = BF2Table.shared.GetElement_FISH(catchedFishInfo.userFishInfo.fishID);
		stUserFishInfo fish = catchedFishInfo.userFishInfo;
		SEUIDialogOption.AddTextInfo(new TextOption(404040040));
		SEUIDialogOption.AddTextInfo(new TextOption(404050010) { Message = ((int)fish.grade).ToString() });
		SEUIDialogOption.AddTextInfo(new TextOption { eleStringForProperty = tableFish.GetElementStrName(),
			Message = catchedFishInfo.strFishNickName.Length > 0 ? catchedFishInfo.strFishNickName : tableFish.GetElementStrName().GetString() });
		TextOption txt = new TextOption(404040100);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, tableFish.GetFishPoint(fish.grade, fish.fWeight));
		SEUIDialogOption.AddTextInfo(txt);
		txt = new TextOption(401040040);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, fish.GetLocalizeWeight(), fish.GetLocalizeLength());
		SEUIDialogOption.AddTextInfo(txt);
		txt = new TextOption(404040050);
		txt.Message = txt.eleStringForProperty.AppendFormat(0, catchedFishInfo.happyTime / 3600);
		SEUIDialogOption.AddTextInfo(txt);
		FISH_STATE state = catchedFishInfo.GetFishState();
		SEUIDialogOption.AddValue(state == FISH_STATE.MORPH ? 0 : state == FISH_STATE.NORMAL ? 1 : 2);
		SEUIDialogOption.catchedFishInfo = catchedFishInfo;
		AquariumPlay.shared.HideAquariumMainUIs(false);
		SEUIManager.shared.GetUI(SEUIType.FishInfoDialog);
	}

	/// <summary>
	/// The fish turns round and darts away for a second.
	/// </summary>
	public void ACT_EscapeFish()
	{
		if(fEscapeTime > 0)
		{
			return;
		}
		Turn();
		fEscapeTime = 1f;
	}
}
