/*
 * Holds one lazily created singleton that keeps the state of a match: points, kills, the player,
 * the enemies, active effects and power-ups, and the current mission. It also drives a toast
 * dialog, mission progress, loot generation and the start and end of a match. Creating the
 * singleton loads saved data through DataManager, and ResetManager then copies the saved mission
 * into CurrentMission. Changes to Points feed the gained amount into HandleMissionEvet. EndGame
 * builds a random turret reward with Loot, records the mission result and the best score, saves,
 * and then raises OnGameEnd. Toaster must be assigned before any toast method or button property
 * is used.
 */
using Assets.Logic;
using Assets.Logic.Actors;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Data;
using Assets.Logic.GUIS;
using Assets.Logic.GUIS.Toastz;
using Assets.Logic.Velnefen;
using Assets.Logic.Mission;
using Assets.Logic.Scene;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic
{
public class Manager
{
    private const string toasterName = "Toast";
    /// <summary>
    /// LoadData must run before ResetManager, because ResetManager reads
    /// DataManager.Instance.CurrentData.Mission.
    /// </summary>
    private Manager() 
    {
        DataManager.Instance.LoadData();  
        ResetManager();      
    }

    public GameObject yesBtn;
    /// <summary>
    /// Looks up the "BtnYes" child of Toaster on first read and caches it, so Toaster must already
    /// be set.
    /// </summary>
    public GameObject YesBtn
    {
        get
        {
            if (yesBtn == null)
            {
                yesBtn = Toaster.transform.Find("BtnYes").gameObject;
            }
            return yesBtn;
        }
    }


    public GameObject noBtn;
    /// <summary>
    /// Looks up and caches the "BtnNo" child of Toaster, in the same way as YesBtn.
    /// </summary>
    public GameObject NoBtn
    {
        get
        {
            if (noBtn == null)
            {
                noBtn = Toaster.transform.Find("BtnNo").gameObject;
            }
            return noBtn;
        }
    }

    public GameObject okBtn;
    /// <summary>
    /// Looks up and caches the "BtnOK" child of Toaster, in the same way as YesBtn.
    /// </summary>
    public GameObject OkBtn
    {
        get
        {
            if (okBtn == null)
            {
                okBtn = Toaster.transform.Find("BtnOK").gameObject;
            }
            return okBtn;
        }
    }

    public GameObject Toaster { get; set; }

    private List<PowerUpTypes> activePoweUps;
    public List<PowerUpTypes> ActivePoweUps
    {
        get
        {
            return activePoweUps;
        }
        set { activePoweUps = value; }
    }

    /// <summary>
    /// Activates the toast, writes the message into the Text component of the "TxMessage" child,
    /// and then shows either the Yes/No pair or only OK. A toast type not handled in the switch
    /// leaves the buttons as they were.
    /// </summary>
    public void Toast(string message, ToastTypes toastType)
    {
        Toaster.SetActive(true);
        Toaster.transform.FindChild("TxMessage").gameObject.GetComponent<Text>().text = message;

        switch (toastType)
        {
            case ToastTypes.YesNo:
                YesBtn.SetActive(true);
                NoBtn.SetActive(true);
                OkBtn.SetActive(false);
                break;
            case ToastTypes.OK:
                YesBtn.SetActive(false);
                NoBtn.SetActive(false);
                OkBtn.SetActive(true);
                break;
        }
    }

    public event DLGToast OnToastConfirm;
    /// <summary>
    /// Hides the toast before telling subscribers which button was pressed, so a handler can open a
    /// new toast without it being hidden right afterwards.
    /// </summary>
    public void Confirm(BTNTypes btnType)
    {
        Toaster.SetActive(false);
        if (OnToastConfirm != null)
        {
            OnToastConfirm(btnType);
        }
    }

    public void ClearToast()
    {
        Toaster.SetActive(false);
    }


    public event DLGPowerUpTake OnPowerUpChange;
    /// <summary>
    /// Raises OnPowerUpChange with no arguments; with no subscribers it does nothing.
    /// </summary>
    public void TriggerPowerUpEffects()
    {
        if (OnPowerUpChange != null)
        {
            OnPowerUpChange();
        }
    }

    public List<Effect> ActiveGlobalEffects { get; set; }
    public MissionSet CurrentMission { get; set; }
    public ITurret AchievedTurret { get; set; }

    private int points;
    public int Points
    {
        get { return points; }
        // A positive new value reports only the gain as mission progress, before the field is
        // overwritten. Going from 100 to 150 adds 50. Setting 0, as ResetManager does, or a
        // negative value reports nothing.
        set
        {
            if (value > 0)
            {
                HandleMissionEvet(new MissionSet { MissionType = MissionTypes.CollectNPoints, SetValue = value - points });
            }
            points = value;
        }
    }

    public int KilledEnemies { get; set; }

    public IBatteVehicle Player { get; set; }
    public List<IBatteVehicle> Enemies { get; set; }

    /// <summary>
    /// Adds set.SetValue to CurrentMission only when the mission types match, and does nothing once
    /// DataManager reports all missions complete. Power-up missions also require the same
    /// PowerUpType, where two nulls count as equal. Kill missions that target an enemy type also
    /// require the same EnemyType.
    /// </summary>
    public void HandleMissionEvet(MissionSet set)
    {
        if (DataManager.Instance.IsAllMissionsComplated)
        {
            return;
        }

        if (CurrentMission.MissionType == set.MissionType)
        {
            if (CurrentMission.MissionType == MissionTypes.CollectNPoweUp)
            {
                if (CurrentMission.PowerUpType != set.PowerUpType)
                {
                    return;
                }
            }
            if (CurrentMission.MissionType == MissionTypes.KillNEnemy)
            {
                if (CurrentMission.EnemyType.HasValue)
                {
                    // When the mission targets an enemy type, reading set.EnemyType.Value requires
                    // kill events to carry an EnemyType.
                    if (CurrentMission.EnemyType.Value != set.EnemyType.Value)
                    {
                        return;
                    }
                }
            }

            // Goes through the MissionSet.SetValue setter, which raises OnMissionComplate once the
            // goal is reached.
            CurrentMission.SetValue += set.SetValue;
        }
    }

    public void DeployEffects(ITurret turret)
    {

    }

    /// <summary>
    /// Builds a random turret reward from the match score. The threshold is 4000 + 500 ×
    /// SocketLimit, so a SocketLimit of 2 gives 5000. Points are capped at the threshold, which
    /// puts the rate between 0 and 1 for non-negative scores: 2500 points gives a rate of 0.5. A
    /// random non-enemy turret from DataManager gets a new Guid ID, the rolled effects and a Cost
    /// of 3, and is stored in AchievedTurret.
    /// </summary>
    public void Loot()
    {
        // Clears the previous reward first, so an earlier turret is not left behind.
        Instance.AchievedTurret = null;
        System.Random rand = new System.Random();

            int targetPointTreshold = 4000 + (500 * DataManager.Instance.CurrentData.Vehicle.SocketLimit);
            int pointValue = Points;
            if (pointValue > targetPointTreshold)
            {
                pointValue = targetPointTreshold;
            }
            float rate = (float)pointValue / targetPointTreshold;

            var turrets = DataManager.Instance.Turrets.Where(d => !d.IsEnemyTurret);
            ITurret turret = turrets.ElementAt(rand.Next(turrets.Count()));
            turret.ID = Guid.NewGuid().ToString();

            // The effect count ceiling is floor(3 × rate) with a minimum of 1. A rate of 0.5 gives
            // 1 and a rate of 1.0 gives 3. Random.Next(1, max + 1) then picks between 1 and that
            // ceiling.
            var maxEffects = (int)(3 * rate);
            maxEffects = maxEffects == 0 ? 1 : maxEffects;

            var possibleEffectCount = rand.Next(1, maxEffects + 1);
            if (possibleEffectCount == 0)
            {
                possibleEffectCount = 1;
            }

            var efeectMenu = getEffectMenu(turret.TurretType);
            var effects = new List<Effect>();
            for (int i = 0; i < possibleEffectCount; i++)
            {

                Effect effect = new Effect();
                effect.EffectType = efeectMenu.ElementAt(rand.Next(efeectMenu.Count()));
                // An effect value is a random whole percentage below the truncated rate
                // percentage. A rate of 0.5 gives a value from 0.00 to 0.49. Random.Next(0)
                // returns 0, so a rate below 0.01 yields only zero values.
                int val = (int)(rate * 100);
                effect.EffectValue = rand.Next(val) / 100f;

                // Effects that rolled 0 are dropped, so the list can be shorter than
                // possibleEffectCount, or even empty.
                if (effect.EffectValue > 0f)
                {
                    // A PowerUpBoost effect also needs to know which power-up it lengthens, so one
                    // is drawn from PowerUpEffectMenu.
                    if (effect.EffectType == EffectTypes.PowerUpBoost)
                    {
                        var powerUpTypes = PowerUpEffectMenu();
                        effect.PowerUpType = powerUpTypes.ElementAt(rand.Next(powerUpTypes.Count()));
                    }
                    effects.Add(effect);
               }
            }

            turret.Effects = effects;

            ((IUnlockable)turret).Cost = 3;

            AchievedTurret = turret;
        
    }

    /// <summary>
    /// Shield appears twice among the five entries, so it is picked with probability 2/5.
    /// </summary>
    private IEnumerable<PowerUpTypes> PowerUpEffectMenu()
    {
        return new PowerUpTypes[] { PowerUpTypes.Shield, PowerUpTypes.DoubleDamage, PowerUpTypes.Freeze, PowerUpTypes.Shield, PowerUpTypes.X2 };
    }

    /// <summary>
    /// Returns the effects a turret type may roll. TR3 and TR6 leave out ShellSpeed, and TR8 also
    /// leaves out RangeBoost. Any other turret type gets an empty menu.
    /// </summary>
    private IEnumerable<EffectTypes> getEffectMenu(TurretTypes turretType)
    {
        switch (turretType)
        {
            case TurretTypes.TR1:
            case TurretTypes.TR2:
            case TurretTypes.TR4:
            case TurretTypes.TR5:
            case TurretTypes.TR7:
                return new EffectTypes[]
                {
                                EffectTypes.AttackRate,
                                EffectTypes.DamageBoost,                 
                                EffectTypes.LifeBoost,
                                EffectTypes.RangeBoost,
                                EffectTypes.ShellSpeed,
                               EffectTypes.SpeedBoost,     
                                EffectTypes.PowerUpBoost,                
                };
            case TurretTypes.TR3:
            case TurretTypes.TR6:
                return new EffectTypes[]
                {
                                EffectTypes.AttackRate,
                                EffectTypes.DamageBoost,                 
                                EffectTypes.LifeBoost,
                                EffectTypes.RangeBoost,
                               EffectTypes.SpeedBoost,
                                EffectTypes.PowerUpBoost,                
                };
            case TurretTypes.TR8:
                return new EffectTypes[]
                {
                                EffectTypes.AttackRate,
                                EffectTypes.DamageBoost,                 
                                EffectTypes.LifeBoost,
                               EffectTypes.SpeedBoost,
                                EffectTypes.PowerUpBoost,                
                };
        }
        return new List<EffectTypes>();
    }

    #region End Game
    public event DlgOnGameEnd OnGameEnd;

    /// <summary>
    /// Resets state before loading the death match, so the new scene sees clean lists and zero
    /// points.
    /// </summary>
    public void StartMatch(bool reloadPD)
    {
        ResetManager();
        GameState = GameStates.OnPlay;
        // Loads the scene whose build index is the integer value of Scenes.DeathMatch.
        Application.LoadLevel((int)Scenes.DeathMatch);
    }

    /// <summary>
    /// Loot runs before SaveData, and both run before OnGameEnd. Handlers therefore see
    /// AchievedTurret, the updated MaxPoints and the saved data. GameState becomes Ended only after
    /// the handlers return.
    /// </summary>
    public void EndGame()
    {
        Loot();
        // Achieved is recomputed from progress at the end of every match, so it can also turn back
        // to false.
        CurrentMission.Achieved = CurrentMission.IsComplated;

        if (DataManager.Instance.CurrentData.MaxPoints < Instance.points)
        {
            DataManager.Instance.CurrentData.MaxPoints = Instance.points;
        }

        DataManager.Instance.SaveData();
        if (OnGameEnd != null)
        {
            OnGameEnd();
        }
        GameState = GameStates.Ended;
    }
    #endregion


    #region Game Interface
    public bool PlayerMoving { get; set; }
    public GameStates GameState { get; set; }
    public bool isPaused { get; set; }
    /// <summary>
    /// Replaces each list with a new empty one instead of clearing it, so references taken earlier
    /// keep their old contents. It also reloads CurrentMission from the saved data.
    /// </summary>
    public void ResetManager()
    {
        CurrentMission = DataManager.Instance.CurrentData.Mission;

        ActiveGlobalEffects = new List<Effect>();
        ActivePoweUps = new List<PowerUpTypes>();
        Enemies = new List<IBatteVehicle>();

        // Resetting through the Points setter with 0 skips the mission report.
        KilledEnemies = Points = 0;
    }
    #endregion


    /// <summary>
    /// Only writes the message to the Unity console.
    /// </summary>
    public void Notify(string Message)
    {
        Debug.Log(Message);
    }



    private static Manager instance;
    /// <summary>
    /// Created on first access; the constructor's data load happens at that moment.
    /// </summary>
    public static Manager Instance
    {
        get
        {
            instance = instance ?? new Manager();
            return instance;
        }
    }

}
}
