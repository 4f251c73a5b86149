/*
 * What a price or a package is paid in or gives: coins, gems, a store purchase, or invited friends.
 */
public enum CurrencyType
{
	Coin,
	Gem,
	IAP,
	Friends
}
