/*
 * Declares a mount-change callback and a touch callback that receives its sender as object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    public delegate void DLGOnMountChange();
    public delegate void DlgOnTouch(object sender);
}
