/// <summary>
/// Shows the player's titanium count on the shared inventory panel as an icon scaled to 0.7 with a
/// left-centred number beside it. SetRefreshTitanium repositions both from a given point and reads
/// the count again. Clear destroys only the icon and sets it to null, after which
/// SetRefreshTitanium does nothing.
/// </summary>
public class GUIInventory_Titanium
{
	private SpritePlay sprIcon;
	private SETextMesh_Play txtTitanium;

	public GUIInventory_Titanium(UnityEngine.Vector2 sprPos)
	{
		sprIcon = SpritePlay.CreateSpritePlay(GUIInventory.shared.GetPanel(), BF2FilePath.BUILTIN + "UI/UI_WORLDMAP_ICONS.ISP", 2);
		sprIcon.SetScale(0.7f);
		txtTitanium = SETextMesh_Play.CreateTextMeshPlay(GUIInventory.shared.GetPanel(), 405040070u);
		txtTitanium.SetLeftCenterAlignment();
		SetRefreshTitanium(sprPos);
		GUIInventory.shared.GetPanel().UpdateAnimationRecursively();
	}

	public void SetRefreshTitanium(UnityEngine.Vector2 sprPos)
	{
		if (sprIcon != null)
		{
			sprIcon.SetPosition(sprPos.x - 2f, sprPos.y + 24f);
			txtTitanium.SetPosition(sprIcon.GetPosition().x + 36f + 2f, sprIcon.GetPosition().y);
			txtTitanium.textMesh.SetText(UserProfileInfo.shared.GetTitanium().ToString("n0"));
		}
	}

	public void Clear()
	{
		if (sprIcon != null)
		{
			sprIcon.Destroy();
			sprIcon = null;
		}
	}
}
