/// <summary>
/// Receives the parsed purchase and restore results that SEInAppPurchase hands to its handlers.
/// </summary>
public interface SEInAppPurchaseResultHandlerInterface
{
	void OnPurchaseSuccess(PurchaseResultData purchaseResultDATA);
	void OnPurchaseFailed(PurchaseResultData purchaseResultDATA);
	void OnRestoreSuccess(IAPRestoreResultData restoreResultDATA);
}
