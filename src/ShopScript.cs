/*
 * Runs the ship shop from PlayerPrefs. The flags "ship2" and "ship3" record ownership,
 * "currentship" records the selection (default 1), and ship 1 needs no flag. Each label reads
 * Selected, Owned or its price. Clicking an unowned ship stores the choice and asks Menu to
 * confirm. BuyYes then deducts the price, sets the flag and reuses the click handler to select the
 * ship. PlayerController reads "currentship" at each new game to pick the ship design.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScript : MonoBehaviour {

    public static ShopScript shopscript;
    public Text ship1, ship2, ship3;

    //0 buy nothing
    //2 buy ship2
    //3 buy ship 3
    private int choice = 0;

	// Use this for initialization
	void Start ()
    {
        shopscript = this;

        //check the ships owmership
        if(PlayerPrefs.GetInt("currentship", 1) == 1)
        {
            // With no saved selection ship 1 counts as selected.
            ship1.text = "Selected";
        }
        else
        {
            ship1.text = "Owned";
        }

        // Ships 2 and 3 show their price until their flag is 1.
        if(PlayerPrefs.GetInt("ship2", 0) == 1)
        {
            if (PlayerPrefs.GetInt("currentship", 1) == 2)
            {
                ship2.text = "Selected";
            }
            else
            {
                ship2.text = "Owned";
            }
        }
        else
        {
            ship2.text = "1000 Spare Parts";
        }

        if(PlayerPrefs.GetInt("ship3", 0) == 1)
        {
            if (PlayerPrefs.GetInt("currentship", 1) == 3)
            {
                ship3.text = "Selected";
            }
            else
            {
                ship3.text = "Owned";
            }
        }
        else
        {
            ship3.text = "2000 Spare Parts";
        }

        


    }

    public void OnClick1()
    {
        // Selecting ship 1 repaints the other labels, since one of them showed Selected; clicking
        // it while selected does nothing.
        if (PlayerPrefs.GetInt("currentship", 1) != 1)
        {
            PlayerPrefs.SetInt("currentship", 1);
            ship1.text = "Selected";
            if (PlayerPrefs.GetInt("ship2", 0) == 1)
            {
                ship2.text = "Owned";
            }
            else
            {
                ship2.text = "1000 Spare Parts";
            }

            if (PlayerPrefs.GetInt("ship3", 0) == 1)
            {
                ship3.text = "Owned";
            }
            else
            {
                ship3.text = "2000 Spare Parts";
            }

        }
        else
        {
            return;
        }
    }

    public void OnClick2()
    {
        //if you own the ship, you could choose to use it
        if(PlayerPrefs.GetInt("currentship", 1) != 2 && PlayerPrefs.GetInt("ship2", 0) == 1)
        {
            // Owned and not selected: it becomes selected and ship 1 drops to Owned.
            PlayerPrefs.SetInt("currentship", 2);
            ship2.text = "Selected";
            ship1.text = "Owned";

            if (PlayerPrefs.GetInt("ship3", 0) == 1)
            {
                ship3.text = "Owned";
            }
            else
            {
                ship3.text = "2000 Spare Parts";
            }
        }
        //does you not own it, buy it with spareparts (1000)
        else
        {
            // Reached when ship 2 is unowned or already selected; only the unowned case opens the
            // purchase prompt.
            if (PlayerPrefs.GetInt("currentship", 1) != 2)
            {
                choice = 2;
                Menu.menuInstance.BuyConfirm("Buy for 1000 spare parts?");
            }
            else
            {
                return;
            }
        }
    }

    public void OnClick3()
    {
        if (PlayerPrefs.GetInt("currentship", 1) != 3 && PlayerPrefs.GetInt("ship3", 0) == 1)
        {
            PlayerPrefs.SetInt("currentship", 3);
            ship3.text = "Selected";
            ship1.text = "Owned";

            if (PlayerPrefs.GetInt("ship2", 0) == 1)
            {
                ship2.text = "Owned";
            }
            else
            {
                if (PlayerPrefs.GetInt("currentship", 1) != 3)
                {
                    ship2.text = "1000 Spare Parts";
                }
            }
        }
        else
        {
            // As with ship 2, only an unowned ship 3 opens the prompt.
            if (PlayerPrefs.GetInt("currentship", 1) != 3)
            {
                choice = 3;
                Menu.menuInstance.BuyConfirm("Buy for 2000 spare parts?");
            }
            else
            {
                return;
            }
        }
    }

    public void BuyYes()
    {
        // The price is deducted only when the balance covers it, so 1500 parts buys ship 2 and
        // leaves 500; otherwise the prompt closes and a warning shows.
        int sparePartsCount = PlayerPrefs.GetInt("spareparts", 0);

        if(choice == 2)
        {
            if(sparePartsCount >= 1000)
            {
                //reduct the amount in playerprefs and display
                sparePartsCount -= 1000;
                // The ownership flag must be set before OnClick2 runs, so that it finds the ship
                // owned and selects it instead of prompting again.
                PlayerPrefs.SetInt("spareparts", sparePartsCount);
                Menu.menuInstance.sparePartsAmount.text = "Spare Parts : " + sparePartsCount;

                //set ship2 to own
                PlayerPrefs.SetInt("ship2", 1);

                //hide confirm pannel
                Menu.menuInstance.buyConfirmPanel.SetActive(false);

                //call on Click2 to set it to selected
                OnClick2();
            }
            else
            {
                //not enough parts, buy more, assuming this popup will show
                Menu.menuInstance.buyConfirmPanel.SetActive(false);
                Menu.menuInstance.showWarningWithMessage("Not enough spare parts.");
            }
        }
        else if(choice == 3)
        {
            if (sparePartsCount >= 2000)
            {
                //reduct the amount in playerprefs and display
                sparePartsCount -= 2000;
                PlayerPrefs.SetInt("spareparts", sparePartsCount);
                Menu.menuInstance.sparePartsAmount.text = "Spare Parts : " + sparePartsCount;

                //set ship3 to own
                PlayerPrefs.SetInt("ship3", 1);

                //hide confirm pannel
                Menu.menuInstance.buyConfirmPanel.SetActive(false);

                //call on Click3 to set it to selected
                OnClick3();
            }
            else
            {
                //not enough parts, buy more, assuming this popup will show
                Menu.menuInstance.buyConfirmPanel.SetActive(false);
                Menu.menuInstance.showWarningWithMessage("Not enough spare parts.");
            }
        }

    }

    /// <summary>
    /// Closes the prompt without touching choice or the balance.
    /// </summary>
    public void BuyNo()
    {
        //nth to do, since player change mind
        Menu.menuInstance.buyConfirmPanel.SetActive(false);
    }
}
