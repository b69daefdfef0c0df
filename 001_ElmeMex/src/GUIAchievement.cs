/*
 * Builds one achievement row: a panel holding an icon and a column of text lines for the title,
 * the explanation, coin and point, and an optional reward-item line. Set reads the achievement's
 * state from UserAchievement.shared before anything else. That state picks the icon frame, indexes
 * every style table in GUIAchievementList.shared and chooses which explanation string is shown.
 * Every text line is created and measured first, then all are positioned together to the right of
 * the icon, so each size must be known before any line is placed.
 */
using UnityEngine;

public class GUIAchievement
{
	private BF2TableElementAchievement tableAchievement;

	protected internal PlayObjectPanel panel;

	private SpritePlay sprIcon;

	private SETextMesh_Play textTitle;

	private SETextMesh_Play textExplain;

	private SETextMesh_Play textCoinPoint;

	private SETextMesh_Play textItems;

	public void Set(PlayObjectBase parent, BF2TableElementAchievement tableAchievement_)
	{
		tableAchievement = tableAchievement_;
		enACHIEVEMENT_STATE achievementState = UserAchievement.shared.GetAchievementState(tableAchievement.UIID);
		panel = PlayObjectPanel.CreatePanel(parent);
		// An achievement still in progress uses the sprite's default frame. Any other state uses
		// frame class + 1, so class 0 shows frame 1.
		if (achievementState == enACHIEVEMENT_STATE.PROGRESSING)
		{
			sprIcon = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_ACHIEVEMENT/UI_ACHIEVEMENT_ICON.ISP");
		}
		else
		{
			sprIcon = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_ACHIEVEMENT/UI_ACHIEVEMENT_ICON.ISP", (int)(tableAchievement.GetAchievementClass() + 1));
		}
		sprIcon.SetPosition(0f, 0f);
		// textHeight adds up the heights of all text lines, so the block can be centred on the icon.
		float textHeight = 0f;
		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, GUIAchievementList.shared.tableStyle_Title[(int)achievementState]);
		textTitle.SetLeftUpAlignment();
		textTitle.textMesh.SetText(tableAchievement.EleStrName.GetString());
		UnityEngine.Vector2 titleSize = textTitle.textMesh.GetSize();
		textHeight += titleSize.y;
		textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, GUIAchievementList.shared.tableStyle_Explain[(int)achievementState]);
		textExplain.SetLeftUpAlignment();
		if (achievementState == enACHIEVEMENT_STATE.COMPLETE)
		{
			textExplain.textMesh.SetText(tableAchievement.EleStrExplain_Complete.GetString());
		}
		else
		{
			textExplain.textMesh.SetText(tableAchievement.EleStrExplain.GetString());
		}
		UnityEngine.Vector2 explainSize = textExplain.textMesh.GetSize();
		textHeight += explainSize.y;
		textCoinPoint = SETextMesh_Play.CreateTextMeshPlay(panel, GUIAchievementList.shared.tableStyle_CoinPoint[(int)achievementState]);
		textCoinPoint.SetLeftUpAlignment();
		// Coin and point are formatted with "n0": group separators and no decimals.
		textCoinPoint.textMesh.SetAppendFormatInTable(0, tableAchievement.coin.ToString("n0"), tableAchievement.point.ToString("n0"));
		UnityEngine.Vector2 coinPointSize = textCoinPoint.textMesh.GetSize();
		textHeight += coinPointSize.y;
		string rewardItemString = tableAchievement.GetRewardItemString(GUIAchievementList.shared.tableStyle_RewardItem_Count[(int)achievementState], GUIAchievementList.shared.tableStyle_RewardItem[(int)achievementState]);
		UnityEngine.Vector2 itemsSize = UnityEngine.Vector2.zero;
		// The reward line is created only when the string is non-empty. Otherwise itemsSize stays
		// zero, textItems stays null and the positioning step below skips it.
		if (rewardItemString.Length > 0)
		{
			textItems = SETextMesh_Play.CreateTextMeshPlay(panel, GUIAchievementList.shared.tableStyle_RewardItem[(int)achievementState]);
			textItems.SetLeftUpAlignment();
			textItems.textMesh.SetText(rewardItemString);
			itemsSize = textItems.textMesh.GetSize();
			textHeight += itemsSize.y;
		}
		// The text column starts 10 units past half the icon's width from the icon's origin, so a
		// 64-wide icon gives x = 42.
		float x = sprIcon.GetSize().x / 2f + 10f;
		// Starting at -textHeight/2 centres the block on y = 0. For example, heights of 30, 40 and 20
		// place the lines at -45, -15 and 25.
		float lineY = 0f - textHeight / 2f;
		textTitle.SetPosition(x, lineY);
		lineY += titleSize.y;
		textExplain.SetPosition(x, lineY);
		lineY += explainSize.y;
		textCoinPoint.SetPosition(x, lineY);
		lineY += coinPointSize.y;
		if (textItems != null)
		{
			textItems.SetPosition(x, lineY);
		}
	}
}
