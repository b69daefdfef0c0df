using UnityEngine;

/// <summary>
/// Stamina bar: the angler's stamina against the equipped total. It blinks while below a fifth.
/// </summary>
public class GUIFishingGaugeStamina : GUIFishingGaugeBase
{
	public static GUIFishingGaugeStamina	shared;

	bool									bLowBlink;

	protected override void Awake()
	{
		shared		= this;

		strGaugeName	= "STAMINA GAGE";
		gaugeType		= enFISHING_GAUGE_TYPE.STAMINA;
		base.Awake();

		SetGaugeWithValue(UserStagePlayingData.shared.GetPlayingData().stamina, true);
	}

	public void SetGaugeWithValue(float fStamina)
	{
		SetGaugeWithValue(fStamina, false);
	}

	void SetGaugeWithValue(float fStamina, bool bImmediate)
	{
		float fTotal = StageInvenItem.shared != null ? StageInvenItem.shared.GetTableEquipFeatureMerge().TotalStamina : 0f;
		// Before the equipment is merged the total is unknown and the bar shows full.
		float fNormalize = fTotal > 0 ? fStamina / fTotal : 1f;

		if(fNormalize < 0.2f && bLowBlink == false)
		{
			SetBlink(0, 0.5f);
		}
		else if(fNormalize >= 0.2f && bLowBlink)
		{
			SetBlinkStop();
		}
		bLowBlink = fNormalize < 0.2f;

		SetGauge(fNormalize, bImmediate);
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;

		base.OnDestroy();

		shared		= null;
	}
}
