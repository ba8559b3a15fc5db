/*
 * Shows one turret as a thumbnail and handles touches on it. Start picks the label and a normal or
 * locked texture from Turret, which the owner must assign first. Touched either offers to buy a
 * locked turret through a yes/no toast or, once the turret is unlocked, focuses it and toggles it
 * on the selected vehicle. Mounting adds a copy to Vehicle.Turrets, evicting the last one when all
 * sockets are full; unmounting removes it; then socket indices are renumbered and OnMountChange
 * fires. A confirmed purchase deducts gold, marks the turret and its TurretTressure entry
 * unlocked, saves, and fires OnUnlock.
 */
using System;
using System.Linq;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Data;
using Assets.Logic.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.Velnefen;
using Assets.Logic.GUIS;
using Assets.Logic.Utils;
using i18N = Assets.Logic.Globalization.i18N;

namespace Assets.Logic.GUIS
{
public class TurretBox : BaseGUI
{
    public Texture ChainGun;
    public Texture  Plasma;
    public Texture ShotGun;
    public Texture Laser;
    public Texture Miner;
    public Texture Rocket;
    public Texture Shocker;
    public Texture Sniper;

    public Texture LCKChainGun;
    public Texture LCKPlasma;
    public Texture LCKShotGun;
    public Texture LCKLaser;
    public Texture LCKMiner;
    public Texture LCKRocket;
    public Texture LCKShocker;
    public Texture LCKSniper;

    public event DlgOnUnlock OnUnlock;
    public event DlgOnUnlock OnMountChange;

    /// <summary>
    /// When true, the box only displays and focuses its turret, with no unlock prompt and no
    /// mounting.
    /// </summary>
    public bool AbstractBox { get; set; }

    public ITurret Turret { get; set; }
    /// <summary>
    /// ITurret converts to IUnlockable implicitly, giving typed access to Unlocked and Cost.
    /// </summary>
    private IUnlockable TurretUnLck { get { return Turret; } }

    void Start()
    {
        var tex = gameObject.transform.Find("Text");
        var txt = Turret.Label;
        tex.gameObject.GetComponent<Text>().text = txt;

        // Types without a case, including the EN ones, keep the prefab's texture.
        switch (Turret.TurretType)
        {
            case TurretTypes.TR1:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? Plasma : LCKPlasma;
                break;
            case TurretTypes.TR2:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? ChainGun : LCKChainGun;
                break;
            case TurretTypes.TR3:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? Laser : LCKLaser;
                break;
            case TurretTypes.TR4:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? ShotGun : LCKShotGun;
                break;
            case TurretTypes.TR5:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? Rocket : LCKRocket;
                break;
            case TurretTypes.TR6:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? Sniper : LCKSniper;
                break;
            case TurretTypes.TR7:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? Shocker : LCKShocker;
                break;
            case TurretTypes.TR8:
                gameObject.GetComponent<RawImage>().texture = TurretUnLck.Unlocked ? Miner : LCKMiner;
                break;
            case TurretTypes.EN1:
                break;
            case TurretTypes.EN2:
                break;
            case TurretTypes.EN3:
                break;
            default:
                break;
        }
    }

    void Turret_OnMountChange()
    {
    }

    void OnDestroy()
    {
        Turret.OnMountChange -= Turret_OnMountChange;
    }

