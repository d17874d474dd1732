// Stand-in for the maker's billing wrapper over the app stores' in-app purchases. There is no
// store here, so the game is answered as unpaid: no price is known and a purchase never
// succeeds. The only way to a success is CompleteTestPurchase, which a test calls itself; it
// raises OnPurchaseSucess as the store would after a payment.
using System;
using UnityEngine;

namespace Common.Purchases
{
	public class InnAppSystem : SingletonMonoBehaviour<InnAppSystem>
	{
		public event Action<PurchaseNames> OnPurchaseSucess;

		/// <summary>The store's price text; none is known, so it is empty.</summary>
		public string GetPrice(PurchaseNames name)
		{
			return string.Empty;
		}

		/// <summary>The store's price text, for the flag the callers pass; none is known, so it is empty.</summary>
		public string GetPrice(PurchaseNames name, bool flag)
		{
			return string.Empty;
		}

		/// <summary>Asks the store for the purchase; there is none, so nothing is bought.</summary>
		public void Purchase(PurchaseNames name)
		{
			Debug.Log("InnAppSystem: no store, purchase of " + name + " not made");
		}

		/// <summary>Tells the store that a purchase was credited, so it is not delivered again.</summary>
		public void PurchaseProcessed(PurchaseNames name)
		{
			Debug.Log("InnAppSystem: purchase of " + name + " processed");
		}

		/// <summary>For tests only: a purchase the store has taken payment for, announced as the store would.</summary>
		internal void CompleteTestPurchase(PurchaseNames name)
		{
			if (OnPurchaseSucess != null)
				OnPurchaseSucess(name);
		}
	}
}
