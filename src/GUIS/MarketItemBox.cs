using Assets.Logic.GUIS;
using Assets.Logic.GUIS.Toastz;
using Assets.Logic.Velnefen;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.Globalization;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Gui object to handle market item representation, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class MarketItemBox : BaseGUI
    {
        bool isPurchased
        {
            get
            {
                // An item counts as purchased once the store balance for MarketItemID is above
                // zero.
                return StoreInventory.GetItemBalance(MarketItemID) > 0;

            }
        }
        void Start()
        {

            // Every box under the store window rebinds after any purchase, since the event does
            // not say which item was bought.
            this.gameObject.GetComponentInParent<AndroidStoreWindow>().OnPurchase+=new PurchaseHandler(MarketItemBox_OnPurchase);
        }
        public void Bind()
        {
            if(isPurchased)
            {
                // Only swaps in the purchased texture; nothing resets it.
                this.gameObject.GetComponent<RawImage>().texture = this.PurchasedTexture;
            }
           
        }

        private void MarketItemBox_OnPurchase()
        {
            Bind();
        }
        /// <summary>
        /// Purchase the item in stock calling Purchase method in <see cref="Assets.Logic.Velnefen.AndroidStoreWindow" />
        /// </summary>
        public override void Touched()
        {
            base.Touched();
            // Already-owned packs show a notice instead of starting another purchase.
            if (isPurchased)
            {
                Manager.Instance.Toast(i18N.Instance.Labels.ThisPackAllReadyPurchased,
                    ToastTypes.OK);
                return;
            }
            this.gameObject.GetComponentInParent<AndroidStoreWindow>().Purchase(MarketItemID);
        }
        /// <summary>
        /// Gets or sets the market item identifier.
        /// </summary>
        /// <value>
        /// The market item identifier.
        /// </value>
        public string MarketItemID;
        public Texture PurchasedTexture;
    }
}
