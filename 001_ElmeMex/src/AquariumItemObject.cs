using UnityEngine;

/// <summary>
/// An item placed in the aquarium, on its animation. Pattern objects (moving decorations) cruise
/// across the tank and turn at its edges; they stay still while the editor is open.
/// </summary>
public class AquariumItemObject : MonoBehaviour
{
	const float PATTERN_SPEED = 30f;

	public ItemSlotInfo			ItemInfo;
	// True while the item is only in the shop cart.
	public bool					CartItem;
	AnimationPlay				aniPlay;
	float						fDirection = 1f;

	public AnimationPlay AniPlay
	{
		get
		{
			if(aniPlay == null)
			{
				aniPlay = GetComponent<AnimationPlay>();
			}
			return aniPlay;
		}
	}

	public bool bIsPatternObject()
	{
		return ItemInfo != null && ItemInfo.Type == AQUA_ITEM_TYPE.PATTERN_OBJECT;
	}

	/// <summary>
	/// A pattern object sets off the way it faces: flip -1 to the left, 1 to the right.
	/// </summary>
	public void InitSpeedState(sbyte flip)
	{
		fDirection = flip < 0 ? -1f : 1f;
	}

	/// <summary>
	/// On a hit vAniStartPos gets the item's position, which a drag moves it from.
	/// </summary>
	public bool IsTouchItem(Vector2 vLTPos, ref Vector2 vAniStartPos)
	{
		if(AniPlay.checkBoundaryRectWithPoint(vLTPos) == false)
		{
			return false;
		}
		vAniStartPos = AniPlay.GetPosition();
		return true;
	}

	void FixedUpdate()
	{
		if(bIsPatternObject() == false || AquariumPlay.shared == null || AquariumPlay.shared.EditorState)
		{
			return;
		}

		SERect rc = AquariumPlay.shared.GetCurrentAquariumEditorRect();
		Vector2 vPos = AniPlay.GetPosition();
		vPos.x += fDirection * PATTERN_SPEED * Time.deltaTime;
		if((vPos.x < rc.left && fDirection < 0) || (vPos.x > rc.right && fDirection > 0))
		{
			fDirection = -fDirection;
			Vector2 vScale = AniPlay.GetScale();
			AniPlay.SetScale(Mathf.Abs(vScale.x) * fDirection, vScale.y);
		}
		AniPlay.SetPosition(vPos);
	}
}
