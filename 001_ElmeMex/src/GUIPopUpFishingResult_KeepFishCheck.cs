/*
 * Decides whether a caught fish can be kept or must be sold, and offers aquarium purchases along
 * the way. Check stores the keep and sell callbacks and walks the aquariums in order. At the first
 * disabled aquarium it offers a purchase, and at the first one whose capacity is below 30 it
 * offers an extension; declining either offer calls the sell callback. A purchase runs through an
 * optional coupon dialog, a coin check and a server buy, whose result handler updates the local
 * aquarium data, may queue achievement banners, and then calls the keep callback. If no aquarium
 * needs attention, the fish list viewer opens, and CatchedFishSellCheck then compares the total
 * fish count with the total capacity.
 */
using UnityEngine;

public class GUIPopUpFishingResult_KeepFishCheck
{
	private delegateClickButton deleCatchedFishKeepOK;

	private delegateClickButton deleCatchedFishSellOK;

	/// <summary>
	/// Set by deleAquariumADD or deleAquariumExtend. It chooses the price and which server result
	/// handler the purchase uses.
	/// </summary>
	private uint buyAquariumItemID;

	/// <summary>
	/// Records which aquarium stopped the walk in Check. It is sent as a byte in the purchase
	/// packet.
	/// </summary>
	private int currentAquariumIndex;

	public void Check(delegateClickButton deleKeepOK, delegateClickButton deleSellOK)
	{
		deleCatchedFishKeepOK = deleKeepOK;
		deleCatchedFishSellOK = deleSellOK;
		// Null entries are skipped before the increment, so the index counts only the non-null
		// aquariums that come before the one that stopped the walk.
		currentAquariumIndex = 0;
		foreach (AquariumInfo item in UserAquariumInfo.MyShared().GetAquariumData().aquariumAll)
		{
			if (item == null)
			{
				continue;
			}
			if (!item.enabled)
			{
				GUIGlobalDialog.Create_YesNo(deleAquariumADD, deleSellMessage).Show(402070100u);
				return;
			}
			// Only the first aquarium in order that is disabled or below capacity 30 gets a
			// dialog.
			if (30 > AquariumFishObjectManager.GetAquaFishMax(item.sizeLevel))
			{
				GUIGlobalDialog.Create_YesNo(deleAquariumExtend, deleSellMessage).Show(402070090u);
				return;
			}
			currentAquariumIndex++;
		}
		// This is reached only when every non-null aquarium is enabled and holds at least 30 fish.
		GUIAquariumFishListViewer.Show(CatchedFishSellCheck);
	}

	private bool deleAquariumADD()
	{
		buyAquariumItemID = 140700010u;
		int buyPrice = BF2Table.shared.GetElement_ENV(buyAquariumItemID).ItemInfo.BuyPrice;
		// The coupon dialog appears only when a coupon exists. Both of its choices lead to one of
		// the OnAquaBuyOK handlers.
		UserInvenItem couponHighPersentInvenItem = UserInventoryInfo.shared.GetCouponHighPersentInvenItem(true);
		if (couponHighPersentInvenItem != null)
		{
			GUIGlobalDisCountCoupon.Show(buyPrice, OnAquaBuyOK_UseCoupon, OnAquaBuyOK);
		}
		else
		{
			OnAquaBuyOK();
		}
		return true;
	}

