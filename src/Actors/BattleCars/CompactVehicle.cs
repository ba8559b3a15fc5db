/*
 * Holds a vehicle's values as a plain serializable object with no scene presence. It implements
 * the same vehicle and unlock interfaces as the scene component, so it can stand wherever an
 * IBatteVehicle is expected. GO is always null, IsDestroyed and ISMooving always report false, and
 * the remaining members are plain auto-properties.
 */
using System;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Velnefen;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Logic.Actors.BattleCars
{
    [Serializable]
    public class CompactVehicle : IBatteVehicle,IUnlockable
    {
        #region IBatteVehicle Members
         
        public int WaveLimit { get; set; }
        public String tmp { get; set; }

        public String Label { get; set; }

        public GameObject[] Sockets { get; set; }

        public float Life { get; set; }

        public float MaxLife { get; set; }

        public BattleVehicles VehicleType { get; set; }

        public List<ITurret> Turrets { get; set; }

        public Boolean IsSelected { get; set; }

        public Vector3? CenterPoint { get; set; }

        public bool Unlocked{ get; set; }

        public int Cost { get; set; }

        public UnityEngine.GameObject GO
        {
            get
            {
                return null;
            }
            set
            {
                
            }
        }
        #endregion
        public CompactVehicle()
        {
            tmp = "dd";
            // Life is still 0 at this point, so MaxLife also starts at 0 until something assigns
            // it.
            MaxLife = Life;
            // Starts as an empty list, so callers can add turrets right away.
            Turrets = new List<ITurret>();
        }

        /// <summary>
        /// Keeps the event's delegate field out of serialization, so subscribers are not saved with
        /// the vehicle's data.
        /// </summary>
        [field: System.NonSerialized]
        public event DlgOnPreDestroy OnpreDestroy;

        #region IBatteVehicle Members


        public float Speed
        {
            get;
            set;
        }

        public bool Locked
        {
            get;
            set;
        }

        public bool IsEnemy
        {
            get;
            set;
        }

        public int BattleValue
        {
            get;
            set;
        }

        public bool IsDestroyed
        {
            get { return false; }
        }

        #endregion

        #region IBatteVehicle Members


        public int SocketLimit
        {
            get;
            set;
        }

        #endregion

        #region IBatteVehicle Members

        public BattleVehicles PreReqVehicle
        {
            get;
            set;
        }

        #endregion

        #region IBatteVehicle Members


        public bool ISMooving
        {
            get
            {
                return false;
            }
            // Assignments are discarded, and the getter always reports a stationary vehicle.
            set
            {
                
            }
        }

        #endregion
    }
}
