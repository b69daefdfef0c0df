/*
 * Shows the player's coin balance as right-aligned text, with a coin icon kept just to the left of
 * the text's current width.
 */
using UnityEngine;

public class GUIInventory_FishCoin
{
    SpritePlay sprIcon;
    SETextMesh_Play txtFishCoin;

    public GUIInventory_FishCoin()
    {
        sprIcon = SpritePlay.CreateSpritePlay(GUIInventory.shared.GetPanel(), BF2FilePath.BUILTIN + "UI/UI_WORLDMAP_ICONS.ISP", 1);
        txtFishCoin = SETextMesh_Play.CreateTextMeshPlay(GUIInventory.shared.GetPanel(), 405040070u);
        txtFishCoin.SetRightCenterAlignment();
        txtFishCoin.SetPosition(324f, 194f);

        SetRefreshCoin();
    }

    public Vector2 GetFishCoinSpritePosition()
    {
        return sprIcon.GetPosition();
    }

    public void SetRefreshCoin()
    {
        // "n0" adds group separators and no decimals; for example, 12345 becomes "12,345" under an
        // English culture.
        txtFishCoin.textMesh.SetText(UserProfileInfo.shared.GetCoin().ToString("n0"));
        // The icon x is the text x minus (text width + 36); for example, text at 324 that is 60
        // wide puts the icon at 228.
        float fTextSize = txtFishCoin.GetSize().x + 36f;

        if (sprIcon != null)
        {
            sprIcon.SetScale(0.7f);
            sprIcon.SetPosition(txtFishCoin.GetPosition().x - fTextSize, txtFishCoin.GetPosition().y);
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
