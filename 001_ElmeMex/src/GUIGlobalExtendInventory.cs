/*
 * Runs the buy-an-inventory-tab flow through a single instance: DoNotice stores the result
 * callback and starts a login check, then a yes/no dialog shows the tab's price. Yes calls BuyTab;
 * on failure a coin-charge notice opens, and a completed purchase there restarts the flow from the
 * login check.
 */
using UnityEngine;

public class GUIGlobalExtendInventory : MonoBehaviour
{
    public static GUIGlobalExtendInventory shared;
    /// <summary>
    /// Stored but not called anywhere in this class.
    /// </summary>
    protected MainShopCategoryUI.DelegateExitProcess deleResult;

    public static void DoNotice(MainShopCategoryUI.DelegateExitProcess deleResult_)
    {
        if (shared == null)
        {
            GameObject obj = new GameObject("GUIGlobalExtendInventory");
            // AddComponent runs Awake at once, so shared is set before the next line uses it.
            obj.AddComponent<GUIGlobalExtendInventory>();
        }
        shared.deleResult = deleResult_;
        shared.ShowNoticeDialog();
    }

    void Awake()
    {
        shared = this;
    }

    void IAPResult(bool bBuy)
    {
        if (bBuy == true)
        {
            ShowNoticeDialog();
        }
    }

    private bool TryExtendInventory()
    {
        BUY_ITEM_RESULT result = UserInventoryInfo.shared.BuyTab();
        if (result != BUY_ITEM_RESULT.SUCCESS)
        {
            GUIGlobalCoinChargeNotice.DoNotice(IAPResult, enGUIGlobalCoinChargeNotice_Type.COIN);
            // Returns true whether or not the purchase succeeded.
            return true;
        }

        return true;
    }

    //로긴에 성공하면 다이얼로그 창을 띄운다.
    void LoginCheckResult(bool bResult)
    {
        if (bResult)
        {
            GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(TryExtendInventory, null);
            dialog.Show(401070340);

            BF2TableElementEquip item = BF2Table.shared.GetElement_EQUIP(509000020);
            // The price shown comes from equip table entry 509000020.
            dialog.text.textMesh.SetAppendFormatInTable(0, new object[] { item.ItemInfo.BuyPrice });
        }
    }

    void ShowNoticeDialog()
    {
        GUIGlobalLoginCheck.LoginCheckWithRetryDialog(LoginCheckResult);
    }

    void OnDestroy()
    {
        shared = null;
    }
}
