/*
 * Lists the three kinds of product the virtual store distinguishes.
 */
using EvsarixUnity;


namespace Evsarix.VirtualStore
{
	public enum ProductType {
		Consumable,
		NonConsumable,
		Subscription,
	}
}
