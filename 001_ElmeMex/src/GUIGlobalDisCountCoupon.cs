/*
 * Shows a coupon picker over the current GUI: a dimmed backdrop, a dialog window listing the
 * user's coupons sorted by id, a discounted-price line and three buttons for use, don't use and
 * cancel. Show either builds the whole UI and registers touch and back-button handlers, or, if an
 * object with the same name already exists, only updates its price and callbacks. Tapping a coupon
 * moves the selection and recomputes the price from the digits in the coupon's name; tapping a
 * button calls the matching callback and destroys the object, and OnDestroy tears down the panels
 * and removes both input handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GUIGlobalDisCountCoupon : MonoBehaviour
{
    PlayObjectPanel playObjectRootPanel;
    SpritePlay sprBackground;
    GUIGlobalDialogWindow sharedDialog;

    /// <summary>
    /// Price before any coupon; SetCouponDisCountPrice does nothing while it is zero or negative.
    /// </summary>
    int originalPrice;
    /// <summary>
    /// Price after applying the selected coupon, passed to the use-coupon callback.
    /// </summary>
    int currentCouponDiscountTotalPrice;

    SETextMesh_Play txtCouponDisCountPrice;
    SpritePlay sprUseCouponButton;
    SpritePlay sprNotUseCouponButton;
    SpritePlay sprCancelButton;

    DelegateMethod_Dialog_UseCoupon deleUseCoupon;
    DelegateMethod_Dialog_Btn deleNotUseCoupon;
    DelegateMethod_Dialog_Btn deleCouponCancel;

    List<CouponSlotInfo> listGetCoupons = new List<CouponSlotInfo>();
    /// <summary>
    /// Index into listGetCoupons of the selected coupon, or -1 when none is selected.
    /// </summary>
    int getCouponIndex = -1;

    /// <summary>
    /// Offset added to every hit rect before testing touches; set to minus the screen center when
    /// the dialog is moved to the screen center.
    /// </summary>
    Vector2 vecAdjustPos = Vector2.zero;

    static public GUIGlobalDisCountCoupon Show(int originPrice, DelegateMethod_Dialog_UseCoupon deleUseCoupon_, DelegateMethod_Dialog_Btn deleNotUseCoupon_,
        DelegateMethod_Dialog_Btn deleCancelButton_ = null)
    {
        GUIGlobalDisCountCoupon dialogDesCountCoupon = null;
        // Reuse path: an existing picker keeps its built UI, coupon list and price text, and only
        // its price and callbacks are replaced.
        GameObject client = GameObject.Find("GUIDialogDisCountCoupon");
        // branch with the existed object
        if (client != null)
        {
            dialogDesCountCoupon = client.GetComponent<GUIGlobalDisCountCoupon>();
            dialogDesCountCoupon.originalPrice = originPrice;
            dialogDesCountCoupon.deleUseCoupon = deleUseCoupon_;
            dialogDesCountCoupon.deleNotUseCoupon = deleNotUseCoupon_;
            dialogDesCountCoupon.deleCouponCancel = deleCancelButton_;
            return dialogDesCountCoupon;
        }

        client = new GameObject("GUIDialogDisCountCoupon");
        dialogDesCountCoupon = client.AddComponent<GUIGlobalDisCountCoupon>();
        dialogDesCountCoupon.playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());

        dialogDesCountCoupon.originalPrice = originPrice;
        dialogDesCountCoupon.Init_UIs(dialogDesCountCoupon.playObjectRootPanel);

        dialogDesCountCoupon.deleUseCoupon = deleUseCoupon_;
        dialogDesCountCoupon.deleNotUseCoupon = deleNotUseCoupon_;
        dialogDesCountCoupon.deleCouponCancel = deleCancelButton_;

        // Input handlers are registered only when a new picker is built; OnDestroy removes them
        // using the same keys.
        InputControl.shared.ADD_DelegateMethod_Override_GUI(dialogDesCountCoupon.touchBegin, null, null, 10, false);
        InputControl.shared.ADD_DelegateMethod_BackPressed(dialogDesCountCoupon.deleBackPressed, -69996);

        return dialogDesCountCoupon;
    }

    void Init_UIs(PlayObjectBase parentBase)
    {
        // Background
        sprBackground = SpritePlay.CreateEntireImage(parentBase);
        sprBackground.SetColor(new Color(0f, 0f, 0f, 0.5f));
        sprBackground.SetPosition(480, 320);

        sharedDialog = GUIGlobalDialogWindow.Create(parentBase);
        // The dialog window is given minimum size 740x364 so that the coupon row and three buttons
        // fit.
        sharedDialog.OverrideShow(405080010, BF2Table.shared.GetElement_STRING(405080010).GetString(), 740.0f, 364.0f);
        if (parentBase.parentPlayObject == PlayObjectRoot.shared)
        {
            sharedDialog.SetPosition(BF2Screen.center);
            sharedDialog.panel.UpdateAnimationRecursively();

            vecAdjustPos = -BF2Screen.center;
        }
        sharedDialog.text.SetCenterUpAlignment();
        sharedDialog.text.SetPosition(0, -174);

        // Forced to full scale while children are laid out, then set back to zero at the end of
        // Init.
        sharedDialog.panel.SetScale(1f);
        sharedDialog.panel.UpdateAnimationRecursively();

        PlayObjectPanel panelCouponIcons = PlayObjectPanel.CreatePanel(sharedDialog.panel);
        panelCouponIcons.SetPosition(0, -10);

        List<uint> listUserCoupons = UserInventoryInfo.shared.GetHaveCouponList();
        listUserCoupons.Sort((x, y) => x.CompareTo(y));

        for (int i = 0; i < listUserCoupons.Count; i++)
        {
            // Frame index comes from the tens digit of the coupon id, two frames per coupon type;
            // e.g. id 123 has tens digit 2 and gets frame (2-1)*2 = 2.
            uint textureIndex = (((listUserCoupons[i] / 10) % 10) - 1) * 2;

            BF2TableElementEquip equipTableElement = BF2Table.shared.GetElement_EQUIP(listUserCoupons[i]);
            // Coupons without an equip table entry or item info get no slot and cannot be
            // selected.
            if(equipTableElement != null && equipTableElement.ItemInfo != null)
            {
                listGetCoupons.Add(
                    new CouponSlotInfo(
                    listUserCoupons[i],
                    AnimationPlay.CreateAnimationPlay(panelCouponIcons, BF2FilePath.BUILTIN_SHOP + "SHOP_ICON/EVENT_COUPON.ANI", (int)textureIndex)
                    ));
            }
        }

        AdjustCouponImageList();

        sprUseCouponButton = GUIHelperClass.CreateButton(sharedDialog.panel, enGUI_GLOBAL_DIALOG_BTN.YES, 401010010);
        sprUseCouponButton.SetPosition(-234, 134);

        sprNotUseCouponButton = GUIHelperClass.CreateButton(sharedDialog.panel, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 405010010);
        sprNotUseCouponButton.SetPosition(0, 134);

        sprCancelButton = GUIHelperClass.CreateButton(sharedDialog.panel, enGUI_GLOBAL_DIALOG_BTN.NO, 401010020);
        sprCancelButton.SetPosition(234, 134);

        txtCouponDisCountPrice = SETextMesh_Play.CreateTextMeshPlay(sharedDialog.panel, 405020020);
        txtCouponDisCountPrice.SetCenterAlignment();
        txtCouponDisCountPrice.SetPosition(0, 70);

        // The first coupon starts selected; its frame is advanced by one, the selected look, and
        // the price is computed for it.
        getCouponIndex = 0;
        SetCouponDisCountPrice();
        listGetCoupons[getCouponIndex].ani.SetAnimation(listGetCoupons[getCouponIndex].ani.CurrAniIdx + 1);

        sharedDialog.panel.SetScale(0f);
        sharedDialog.panel.UpdateAnimationRecursively();
        playObjectRootPanel.UpdateAnimationRecursively();
    }

    void AdjustCouponImageList()
    {
        SERect rtPosition;
        listGetCoupons[0].ani.GetBoundaryRect(out rtPosition);
        // Icons are centered on x=0 with one icon width of gap; e.g. three icons of width 50 land
        // at -100, 0 and 100.
        float fPositionX = (listGetCoupons.Count - 1) * -rtPosition.width;
	    float fPositionXAdd = (rtPosition.width * 2);

 
        for (int i = 0; i < listGetCoupons.Count; i++)
        {
            listGetCoupons[i].ani.SetPosition(fPositionX + fPositionXAdd * i, 0);
        }
    }

    void SetCouponDisCountPrice()
    {
        // No valid selection, so the previous price stays.
        if(BF2Math.InRange(getCouponIndex, 0, listGetCoupons.Count - 1) == false)
        {
            return;
        }

        if(originalPrice <= 0)
        {
            Debug.LogWarning("originalPrice is zero..");
            return;
        }

        BF2TableElementEquip equipTableElement = BF2Table.shared.GetElement_EQUIP(listGetCoupons[getCouponIndex].id);
        if (equipTableElement == null || equipTableElement.ItemInfo == null)
        {
            return;
        }

        // Removes every non-digit from the coupon's name and reads the rest as a percentage; a
        // name containing 20% yields 20.
        string disCountString = Regex.Replace(equipTableElement.ItemInfo.EleStrName.GetString(), @"\D", string.Empty);

        // e.g. price 999 with 15 gives a discount of 149.85; the cast truncates, so the total is
        // 999 - 149 = 850.
        float fDisCount = originalPrice * float.Parse(disCountString) * 0.01f;
        currentCouponDiscountTotalPrice = originalPrice - (int)fDisCount;
        txtCouponDisCountPrice.textMesh.SetAppendFormatInTable(0, new object[] { currentCouponDiscountTotalPrice, fDisCount });
    }

    /// <summary>
    /// 지급 받은 쿠폰 리스트가 Touch 당했을 떄 Animation 변경 및 getCouponIndex 변경
    /// </summary>
    /// <param name="vecTouchLTScreenPositionRate">비율로 넘어온 화면 좌표값. Ex. (0,0) ~ (1,1)</param>
    /// <returns></returns>
    bool TouchListGetCouponsSetting(Vector2 vecTouchLTScreenPositionRate)
    {
        SERect rtCouponRect;
        for (int i = 0; i < listGetCoupons.Count; i++)
        {
            listGetCoupons[i].ani.GetBoundaryRect(out rtCouponRect);
            rtCouponRect.center += vecAdjustPos;

            if(rtCouponRect.PtInRect(vecTouchLTScreenPositionRate) == true)
            {
                if(BF2Math.InRange(getCouponIndex, 0, listGetCoupons.Count - 1) == true)
                {
                    // Each coupon uses a frame pair: the selected frame is one past the normal
                    // one, so the previous selection steps back by one. Touching the already
                    // selected coupon steps it back and forward again, leaving it selected.
                    listGetCoupons[getCouponIndex].ani.SetAnimation(listGetCoupons[getCouponIndex].ani.CurrAniIdx - 1);
                    getCouponIndex = -1;
                }
                listGetCoupons[i].ani.SetAnimation(listGetCoupons[i].ani.CurrAniIdx + 1);
                getCouponIndex = i;
                return true;
            }
        }

        return false;
    }

    bool touchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // Coupon taps are checked first so that the price is updated before the button checks
        // below.
        if(TouchListGetCouponsSetting(touch.GetLTScreenPositionRate()) == true)
        {
            SetCouponDisCountPrice();
        }

        SERect rtUseRect;
        sprUseCouponButton.GetBoundaryRect(out rtUseRect);
        rtUseRect.center += vecAdjustPos;
        if (rtUseRect.PtInRect(touch.GetLTScreenPositionRate()) == true)
        {
            if (deleUseCoupon != null)
            {
				// 할인된 금액이 0원이하인 경우.
				if(currentCouponDiscountTotalPrice <= 0)
				{
					// A discounted total of zero or less keeps the dialog open without calling the
					// callback.
					return true;
				}
				
   		     	deleUseCoupon(currentCouponDiscountTotalPrice, listGetCoupons[getCouponIndex].id);
			}
			
		   	// Unity's Destroy takes effect at the end of the frame, so the remaining button checks
		   	// still run for this touch.
		   	Destroy(gameObject);
        }

        SERect rtNotUserRect;
        sprNotUseCouponButton.GetBoundaryRect(out rtNotUserRect);
        rtNotUserRect.center += vecAdjustPos;
        if (rtNotUserRect.PtInRect(touch.GetLTScreenPositionRate()) == true)
        {
            if(deleNotUseCoupon != null)
            {
                deleNotUseCoupon();
            }
            Destroy(gameObject);
        }

        SERect rtCancelRect;
        sprCancelButton.GetBoundaryRect(out rtCancelRect);
        rtCancelRect.center += vecAdjustPos;
        if (rtCancelRect.PtInRect(touch.GetLTScreenPositionRate()) == true)
        {
            BF2Sound.PlayButtonPush();

            if(deleCouponCancel != null)
            {
                deleCouponCancel();
            }
            Destroy(gameObject);
        }

        // Returns true on every path, whether or not anything was hit.
        return true;
    }

    /// <summary>
    /// Back button behaves like Cancel but plays no button sound.
    /// </summary>
    public bool deleBackPressed()
    {
        if(deleCouponCancel != null)
        {
            deleCouponCancel();
        }
        Destroy(gameObject);
        return true;
    }

    void OnDestroy()
    {
		// During application quit the teardown is skipped.
		if(BF2Global.bOnApplicationQuit)
			return;
		
        playObjectRootPanel.Destroy();
        playObjectRootPanel = null;
        Destroy(sharedDialog.gameObject);

        // Removes the handlers registered in Show, using the same keys.
        InputControl.shared.DEL_DelegateMethod_Override_GUI(10);
        InputControl.shared.DEL_DelegateMethod_BackPressed(-69996);
    }
}
