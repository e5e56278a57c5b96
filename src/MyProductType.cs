/// <summary>
/// Kind of a store item. The paid names equal UnityEngine.Purchasing.ProductType's, because Store
/// parses them by name; Free items are rewarded videos and never reach the billing.
/// </summary>
public enum MyProductType
{
    Consumable,
    NonConsumable,
    Subscription,
    Free
}
