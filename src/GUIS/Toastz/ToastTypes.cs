/*
 * Two toast button layouts; YesNo is zero and so the default.
 */
namespace Assets.Logic.GUIS.Toastz
{
    public enum ToastTypes
    {
        YesNo, OK
    }
}
