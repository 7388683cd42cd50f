/*
 * Runs the career-mode shop screen as a menu state. It shows the selected owned truck's per-part
 * condition, repair prices and upgrade levels, and lets the player switch trucks, browse upgrade
 * levels and buy upgrades or repairs. Enter picks the panel to show and calls UpdateTruck, which
 * loads that chassis's saved condition and upgrade arrays into the shared Options statics, derives
 * the part levels, refreshes the widgets and then calls SetupUpgrades. Purchase buttons go through
 * ButtonCheck, which opens a confirmation dialog and starts a coroutine; that coroutine waits for
 * the dialog to close, reads MenuController.yes, changes Options, and continues to SaveUpgrades,
 * StoreMenu or Enter. In the four-element upgrade and condition arrays, index 0 is the engine, 1
 * the tires, 2 the front suspension and 3 the rear suspension.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class ShopMenu : State
{
	/// <summary>
	/// Marks this state as the shop menu state.
	/// </summary>
	public ShopMenu ()
	{
		id = MenuState.Shop;
	}
	
	/// <summary>
	/// Enter has no yield, so its body runs as soon as Enter() is called and
	/// StartCoroutine(Enter()) only receives an empty enumerator; the purchase coroutines use it
	/// this way to rebuild the screen at once.
	/// </summary>
	public override IEnumerator  Enter ()
	{
		shopMenu.SetActive(true);
		//check for chassis
		if (Options.careerModeOwned[0] || Options.careerModeOwned[1] || Options.careerModeOwned[2]) {
			UpdateTruck();
			truckOwned.SetActive(true);
			notOwned.SetActive(false);
		} else {
			truckOwned.SetActive(false);
			notOwned.SetActive(true);
		}
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override void  Exit ()
	{
		shopMenu.SetActive(false);
	}
	
	/// <summary>
	/// Handles the arrow buttons by the name of the collider NGUI last hit. The truck arrows switch
	/// chassis and rebuild the whole screen. The part arrows only move that part's selector between
	/// its owned level and 2 and refresh its name and price; buying goes through ButtonCheck.
	/// </summary>
	public virtual void  GetClicked ()
	{
		string colliderName = UICamera.lastHit.collider.name;
		if (colliderName == "CurrentLast") {
			Options.selectedChassis = LastTruck(Options.selectedChassis);
			UpdateTruck();
		}else if (colliderName == "CurrentNext") {
			Options.selectedChassis = NextTruck(Options.selectedChassis);
			UpdateTruck();
		}else if (colliderName == "EngineLast") {                             //Engine
			// The selector can't go below the level already owned. Example: owning Performance (1)
			// with the selector at Race (2), one press gives 1, which matches the owned level and
			// hides the upgrade button; a further press returns here with no change.
			if (engineUpgrade == Options.careerModeUpgrades[0]) return; 
			engineUpgrade = Last(engineUpgrade);
			engineUpgradeType.text = upgradeNames[engineUpgrade]; 
			// Shows the full price of the selected level for this chassis, not the difference from
			// the owned level.
			engineUpgradePrice.text = "$" + enginePrices[Options.selectedChassis][engineUpgrade];
			if (engineUpgrade == Options.careerModeUpgrades[0]) engineUpgradeButton.SetActive(false);
		}else if (colliderName == "EngineNext") {
			// The button is shown before incrementing, so stepping up from any level below Race
			// makes buying possible. At Race, Next stays at 2 and the button keeps its state.
			// Example on chassis 0: going from 1 to 2 shows $8000.
			if (engineUpgrade < 2) engineUpgradeButton.SetActive(true);
			engineUpgrade = Next(engineUpgrade);
			engineUpgradeType.text = upgradeNames[engineUpgrade];
			engineUpgradePrice.text = "$" + enginePrices[Options.selectedChassis][engineUpgrade];
		}else if (colliderName == "TiresLast") {                              //Tires
			// Same lower bound as the engine selector, checked against the owned tire level in
			// slot 1.
			if (tireUpgrade == Options.careerModeUpgrades[1]) return; 
			tireUpgrade = Last(tireUpgrade);
			tireUpgradeType.text = upgradeNames[tireUpgrade]; 
			tireUpgradePrice.text = "$" + tirePrices[Options.selectedChassis][tireUpgrade];
			if (tireUpgrade == Options.careerModeUpgrades[1]) tireUpgradeButton.SetActive(false);
		}else if (colliderName == "TiresNext") {
			if (tireUpgrade < 2) tireUpgradeButton.SetActive(true);
			tireUpgrade = Next(tireUpgrade);
			tireUpgradeType.text = upgradeNames[tireUpgrade];
			tireUpgradePrice.text = "$" + tirePrices[Options.selectedChassis][tireUpgrade];
		}else if (colliderName == "FSuspLast") {                              //FSusp
			// Lower bound against the owned front suspension level in slot 2.
			if (fSuspUpgrade == Options.careerModeUpgrades[2]) return; 
			fSuspUpgrade = Last(fSuspUpgrade);
			fSuspUpgradeType.text = upgradeNames[fSuspUpgrade]; 
			fSuspUpgradePrice.text = "$" + suspPrices[Options.selectedChassis][fSuspUpgrade];
			if (fSuspUpgrade == Options.careerModeUpgrades[2]) fSuspUpgradeButton.SetActive(false);
		}else if (colliderName == "FSuspNext") {
			if (fSuspUpgrade < 2) fSuspUpgradeButton.SetActive(true);
			fSuspUpgrade = Next(fSuspUpgrade);
			fSuspUpgradeType.text = upgradeNames[fSuspUpgrade];
			fSuspUpgradePrice.text = "$" + suspPrices[Options.selectedChassis][fSuspUpgrade];
		}else if (colliderName == "RSuspLast") {                              //RSusp
			// Lower bound against the owned rear suspension level in slot 3.
			if (rSuspUpgrade == Options.careerModeUpgrades[3]) return; 
			rSuspUpgrade = Last(rSuspUpgrade);
			rSuspUpgradeType.text = upgradeNames[rSuspUpgrade]; 
			rSuspUpgradePrice.text = "$" + suspPrices[Options.selectedChassis][rSuspUpgrade];
			if (rSuspUpgrade == Options.careerModeUpgrades[3]) rSuspUpgradeButton.SetActive(false);
		}else if (colliderName == "RSuspNext") {
			if (rSuspUpgrade < 2) rSuspUpgradeButton.SetActive(true);
			rSuspUpgrade = Next(rSuspUpgrade);
			rSuspUpgradeType.text = upgradeNames[rSuspUpgrade];
			rSuspUpgradePrice.text = "$" + suspPrices[Options.selectedChassis][rSuspUpgrade];
		}
	}
	
	/// <summary>
	/// Raises an upgrade level by one, held at 2, the last index of the price and name tables.
	/// </summary>
	public virtual int  Next (int level)
	{
		if (level == 2) {
			return level;
		} else {
			return ++level;
		}
	}
	
	/// <summary>
	/// Moves to the next owned chassis in the cyclic order 0, 1, 2, 0 and skips unowned ones. If no
	/// other chassis is owned, or the input is outside 0..2, the input comes back unchanged.
	/// Example: from 0 with only chassis 2 also owned, the first test fails and the second returns
	/// 2.
	/// </summary>
	public virtual int  NextTruck (int level)
	{
		return ((level == 0 && Options.careerModeOwned[1]) 
		? 1
		:  ((level == 0 && Options.careerModeOwned[2]) 
		? 2
		:  ((level == 1 && Options.careerModeOwned[2]) 
		? 2
		:  ((level == 1 && Options.careerModeOwned[0]) 
		? 0
		:  ((level == 2 && Options.careerModeOwned[0]) 
		? 0
		:  ((level == 2 && Options.careerModeOwned[1]) 
		? 1
		: level))))));
	}
	
	/// <summary>
	/// Lowers an upgrade level by one, held at 0.
	/// </summary>
	public virtual int  Last (int level)
	{
		if (level == 0) {
			return level;
		} else {
			return --level;
		}
	}
	
	/// <summary>
	/// Mirror of NextTruck in the order 0, 2, 1, 0. From 1 it tries 0 and then 2, and it returns
	/// the input when no other chassis is owned.
	/// </summary>
	public virtual int  LastTruck (int level)
	{
		return ((level == 0 && Options.careerModeOwned[2]) 
		? 2
		:  ((level == 0 && Options.careerModeOwned[1]) 
		? 1
		:  ((level == 1 && Options.careerModeOwned[0]) 
		? 0
		:  ((level == 1 && Options.careerModeOwned[2]) 
		? 2
		:  ((level == 2 && Options.careerModeOwned[1]) 
		? 1
		:  ((level == 2 && Options.careerModeOwned[0]) 
		? 0
		: level))))));
	}
	
	/// <summary>
	/// Rebuilds all per-truck state and widgets for Options.selectedChassis. It replaces
	/// Options.careerModeDamage and Options.careerModeUpgrades with the arrays saved for that
	/// chassis, so changes to them that were not saved are dropped. For that reason purchases save
	/// through SaveUpgrades before Enter runs this again.
	/// </summary>
	public virtual void  UpdateTruck ()
	{ 
		// Falls back to the lowest owned chassis so the lookups below use a truck the player has.
		if (!Options.careerModeOwned[Options.selectedChassis]) Options.selectedChassis = SelectOwnedTruck();
		// Saving here means that switching trucks with the arrows is also remembered.
		PlayerPrefs.SetInt("careerSelectedChassis", Options.selectedChassis);
		truckClass.text = truckClasses[Options.selectedChassis];                //update truck class
		switch (Options.selectedChassis) {
		case (0):                                                               //update chassis damage and upgrades
			// Each chassis has its own pair of keys. The extra arguments are the default value and
			// length used when a key is missing, so a truck with no saved data reads as condition
			// 1 and level 0 in all four slots.
			Options.careerModeDamage = PlayerPrefsX.GetFloatArray("careerModeTiger", 1, 4);  
			Options.careerModeUpgrades = PlayerPrefsX.GetIntArray("tigerUpgrades", 0, 4);
			break;
		case (1):
			Options.careerModeDamage = PlayerPrefsX.GetFloatArray("careerModeLion", 1, 4);
			Options.careerModeUpgrades = PlayerPrefsX.GetIntArray("lionUpgrades", 0, 4);
			break;
		case (2):
			Options.careerModeDamage = PlayerPrefsX.GetFloatArray("careerModeCheetah", 1, 4);
			Options.careerModeUpgrades = PlayerPrefsX.GetIntArray("cheetahUpgrades", 0, 4);
			break;
		}
		// Turns each slot's upgrade level into the value TruckStats holds for that level: 0 reads
		// stock, 1 performance and 2 race. Any other level leaves the entry at 0.
		TruckStats truckUpgrades = TruckStats.Load();
		int[] upgrades = new int[4];
		for (int i = 0; i < 4; i++) {
			switch (Options.careerModeUpgrades[i]) {
			case (0):
				upgrades[i] = truckUpgrades.trucks[Options.selectedChassis].level[i].stock;
				break;
			case (1):
				upgrades[i] = truckUpgrades.trucks[Options.selectedChassis].level[i].performance;
				break;
			case (2):
				upgrades[i] = truckUpgrades.trucks[Options.selectedChassis].level[i].race;
				break;
			}
		}
		// The engine and suspension values fill every element of their Options arrays; the tire
		// value goes to a single field.
		for (int i = 0; i < Options.engineLevel.Length; i++) {
			Options.engineLevel[i] = upgrades[0];
			Options.frontSuspLevel[i] = upgrades[2];
			Options.rearSuspLevel[i] = upgrades[3];
		}
		Options.tireLevel = upgrades[1];
		//update interface from upgrades/damage
		//engine
		if (Options.careerModeDamage[0] == 1) {
			engineRepairButton.SetActive(false);
			engineRepairPrice.gameObject.SetActive(false);
		} else {
			engineRepairButton.SetActive(true);
			engineRepairPrice.gameObject.SetActive(true);
		}
		engineWearBar.value = Options.careerModeDamage[0];
		// The repair cost is the owned level's price scaled by lost condition, Lerp(price, 0,
		// condition), with condition held to 0..1. Example: chassis 1 at Performance has 11330, so
		// condition 0.5 gives $5665 and condition 0 gives the full 11330.
		engineRepairPrice.text = "$"+Mathf.Round(Mathf.Lerp(enginePrices[Options.selectedChassis][Options.careerModeUpgrades[0]],0,Options.careerModeDamage[0]));
		//tires
		if (Options.careerModeDamage[1] == 1) {
			tireRepairButton.SetActive(false);
			tireRepairPrice.gameObject.SetActive(false);
		} else {
			tireRepairButton.SetActive(true);
			tireRepairPrice.gameObject.SetActive(true);
		}
		tireWearBar.value = Options.careerModeDamage[1];
		tireRepairPrice.text = "$"+Mathf.Round(Mathf.Lerp(tirePrices[Options.selectedChassis][Options.careerModeUpgrades[1]],0,Options.careerModeDamage[1]));
		//fSusp
		if (Options.careerModeDamage[2] == 1) {
			fSuspRepairButton.SetActive(false);
			fSuspRepairPrice.gameObject.SetActive(false);
		} else {
			fSuspRepairButton.SetActive(true);
			fSuspRepairPrice.gameObject.SetActive(true);
		}
		fSuspWearBar.value = Options.careerModeDamage[2];
		fSuspRepairPrice.text = "$"+Mathf.Round(Mathf.Lerp(suspPrices[Options.selectedChassis][Options.careerModeUpgrades[2]],0,Options.careerModeDamage[2]));
		// The stiffness sliders appear only on chassis 1 and 2. On chassis 0 they are hidden and
		// the stored stiffness is left unchanged.
		if (Options.selectedChassis != 0) {
			fSuspStiffness.value = Options.frontStiff;
			fSuspStiffness.gameObject.SetActive(true);
		}else{
			fSuspStiffness.gameObject.SetActive(false);
		}
		//rSusp
		if (Options.careerModeDamage[3] == 1) {
			rSuspRepairButton.SetActive(false);
			rSuspRepairPrice.gameObject.SetActive(false);
		} else {
			rSuspRepairButton.SetActive(true);
			rSuspRepairPrice.gameObject.SetActive(true);
		}
		rSuspWearBar.value = Options.careerModeDamage[3];
		rSuspRepairPrice.text = "$"+Mathf.Round(Mathf.Lerp(suspPrices[Options.selectedChassis][Options.careerModeUpgrades[3]],0,Options.careerModeDamage[3]));
		if (Options.selectedChassis != 0) {
			rSuspStiffness.value = Options.rearStiff;
			rSuspStiffness.gameObject.SetActive(true);
		} else {
			rSuspStiffness.gameObject.SetActive(false);
		}
		// Must run after the upgrade arrays are loaded, because it resets the selectors to the
		// owned levels.
		SetupUpgrades();
	}
	
	/// <summary>
	/// Points each part's selector and name label at the level owned on the current chassis. Each
	/// check compares a field with the value just assigned to it, so it always holds and every
	/// upgrade button starts hidden until a Next arrow moves past the owned level. The upgrade
	/// price labels are not changed here.
	/// </summary>
	public virtual void  SetupUpgrades ()
	{
		//update upgrade type
		engineUpgradeType.text = upgradeNames[Options.careerModeUpgrades[0]];
		engineUpgrade = Options.careerModeUpgrades[0];
		if (engineUpgrade == Options.careerModeUpgrades[0]) engineUpgradeButton.SetActive(false);
		tireUpgradeType.text = upgradeNames[Options.careerModeUpgrades[1]];
		tireUpgrade = Options.careerModeUpgrades[1];
		if (tireUpgrade == Options.careerModeUpgrades[1]) tireUpgradeButton.SetActive(false);
		fSuspUpgradeType.text = upgradeNames[Options.careerModeUpgrades[2]];
		fSuspUpgrade = Options.careerModeUpgrades[2];
		if (fSuspUpgrade == Options.careerModeUpgrades[2]) fSuspUpgradeButton.SetActive(false);
		rSuspUpgradeType.text = upgradeNames[Options.careerModeUpgrades[3]];
		rSuspUpgrade = Options.careerModeUpgrades[3];
		if (rSuspUpgrade == Options.careerModeUpgrades[3]) rSuspUpgradeButton.SetActive(false);
	}
	
	/// <summary>
	/// Entry point for the purchase and repair buttons. Exit hides the shop, and the dialog is made
	/// active before the coroutine starts because each coroutine waits on warning.activeSelf.
	/// </summary>
	public virtual void  ButtonCheck ()
	{
		Exit();
		warning.SetActive(true);
		warningSprite.spriteName = "Normal";
		string colliderName = UICamera.lastHit.collider.name;
		if (colliderName == "EngineUpgrade") {
			StartCoroutine(
				UpgradeEngine());
		}else if (colliderName == "TiresUpgrade") {
			StartCoroutine(
				UpgradeTires());
		}else if (colliderName == "FSuspUpgrade") {
			StartCoroutine(
				UpgradeFSusp());
		}else if (colliderName == "RSuspUpgrade") {
			StartCoroutine(
				UpgradeRSusp());
		}else if (colliderName == "EngineRepair") {                                   //repair
			StartCoroutine(
				RepairEngine());
		}else if (colliderName == "TiresRepair") {
			StartCoroutine(
				RepairTires());
		}else if (colliderName == "FSuspRepair") {
			StartCoroutine(
				RepairFSusp());
		}else if (colliderName == "RSuspRepair") {
			StartCoroutine(
				RepairRSusp());
		}
	}
	
	/// <summary>
	/// Confirms and buys the engine level shown in the selector. It waits until the dialog is
	/// closed from elsewhere, then one more frame, before reading MenuController.yes. A refusal
	/// reopens the shop, too little money leads to StoreMenu, and a purchase ends in SaveUpgrades,
	/// which also reopens the shop.
	/// </summary>
	public virtual IEnumerator  UpgradeEngine ()
	{
		warningText.text = "Purchase engine upgrade for $"+enginePrices[Options.selectedChassis][engineUpgrade]+"?";
		while (warning.activeSelf) yield return null;
		yield return null;
		if (MenuController.yes) {
			// The money check compares against the full price of the selected level. Setting
			// condition to 1 means an upgrade also repairs the part.
			if (Options.careerModeMoney < enginePrices[Options.selectedChassis][engineUpgrade]) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeUpgrades[0] = engineUpgrade;
				Options.careerModeDamage[0] = 1;
				Options.careerModeMoney -= enginePrices[Options.selectedChassis][engineUpgrade];
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// The prompt reuses the label text, but the charge is worked out again from the current level
	/// and condition with the same formula as UpdateTruck, so the two agree while nothing else has
	/// changed.
	/// </summary>
	public virtual IEnumerator  RepairEngine ()
	{
		warningText.text = "Repair engine for " + engineRepairPrice.text + "?";
		while (warning.activeSelf) yield return null;
		yield return null;
		if (MenuController.yes) {
			int repairCost = (int)Mathf.Round(Mathf.Lerp(enginePrices[Options.selectedChassis][Options.careerModeUpgrades[0]],0,Options.careerModeDamage[0]));
			if (Options.careerModeMoney < repairCost) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeDamage[0] = 1;
				Options.careerModeMoney -= repairCost;
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				// Repairs play the attached audio source; upgrades do not.
				audio.Play();
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Same flow as UpgradeEngine, using tirePrices and slot 1.
	/// </summary>
	public virtual IEnumerator  UpgradeTires ()
	{
		warningText.text = "Purchase tire upgrade for $"+tirePrices[Options.selectedChassis][tireUpgrade]+"?";
		while (warning.activeSelf) yield return null;
		yield return null;
		if (MenuController.yes) {
			if (Options.careerModeMoney < tirePrices[Options.selectedChassis][tireUpgrade]) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeUpgrades[1] = tireUpgrade;
				Options.careerModeDamage[1] = 1;
				Options.careerModeMoney -= tirePrices[Options.selectedChassis][tireUpgrade];
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Same flow as RepairEngine, for the tires in slot 1.
	/// </summary>
	public virtual IEnumerator  RepairTires ()
	{
		warningText.text = "Repair tires for " + tireRepairPrice.text + "?";
		while (warning.activeSelf) yield return null;
		yield return null;
		if (MenuController.yes) {
			int repairCost = (int)Mathf.Round(Mathf.Lerp(tirePrices[Options.selectedChassis][Options.careerModeUpgrades[1]],0,Options.careerModeDamage[1]));
			if (Options.careerModeMoney < repairCost) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeDamage[1] = 1;
				Options.careerModeMoney -= repairCost;
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				audio.Play();
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Purchase flow for the front suspension in slot 2. Its prices come from suspPrices, which
	/// front and rear share.
	/// </summary>
	public virtual IEnumerator  UpgradeFSusp ()
	{
		warningText.text = "Purchase front suspension upgrade for $"+suspPrices[Options.selectedChassis][fSuspUpgrade]+"?";
		while (warning.activeSelf) yield return null;
		if (MenuController.yes) {
			if (Options.careerModeMoney < suspPrices[Options.selectedChassis][fSuspUpgrade]) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeUpgrades[2] = fSuspUpgrade;
				Options.careerModeDamage[2] = 1;
				Options.careerModeMoney -= suspPrices[Options.selectedChassis][fSuspUpgrade];
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Repair for slot 2. Because front and rear share suspPrices, the same level and condition
	/// give the same repair cost.
	/// </summary>
	public virtual IEnumerator  RepairFSusp ()
	{
		warningText.text = "Repair front suspension for " + fSuspRepairPrice.text + "?";
		while (warning.activeSelf) yield return null;
		yield return null;
		if (MenuController.yes) {
			int repairCost = (int)Mathf.Round(Mathf.Lerp(suspPrices[Options.selectedChassis][Options.careerModeUpgrades[2]],0,Options.careerModeDamage[2]));
			if (Options.careerModeMoney < repairCost) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeDamage[2] = 1;
				Options.careerModeMoney = Options.careerModeMoney - repairCost;
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				audio.Play();
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Purchase flow for the rear suspension in slot 3.
	/// </summary>
	public virtual IEnumerator  UpgradeRSusp ()
	{
		warningText.text = "Purchase rear suspension upgrade for $"+suspPrices[Options.selectedChassis][rSuspUpgrade]+"?";
		while (warning.activeSelf) yield return null;
		if (MenuController.yes) {
			if (Options.careerModeMoney < suspPrices[Options.selectedChassis][rSuspUpgrade]) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeUpgrades[3] = rSuspUpgrade;
				Options.careerModeDamage[3] = 1;
				Options.careerModeMoney = Options.careerModeMoney - suspPrices[Options.selectedChassis][rSuspUpgrade];
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Repair flow for the rear suspension in slot 3.
	/// </summary>
	public virtual IEnumerator  RepairRSusp ()
	{
		warningText.text = "Repair rear suspension for " + rSuspRepairPrice.text + "?";
		while (warning.activeSelf) yield return null;
		yield return null;
		if (MenuController.yes) {
			int repairCost = (int)Mathf.Round(Mathf.Lerp(suspPrices[Options.selectedChassis][Options.careerModeUpgrades[3]],0,Options.careerModeDamage[3]));
			if (Options.careerModeMoney < repairCost) {
				StartCoroutine(
					StoreMenu());
			} else {
				Options.careerModeDamage[3] = 1;
				Options.careerModeMoney -= repairCost;
				cashLabel.text = "$"+Options.careerModeMoney;
				PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
				audio.Play();
				StartCoroutine(SaveUpgrades());
			}
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Returns the lowest owned chassis index, or 0 when none is owned.
	/// </summary>
	public virtual int  SelectOwnedTruck ()
	{
		for (int i = 0; i < Options.careerModeOwned.Length; i++) {
			if (Options.careerModeOwned[i]) {
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Writes Options.careerModeDamage and Options.careerModeUpgrades back under the same
	/// per-chassis keys that UpdateTruck reads. It then calls Enter, whose UpdateTruck reloads them
	/// so the screen shows the purchase. The first yield delays the write by one frame.
	/// </summary>
	public virtual IEnumerator  SaveUpgrades ()
	{
		yield return null;
		// A chassis index outside 0..2 saves nothing but still re-enters the shop.
		switch (Options.selectedChassis) {
		case (0):                                                               //save chassis damage and upgrades
			PlayerPrefsX.SetFloatArray("careerModeTiger", Options.careerModeDamage);  
			PlayerPrefsX.SetIntArray("tigerUpgrades", Options.careerModeUpgrades);
			break;
		case (1):
			PlayerPrefsX.SetFloatArray("careerModeLion", Options.careerModeDamage);
			PlayerPrefsX.SetIntArray("lionUpgrades", Options.careerModeUpgrades);
			break;
		case (2):
			PlayerPrefsX.SetFloatArray("careerModeCheetah", Options.careerModeDamage);
			PlayerPrefsX.SetIntArray("cheetahUpgrades", Options.careerModeUpgrades);
			break;
		}
		StartCoroutine(Enter());
	}
	
	/// <summary>
	/// Runs when the player cannot afford a purchase, and the shop stays hidden while this notice
	/// is open. Confirming hands control to the store state, and declining reopens the shop.
	/// </summary>
	public virtual IEnumerator  StoreMenu ()
	{
		noMoneyText.text = "You do not have enough money for this purchase.  Go to the store, sell trucks or earn more money to purchase.";
		noMoney.SetActive(true);
		while (noMoney.activeSelf) yield return null;
		yield return null;
		// The store state is entered together with the "Store" object.
		if (MenuController.yes) {
			// Needs a MenuController on the same GameObject. The state list is indexed by the
			// numeric value of MenuState.Store.
			MenuController mc = (MenuController)GetComponent(typeof(MenuController));
			mc.ChangeState(mc.stateList[(int)MenuState.Store], GameObject.Find("Store"));
		} else {
			StartCoroutine(Enter());
		}
	}
	
	/// <summary>
	/// Slider callback. UIProgressBar.current is the widget whose value changed, and the value is
	/// stored both in Options and in PlayerPrefs.
	/// </summary>
	public virtual void  OnFrontChange ()
	{
		Options.frontStiff = UIProgressBar.current.value;
		PlayerPrefs.SetFloat("careerFrontStiff", Options.frontStiff);
	}
	
	/// <summary>
	/// Rear counterpart of OnFrontChange, stored under its own key.
	/// </summary>
	public virtual void  OnRearChange ()
	{
		Options.rearStiff = UIProgressBar.current.value;
		PlayerPrefs.SetFloat("careerRearStiff", Options.rearStiff);
	}
	
	/// <summary>
	/// Root of the shop screen, switched on by Enter and off by Exit.
	/// </summary>
	public GameObject shopMenu;
	
	public GameObject truckOwned;
	
	public GameObject notOwned;
	
	public UILabel truckClass;
	
	/// <summary>
	/// Display names indexed by chassis number, in the same order as the per-chassis PlayerPrefs
	/// keys.
	/// </summary>
	private string[] truckClasses = new string[] {
		"Tiger",
		"Lion",
		"Cheetah"
	};
	
	/// <summary>
	/// Confirmation dialog. The purchase coroutines poll activeSelf and treat its closing as the
	/// player's answer.
	/// </summary>
	public GameObject warning;
	
	public UILabel warningText;
	
	public UISprite warningSprite;
	
	/// <summary>
	/// Not-enough-money notice, polled the same way by StoreMenu.
	/// </summary>
	public GameObject noMoney;
	
	public UILabel noMoneyText;
	
	public UILabel cashLabel;
	
	public UISlider engineWearBar;
	
	public UILabel engineUpgradeType;
	
	public UILabel engineRepairPrice;
	
	public UILabel engineUpgradePrice;
	
	/// <summary>
	/// Level shown in the engine selector, 0 to 2. The arrows keep it at or above the owned level,
	/// and it is the level UpgradeEngine buys.
	/// </summary>
	public int engineUpgrade;
	
	public GameObject engineUpgradeButton;
	
	public GameObject engineRepairButton;
	
	public UISlider tireWearBar;
	
	public UILabel tireUpgradeType;
	
	public UILabel tireRepairPrice;
	
	public UILabel tireUpgradePrice;
	
	/// <summary>
	/// Tire selector level, with the same rules as engineUpgrade.
	/// </summary>
	public int tireUpgrade;
	
	public GameObject tireUpgradeButton;
	
	public GameObject tireRepairButton;
	
	public UISlider fSuspWearBar;
	
	public UILabel fSuspUpgradeType;
	
	public UILabel fSuspRepairPrice;
	
	public UILabel fSuspUpgradePrice;
	
	/// <summary>
	/// Front suspension selector level, with the same rules as engineUpgrade.
	/// </summary>
	public int fSuspUpgrade;
	
	public GameObject fSuspUpgradeButton;
	
	public GameObject fSuspRepairButton;
	
	/// <summary>
	/// Shown only for chassis 1 and 2, and set from Options.frontStiff.
	/// </summary>
	public UISlider fSuspStiffness;
	
	public UISlider rSuspWearBar;
	
	public UILabel rSuspUpgradeType;
	
	public UILabel rSuspRepairPrice;
	
	public UILabel rSuspUpgradePrice;
	
	/// <summary>
	/// Rear suspension selector level, with the same rules as engineUpgrade.
	/// </summary>
	public int rSuspUpgrade;
	
	public GameObject rSuspUpgradeButton;
	
	public GameObject rSuspRepairButton;
	
	/// <summary>
	/// Shown only for chassis 1 and 2, and set from Options.rearStiff.
	/// </summary>
	public UISlider rSuspStiffness;
	
	/// <summary>
	/// Level names indexed by upgrade level 0 to 2, the range that Next and Last keep to.
	/// </summary>
	private string[] upgradeNames = new string[] {
		"Stock",
		"Performance",
		"Race"
	};
	
	/// <summary>
	/// Full purchase prices indexed [chassis][level]. A repair charges part of the owned level's
	/// entry.
	/// </summary>
	private int[][] enginePrices = new int[][] {
		new int[] {
			2660,
			5330,
			8000
		},
		new int[] {
			5660,
			11330,
			17000
		},
		new int[] {
			11600,
			23330,
			35000
		}
	};
	
	/// <summary>
	/// Tire prices, laid out the same way as enginePrices.
	/// </summary>
	private int[][] tirePrices = new int[][] {
		new int[] {
			830,
			1660,
			2500
		},
		new int[] {
			1500,
			3330,
			5000
		},
		new int[] {
			3480,
			6940,
			10400
		}
	};
	
	/// <summary>
	/// Shared by the front and rear suspension, with the same [chassis][level] layout.
	/// </summary>
	private int[][] suspPrices = new int[][] {
		new int[] {
			200,
			400,
			600
		},
		new int[] {
			400,
			830,
			1250
		},
		new int[] {
			830,
			1660,
			2500
		}
	};
}