    public override void Touched()
    {

        // Locked turrets in a normal box stop here with an unlock offer; the answer arrives in
        // Instance_OnToastConfirm.
        if (!TurretUnLck.Unlocked && !AbstractBox)
        {
            Manager.Instance.OnToastConfirm += Instance_OnToastConfirm;
            Manager.Instance.Toast(String.Format(i18N.Instance.Labels.DoYouWantToUnlock, TurretUnLck.Cost.ToString()), Toastz.ToastTypes.YesNo);
            return;
        }

        // Requires a scene object named "InfoBox" that carries an InfoTextOBJ.
        GameObject.Find("InfoBox").GetComponent<InfoTextOBJ>().Bind(Turret);
        base.Touched();
        gameObject.transform.Find("Selector").gameObject.SetActive(true);
        DataManager.Instance.FocusTurret = Turret;

        if (AbstractBox) return;

        if (!Turret.Mounted)
        {
            if (DataManager.Instance.CurrentData.Vehicle == null)
            {
                Manager.Instance.Toast(i18N.Instance.Labels.SelectAVehicle, Toastz.ToastTypes.OK);
                return;
            }

            // If the vehicle already holds a turret with this ID, nothing changes and
            // OnMountChange is not raised.
            if (DataManager.Instance.CurrentData.Vehicle.Turrets.Any(d => d.ID == Turret.ID)) return;

            // When every socket is taken, the most recently added turret is unmounted to make
            // room. Example: SocketLimit 2 with [A, B] mounted and C touched ends as [A, C], with
            // B's TurretTressure entry marked not mounted.
            if (DataManager.Instance.CurrentData.Vehicle.SocketLimit <= DataManager.Instance.CurrentData.Vehicle.Turrets.Count)
            {
                var lastMountedTurret = DataManager.Instance.CurrentData.Vehicle.Turrets.Last();
                DataManager.Instance.CurrentData.TurretTressure.First(d => d.ID == lastMountedTurret.ID).Mounted = false;
                DataManager.Instance.CurrentData.Vehicle.Turrets = DataManager.Instance.CurrentData.Vehicle.Turrets.Where(d => d.ID != lastMountedTurret.ID).ToList();
            }

            // The vehicle stores a new Turret filled from this one, not the TurretTressure object
            // itself, so the two are matched by ID elsewhere.
            var mturret = new Turret();
            InterfaceMapper.Map<ITurret>(Turret, mturret);


            DataManager.Instance.CurrentData.Vehicle.Turrets.Add(mturret);
            Turret.Mounted = true;
            
        }
        else
        {
            // First throws if the vehicle has no turret with this ID, so Mounted must agree with
            // Vehicle.Turrets.
            var turret = DataManager.Instance.CurrentData.Vehicle.Turrets.First(d => d.ID == Turret.ID);
            DataManager.Instance.CurrentData.Vehicle.Turrets = DataManager.Instance.CurrentData.Vehicle.Turrets.Where(d => d.ID != turret.ID).ToList();
            Turret.Mounted = false;
        }


        // Renumbers the sockets in list order after any change; removing B from [A0, B1, C2]
        // leaves [A0, C1].
        for (int i = 0; i < DataManager.Instance.CurrentData.Vehicle.Turrets.Count; i++)
        {
            DataManager.Instance.CurrentData.Vehicle.Turrets[i].SocketIndex = i;
        }

        if (OnMountChange != null) OnMountChange();

    }

    void Instance_OnToastConfirm(Toastz.BTNTypes btnType)
    {
        Manager.Instance.OnToastConfirm -= Instance_OnToastConfirm;
        if (btnType != Toastz.BTNTypes.Yes) return;

        if (!TurretUnLck.Unlocked && DataManager.Instance.CurrentData.Gold >= TurretUnLck.Cost)
        {
            DataManager.Instance.CurrentData.Gold -= TurretUnLck.Cost;
            Turret.Unlocked = true;

            // The TurretTressure entry with the same ID is also marked unlocked, so the saved list
            // records the purchase even if that entry is a different object from Turret.
            var bakedVehicle = DataManager.Instance.CurrentData.TurretTressure.First(d => d.ID == Turret.ID) as IUnlockable;
            bakedVehicle.Unlocked = true;
            DataManager.Instance.SaveData();


            if (OnUnlock != null) OnUnlock();
        }
        else
        {
            Manager.Instance.Toast(i18N.Instance.Labels.NotEnoughGems, Toastz.ToastTypes.OK);
        }

    }
}
}
