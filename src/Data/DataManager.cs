/*
 * Singleton that holds the fixed catalog of vehicles and turrets and keeps the player's progress
 * in a BinaryFormatter file under Unity's persistent data path. LoadData must run before anything
 * reads CurrentData, because it either deserializes the save or builds and saves a new game.
 * SaveData moves on to the next mission when the current one is complete, strips runtime state
 * with Purify, then overwrites the file. The BakedData setter records the chosen vehicle and
 * turret IDs, and the getter reloads from disk and reattaches those turrets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Actors.Shells;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Velnefen;
using Assets.Logic.Mission;

namespace Assets.Logic.Data
{
    public class DataManager
    {
        public const int TurretLimit = 15;

        /// <summary>
        /// Missions stop being generated once the mission level index passes this value.
        /// </summary>
        public const int LevelLimit = 50;

        private static DataManager instance;

        /// <summary>
        /// Snapshot written by the BakedData setter and read by its getter; it keeps only the
        /// vehicle and its selected turrets.
        /// </summary>
        private PlayerData bake;

        private IEnumerable<ITurret> playerTurrets;

        private DataManager()
        {
            // Player vehicles form an unlock chain through PreReqVehicle (TP2, then TP1, TP3,
            // TP4), with costs of 20, 40 and 80 and one more socket at each step; only TP2 starts
            // unlocked.
            this.Vehicles = new List<IBatteVehicle>
            {
                new CompactVehicle{VehicleType=BattleVehicles.TP2, Life=75,Speed=12,Unlocked=true,IsEnemy=false,SocketLimit=1,Label="Buggy",Turrets=new List<ITurret>()},
                new CompactVehicle{VehicleType=BattleVehicles.TP1, Life=100,Speed=12 ,IsEnemy=false,Label="Duster",SocketLimit=2,Cost=20,PreReqVehicle=BattleVehicles.TP2,Turrets=new List<ITurret>()},
                new CompactVehicle{VehicleType=BattleVehicles.TP3, Life=125,Speed=12,IsEnemy=false,Label="Titan" ,SocketLimit=3,Cost=40,PreReqVehicle=BattleVehicles.TP1,Turrets=new List<ITurret>()},
                new CompactVehicle{VehicleType=BattleVehicles.TP4, Life=150,Speed=12,IsEnemy=false,Label="Goliath",SocketLimit=4,Cost=80,PreReqVehicle=BattleVehicles.TP3,Turrets=new List<ITurret>()},
                
                new CompactVehicle{IsSelected=true,VehicleType=BattleVehicles.EN1,Life=100,IsEnemy=true,BattleValue=25,Speed=10},
                new CompactVehicle{IsSelected=true,VehicleType=BattleVehicles.EN5,Life=100,IsEnemy=true,BattleValue=25,Speed=10},
                new CompactVehicle{IsSelected=true,VehicleType=BattleVehicles.EN6,Life=120,IsEnemy=true,BattleValue=25,Speed=8,WaveLimit=7},
                new CompactVehicle{IsSelected=true,VehicleType=BattleVehicles.EN4,Life=130,IsEnemy=true,BattleValue=25,Speed=10,WaveLimit=20},
                new CompactVehicle{IsSelected=true,VehicleType=BattleVehicles.EN2, Life=35,IsEnemy=true,BattleValue=100,Speed=20,WaveLimit=30},
                new CompactVehicle{IsSelected=true,VehicleType=BattleVehicles.EN3,Life=400,IsEnemy=true,BattleValue=50,Speed=10,WaveLimit=40},
            };

            // Four player turrets, three enemy turrets flagged IsEnemyTurret, then four more
            // player turrets; the new-game setup in LoadData takes the TR1 entry from here.
            this.Turrets = new List<ITurret>
            {
                new CompactTurret{ShootDelay=50, STSDelay=5, Range=20, TurretType=TurretTypes.TR1, Label="Plasma", Shell=new CompactShell{ Damage=40,Speed=20}},
                new CompactTurret{ShootDelay=5, STSDelay=5, Range=10, TurretType=TurretTypes.TR3, Label="Laser", Shell=new CompactShell{ Damage=15}},
                new CompactTurret{ShootDelay=70, STSDelay=5, Range=20, TurretType=TurretTypes.TR4, Label="Multi Shot", Shell=new CompactShell{ Damage=10,Speed=20}},
                new CompactTurret{ShootDelay=150, STSDelay=5, Range=20, TurretType=TurretTypes.TR5, Label="Rocket", Shell=new CompactShell{ Damage=43,Speed=12}},
                
                new CompactTurret{ShootDelay=50, STSDelay=5, Range=20, TurretType=TurretTypes.EN1, Label="Enemy Plasma", IsEnemyTurret=true, Shell=new CompactShell{ Damage=25,Speed=20}},
                new CompactTurret{ShootDelay=50, STSDelay=5, Range=20, TurretType=TurretTypes.EN2, Label="Enemy ShotGun", IsEnemyTurret=true, Shell=new CompactShell{ Damage=10,Speed=20}},
                new CompactTurret{ShootDelay=10, STSDelay=5, Range=20, TurretType=TurretTypes.EN3, Label="Enemy Chain Gun", IsEnemyTurret=true, Shell=new CompactShell{ Damage=3,Speed=20}},

                new CompactTurret{ShootDelay=120, STSDelay=5, Range=50, TurretType=TurretTypes.TR6, Label="Sniper",  Shell=new CompactShell{ Damage=15,Speed=20}},
                new CompactTurret{ShootDelay=50, STSDelay=5, Range=20, TurretType=TurretTypes.TR7, Label="Shocker",  Shell=new CompactShell{ Damage=20,Speed=20}},
                new CompactTurret{ShootDelay=100, STSDelay=10, Range=100, TurretType=TurretTypes.TR8, Label="Mine",  Shell=new CompactShell{ Damage=40,Speed=0}},
                new CompactTurret{ShootDelay=10, STSDelay=5, Range=20, TurretType=TurretTypes.TR2, Label="Gatling",  Shell=new CompactShell{ Damage=5,Speed=20}},
            };
        }

        public string DataPath
        {
            get { return Path.Combine(Application.persistentDataPath, "sw.pdt"); }
        }

        public static DataManager Instance
        {
            get
            {
                instance = instance ?? new DataManager();
                return instance;
            }
        }

        public IUnlockable FocusUnlockable { get; set; }

        public ITurret FocusTurret { get; set; }

        public PlayerData CurrentData { get; set; }

        public PlayerData BakedData
        {
            get
            {
                // Reloads from disk, replacing CurrentData, and clears mounts before the snapshot
                // is reapplied.
                LoadData();
                CurrentData.Purify();

               
                // The vehicle is the shared catalog object found by type, and bake must already
                // have been set by the setter.
                CurrentData.Vehicle = this.Vehicles.First(d => d.VehicleType == bake.Vehicle.VehicleType);
                var selectedTIDS = bake.Vehicle.Turrets.Select(d => d.ID).ToList();
                // Turrets are matched by ID against the stored collection, so they follow its
                // order rather than the order they were selected in.
                CurrentData.Vehicle.Turrets = CurrentData.TurretTressure.Where(d => selectedTIDS.Contains(d.ID)).ToList();

                // Socket indices are renumbered from zero in that order, e.g. three matched
                // turrets get 0, 1 and 2.
                for (int i = 0; i < CurrentData.Vehicle.Turrets.Count; i++)
                    CurrentData.Vehicle.Turrets.ElementAt(i).SocketIndex = i;


               
                return CurrentData;
            }
            set
            {
                // Only the vehicle type and the turret IDs of the given value are kept; its
                // turrets are replaced by the matching ones in CurrentData.TurretTressure, so IDs
                // not found there are dropped.
                bake = new PlayerData();
              
                bake.Vehicle = this.Vehicles.First(d => d.VehicleType == value.Vehicle.VehicleType);
                var selectedTIDS = value.Vehicle.Turrets.Select(d => d.ID).ToList();
                bake.Vehicle.Turrets = CurrentData.TurretTressure.Where(d => selectedTIDS.Contains(d.ID)).ToList();

            }
        }

        public IEnumerable<IBatteVehicle> Vehicles { get; set; }

        public IEnumerable<ITurret> Turrets { get; set; }

        public IEnumerable<ITurret> PlayerTurrets
        {
            get
            {
                // The cached value is a deferred LINQ query, so it is evaluated again on each
                // enumeration, but it stays bound to the Turrets sequence that existed when it was
                // created.
                if (this.playerTurrets == null)
                    this.playerTurrets = this.Turrets.Where(d => !d.IsEnemyTurret);
                
                return this.playerTurrets;
            }
        }

        public void Delete()
        {
            // Without a focused turret nothing happens; otherwise every stored turret with its ID
            // is removed and the data is saved at once.
            if (FocusTurret != null)
            {
                CurrentData.TurretTressure = CurrentData.TurretTressure.Where(d => d.ID != Instance.FocusTurret.ID).ToList();
                SaveData();

                FocusUnlockable = null;
            }
        }

        public bool IsAllMissionsComplated
        {
            // Becomes true only once a mission past LevelLimit, level 51, has been created.
            get { return CurrentData != null && CurrentData.Mission != null && CurrentData.Mission.LevelIndex > LevelLimit; }
        }

        public int LevelIndex
        {
            // Falls back to level 1 before any data or mission exists.
            get { return CurrentData == null || CurrentData.Mission == null ? 1 : CurrentData.Mission.LevelIndex; }
        }

        public void GetNextMission()
        {
            // Level 50 still produces a level 51 mission; after that the current mission stays as
            // it is.
            if (IsAllMissionsComplated)
                return;

            var nextMission = new MissionSet();
            nextMission.LevelIndex = CurrentData.Mission.LevelIndex + 1;
            nextMission.MissionType = MissionTypes.KillNEnemy;


            // Mission types advance by integer value, and past the largest MissionTypes value the
            // KillNEnemy default set above is kept, so the sequence wraps.
            var mtVal = (int)CurrentData.Mission.MissionType + 1;
            var maxMT = Enum.GetValues(typeof(MissionTypes)).Cast<MissionTypes>().Max();

            if (mtVal <= (int)maxMT)
                nextMission.MissionType = (MissionTypes)mtVal;
            
                switch (nextMission.MissionType)
                {
                    case MissionTypes.KillNEnemy:
                        // Every third level sets only a goal of half the level index, rounded
                        // down, with no EnemyType, e.g. level 9 gives 4.
                        if (nextMission.LevelIndex % 3 == 0)
                    {
                        nextMission.GoalValue = nextMission.LevelIndex / 2;
                    }
                        else
                        {
                            // The enemy pool grows with the level: EN1 and EN5 always, EN4 above
                            // 5, EN6 above 10, EN3 and EN2 above 17; the goal is the level divided
                            // by 6, e.g. level 13 gives 2.
                            var etypes = new List<BattleVehicles>();
                            etypes.Add(BattleVehicles.EN1);
                            etypes.Add(BattleVehicles.EN5);
                            if (nextMission.LevelIndex > 5)
                                etypes.Add(BattleVehicles.EN4);
                            if (nextMission.LevelIndex > 10)
                                etypes.Add(BattleVehicles.EN6);
                            if (nextMission.LevelIndex > 17)
                            {
                                etypes.Add(BattleVehicles.EN3);
                                etypes.Add(BattleVehicles.EN2);
                            }
                            nextMission.EnemyType = etypes.ElementAt(new System.Random().Next(etypes.Count));
                            nextMission.GoalValue = nextMission.LevelIndex / 6;
                        }

                        // Low levels give 0 (level 4 / 6), so the goal is raised to 1.
                        if (nextMission.GoalValue == 0)
                            nextMission.GoalValue = 1;

                        break;

                    case MissionTypes.CollectNPoints:
                    case MissionTypes.InflictNDamage:
                        // The goal grows linearly, e.g. level 5 needs 1000.
                        nextMission.GoalValue = 200 * nextMission.LevelIndex;
                        break;

                    case MissionTypes.CollectNPoweUp:
                        // Picks a random integer from 0 up to the largest PowerUpTypes value
                        // inclusive and casts it to the enum.
                        nextMission.PowerUpType = (Assets.Logic.Actors.PowerUps.PowerUpTypes)new System.Random().Next((int)Enum.GetValues(typeof(Assets.Logic.Actors.PowerUps.PowerUpTypes)).Cast<Assets.Logic.Actors.PowerUps.PowerUpTypes>().Max() + 1);
                        nextMission.GoalValue = 1;
                        break;

                    default:
                        break;
                }

            // Replaces the mission in memory only; SaveData writes it afterwards.
            CurrentData.Mission = nextMission;

        }

        public void LoadData()
        {
            if (File.Exists(DataPath))
            {

                using (FileStream fs = new FileStream(DataPath, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();

                    CurrentData = (PlayerData)formatter.Deserialize(fs);

                    // Saved vehicles get empty turret lists, so mounts are rebuilt later instead
                    // of being read from the file.
                    if(CurrentData.Vehicles!=null)
                    foreach (var item in CurrentData.Vehicles)
                    {
                        item.Turrets = new List<ITurret>();
                    }

                    fs.Close();
                }
            }
            else
            {
                // A new game gets the catalog's player vehicles, 5 gold, TR1 unlocked and
                // unmounted as the only owned turret, and a level 1 mission to collect 250 points,
                // and it is saved at once.
                this.CurrentData = new PlayerData();

                this.CurrentData.Vehicles = this.Vehicles.Where(d => !d.IsEnemy).ToList();
                this.CurrentData.Gold = 5;


                var initTurret = this.Turrets.First(d => !d.IsEnemyTurret && d.TurretType == TurretTypes.TR1);
                ((IUnlockable)initTurret).Unlocked = true;
                initTurret.Mounted = false;
                this.CurrentData.TurretTressure.Add(initTurret);

                this.CurrentData.Mission = new MissionSet { LevelIndex = 1, MissionType = MissionTypes.CollectNPoints, GoalValue = 250 };

                this.SaveData();
            }
        }

        public void SaveData()
        {
            // A completed mission is replaced before writing, except past LevelLimit, where
            // GetNextMission leaves it unchanged.
            if (CurrentData.Mission.IsComplated)
                GetNextMission();


            // FileMode.Create overwrites any existing save, and Purify runs first so the vehicle
            // selection, mounts and Mission.SetValue are not written.
            using (Stream fs = File.Open(DataPath, FileMode.Create))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                CurrentData.Purify();
                formatter.Serialize(fs, CurrentData);
                fs.Close();
            }
        }

    }
}
