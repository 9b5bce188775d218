/*
 * Maps store product IDs to purchase requests that callers make by list index, and records whether
 * the latest request was consumable. Awake publishes this object through a static accessor.
 * IsInitialized returns false, so RestorePurchases always logs a failure and returns. A coroutine
 * polls a completion flag every half second, branches on buyRewardID, then clears the flag.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class IAPController : MonoBehaviour
{    
    /// <summary>
    /// Awake overwrites this on each call, so the object whose Awake ran last is the one Instance
    /// returns.
    /// </summary>
    private static IAPController instance;

    private bool iAPBuyingFinished;
    /// <summary>
    /// The value -1 matches none of the 0 to 3 branches in RewardedFinishedCheck, so a finished
    /// purchase without an ID is only logged.
    /// </summary>
    private int buyRewardID = -1;

    [Header("SKU iapName List's")]
    private List<string> iapNamesConsumable = new List<string>{"coin_pack_1", "coin_pack_2", "special_offer_coins_1"};
    private List<string> iapNamesNonConsumable = new List<string>{"remove_ads", "carrots_doubler"};

    private List<string> iapNamesConsumable_Android = new List<string>{"coin_pack_1", "coin_pack_2", "special_offer_coins_1"};
    private List<string> iapNamesNonConsumable_Android = new List<string>{"remove_ads", "carrots_doubler"};

    private List<string> iapNamesConsumable_iOS = new List<string>{"coin_pack_1", "coin_pack_2", "special_offer_coins_1"};
    private List<string> iapNamesNonConsumable_iOS = new List<string>{"remove_ads", "carrots_doubler"};
   
    [Header("Standard prices for Android / iOS")]
    public List<float> standardPrices;

    private SavingScript savingScript;

    [Header("Success")]
    private bool success;
    
    [Header("UserBuyed")]
    public bool userBuyed;

	private object button_noads;
	/// <summary>
	/// The buy methods set this before calling BuyProductID, so it reflects the most recent
	/// request.
	/// </summary>
	private bool consumable = true;

	public static IAPController Instance { get { return instance; } }

	private void Awake()
    {
        instance = this;
    }

    private void Start() 
    {       
    }

    public void BuySomeConsumableProduct(int nr) 
    {
        consumable = true;
        // Here nr is a zero-based list index, so 0 gives "coin_pack_1"; a value outside 0 to 2
        // makes the List indexer throw ArgumentOutOfRangeException.
        BuyProductID(iapNamesConsumable[nr]);
    }

    public void BuySomeNonConsumableProduct(int nr) 
    {
		consumable = false;
        BuyProductID(iapNamesNonConsumable[nr]);
    }


	public void InitializePurchasing()       
    {
        Debug.Log("FUNCTION: InitializePurchasing");
        IsInitialized();
    }

    private bool IsInitialized()
    {
       return false;
    }

    private void BuyProductID(string productId)
    {
      
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
    }

    IEnumerator RewardedFinishedCheck()
    {
        // A single WaitForSeconds is created once and yielded on every pass of the loop.
        WaitForSeconds wait = new WaitForSeconds(0.5f);

        while (true)
        {
            if (iAPBuyingFinished)
            {
                Debug.Log("IAPController: BuyingFinishedCheck");

                if (buyRewardID == 0)
                {

                }
                else if (buyRewardID == 1)
                {

                }
                else if (buyRewardID == 2)
                {

                }
                else if (buyRewardID == 3)
                {

                }
                
                // Clearing the flag means the next poll won't handle the same completion again.
                iAPBuyingFinished = false;
            }

            yield return wait;            
        }
    }

	/// <summary>
	/// This consumable parameter hides the field with the same name inside the method.
	/// </summary>
	public string LocalizedPrice(bool consumable, int productNumber)
	{
		return "";
	}
}
