/// <summary>
/// Shows the player's multiplayer statistics from UserProfileInfo.shared: a language-specific
/// header sprite and right-aligned lines for play count, wins, losses, win rate, multi points and
/// rank. Awake builds them hidden at InPosX. Show slides the header and each panel child in from
/// OutPosX with a 0.05 s stagger. Hide fades them out over 1 s and deactivates the panel when the
/// header's fade ends. UpdateMultiInfos and UpdateRank refresh the text.
/// </summary>
public class GUIMainMenuMultiInfos : UnityEngine.MonoBehaviour
{
	public static GUIMainMenuMultiInfos shared;

	/// <summary>
	/// A running delay shared across the slide-ins; Show resets it to zero.
	/// </summary>
	public static float fMoveToInDelay;

	public static float InPosX = 1382f;

	public static float OutPosX = 2400f;

	private SpritePlay sprMulti;

	private PlayObjectPanel panelText;

	private SETextMesh_Play textTotalPlayCount;

	private SETextMesh_Play textWin;

	private SETextMesh_Play textLose;

	private SETextMesh_Play textDrew;

	private SETextMesh_Play textMultiPoint;

	private SETextMesh_Play textWinningRate;

	private SETextMesh_Play textRanking;

	private void Awake()
	{
		shared = this;
		if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
		{
			sprMulti = SpritePlay.CreateSpritePlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SINGLE_MULTI.ISP", 10);
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
		{
			sprMulti = SpritePlay.CreateSpritePlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SINGLE_MULTI.ISP", 15);
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
		{
			sprMulti = SpritePlay.CreateSpritePlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SINGLE_MULTI.ISP", 19);
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
		{
			sprMulti = SpritePlay.CreateSpritePlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SINGLE_MULTI.ISP", 23);
		}
		else
		{
			sprMulti = SpritePlay.CreateSpritePlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SINGLE_MULTI.ISP", 3);
		}
		sprMulti.SetPosition(InPosX, 75f);
		panelText = PlayObjectPanel.CreatePanel(GUIMainMenuCustum.shared, "MultiInfos");
		textTotalPlayCount = SETextMesh_Play.CreateTextMeshPlay(panelText, 403040010u);
		textTotalPlayCount.SetRightUpAlignment();
		textTotalPlayCount.SetPosition(InPosX, 136f);
		textWin = SETextMesh_Play.CreateTextMeshPlay(panelText, 403040020u);
		textWin.SetRightUpAlignment();
		textWin.SetPosition(InPosX, 196f);
		textLose = SETextMesh_Play.CreateTextMeshPlay(panelText, 403040030u);
		textLose.SetRightUpAlignment();
		textLose.SetPosition(InPosX, 256f);
		textWinningRate = SETextMesh_Play.CreateTextMeshPlay(panelText, 403040050u);
		textWinningRate.SetRightUpAlignment();
		textWinningRate.SetPosition(InPosX, 316f);
		textMultiPoint = SETextMesh_Play.CreateTextMeshPlay(panelText, 403040055u);
		// Multi points are filled only here. UpdateMultiInfos does not refresh this line.
		textMultiPoint.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.multiPoint);
		textMultiPoint.SetRightUpAlignment();
		textMultiPoint.SetPosition(InPosX, 377f);
		UpdateMultiInfos();
		textRanking = SETextMesh_Play.CreateTextMeshPlay(panelText, 403040060u);
		textRanking.SetRightUpAlignment();
		textRanking.SetPosition(InPosX, 436f);
		UpdateRank();
		panelText.gameObject.SetActive(false);
		sprMulti.gameObject.SetActive(false);
	}

	public void UpdateRank()
	{
		// Rank 0 shows the no-rank string 403040065. Any other rank switches back to 403040060 and
		// fills in rank and total user count, so a later rank can replace the no-rank text.
		if (UserProfileInfo.shared.multiRank == 0)
		{
			textRanking.textMesh.SetTable(403040065u);
		}
		else
		{
			textRanking.textMesh.SetTable(403040060u);
			textRanking.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.multiRank, UserProfileInfo.shared.totalMultiUser);
		}
	}

	public void UpdateMultiInfos()
	{
		textTotalPlayCount.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.multiTotalPlayingCount);
		textWin.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.multiWinCount);
		textLose.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.multiLoseCount);
		// Zero plays shows 0. Otherwise the rate is wins / (wins + losses) * 100, truncated, so 2
		// wins and 1 loss give 66.
		if (UserProfileInfo.shared.multiTotalPlayingCount == 0)
		{
			textWinningRate.textMesh.SetAppendFormatInTable(0, 0);
		}
		else
		{
			textWinningRate.textMesh.SetAppendFormatInTable(0, (int)(UserProfileInfo.shared.multiWinCount / (float)(UserProfileInfo.shared.multiWinCount + UserProfileInfo.shared.multiLoseCount) * 100f));
		}
	}

	/// <summary>
	/// This callback is attached only to the header's fade, so the panel is deactivated once.
	/// </summary>
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		if (playObjectBase.GetColor().a == 0f)
		{
			playObjectBase.gameObject.SetActive(false);
			panelText.gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		fMoveToInDelay = 0f;
		panelText.gameObject.SetActive(true);
		sprMulti.SetColor(UnityEngine.Color.white);
		sprMulti.SetPosition(OutPosX, sprMulti.GetPosition().y);
		// The header moves with delay 0, the first text line with 0.05 and the next with 0.10.
		// Each slides from x 2400 to 1382 over 0.5 s.
		PlayObjectTransitionPosition.CreateTransition(sprMulti, new UnityEngine.Vector2(InPosX, sprMulti.GetPosition().y), 0.5f).fDelay = fMoveToInDelay;
		fMoveToInDelay += 0.05f;
		sprMulti.gameObject.SetActive(true);
		foreach (PlayObjectBase listPlayObjectManager in panelText.playObjectManager.listPlayObjectManager)
		{
			listPlayObjectManager.SetColor(UnityEngine.Color.white);
			listPlayObjectManager.SetPosition(OutPosX, listPlayObjectManager.GetPosition().y);
			PlayObjectTransitionPosition.CreateTransition(listPlayObjectManager, new UnityEngine.Vector2(InPosX, listPlayObjectManager.GetPosition().y), 0.5f).fDelay = fMoveToInDelay;
			fMoveToInDelay += 0.05f;
			listPlayObjectManager.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Children fade to alpha 0 but stay active until the header's callback deactivates the whole
	/// panel.
	/// </summary>
	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransition(sprMulti, new UnityEngine.Color(1f, 1f, 1f, 0f), 1f, -1000, PlayObjectTransitionEndDelegate);
		foreach (PlayObjectBase listPlayObjectManager in panelText.playObjectManager.listPlayObjectManager)
		{
			PlayObjectTransitionColor.CreateTransition(listPlayObjectManager, new UnityEngine.Color(1f, 1f, 1f, 0f), 1f);
		}
	}

	private void OnDestroy()
	{
		shared = null;
	}
}
