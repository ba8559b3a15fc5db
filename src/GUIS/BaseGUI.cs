/*
 * Unity behaviour whose Touched method raises OnTouch with itself when a handler is attached.
 */
using UnityEngine;
using Assets.Logic.Velnefen;

namespace Assets.Logic.GUIS
{
    public class BaseGUI:MonoBehaviour
    {
        public event DlgOnTouch OnTouch;

        public virtual void Touched()
        {
            if (OnTouch != null)
                OnTouch(this);
        }
    }

}
