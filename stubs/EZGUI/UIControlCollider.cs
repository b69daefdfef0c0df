// Stands in for the box collider an EZ GUI control carries: a flat box of the control's size at its
// position, so the engine's ray casts (the UIManager's and the game's own) hit the control.
using UnityEngine;

internal class UIControlCollider : Collider
{
	internal AutoSpriteControlBase control;

	public override Bounds bounds
	{
		get
		{
			if (control == null)
			{
				return base.bounds;
			}
			return new Bounds(transform.position + control.offset, new Vector3(control.width, control.height, 0f));
		}
	}
}
