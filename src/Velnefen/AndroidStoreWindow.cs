/*
 * Runs a store window that hooks Soomla store events on Android and credits gems for market
 * purchases. SoomlaGS.Initialized makes the store initialize only once per process; later windows
 * reuse it and call the init handler directly. On other platforms, when billing is unsupported, or
 * once the store is ready, the "PleaseWait" object is hidden. A purchase credits gems from
 * MarketDictionary only for an item ID not yet recorded in PurchasedItems, then saves, shows a
 * toast and raises OnPurchase.
 */
using Assets.Logic.Data;
using Soomla.Store;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.Globalization;
using Assets.Logic.GUIS;
using UnityEngine;

namespace Assets.Logic.Velnefen
{

    public class AndroidStoreWindow : MonoBehaviour
    {
        /// <summary>
        /// Maps each product ID to the number of gems it credits. First throws if a purchased ID is
        /// not listed here.
        /// </summary>
        public static Dictionary<string, int> MarketDictionary = new Dictionary<string, int> { { SoomlaGS.Prod1ID, 20 }, { SoomlaGS.Prod2ID, 50 }, { SoomlaGS.Prod3ID, 120 } };

        public event PurchaseHandler OnPurchase;
        public event PurchaseHandler OnInit;


        void Start()
        {
            // The window starts inactive; the init handler activates it.
            gameObject.SetActive(false);

            if (Application.platform == RuntimePlatform.Android)
            {
                StoreEvents.OnBillingNotSupported += onBillingNotSupported;
                StoreEvents.OnMarketPurchase += onMarketPurchase;

                if (!SoomlaGS.Initialized)
                {
                    StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
                    SoomlaStore.Initialize(new SoomlaGS());
                }
                else
                {
                    onSoomlaStoreInitialized();
                }
            }
            else
            {
                clearLoading();
            }
            // Hide runs last, so when the store was already initialized, the window ends Start
            // inactive after the init handler has activated it.
            Hide();
        }

        private void clearLoading()
        {
            GameObject.Find("PleaseWait").SetActive(false);
        }


        public void onSoomlaStoreInitialized()
        {
            SoomlaGS.Initialized = true;

            clearLoading();
            gameObject.SetActive(true);
            if (OnInit != null)
            {
                OnInit();
            }
        }

        public void onBillingNotSupported()
        {
            clearLoading();
        }

        /// <summary>
        /// Every box in Boxes needs a MarketItemBox component, which is rebound before the window
        /// becomes visible.
        /// </summary>
        public void Show()
        {
            foreach (GameObject box in Boxes)
            {
                box.GetComponent<MarketItemBox>().Bind();
            }
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Rebinds the TurretArmory on the "Canvas" object before hiding, so it reflects any gems
        /// just added.
        /// </summary>
        public void Hide()
        {
            GameObject.Find("Canvas").GetComponent<TurretArmory>().bindData();
            gameObject.SetActive(false);
        }

        public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
        {
            // A purchase of an ID already recorded is not credited again, but the window is still
            // hidden.
            if (!DataManager.Instance.CurrentData.PurchasedItems.Any(d => d == pvi.ItemId))
            {
                var marketprod = MarketDictionary.First(d => d.Key == pvi.ItemId);

                DataManager.Instance.CurrentData.PurchasedItems.Add(pvi.ItemId);
                DataManager.Instance.CurrentData.Gold += marketprod.Value;
                DataManager.Instance.SaveData();
                Manager.Instance.Toast(i18N.Instance.Labels.ItemPurchased, Assets.Logic.GUIS.Toastz.ToastTypes.OK);
                if (OnPurchase != null)
                {
                    OnPurchase();
                }
            }
            Hide();
        }

        /// <summary>
        /// Takes away the full current balance of each of the three goods through StoreInventory.
        /// </summary>
        public void Refund()
        {
            StoreInventory.TakeItem(SoomlaGS.Prod1ID, StoreInventory.GetItemBalance(SoomlaGS.Prod1ID));
            StoreInventory.TakeItem(SoomlaGS.Prod2ID, StoreInventory.GetItemBalance(SoomlaGS.Prod2ID));
            StoreInventory.TakeItem(SoomlaGS.Prod3ID, StoreInventory.GetItemBalance(SoomlaGS.Prod3ID));
        }



        public GameObject[] Boxes;
        /// <summary>
        /// BuyItem only starts the purchase; gems are credited later in onMarketPurchase. Any
        /// exception message is shown in an OK toast.
        /// </summary>
        public void Purchase(string itemID)
        {
            try
            {
                StoreInventory.BuyItem(itemID);
            }
            catch (System.Exception ex)
            {
                Manager.Instance.Toast(ex.Message, Assets.Logic.GUIS.Toastz.ToastTypes.OK);
            }
        }

    }


}
