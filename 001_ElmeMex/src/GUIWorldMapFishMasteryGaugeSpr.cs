/*
 * Draws a fish-mastery progress bar from two copies of one gauge sprite, using motion 2 for ADEPT
 * mastery and 1 otherwise. Set reads collision box 100 as the fill area, clips the first copy to
 * the filled part and slides the second copy's end piece left to meet the fill edge.
 */
using UnityEngine;

public class GUIWorldMapFishMasteryGaugeSpr : SpritePlay {

	protected SpritePlay	sprGauge;
	protected SpritePlay	sprGaugeCap;
	SERect					rcMiddle;

	protected override void Awake()
	{
		base.Awake();
	}
	public void Set(UserFishCatchInfo catchInfo)
	{
		enFISH_MASTERY fishMastery = catchInfo.GetMastery();
		int motion = 1;

		if(fishMastery == enFISH_MASTERY.ADEPT)
		{
			motion = 2;
		}

		sprGauge = SpritePlay.CreateSpritePlay(this, BF2FilePath.WORLDMAP_BUTTONS + "UI_INGAME_FISH_MASTERY.ISP", motion);
		rcMiddle = sprGauge.getCollisionBoxWithID(100).GetBoundaryRect();
		rcMiddle.Translate(sprGauge.GetCurrSprWidth()/2.0f, sprGauge.GetCurrSprHeight()/2.0f);
		sprGauge.ClipRectPixel(0f, 0f, 0f, 0f);

		sprGaugeCap = SpritePlay.CreateSpritePlay(this, BF2FilePath.WORLDMAP_BUTTONS + "UI_INGAME_FISH_MASTERY.ISP", motion);
		sprGaugeCap.ClipRectPixel(0f, 0f, 0f, 0f);

		float ratio			= catchInfo.GetRatioExpForNextGrade();
		float clippingWidth	= rcMiddle.width*ratio;
		float clippingWidth2	= rcMiddle.width*(1f-ratio);

		sprGauge.ClipRectPixel(0, rcMiddle.left+clippingWidth, 0, sprGauge.GetCurrSprHeight());
		// With a 100 px fill area and ratio 0.3, the fill ends 30 px in, and the cap moves 70 px
		// left so that its part starting at the area's right edge lands on that point.
		Vector2 capPos		= sprGauge.GetPosition();
		capPos.x				-=  clippingWidth2;
		sprGaugeCap.SetPosition(capPos);
		sprGaugeCap.ClipRectPixel(rcMiddle.right, sprGaugeCap.GetCurrSprWidth(), 0, sprGauge.GetCurrSprHeight());
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;

		base.OnDestroy();
	}
}
