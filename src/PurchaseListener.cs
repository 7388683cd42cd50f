/*
 * Runs a store purchase or a restore through the billing plugin's callbacks and applies what was
 * bought to Options and PlayerPrefs. InitBilling or RestoreOwned stores the requested product in
 * mItem and initialises billing; billingSupportedEvent then either queries inventory or buys at
 * once, and the inventory callback consumes leftover points products, restores unlocks or starts
 * the purchase. Points products are credited only after consumption succeeds, while full_version,
 * double_points and full_upgrades are applied directly on purchase; UseItem does the crediting and
 * saves the points total.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PurchaseListener : MonoBehaviour
{
	public UITextList mLab;
	public string mItem;
	public UILabel mPointsLabel;
	
	// Register for the events
	public virtual void OnEnable()
	{
		// The events are static, so every enabled component subscribed to them, including the
		// other purchase components, receives the same callbacks; OnDisable removes each handler
		// so a disabled object stops reacting.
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
		// For a restore only the three one-time products are queried; their results are applied in
		// the inventory callback, which returns without buying.
		if( mItem == "restore" )
		{
			string[] skus = new string[3]{ "full_version", "double_points", "full_upgrades" };
			
			GoogleIAB.queryInventory( skus );
		}
		// A points request queries all five points products first so any still owned can be
		// consumed before the new purchase; one-time products skip the query and are bought
		// straight away.
		if( mItem == "1000_points" || mItem == "5000_points" || mItem == "10000_points" || mItem == "15000_points" || mItem == "20000_points"  )
		{
			string[] skus = new string[5]{ "1000_points", "5000_points", "10000_points", "15000_points", "20000_points" };	
			GoogleIAB.queryInventory( skus );
		}
		else if( mItem == "full_version" || mItem == "full_upgrades" || mItem == "double_points" )
			PurchaseItem();
	}

	// Billing Not Supported.
	public virtual void billingNotSupportedEvent( string error ){}

	// Returns the owned prod IDs and the Sku data
	public virtual void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		// Owned products other than the three one-time ones are consumed here, and each successful
		// consumption credits its points through consumePurchaseSucceededEvent and UseItem.
		if(purchases.Count > 0 && mItem != "full_purchase" && mItem != "double_points" && mItem != "full_upgrades" && mItem != "restore" )
		{
			foreach(GooglePurchase purchase in purchases)
			{
				if(purchase.productId != "full_version" && purchase.productId != "full_upgrades" && purchase.productId != "double_points" )
				{
					GoogleIAB.consumeProduct( purchase.productId );
				}
			}			
		}
		else if(purchases.Count > 0 && mItem == "restore" )
		{
		   // Each owned one-time product is re-applied and saved; full_version and full_upgrades
		   // also remove the ad banner and its object, and full_upgrades calls OwnsAll on the
		   // MainScript found on 3dCam.
		   foreach(GooglePurchase purchase in purchases)
			{
				string mProd = purchase.productId;
				if(mProd == "full_version")
				{
					Options.fullVersion = true;
					if( GameObject.Find( "Ad(Clone)" ) )
					{
						AdMobAndroid.destroyBanner();
						Destroy( GameObject.Find( "Ad(Clone)" ) );
					}
					PlayerPrefsX.SetBool( "fullVersion", Options.fullVersion );
				}
				else if( mProd == "double_points" )
				{
					Options.doublePoints = 2;
					PlayerPrefs.SetInt( "doublePoints", Options.doublePoints );
				}
				else if( mProd == "full_upgrades" )
				{
					Options.ownsAll = true;
					Options.fullVersion = true;
					PlayerPrefsX.SetBool( "ownsAll", Options.ownsAll );
					PlayerPrefsX.SetBool( "fullVersion", Options.fullVersion );
					if( GameObject.Find( "Ad(Clone)" ) )
					{
						AdMobAndroid.destroyBanner();
						Destroy( GameObject.Find( "Ad(Clone)" ) );
					}
					(GameObject.Find( "3dCam" ).GetComponent( typeof( MainScript ) ) as MainScript).OwnsAll();
				}			
			}
			return;
		}
		// Reached after consuming leftovers, or when nothing is owned, so the requested product is
		// bought last.
		PurchaseItem();
	}

	// Inv Failed.
	public virtual void queryInventoryFailedEvent( string error ){}

	// For When using Android Test Data Prod Ids
	public virtual void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ){}

	// After Purch. Consume pro or Activate
	public virtual void purchaseSucceededEvent( GooglePurchase purchase )
	{
		// One-time products are applied at once; anything else is consumed first and only credited
		// when consumption succeeds.
		if( purchase.productId == "full_version" || purchase.productId == "double_points" || purchase.productId == "full_upgrades" )
			UseItem( purchase.productId );
		else
			GoogleIAB.consumeProduct( purchase.productId );
	}

	// Purch Failed
	public virtual void purchaseFailedEvent( string error ){}

	// Consumption Sucess. Activate Prod.
	public virtual void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		UseItem( purchase.productId );
	}

	// Consumption Failed.
	public virtual void consumePurchaseFailedEvent( string error ){}

	// Begin the purchase by kicking off Inv
	public virtual void InitBilling( string item )
	{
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
		// Points products add their amount to Options.points (10000_points adds 10000); the other
		// cases set flags, save them and hide menu objects offering the item when those are found.
		switch( item )
		{
			case "1000_points":
				Options.points += 1000;
				break;
			case "5000_points":
				Options.points += 5000;
				break;
			case "10000_points":
				Options.points += 10000;
				break;
			case "15000_points":
				Options.points += 15000;
				break;
			case "20000_points":
				Options.points += 20000;
				break;
			case "full_version":
				Options.fullVersion = true;
				if( GameObject.Find( "Ad(Clone)" ) )
				{
					AdMobAndroid.destroyBanner();
					Destroy( GameObject.Find( "Ad(Clone)" ) );
				}
				PlayerPrefsX.SetBool( "fullVersion", Options.fullVersion );
				
				// remove the red text if entering this code in driver select
				if( GameObject.Find( "1 Full" ) )
					GameObject.Find( "1 Full" ).SetActive( false );
				break;
			case "double_points":
				Options.doublePoints = 2;
				PlayerPrefs.SetInt( "doublePoints", Options.doublePoints );

				// hide the double point button if pressing it in the points menu, this wouldnt normally trigger
				if( GameObject.Find( "8 Double" ) )
					GameObject.Find( "8 Double" ).SetActive( false );
				break;
			case "full_upgrades":
				Options.ownsAll = true;
				Options.fullVersion = true;
				PlayerPrefsX.SetBool( "ownsAll", Options.ownsAll );
				PlayerPrefsX.SetBool( "fullVersion", Options.fullVersion );
				if( GameObject.Find( "Ad(Clone)" ) )
				{
					AdMobAndroid.destroyBanner();
					Destroy( GameObject.Find( "Ad(Clone)" ) );
				}
				( GameObject.Find( "3dCam" ).GetComponent( typeof( MainScript ) ) as MainScript ).OwnsAll();	
				break;
		
		}
		// Runs for every item, so the label and saved points are refreshed even when only an
		// unlock changed.
		mPointsLabel.text = Options.points + "";
		PlayerPrefs.SetInt( "points", Options.points );
	}

	// Check Self prods
	public virtual void RestoreOwned( string item )
	{
		// Same start as InitBilling; passing "restore" makes billingSupportedEvent take the
		// restore query.
		mItem = item;
		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

		GoogleIAB.init( base64EncodedPublicKey );
	}



	public void Main(){}
}
