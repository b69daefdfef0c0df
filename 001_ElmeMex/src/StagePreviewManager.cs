/*
 * Before the preview stage loads, picks a map file variant from the player's best star record
 * across arcade and simulation modes.
 */
using UnityEngine;


public class StagePreviewManager : MonoBehaviour
{
	public static uint stagePreview = 301010010;	
	
	void Awake() 
	{
		BF2TableElementStage stageElement = BF2Table.shared.GetElement_STAGE(stagePreview);
		UserStagePlayInfo userStageInfo = UserStageInfo.shared.GetStageInfo(stageElement.UIID);
		int nStar = Mathf.Max(userStageInfo.GetStarRecord(enSTAGE_PLAY_MODE.ARCADE), userStageInfo.GetStarRecord(enSTAGE_PLAY_MODE.SIMULATION));
		int nLevel = 0;
		// 0 stars gives level 0, 1–2 gives 1, 3–4 gives 2 and 5 or more gives 3. With 4 stars,
		// STAGE_301010010_2.BFS is loaded.
		if(nStar >= 1) {
			if(nStar <= 2) 		nLevel = 1;
			else if(nStar <= 4) nLevel = 2;
			else				nLevel = 3;
		}
		BF2Stage.SetInitStage("Maps/STAGE_" + stagePreview + "_" + nLevel + ".BFS");
	}
	
	void Update()
	{
	}
}
