/*
 * A single, scene-persistent hub relays purchase results. Buyers call a Dispatch method with the
 * item, the currency used and a success flag. Every handler subscribed through the matching On…
 * event then runs in subscription order. The first GetInstance call builds a GameObject that
 * carries the component, so all later callers share one instance and one set of subscriber lists.
 * Dispatching when nothing is subscribed does nothing.
 */
using UnityEngine;
using System;

namespace CYNEVEL
{
	public class ShopManager : MonoBehaviour
	{
		private  static GameObject container;
		private  static ShopManager instance;

		/// <summary>
		/// These are private backing delegates. The public events below only add or remove handlers
		/// on them, so only the Dispatch methods of this class can invoke them.
		/// </summary>
		private Action<string, CurrencyType, bool> PurchaseCharacter;
		private Action<UpgradeBtnController.UtilityType, CurrencyType, bool> PurchaseCharacterUpgrade;
		private Action<PowerupsController.PowerupType, CurrencyType, bool> PurchasePowerUpgrade;

		private Action<StoreUtil.UtilityType, CurrencyType, bool> PurchaseUtility;

		private Action<int, bool> PurchaseEnergy;

		public event Action<string, CurrencyType, bool> OnPurchaseCharacter
		{
			add
			{
				PurchaseCharacter += value;
			}
			remove
			{
				PurchaseCharacter -= value;
			}
		}

		public event Action<UpgradeBtnController.UtilityType, CurrencyType, bool> OnPurchaseCharacterUpgrade
		{
			add
			{
				PurchaseCharacterUpgrade += value;
			}
			remove
			{
				PurchaseCharacterUpgrade -= value;
			}
		}

		public event Action<PowerupsController.PowerupType, CurrencyType, bool> OnPurchasePowerUpgrade
		{
			add
			{
				PurchasePowerUpgrade += value;
			}
			remove
			{
				PurchasePowerUpgrade -= value;
			}
		}

		public event Action<StoreUtil.UtilityType, CurrencyType, bool> OnPurchaseUtility
		{
			add
			{
				PurchaseUtility += value;
			}
			remove
			{
				PurchaseUtility -= value;
			}
		}

		public event Action<int, bool> OnPurchaseEnergy
		{
			add
			{
				PurchaseEnergy += value;
			}
			remove
			{
				PurchaseEnergy -= value;
			}
		}

		/// <summary>
		/// This creates the instance on first use. Because instance is assigned only here, a
		/// ShopManager placed in a scene by hand is never returned.
		/// </summary>
		public static ShopManager GetInstance()
		{
			if (instance == null)
			{
				container = new GameObject();
				container.name = "ShopManager";
				instance = container.AddComponent (typeof(ShopManager)) as ShopManager;
				// This keeps the hub, and with it every subscription, alive across scene loads.
				DontDestroyOnLoad (instance.gameObject);
			}
			
			return instance;
		}


		// Use this for initialization
		void Start () 
		{
		
		}

		/// <summary>
		/// The null check skips the call when no screen has subscribed. If one handler throws, the
		/// handlers after it in the list do not run.
		/// </summary>
		public void DispatchPurchaseCharacter(string charType, CurrencyType currencyType, bool status)
		{
			if (PurchaseCharacter != null)
			{
				PurchaseCharacter (charType, currencyType, status);
			}
		}

		public void DispatchPurchaseUpgrade(UpgradeBtnController.UtilityType upgradeType, CurrencyType currencyType, bool status)
		{
			if (PurchaseCharacterUpgrade != null)
			{
				PurchaseCharacterUpgrade (upgradeType, currencyType, status);
			}
		}

		public void DispatchPurchaseUtility(StoreUtil.UtilityType utilityType, CurrencyType currencyType, bool status)
		{
			if (PurchaseUtility != null)
			{
				PurchaseUtility (utilityType, currencyType, status);
			}
		}

		/// <summary>
		/// Power-up results go out through OnPurchasePowerUpgrade, the event whose name differs
		/// from this method's.
		/// </summary>
		public void DispatchPurchasePowerUpUpgrade(PowerupsController.PowerupType powerType, CurrencyType currencyType, bool status)
		{
			if (PurchasePowerUpgrade != null)
			{
				PurchasePowerUpgrade (powerType, currencyType, status);
			}
		}

		/// <summary>
		/// Energy results carry an amount in place of an item type and have no currency argument.
		/// </summary>
		public void DispatchPurchaseEnergy(int amount, bool status)
		{
			if (PurchaseEnergy != null)
			{
				PurchaseEnergy (amount, status);
			}
		}



	}
}
