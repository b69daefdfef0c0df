// Stands in for EZ GUI's UIButton: a control that calls methodToInvoke on scriptWithMethodToInvoke
// (and plays soundOnClick) when a pointer presses and releases on it. It draws its NORMAL texture,
// or its DISABLED one while the control is disabled.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public AudioSource soundOnClick;

	public void SetTextureByState(CONTROL_STATE state, Texture tex)
	{
		SetStateTexture((int)state, tex, Vector2.zero, Vector2.zero);
	}

	// A texture read from the engine's resources.
	public void SetTextureByState(CONTROL_STATE state, string path)
	{
		SetTextureByState(state, Resources.Load(path) as Texture);
	}

	// offset and size: the part of the texture drawn, in texture coordinates.
	public void SetTextureByState(CONTROL_STATE state, Texture tex, Vector2 offset, Vector2 size)
	{
		SetStateTexture((int)state, tex, offset, size);
	}

	// As SetTextureByState: the part drawn stays the same whatever the button's size.
	public void SetTextureByState_Fixed(CONTROL_STATE state, Texture tex, Vector2 offset, Vector2 size)
	{
		SetStateTexture((int)state, tex, offset, size);
	}

	public Texture GetTextureByState(CONTROL_STATE state)
	{
		return GetStateTexture((int)state);
	}

	// The button's centre in the left-top pixel space of the 960 x 640 layout centred on the world
	// origin, moved by the offset.
	public Vector2 GetStagePosition(float fOffsetX, float fOffsetY)
	{
		Vector3 vPos = transform.position;
		return new Vector2(vPos.x + 480f + fOffsetX, 320f - vPos.y + fOffsetY);
	}

	protected override int DrawnState
	{
		get
		{
			if (!controlIsEnabled && GetStateTexture((int)CONTROL_STATE.DISABLED) != null)
			{
				return (int)CONTROL_STATE.DISABLED;
			}
			return base.DrawnState;
		}
	}

	protected override void OnClick()
	{
		if (soundOnClick != null)
		{
			soundOnClick.Play();
		}
		base.OnClick();
	}
}
