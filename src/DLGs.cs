namespace Assets.Logic
{
    /// <summary>
    /// The toast callback receives one BTNTypes value: Yes, No or Ok.
    /// </summary>
    public delegate void DLGToast(Assets.Logic.GUIS.Toastz.BTNTypes btnType);
    public delegate void DLGPowerUpTake();
    public delegate void DlgOnGameEnd();
}
