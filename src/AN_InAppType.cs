/// <summary>
/// Purchase item kinds: consumable, non-consumable and subscription, values zero to two.
/// </summary>
public enum AN_InAppType
{
Consumable,
NonConsumable,
Subscription,
}
