/// <summary>
/// One store backend of SEInAppPurchase. Requests go out through it, and the store's string
/// results come back through the On* methods, which parse them.
/// </summary>
public interface SEInAppPurchaseInterface
{
	bool getUsableList();
	void OnUsableListSuccess(string msg);
	void OnUsableListFailed(string msg);

	bool purchaseItem(string iapID, int price);
	PurchaseResultData OnPurchaseSuccess(string msg);
	PurchaseResultData OnPurchaseFailed(string msg);

	bool consumeItem(string iapID);
	void OnConsumeSuccess(string msg);
	void OnConsumeFailed(string msg);

	void restore();
	void OnRestoreSuccess(string msg);
	IAPRestoreResultData OnRestoreOne(string msg);
	void OnRestoreFailed(string msg);
}
