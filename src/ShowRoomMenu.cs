/*
 * Runs the career-mode showroom, where the player buys and sells three trucks indexed 0 to 2 in
 * Options.careerModeOwned. ButtonCheck hides the menu, shows a confirmation dialog and starts the
 * coroutine for the truck whose button was hit. Each coroutine polls until the dialog closes,
 * reads MenuController.yes, updates money and ownership in Options and PlayerPrefs, and usually
 * restarts Enter. Enter calls Setup, which corrects the selected chassis, refreshes the Buy/Sell
 * labels, saves ownership and loads the selected truck's part levels into Options.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class ShowRoomMenu : State
{
	public ShowRoomMenu() => id = MenuState.ShowRoom;

    /// <summary>
    /// Returns an already finished enumerator, so all its work happens at the call, and
    /// StartCoroutine(Enter()) reopens and refreshes the menu within the same frame.
    /// </summary>
    public override IEnumerator Enter()
    {
        showRoomMenu.SetActive(true);
        Setup();
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override void Exit() => showRoomMenu.SetActive(false);

    /// <summary>
    /// Hides the showroom before showing the warning dialog, so only the dialog is on screen. It
    /// then picks the truck by the collider name of the last UI hit, and the chosen coroutine fills
    /// in warningText.
    /// </summary>
    public virtual void ButtonCheck()
    {
        Exit();
        warning.SetActive(true);
        warningSprite.spriteName = "Normal";
        var hitName = UICamera.lastHit.collider.name;

        if (hitName == "TigerBuySell")
        {
            StartCoroutine(Tiger());
        }
        else if (hitName == "LionBuySell")
        {
            StartCoroutine(Lion());
        }
        else if (hitName == "CheetahBuySell")
        {
            StartCoroutine(Cheetah());
        }
    }

    /// <summary>
    /// Buys the Tiger for 35000 when it is not owned, otherwise sells it for 10000; declining
    /// either prompt just reopens the menu. With 20000 cash, a confirmed purchase opens the noMoney
    /// dialog instead, and confirming that switches to the store.
    /// </summary>
    public virtual IEnumerator Tiger()
    {
        if (!Options.careerModeOwned[0])
        {
            warningText.text = "Are you sure you want to purchase the Tiger for $35000?";
            // Polls once per frame until the warning object is deactivated, then waits one more
            // frame before reading the static MenuController.yes flag.
            while (warning.activeSelf){ yield return null; }

            yield return null;

            if (MenuController.yes)
            {
                if (Options.careerModeMoney < 35000)
                {
                    noMoneyText.text = "You do not have enough money for this purchase.  " +
                        "Go to the store, sell trucks or earn more money to purchase.";

                    noMoney.SetActive(true);
                    while (noMoney.activeSelf) { yield return null; }

                    yield return null;

                    if (MenuController.yes)
                    {
                        var mc = GetComponent<MenuController>();
                        // The store state is entered together with the object named "Store".
                        mc.ChangeState(mc.stateList[(int)MenuState.Store], GameObject.Find("Store"));
                        yield break;
                    }
                    StartCoroutine(Enter());
                    yield break;
                }

                Options.careerModeOwned[0] = true;
                // The newly bought truck becomes the selection. The purchase, the selection and
                // the money are saved right away.
                Options.selectedChassis = 0;
                PlayerPrefsX.SetBoolArray("careerModeOwned", Options.careerModeOwned);
                PlayerPrefs.SetInt("careerSelectedChassis", Options.selectedChassis);

                Options.careerModeMoney -= 35000;
                cashLabel.text = "$" + Options.careerModeMoney;
                PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);

                // On a new career (the flag reads true when unset), the first purchase shows help,
                // advances the controller's stateNum and resets the Tiger's records. It then ends
                // without calling Enter, so the showroom stays hidden.
                if (PlayerPrefsX.GetBool("newCareer", true))
                {
                    var mc = GetComponent<MenuController>();
                    mc.helpLabel.text = "Good Job! Head down to season options and sign up for your first season.";
                    mc.helpMenu.SetActive(true);
                    mc.stateNum += 1;

                    PlayerPrefsX.SetFloatArray("careerModeTiger", new float[] { 1f, 1f, 1f, 1f });
                    PlayerPrefsX.SetIntArray("tigerUpgrades", new int[] { 0, 0, 0, 0 });
                    yield break;
                }
            }
            else
            {
                StartCoroutine(Enter());
                yield break;
            }
        }
        else
        {
            warningText.text = "Are you sure you want to sell the Tiger for $10000?";
            while (warning.activeSelf){ yield return null; }

            yield return null;

            if (MenuController.yes)
            {
                // Only the in-memory flag changes here. The Enter call below runs Setup, which
                // saves careerModeOwned and moves the selection to another owned truck if the sold
                // one was selected.
                Options.careerModeOwned[0] = false;

                Options.careerModeMoney += 10000;
                cashLabel.text = "$" + Options.careerModeMoney;
                PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
            }
            else
            {
                StartCoroutine(Enter());
                yield break;
            }
        }

        // Reached after any confirmed sale and after a purchase outside a new career. The truck's
        // four damage values go back to 1 and its four upgrade slots to 0, so a resold or rebought
        // truck starts stock.
        PlayerPrefsX.SetFloatArray("careerModeTiger", new float[] { 1f, 1f, 1f, 1f });
        PlayerPrefsX.SetIntArray("tigerUpgrades", new int[] { 0, 0, 0, 0 });
        StartCoroutine(Enter());
    }

    /// <summary>
    /// Follows the same flow as Tiger with a price of 75000 and a resale of 30000. Ownership and
    /// selection are not written to PlayerPrefs here; the final Enter call runs Setup, which saves
    /// both.
    /// </summary>
    public virtual IEnumerator Lion()
    {
        if (!Options.careerModeOwned[1])
        {
            warningText.text = "Are you sure you want to purchase the Lion for $75000?";
            while (warning.activeSelf){ yield return null; }

            yield return null;

            if (MenuController.yes)
            {
                if (Options.careerModeMoney < 75000)
                {
                    noMoneyText.text = "You do not have enough money for this purchase.  " +
                        "Go to the store, sell trucks or earn more money to purchase.";

                    noMoney.SetActive(true);
                    while (noMoney.activeSelf){ yield return null; }

                    yield return null;
                    if (MenuController.yes)
                    {
                        var mc = GetComponent<MenuController>();
                        mc.ChangeState(mc.stateList[(int)MenuState.Store], GameObject.Find("Store"));
                        yield break;
                    }
                    StartCoroutine(Enter());
                    yield break;
                }

                Options.careerModeOwned[1] = true;
                Options.selectedChassis = 1;

                Options.careerModeMoney -= 75000;
                cashLabel.text = "$" + Options.careerModeMoney;
                PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
            }
            else
            {
                StartCoroutine(Enter());
                yield break;
            }
        }
        else
        {
            warningText.text = "Are you sure you want to sell the Lion for $30000?";
            while (warning.activeSelf){ yield return null; }

            yield return null;

            if (MenuController.yes)
            {
                Options.careerModeOwned[1] = false;

                Options.careerModeMoney += 30000;
                cashLabel.text = "$" + Options.careerModeMoney;
                PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
            }
            else
            {
                StartCoroutine(Enter());
                yield break;
            }
        }

        PlayerPrefsX.SetFloatArray("careerModeLion", new float[] { 1f, 1f, 1f, 1f });
        PlayerPrefsX.SetIntArray("lionUpgrades", new int[] { 0, 0, 0, 0 });
        StartCoroutine(Enter());
    }

    /// <summary>
    /// Follows the same flow as Lion for index 2, priced at 150000 with a resale of 60000.
    /// </summary>
    public virtual IEnumerator Cheetah()
    {
        if (!Options.careerModeOwned[2])
        {
            warningText.text = "Are you sure you want to purchase the Cheetah for $150000?";
            while (warning.activeSelf){ yield return null; }

            yield return null;

            if (MenuController.yes)
            {
                if (Options.careerModeMoney < 150000)
                {
                    noMoneyText.text = "You do not have enough money for this purchase.  " +
                      "Go to the store, sell trucks or earn more money to purchase.";

                    noMoney.SetActive(true);
                    while (noMoney.activeSelf){ yield return null; }

                    yield return null;

                    if (MenuController.yes)
                    {
                        var mc = GetComponent<MenuController>();
                        mc.ChangeState(mc.stateList[(int)MenuState.Store], GameObject.Find("Store"));
                        yield break;
                    }
                    StartCoroutine(Enter());
                    yield break;
                }

                Options.careerModeOwned[2] = true;
                Options.selectedChassis = 2;

                Options.careerModeMoney -= 150000;
                cashLabel.text = "$" + Options.careerModeMoney;
                PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
            }
            else
            {
                StartCoroutine(Enter());
                yield break;
            }
        }
        else
        {
            warningText.text = "Are you sure you want to sell the Cheetah for $60000?";
            while (warning.activeSelf){ yield return null; }

            yield return null;

            if (MenuController.yes)
            {
                Options.careerModeOwned[2] = false;

                Options.careerModeMoney += 60000;
                cashLabel.text = "$" + Options.careerModeMoney;
                PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
            }
            else
            {
                StartCoroutine(Enter());
                yield break;
            }
        }

        PlayerPrefsX.SetFloatArray("careerModeCheetah", new float[] { 1f, 1f, 1f, 1f });
        PlayerPrefsX.SetIntArray("cheetahUpgrades", new int[] { 0, 0, 0, 0 });
        StartCoroutine(Enter());
    }

    public virtual void Setup()
    {
        // A selection that points at an unowned truck, for example after a sale, moves to the
        // first owned truck, or to 0 if none is owned.
        if (!Options.careerModeOwned[Options.selectedChassis])
            Options.selectedChassis = SelectOwnedTruck();

        if (Options.careerModeOwned[0])
        {
            tigerBuy.text = "Sell";
            tigerPrice.text = "$10,000";
        }
        else
        {
            tigerBuy.text = "Buy";
            tigerPrice.text = "$35,000";
        }

        if (Options.careerModeOwned[1])
        {
            lionBuy.text = "Sell";
            lionPrice.text = "$30,000";
        }
        else
        {
            lionBuy.text = "Buy";
            lionPrice.text = "$75,000";
        }

        if (Options.careerModeOwned[2])
        {
            cheetahBuy.text = "Sell";
            cheetahPrice.text = "$60,000";
        }
        else
        {
            cheetahBuy.text = "Buy";
            cheetahPrice.text = "$150,000";
        }

        PlayerPrefsX.SetBoolArray("careerModeOwned", Options.careerModeOwned);
        PlayerPrefs.SetInt("careerSelectedChassis", Options.selectedChassis);

        // Loads the selected truck's stored damage and upgrade arrays, with 1 and 0 as the
        // fallback values and 4 as the length when nothing is stored.
        switch (Options.selectedChassis)
        {
            case 0:
                Options.careerModeDamage = PlayerPrefsX.GetFloatArray("careerModeTiger", 1, 4);
                Options.careerModeUpgrades = PlayerPrefsX.GetIntArray("tigerUpgrades", 0, 4);
                break;
            case 1:
                Options.careerModeDamage = PlayerPrefsX.GetFloatArray("careerModeLion", 1, 4);
                Options.careerModeUpgrades = PlayerPrefsX.GetIntArray("lionUpgrades", 0, 4);
                break;
            case 2:
                Options.careerModeDamage = PlayerPrefsX.GetFloatArray("careerModeCheetah", 1, 4);
                Options.careerModeUpgrades = PlayerPrefsX.GetIntArray("cheetahUpgrades", 0, 4);
                break;
        }

        TruckStats ts = TruckStats.Load();

        int[] selectedLevel = new int[4];

        // Upgrade values 0, 1 and 2 pick the stock, performance or race figure of that part from
        // the TruckStats table, and any other value leaves 0. For example, Tiger upgrades {1, 0,
        // 2, 0} give the engine its performance level, the tires stock, the front suspension race
        // and the rear suspension stock.
        for (var i = 0; i < 4; i++)
        {
            switch (Options.careerModeUpgrades[i])
            {
                case 0:
                    selectedLevel[i] = ts.trucks[Options.selectedChassis].level[i].stock;
                    break;
                case 1:
                    selectedLevel[i] = ts.trucks[Options.selectedChassis].level[i].performance;
                    break;
                case 2:
                    selectedLevel[i] = ts.trucks[Options.selectedChassis].level[i].race;
                    break;
            }
        }

        // Slot 0 fills every engine entry, and slots 2 and 3 fill every front and rear suspension
        // entry; frontSuspLevel and rearSuspLevel must be at least as long as engineLevel.
        for (var i = 0; i < Options.engineLevel.Length; i++)
        {
            Options.engineLevel[i] = selectedLevel[0];
            Options.frontSuspLevel[i] = selectedLevel[2];
            Options.rearSuspLevel[i] = selectedLevel[3];
        }

        Options.tireLevel = selectedLevel[1];

        // Hides the race button when the season's race count is reached, when no season length is
        // stored (read as 0), or when no truck is owned. For example, with a season length of 5 it
        // disappears once seasonRaceNum is 5.
        if (Options.seasonRaceNum == PlayerPrefs.GetInt("careerSeasonLength") ||
            PlayerPrefs.GetInt("careerSeasonLength", 0) == 0 ||
            (!Options.careerModeOwned[0] &&
            !Options.careerModeOwned[1] &&
            !Options.careerModeOwned[2]))
            raceButton.SetActive(false);
        else
            raceButton.SetActive(true);
    }

    /// <summary>
    /// Returns the lowest owned index, for example 1 for ownership {false, true, true}, and 0 when
    /// none is owned.
    /// </summary>
    public virtual int SelectOwnedTruck()
    {
        for (int i = 0; i < Options.careerModeOwned.Length; i++)
            if (Options.careerModeOwned[i])
                return i;
        return 0;
    }

    /// <summary>
    /// Uses the same store transition the coroutines take when the player accepts the no-money
    /// prompt.
    /// </summary>
    public virtual void GoToStore()
    {
        var mc = GetComponent<MenuController>();
        mc.ChangeState(mc.stateList[(int)MenuState.Store], GameObject.Find("Store"));
    }

    /// <summary>
    /// Reopens the showroom through Enter, which also reruns Setup.
    /// </summary>
    public virtual void Cancel() => StartCoroutine(Enter());

    /// <summary>
    /// Root object shown by Enter and hidden by Exit and ButtonCheck.
    /// </summary>
    public GameObject showRoomMenu;

    public GameObject raceButton;

    public UILabel tigerPrice;

    public UILabel tigerBuy;

    public UILabel lionPrice;

    public UILabel lionBuy;

    public UILabel cheetahPrice;

    public UILabel cheetahBuy;

    /// <summary>
    /// Confirmation dialog; the coroutines wait for it to be deactivated before reading the answer.
    /// </summary>
    public GameObject warning;

    public UILabel warningText;

    public UISprite warningSprite;

    /// <summary>
    /// Insufficient-funds dialog, which the coroutines activate and wait on the same way as
    /// warning.
    /// </summary>
    public GameObject noMoney;

    public UILabel noMoneyText;

    /// <summary>
    /// Shows money as a plain number after "$", unlike the fixed price labels, which include
    /// thousands separators.
    /// </summary>
    public UILabel cashLabel;
}
