using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PurchaseTrack : MonoBehaviour
{
	public string mItem;
	
	// Register for the events
	public virtual void OnEnable()
	{
		// Registered only while enabled; OnDisable removes the same handlers.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	// Unregister for the events
	public virtual void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	// Billing Supported. Use this to query Inv?
	public virtual void billingSupportedEvent()
	{
		// No inventory query here; buying mItem starts as soon as billing is reported supported.
		PurchaseItem();
	}

	// Billing Not Supported.
	public virtual void billingNotSupportedEvent( string error ){}

	// Returns the owned prod IDs and the Sku data
	public virtual void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ){}

	// Inv Failed.
	public virtual void queryInventoryFailedEvent( string error ){}

	// For When using Android Test Data Prod Ids
	public virtual void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ){}

	// After Purch. Consume pro or Activate
	public virtual void purchaseSucceededEvent( GooglePurchase purchase )
	{
		// Nothing is consumed, so this is the only place a purchase takes effect and
		// consumePurchaseSucceededEvent stays empty.
		UseItem( purchase.productId );
	}

	// Purch Failed
	public virtual void purchaseFailedEvent( string error ){}

	// Consumption Sucess. Activate Prod.
	public virtual void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
	}

	// Consumption Failed.
	public virtual void consumePurchaseFailedEvent( string error ){}

	// Begin the purchase by kicking off Inv
	public virtual void InitBilling( string item )
	{
		// mItem is stored before init because billingSupportedEvent buys it once billing is
		// supported.
		mItem = item;
		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

		GoogleIAB.init( base64EncodedPublicKey );
	}

	// Start Proc
	public virtual void PurchaseItem()
	{
		GoogleIAB.purchaseProduct( mItem );
	}

	// Consume or activate
	public virtual void UseItem( string item )
	{
		( GameObject.Find("UI Root (2D)").GetComponent(typeof(TrackMenu)) as TrackMenu).BuyFull();
		// The item argument is not read: any successful purchase calls BuyFull, then the banner
		// and its object are removed.
		AdMob.destroyBanner();
		Destroy( GameObject.Find( "Ad(Clone)" ) );
	}

	public void Main(){}
}
