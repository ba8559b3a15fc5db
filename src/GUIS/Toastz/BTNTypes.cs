namespace Assets.Logic.GUIS.Toastz
{
    /// <summary>
    /// Yes is zero, so an unset BTNTypes value reads as Yes.
    /// </summary>
    public enum BTNTypes
    {
        Yes,No,Ok
    }
}
