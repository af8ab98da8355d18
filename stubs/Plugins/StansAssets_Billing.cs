// Stand-in for Stan's Assets Android billing: purchases are refused as unpaid unless a test sets testPurchasesSucceed.
using System;
using System.Collections.Generic;

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	int m_response;
	string m_message;
	GooglePurchaseTemplate m_purchase;

	internal BillingResult(int response, string message, string sku)
	{
		m_response = response;
		m_message = message;
		m_purchase = new GooglePurchaseTemplate();
		m_purchase.SKU = sku;
	}

	// 0 is OK, as in Google Play billing; 1 is user cancelled, 8 item not owned.
	public int Response
	{
		get { return m_response; }
	}

	public string Message
	{
		get { return m_message; }
	}

	public bool IsSuccess
	{
		get { return m_response == 0; }
	}

	public GooglePurchaseTemplate Purchase
	{
		get { return m_purchase; }
	}
}

public class AndroidInventory
{
	internal readonly HashSet<string> owned = new HashSet<string>();

	// True only between a paid (test) purchase and its consumption.
	public bool IsProductPurchased(string SKU)
	{
		return owned.Contains(SKU);
	}
}

public class AndroidInAppPurchaseManager
{
	// For tests only: when true, purchases are paid. Nothing in the game, host or settings sets it.
	public static bool testPurchasesSucceed = false;

	public static Action<BillingResult> ActionBillingSetupFinished;
	public static Action<BillingResult> ActionRetrieveProducsFinished;
	public static Action<BillingResult> ActionProductPurchased;
	public static Action<BillingResult> ActionProductConsumed;

	static readonly AndroidInAppPurchaseManager m_client = new AndroidInAppPurchaseManager();
	readonly AndroidInventory m_inventory = new AndroidInventory();

	public static AndroidInAppPurchaseManager Client
	{
		get { return m_client; }
	}

	public AndroidInventory Inventory
	{
		get { return m_inventory; }
	}

	public void AddProduct(string SKU)
	{
	}

	public void Connect()
	{
		Answer(() => ActionBillingSetupFinished, new BillingResult(0, "OK", null));
	}

	public void RetrieveProducDetails()
	{
		Answer(() => ActionRetrieveProducsFinished, new BillingResult(0, "OK", null));
	}

	public void Purchase(string SKU)
	{
		if (!testPurchasesSucceed)
		{
			Console.WriteLine("[billing] purchase of " + SKU + " refused: not paid");
			Answer(() => ActionProductPurchased, new BillingResult(1, "not paid", SKU));
			return;
		}
		Console.WriteLine("[billing] purchase of " + SKU + " paid (test)");
		m_inventory.owned.Add(SKU);
		Answer(() => ActionProductPurchased, new BillingResult(0, "OK", SKU));
	}

	public void Consume(string SKU)
	{
		if (!m_inventory.owned.Remove(SKU))
		{
			Answer(() => ActionProductConsumed, new BillingResult(8, "item not owned", SKU));
			return;
		}
		Answer(() => ActionProductConsumed, new BillingResult(0, "OK", SKU));
	}

	// The store answers on a later frame, after the calling code has returned; the listeners are read then.
	static void Answer(Func<Action<BillingResult>> listeners, BillingResult result)
	{
		PluginCallbacks.Later(() =>
		{
			Action<BillingResult> action = listeners();
			if (action != null)
			{
				action(result);
			}
		});
	}
}
