// Stands in for EZ GUI's UIRadioBtn: a button that is on or off. A click turns it on and turns off
// the others of its group (radio buttons with the same radioGroup under the same parent), then calls
// methodToInvoke on scriptWithMethodToInvoke and plays soundToPlay.
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		True,
		False
	}

	public int radioGroup;
	public AudioSource soundToPlay;

	private bool bOn;

	public void SetTextureByState(CONTROL_STATE state, Texture tex)
	{
		SetStateTexture((int)state, tex, Vector2.zero, Vector2.zero);
	}

	// offset and size: the part of the texture drawn, in texture coordinates.
	public void SetTextureByState(CONTROL_STATE state, Texture tex, Vector2 offset, Vector2 size)
	{
		SetStateTexture((int)state, tex, offset, size);
	}

	public void SetControlState(CONTROL_STATE state)
	{
		bOn = state == CONTROL_STATE.True;
		SetState((int)state);
	}

	// True while the button is on.
	public bool GetActivedState()
	{
		return bOn;
	}

	protected override void OnClick()
	{
		if (transform.parent != null)
		{
			foreach (Transform sibling in transform.parent)
			{
				UIRadioBtn other = sibling.GetComponent<UIRadioBtn>();
				if (other != null && other != this && other.radioGroup == radioGroup)
				{
					other.SetControlState(CONTROL_STATE.False);
				}
			}
		}
		SetControlState(CONTROL_STATE.True);
		if (soundToPlay != null)
		{
			soundToPlay.Play();
		}
		base.OnClick();
	}
}