	private bool OnAquaBuyOK_UseCoupon(int discountApplyResultPrice, uint couponID)
	{
		BF2TableElementObjEnv element_ENV = BF2Table.shared.GetElement_ENV(buyAquariumItemID);
		// Coins are compared with the discounted price. If there are too few, the player is
		// offered the coin shop instead.
		if (UserProfileInfo.shared.GetCoin() < discountApplyResultPrice)
		{
			GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK).Show(404070040u);
		}
		else if (buyAquariumItemID == 140700010)
		{
			// The item id chooses the result handler; any other id sends nothing.
			PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)currentAquariumIndex, element_ENV.ItemInfo.GoodsCode, couponID, BuyAquaResult_FromServer);
		}
		else if (buyAquariumItemID == 140600010)
		{
			PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)currentAquariumIndex, element_ENV.ItemInfo.GoodsCode, couponID, BuyAquaExtendResult_FromServer);
		}
		return true;
	}

	private bool OnAquaBuyOK()
	{
		BF2TableElementObjEnv element_ENV = BF2Table.shared.GetElement_ENV(buyAquariumItemID);
		int num = element_ENV.ItemInfo.BuyPrice;
		if (UserProfileInfo.shared.GetCoin() < num)
		{
			GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK).Show(404070040u);
		}
		else if (buyAquariumItemID == 140700010)
		{
			// A coupon id of 0 is sent when no coupon is used.
			PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)currentAquariumIndex, element_ENV.ItemInfo.GoodsCode, 0u, BuyAquaResult_FromServer);
		}
		else if (buyAquariumItemID == 140600010)
		{
			PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)currentAquariumIndex, element_ENV.ItemInfo.GoodsCode, 0u, BuyAquaExtendResult_FromServer);
		}
		return true;
	}

	private bool OnOpenCoinShopOK()
	{
		MainShopCategoryUI mainShopCategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(null, new SHOP_TAB_INDEX[1]
		{
			SHOP_TAB_INDEX.BANK
		});
		mainShopCategoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
		return true;
	}

	private void BuyAquaResult_FromServer(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
	{
		if (nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
		{
			AquariumData aquariumData = UserAquariumInfo.MyShared().GetAquariumData();
			// This handler ignores currentAquariumIndex. If slot 1 is enabled it enables slot 2;
			// otherwise it enables slot 1. Example: with slots 0 and 1 enabled, slot 2 is enabled
			// and achievement 701030090 is attempted.
			if (aquariumData.aquariumAll[1].enabled)
			{
				aquariumData.SetAquaInfoEnabled(2, true);
				// Each newly completed id is queued on the reward banner, and the panel is placed
				// at the origin.
				if (UserAchievement.shared.GetAchievementState(701030090u) != enACHIEVEMENT_STATE.COMPLETE && UserAchievement.shared.SetComplete(701030090u))
				{
					uint[] completedIDs = UserAchievement.shared.PopRecently_AchievementCompleteList();
					foreach (uint achievementID in completedIDs)
					{
						GUIAchievementReward.shared.SetupReward(achievementID);
						GUIAchievementReward.shared.GetPanel().SetPosition(Vector2.zero);
					}
				}
			}
			else
			{
				aquariumData.SetAquaInfoEnabled(1, true);
			}
			if (deleCatchedFishKeepOK != null)
			{
				deleCatchedFishKeepOK();
			}
		}
		else
		{
			// On failure the keep callback is not called.
			GUIGlobalDialog.Create_Confirm().Show(401060290u);
		}
	}

	private void BuyAquaExtendResult_FromServer(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
	{
		if (nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
		{
			AquariumData aquariumData = UserAquariumInfo.MyShared().GetAquariumData();
			// The upgrade applies to the aquarium recorded during Check.
			aquariumData.SetAquaInfoUpgradeSizeLevel(currentAquariumIndex);
			if (UserAchievement.shared.GetAchievementState(701040090u) != enACHIEVEMENT_STATE.COMPLETE && aquariumData.aquariumAll[currentAquariumIndex].sizeLevel == 0 && UserAchievement.shared.SetComplete(701040090u))
			{
				uint[] completedIDs = UserAchievement.shared.PopRecently_AchievementCompleteList();
				foreach (uint achievementID in completedIDs)
				{
					GUIAchievementReward.shared.SetupReward(achievementID);
					GUIAchievementReward.shared.GetPanel().SetPosition(Vector2.zero);
				}
			}
		}
		else
		{
			GUIGlobalDialog.Create_Confirm().Show(401060290u);
			return;
		}
		// The keep callback runs only after a successful extension.
		if (deleCatchedFishKeepOK != null)
		{
			deleCatchedFishKeepOK();
		}
	}

	private bool deleAquariumExtend()
	{
		buyAquariumItemID = 140600010u;
		int buyPrice = BF2Table.shared.GetElement_ENV(buyAquariumItemID).ItemInfo.BuyPrice;
		UserInvenItem couponHighPersentInvenItem = UserInventoryInfo.shared.GetCouponHighPersentInvenItem(true);
		if (couponHighPersentInvenItem != null)
		{
			GUIGlobalDisCountCoupon.Show(buyPrice, OnAquaBuyOK_UseCoupon, OnAquaBuyOK);
		}
		else
		{
			OnAquaBuyOK();
		}
		return true;
	}

	private bool deleSellMessage()
	{
		if (deleCatchedFishSellOK != null)
		{
			deleCatchedFishSellOK();
		}
		return true;
	}

	private void CatchedFishSellCheck()
	{
		int fishCount = 0;
		int fishCapacity = 0;
		foreach (AquariumInfo item in UserAquariumInfo.MyShared().GetAquariumData().aquariumAll)
		{
			if (item != null)
			{
				// Totals are taken over all aquariums. Example: capacities of 30 and 30 with 59
				// fish keep the fish; with 60 fish, the sell callback runs.
				fishCapacity += AquariumFishObjectManager.GetAquaFishMax(item.sizeLevel);
				fishCount += item.dicCatchedFishInfo.Count;
			}
		}
		if (fishCount < fishCapacity)
		{
			if (deleCatchedFishKeepOK != null)
			{
				deleCatchedFishKeepOK();
			}
		}
		else if (deleCatchedFishSellOK != null)
		{
			deleCatchedFishSellOK();
		}
	}
}
