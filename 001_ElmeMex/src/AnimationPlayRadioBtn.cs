using UnityEngine;

/// <summary>
/// Radio button drawn by an animation: one animation index shows it selected, another
/// unselected. A click only reports to the delegate; the owner decides which button is selected.
/// </summary>
public class AnimationPlayRadioBtn
{
	public AnimationPlay ani;
	delegateClickButton deleClick;
	int nTrueIndex;
	int nFalseIndex;

	public AnimationPlayRadioBtn(delegateClickButton deleClick_, AnimationPlay ani_, int nTrueIndex_, int nFalseIndex_)
	{
		deleClick = deleClick_;
		ani = ani_;
		nTrueIndex = nTrueIndex_;
		nFalseIndex = nFalseIndex_;
	}

	public bool HasAni()
	{
		return ani != null;
	}

	public void SetTrue()
	{
		ani.SetAnimation(nTrueIndex);
		ani.UpdateAnimationRecursively();
	}

	public void SetFalse()
	{
		ani.SetAnimation(nFalseIndex);
		ani.UpdateAnimationRecursively();
	}

	public void OnClick()
	{
		if(deleClick != null)
			deleClick();
	}

	public void SetActive(bool bActive)
	{
		if(bActive)
			ani.Active();
		else
			ani.InActive();
	}

	public void SetPosition(Vector2 vPos)
	{
		ani.SetPosition(vPos);
		ani.UpdateAnimationRecursively();
	}

	/// <summary>
	/// vPos is in the 960x640 design space, as touches report it; a hidden button is never hit.
	/// </summary>
	public bool CheckBoundaryRectScreenRate(Vector2 vPos)
	{
		return ani.IsActive() && ani.checkBoundaryRectWithPoint(vPos);
	}
}
