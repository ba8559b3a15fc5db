/*
 * Declares a parameterless, void callback type named for purchases.
 */
namespace Assets.Logic.Velnefen
{
    public delegate void PurchaseHandler();
}
