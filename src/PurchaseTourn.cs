/*
 * Buys points or a level skip from within a tournament through the same billing callbacks,
 * consuming every purchase and crediting it once consumption succeeds. InitBilling stores mItem
 * and initialises billing, billingSupportedEvent queries the six consumable products, the
 * inventory callback consumes any still owned and then buys mItem, and
 * consumePurchaseSucceededEvent hands the product to UseItem. Points purchases update
 * Options.points, hide the Tournament's buy-points object and rerun its CheckWin; a level skip
 * marks the current level passed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PurchaseTourn : MonoBehaviour
{
	public string mItem;
	public UILabel mPointsLabel;
	public Tournament tourn;
	
	// Register for the events
	public virtual void OnEnable()
	{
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

	// Billing Supported. Use this to query Inv
	public virtual void billingSupportedEvent()
	{
		// All six products are queried whatever mItem is, so leftover owned ones can be consumed
		// before the new purchase.
		string[] skus = new string[6]{ "1000_points", "5000_points", "10000_points", "15000_points", "20000_points", "level_skip" };
		GoogleIAB.queryInventory( skus );
	}

	// Billing Not Supported.
	public virtual void billingNotSupportedEvent( string error ){}

	// Returns the owned prod IDs and the Sku data
	public virtual void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		// Leftovers consumed here are credited through consumePurchaseSucceededEvent like a fresh
		// purchase, so an owned level_skip would mark the current level passed; the purchase then
		// starts in every case.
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
		PurchaseItem();
	}

	// Inv Failed.
	public virtual void queryInventoryFailedEvent( string error ){}

	// For When using Android Test Data Prod Ids
	public virtual void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ){}

	// After Purch. Consume pro or Activate
	public virtual void purchaseSucceededEvent( GooglePurchase purchase )
	{
		// Every product handled here is consumable, so nothing is credited until consumption
		// succeeds.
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
			case "level_skip":
				// Marks the level at Options.currentLevel as passed in the saved levels array,
				// hides the LevelPass object and resets Tournament.retrys to 0.
				Options.levels[Options.currentLevel] = true;
				PlayerPrefsX.SetBoolArray("levels", Options.levels);
				GameObject.Find("LevelPass").SetActive(false);
				Tournament.retrys = 0;
				break;
		
		}
		// A level skip changes no points, so only points products refresh the label, save the
		// total, hide the buy-points object and recheck the tournament result.
		if(item != "level_skip")
		{
			mPointsLabel.text = Options.points + "";
			PlayerPrefs.SetInt( "points", Options.points );
			tourn.buyPoints.SetActive(false);
			StartCoroutine(tourn.CheckWin());
		}
	}

	public void Main(){}
}
