/// <summary>
/// Called with the discounted price and the chosen coupon. Returning true closes the dialog.
/// </summary>
public delegate bool DelegateMethod_Dialog_UseCoupon(int discountApplyResultPrice, uint couponID);
