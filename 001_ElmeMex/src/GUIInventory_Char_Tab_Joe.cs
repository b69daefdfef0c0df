/*
 * Shows the tab icon for the Joe character in the inventory and handles taps on it. If Joe is
 * owned, a tap makes Joe the active angler. If not, the tap opens a yes/no purchase dialog showing
 * the price. When coins are short, BuyCharacterOK offers the coin shop, and a successful charge
 * calls it again. A successful purchase arrives in BuyResult, which marks Joe as owned, activates
 * him and records the coins spent. The constructor registers the touch handlers, and Clear
 * unregisters them.
 */
using UnityEngine;

public class GUIInventory_Char_Tab_Joe : GUIInventory_Char_Tab_Base
{
    public GUIInventory_Char_Tab_Joe(bool buyChar_, JOE_IDX joeIdx)
    {
        buyChar = buyChar_;
        if (!buyChar)
        {
            joeIdx = JOE_IDX.NOT;       // DISABLE 상태 일때 넘어오는 인덱스 값을 무시하고 출력
        }
        // 캐릭터 이미지
        sprIcon = SpritePlay.CreateSpritePlay(GUIInventory.shared.GetPanel(), BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, (int)joeIdx );
        // This is the same spot SetActiveOnlyCurrentAngler uses when it re-activates the Joe tab,
        // so the icon does not jump.
        sprIcon.SetPosition(new Vector2(-401, -172));

        // Delegation 셋팅
        InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, -69983);
    }

    /// <summary>
    /// Returns false so the touch passes on when the pause screen is up, the icon is inactive, or
    /// the touch is outside the icon. Returns true, consuming the touch, once the icon is hit, even
    /// if no dialog opens.
    /// </summary>
    public bool TouchBegin (Vector2 vLTPos, BF2Touch touch)
    {
        if (GUIStagePause.shared != null && GUIStagePause.shared.GetbShow()) {
            return false;
        }
        
        if (false == sprIcon.IsActive() ) {
            return false;
        }

        // The icon bounds and the touch point are both in left-top screen-rate coordinates, so
        // PtInRect can compare them directly.
        SERect sprBoundRect = new SERect();
        sprIcon.GetBoundaryRect(out sprBoundRect);
        if (! sprBoundRect.PtInRect (touch.GetLTScreenPositionRate() ) ) {
            return false;
        }

        GUIInventory.shared.PlayButtonSound();

        // buyChar true means Joe is owned.
        if (buyChar)
        {
            // active the character
            if (UserProfileInfo.shared.lastPlayedAngler != enANGLER.JOE)
            {
                GUIInventory_Character.shared.SetActiveCharControlState(enANGLER.JOE);
            }
        }
        else
        {
            // buy the Character
            BF2TableElementEquip eleEquip = BF2Table.shared.GetElement_EQUIP(UserInventoryItemID.CHAR_JOE);
            // The same string id serves as the dialog key and as the text template; format slot 0
            // receives the buy price.
            BF2TableElementString eleEtc = BF2Table.shared.GetElement_STRING(401070030u);
            if (eleEquip != null && eleEquip.HasItemInfo && eleEtc != null)
            {
                eleEtc.SetAppendFormatString(0, eleEquip.ItemInfo.BuyPrice);
                GUIGlobalDialog.Create_YesNo(this.BuyCharacterOK).Show(401070030u, eleEtc.GetString());
            }
        }
        return true;
    }

    public void TouchMove (Vector2 vLTPos, BF2Touch touch)
    {
    }

    public void TouchEnd (Vector2 vLTPos, BF2Touch touch)
    {
    }

    /// <summary>
    /// An unowned Joe always shows the NOT frame, whatever index is passed. So ACTIVE requests from
    /// GUIInventory_Character do nothing until Joe is bought.
    /// </summary>
    public void SetControlState(JOE_IDX joeIdx)
    {
        if (buyChar)
        {
            sprIcon.SetMotion((int)joeIdx);
        }
        else
        {
            sprIcon.SetMotion((int)JOE_IDX.NOT);
        }
    }

    /// <summary>
    /// Only SUCCESS is handled; any other result leaves the state and the coins unchanged.
    /// </summary>
    void BuyResult(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
    { // 구매 성공시
        if (enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS == nResult)
        {
            BF2Sound.PlayBuyItem();

            BF2TableElementEquip eleChar = UserInventoryInfo.shared.GetTableEquipCharacter(enANGLER.JOE);
            GUIGlobalDialog.Create_Confirm().Show(405060040u, BF2Table.shared.GetElement_STRING(405060040u).AppendFormat(0, eleChar.ItemInfo.EleStrName.GetString()));

            // buyChar must be set before SetActiveCharControlState runs. That call ends up in
            // SetControlState(ACTIVE), which would still show NOT otherwise.
            buyChar = true;
            GUIInventory_Character.shared.SetActiveCharControlState(enANGLER.JOE);

            // 코인사용
            BF2TableElementEquip equip = BF2Table.shared.GetElement_EQUIP(501010030u);
            if (equip != null && equip.ItemInfo != null)
            {
                UserUseCoinDataInfo.shared.SetUseCoinResult(equip.ItemInfo.BuyPrice);
                UserUseCoinDataInfo.shared.SaveToLocal();
            }
        }
    }

    /// <summary>
    /// Acts as the "yes" callback for the dialog. When coins are below the buy price, it offers the
    /// coin shop instead of buying. Otherwise it sends the purchase with the goods code, 0 and
    /// BuyResult as the completion callback. It always returns true.
    /// </summary>
    public bool BuyCharacterOK()
    {
        BF2TableElementEquip equip = UserInventoryInfo.shared.GetTableEquipCharacter(enANGLER.JOE);
        if (UserProfileInfo.shared.GetCoin() < equip.ItemInfo.BuyPrice)
        {
            GUIGlobalDialog.Create_YesNo(this.OnOpenCoinShopOK_BuyChar).Show(404070040u);
        }
        else
        {
            PacketHandler_BuyGoods.BuyGoods(equip.ItemInfo.GoodsCode, 0, BuyResult);
        }
        return true;
    }
    public bool OnOpenCoinShopOK_BuyChar()
    {
        GUIInventory.shared.OnOpenCoinShopOK(this.CoinChargeResult);
        return true;
    }
    /// <summary>
    /// buyItem true retries the purchase, and BuyCharacterOK checks the coins again, so a charge
    /// that is still too small brings back the coin-shop dialog.
    /// </summary>
    public void CoinChargeResult(bool buyItem)
    {
        if (buyItem)
        {
            BuyCharacterOK();
        }
    }
    public void Clear()
    {
        base.Clear();
        InputControl.shared.DEL_DelegateMethod(-69983);
    }
}
