/*
 * Contract that both battle vehicles and turrets extend: a settable unlock flag and an integer
 * cost.
 */
using UnityEngine;

namespace Assets.Logic.Velnefen
{
    public delegate void DlgOnUnlock();
    public interface IUnlockable
    {
        bool Unlocked { get; set; }
        int Cost { get; set; }
    }
}
