/*
 * One row of a scrolling fish list. It holds the fish data, aquarium index and serial number, and
 * builds a panel with a check sprite, a hidden mark sprite, the fish name and one star per grade
 * step. The ScrollData overrides place the row relative to the previous row, refresh its children
 * and set z-testing. CheckBoundaryRectListItemAll hit-tests the row.
 */
using UnityEngine;

public class GUIFishContainer : ScrollData 
{
	public PlayObjectPanel parentObjectPanel = null;
	public SpritePlay sprCheckButton = null;
	public SpritePlay sprCheckButton_Mark = null;
	
	public SETextMesh_Play txtFishName = null;
	public AnimationPlay[] aniStar = null;
	
	public stUserFishInfo fishInfo;
	public byte aquariumIndex;
	public ulong fishSN;
	
	public GUIFishContainer(PlayObjectBase parentBase, stUserFishInfo fishInfo_, byte aquariumIndex_, ulong fishSN_) 
	{
		fishInfo = fishInfo_;
		aquariumIndex = aquariumIndex_;
		fishSN = fishSN_;
		
		parentObjectPanel = PlayObjectPanel.CreatePanel(parentBase);
		
		BF2TableElementFish fish = BF2Table.shared.GetElement_FISH(fishInfo.fishID);
		// If the fish has no table entry, only the empty panel exists. SetZTest and
		// CheckBoundaryRectListItemAll detect this through the null sprCheckButton.
		if (fish != null)
		{
			sprCheckButton = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT+"MESSENGER/MESSENGER.ISP", 3);
			sprCheckButton.SetPosition(46, 28);
			
			sprCheckButton_Mark = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT+"MESSENGER/MESSENGER.ISP", 2);
			sprCheckButton_Mark.SetPosition(46, 28);
			sprCheckButton_Mark.InActive();
			
			if (fish.IsGoldenFish())
			{
				txtFishName = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, 401050015);
			}
			else
			{
				txtFishName = SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, 401050010);
			}
			// Only the first line of a multi-line name is shown.
			string[] fishName = fish.GetElementStrName().GetString().Split('\n');
			txtFishName.textMesh.SetText(fishName[0]);
			txtFishName.SetPosition(166, 28);
			txtFishName.SetCenterAlignment();
			txtFishName.SetScale(0.5f);

			// Grade g gives g+1 stars spaced 24 apart and centered on x=336. For example, grade 2
			// gives startPointX=24 and stars at x=312, 336 and 360.
			aniStar = new AnimationPlay[(int)fishInfo.grade + 1];
			float gap = 24.0f;
			float startPointX = (((int)fishInfo.grade) * (gap/2.0f));
			for (int i=0; i<aniStar.Length; i++)
			{
				if (fish.IsGoldenFish())
					aniStar[i] = AnimationPlay.CreateAnimationPlay(parentObjectPanel, BF2FilePath.BUILTIN+"EFFECT/UI_STAR.ANI", 2);
				else
					aniStar[i] = AnimationPlay.CreateAnimationPlay(parentObjectPanel, BF2FilePath.BUILTIN+"EFFECT/UI_STAR.ANI", 1);
				aniStar[i].SetScale(0.5f);
				aniStar[i].bEndAnimation = true;
				aniStar[i].SetMaxLoopCnt(1);
				aniStar[i].SetPosition(new Vector2(336-startPointX+(gap*i), 26));
			}
		}
	}
	public override PlayObjectPanel GetParentObjectPanel()
	{
		return parentObjectPanel;
	}
	public override void SetZTest()
	{
		if (sprCheckButton == null)
			return;
		sprCheckButton.SetZTest();
		sprCheckButton_Mark.SetZTest();
		txtFishName.textMesh.SetZTest();
		foreach(AnimationPlay ani in aniStar)
			ani.SetZTest();
	}
	public override void SetPositionUpdateRecursively(float fx, float fy)
	{
		// The fx and fy values are not used. This only refreshes the child objects at their
		// current positions.
		parentObjectPanel.UpdateAnimationRecursively();
	}
	public override void SetContainerPosition(float fPrevPositionY, float fPrevHeight, int intervalHeightValue, bool bReverse)
	{
		// 두 번째 컨테이너와 세 번째 컨테이너는 방향이 반대
		float fInverse = (bReverse==true) ? -1.0f : 1.0f;
		// Each row is placed one height plus the interval away from the previous row. For example,
		// prevY 100, height 60 and interval 10 give 170, or 30 when bReverse is true.
		parentObjectPanel.SetPosition(0, fPrevPositionY + ((fPrevHeight+intervalHeightValue)*fInverse));
		parentObjectPanel.UpdateAnimationRecursively();
	}
	/// <summary>
	/// Returns true on the first element hit. The mark sprite is not tested.
	/// </summary>
	public bool CheckBoundaryRectListItemAll(Vector2 vLTScreenRate)
	{
		if (sprCheckButton == null)
			return false;
		if (sprCheckButton.checkBoundaryRectWithPoint(vLTScreenRate))
			return true;
		if (txtFishName.checkBoundaryRectWithPoint(vLTScreenRate))
			return true;
		foreach(AnimationPlay ani in aniStar)
		{
			if (ani.checkBoundaryRectWithPoint(vLTScreenRate))
				return true;
		}
		
		return false;
	}
}
