// Stand-in for Unity IAP (the billing service): a store of products by id with their price text. A purchase
// answers UNPAID unless a test's own code set StoreStandIn.AnswerPaid just before it; that one purchase uses the
// paid answer up. Nothing in the game or host sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class Product
	{
		public string localizedPriceString;
	}

	public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

	public static class StoreStandIn
	{
		public static bool AnswerPaid = false;
		static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

		public static Product AddProduct(string id, string localizedPriceString)
		{
			Product p = new Product { localizedPriceString = localizedPriceString };
			products[id] = p;
			return p;
		}

		public static Product WithID(string id)
		{
			Product p;
			return id != null && products.TryGetValue(id, out p) ? p : null;
		}

		public static void InitiatePurchase(string id, Action<Product> onPaid, Action<Product, PurchaseFailureReason> onFailed)
		{
			Product p = WithID(id);
			if (p == null)
				onFailed(null, PurchaseFailureReason.ProductUnavailable);
			else if (!AnswerPaid)
				onFailed(p, PurchaseFailureReason.PaymentDeclined);
			else
			{
				AnswerPaid = false;
				onPaid(p);
			}
		}
	}
}
