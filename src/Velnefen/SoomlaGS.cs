/*
 * Declares the Soomla store assets: three lifetime goods, each bought through the market under its
 * product ID at 0.99, with no currencies, currency packs or categories. The static IDs also key
 * AndroidStoreWindow.MarketDictionary. The static Initialized flag is shared by all store windows.
 */
using Soomla.Store;


namespace Assets.Logic.Velnefen
{
    public class SoomlaGS : IStoreAssets
    {
        public static string Prod1ID = "t_upd_pck_1";
        public static string Prod2ID = "t_upd_pck_2";
        public static string Prod3ID = "t_upd_pck_3";
        public static bool Initialized;


        public int GetVersion()
        {
            return 1;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[0];
        }

        public VirtualGood[] GetGoods()
        {
            // The gem counts in the names, 20, 50 and 120, match the amounts credited through
            // MarketDictionary.
            return new[] {
                new LifetimeVG("20 Gems Pack", "Get 20 gems", Prod1ID, new PurchaseWithMarket(Prod1ID, 0.99)),
                new LifetimeVG("50 Gems Pack", "Get 50 gems", Prod2ID, new PurchaseWithMarket(Prod2ID, 0.99)),
                new LifetimeVG("120 Gems Pack", "Get 120 gems", Prod3ID, new PurchaseWithMarket(Prod3ID, 0.99))

            };
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[0];
        }

        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[0];
        }
    }
}
