// Stand-in for the Android in-app billing plugin (Google Play): it connects and lists the products added, and nothing is ever paid for.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The plugin's singleton base: Instance makes the component on a persistent object the first time it is asked for.
/// </summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// Google Play billing response codes.
	private const int BILLING_RESPONSE_RESULT_OK = 0;
	private const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	private const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	private const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	private List<string> _products = new List<string>();
	private bool _connected;

	public void AddProduct(string sku)
	{
		if (!_products.Contains(sku))
		{
			_products.Add(sku);
		}
	}

	/// <summary>
	/// Connects to the store; ActionBillingSetupFinished follows on the next frame.
	/// </summary>
	public void LoadStore()
	{
		ServiceCallbackRunner.Later(1, delegate
		{
			_connected = true;
			Raise(ActionBillingSetupFinished, new BillingResult(BILLING_RESPONSE_RESULT_OK, "Setup successful.", null));
		});
	}

	/// <summary>
	/// Lists the added products; ActionRetrieveProducsFinished follows on the next frame.
	/// </summary>
	public void RetrieveProducDetails()
	{
		ServiceCallbackRunner.Later(1, delegate
		{
			if (_connected)
			{
				Raise(ActionRetrieveProducsFinished, new BillingResult(BILLING_RESPONSE_RESULT_OK, "Products: " + string.Join(", ", _products.ToArray()), null));
			}
			else
			{
				Raise(ActionRetrieveProducsFinished, new BillingResult(BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "Billing service is not connected.", null));
			}
		});
	}

	/// <summary>
	/// Starts buying a product: nothing is ever paid for, so ActionProductPurchased reports it, on the next frame, as not
	/// completed. (Nothing in the game starts a purchase; tests do.)
	/// </summary>
	public void Purchase(string sku)
	{
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = sku;
		ServiceCallbackRunner.Later(1, delegate
		{
			Raise(ActionProductPurchased, new BillingResult(BILLING_RESPONSE_RESULT_USER_CANCELED, "Not paid: " + sku, purchase));
		});
	}

	/// <summary>
	/// Nothing is ever bought, so there is never anything to consume: ActionProductConsumed reports the item as not owned.
	/// </summary>
	public void Consume(string sku)
	{
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = sku;
		ServiceCallbackRunner.Later(1, delegate
		{
			Raise(ActionProductConsumed, new BillingResult(BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned: " + sku, purchase));
		});
	}

	private static void Raise(Action<BillingResult> handlers, BillingResult result)
	{
		Debug.Log("Billing: " + result.response + " " + result.message);
		if (handlers != null)
		{
			handlers(result);
		}
	}
}

public class BillingResult
{
	public int response { get; private set; }
	public string message { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }

	public bool isSuccess
	{
		get { return response == 0; }
	}

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

/// <summary>
/// A native Android message box: an "AndroidMessage" object with its title, its message and an "Ok" button that closes
/// it (so the host's show prints it); it is also written to the log.
/// </summary>
public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log("Android message: " + title + ": " + message);
		GameObject box = new GameObject("AndroidMessage");
		AddChild(box, "Title").AddComponent<SpriteText>().Text = title;
		AddChild(box, "Message").AddComponent<SpriteText>().Text = message;
		UIButton ok = AddChild(box, "OkButton").AddComponent<UIButton>();
		ok.Text = "Ok";
		ok.AddInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				UnityEngine.Object.Destroy(box);
			}
		});
		return new AndroidMessage();
	}

	private static GameObject AddChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
