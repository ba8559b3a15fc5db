/*
 * Shows one vehicle as a thumbnail; Start adds a locked notice and the price to the label.
 * Touching an unlocked vehicle selects it as CurrentData.Vehicle. Touching a locked one opens a
 * yes/no unlock toast, whose handler checks the gold and that the prerequisite vehicle is unlocked
 * before deducting, saving and raising OnUnlock.
 */
using System;
using System.Linq;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Data;
using Assets.Logic.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.Velnefen;
using Assets.Logic.GUIS;

namespace Assets.Logic.GUIS
{
public class VehicleBox : BaseGUI
{

    public event DlgOnUnlock OnUnlock;

    public IBatteVehicle Vehicle { get; set; }
    private IUnlockable VehicleULck { get { return Vehicle; } }

    public override void Touched()
    {
        if (!VehicleULck.Unlocked)
        {
            Manager.Instance.OnToastConfirm += Instance_OnToastConfirm;
            Manager.Instance.Toast(String.Format(i18N.Instance.Labels.DoYouWantToUnlock, VehicleULck.Cost.ToString()), Toastz.ToastTypes.YesNo);
        }
        else
        {
            // Assigned before base.Touched(), so anything that call triggers already sees the new
            // selection.
            DataManager.Instance.CurrentData.Vehicle = Vehicle;
        }
        base.Touched();
        gameObject.transform.Find("Selector").gameObject.SetActive(true);
      
    }

    void Instance_OnToastConfirm(Toastz.BTNTypes btnType)
    {
        Manager.Instance.OnToastConfirm -= Instance_OnToastConfirm;
        if (btnType != Toastz.BTNTypes.Yes) return;


        if (!VehicleULck.Unlocked && DataManager.Instance.CurrentData.Gold >= VehicleULck.Cost)
        {
            // Refuses the unlock unless some non-enemy vehicle of type PreReqVehicle is already
            // unlocked; if no such vehicle exists in the list, the unlock is always refused.
            if (!DataManager.Instance.CurrentData.Vehicles.Any(d => d.VehicleType == Vehicle.PreReqVehicle && ((IUnlockable)d).Unlocked && !d.IsEnemy))
            {
                Manager.Instance.Toast(i18N.Instance.Labels.UnlockPreviousVehicles, Toastz.ToastTypes.OK);
                return;
            }


            DataManager.Instance.CurrentData.Gold -= VehicleULck.Cost;
            VehicleULck.Unlocked = true;
            DataManager.Instance.SaveData();


            if (OnUnlock != null) OnUnlock();
        }
        else
        {
            Manager.Instance.Toast(i18N.Instance.Labels.NotEnoughGems, Toastz.ToastTypes.OK);
        }

    }

    void Start()
    {
        var tex = gameObject.transform.Find("Text");
        var txt = Vehicle.Label;
        if (!VehicleULck.Unlocked)
        {
            // A locked vehicle's label gains two lines, e.g. " LOCKED!" and "300 Gold".
            txt += Environment.NewLine + " LOCKED!";
            txt += Environment.NewLine + VehicleULck.Cost + " Gold";
        }
        tex.gameObject.GetComponent<Text>().text = txt;

    }

}
}
