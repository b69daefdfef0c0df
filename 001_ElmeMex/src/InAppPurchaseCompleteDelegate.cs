/// <summary>
/// Called with the equip table row of an in-app item once its purchase completed.
/// </summary>
public delegate void InAppPurchaseCompleteDelegate(BF2TableElementEquip tableEquip);
