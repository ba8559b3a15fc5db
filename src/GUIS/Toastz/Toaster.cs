using UnityEngine;


namespace Assets.Logic.GUIS.Toastz
{
    /// <summary>
    /// Information window, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class Toaster : BaseGUI
    {
        void Start()
        {
            // Registers itself with Manager and then hides itself until a toast is shown.
            Manager.Instance.Toaster = this.gameObject;
            this.gameObject.SetActive(false);
        }
    }
}
