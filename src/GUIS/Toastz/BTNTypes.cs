namespace Assets.Logic.GUIS.Toastz
{
    /// <summary>
    /// BTNYes is zero, so an unset BTNTypes value reads as Yes.
    /// </summary>
    public enum BTNTypes
    {
        BTNYes,BTNNo,BTNOk
    }
}
