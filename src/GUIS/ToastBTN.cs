using Assets.Logic.GUIS.Toastz;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// The buttons that are on the toast, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class ToastBTN : BaseGUI
    {
        public void XXS()
        {
        }

        public void ToastConfirm()
        {
            // Passes this button's type to subscribers of OnToastConfirm, such as GameOverMenu's
            // delete confirmation.
            Manager.Instance.Confirm(btnType);
        }
        /// <summary>
        /// Gets or sets the type of the button.
        /// </summary>
        /// <value>
        /// The type of the button.
        /// </value>
        public BTNTypes btnType;

    }

}
