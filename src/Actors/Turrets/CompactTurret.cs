using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.Shells;
using Assets.Logic.Velnefen;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Logic.Actors.Turrets
{
    /// <summary>
    /// Turret object manager
    /// </summary>
    [Serializable]
    public class CompactTurret :ITurret, IUnlockable
    {

        /// <summary>
        /// Mount value holder
        /// </summary>
        private bool mounted;

        /// <summary>
        /// The event is skipped in serialization, so listeners must subscribe again after loading.
        /// </summary>
        [field: NonSerialized]
        public event DLGOnMountChange OnMountChange;

        //Constructor provided to append deserializable variables
        public CompactTurret()
        {
            Effects = new List<Effect>();
            // Every new instance gets a fresh ID, so a loaded turret's saved ID must overwrite it.
            ID = Guid.NewGuid().ToString();
        }
        
        /// <summary>
        /// Mounted attribute to prevent isntance of effect
        /// </summary>
        public bool Mounted
        {
            get
            {
                return mounted;
            }
            set
            {
                mounted = value;
                // Listeners are notified on every assignment, even when the value does not change.
                if (OnMountChange != null)
                {
                    OnMountChange();
                }
            }
        }

        #region Properties
        /// <summary>
        /// Atack speeds
        /// </summary>
        public int ShootDelay { get; set; }

        public int STSDelay { get; set; }
        
        //Socket index property to attach over vehicles
        public int SocketIndex { get; set; }

        //Shell associated with turret
        public IShell Shell { get; set; }

        //Parent instance
        public IBatteVehicle Parent { get; set; }

        //Effects provided by turret
        public IEnumerable<Effect> Effects { get; set; }

        /// <summary>
        /// Turret range atack
        /// </summary>
        public float Range { get; set; }

        /// <summary>
        /// Turret type
        /// </summary>
        public TurretTypes TurretType { get; set; }

        /// <summary>
        /// Turret enemy flag
        /// </summary>
        public bool IsEnemyTurret { get; set; }


        /// <summary>
        /// Turret unique label
        /// </summary>
        public string Label
        { get; set; }

        #endregion

        /// <summary>
        /// Overrided to string method
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string txt = this.TurretType.ToString() + Environment.NewLine;
            if (Effects != null)
            {
                foreach (Effect effect in Effects)
                {
                    // Locked turrets show one "?" line per effect, so the number of effects is
                    // visible but not their values.
                    if (Unlocked)
                    {
                        if (effect.EffectType == EffectTypes.PowerUpBoost)
                        {
                            txt += effect.PowerUpType.ToString() +" "+ effect.DumpedValue + Environment.NewLine;
                        }
                        else
                        {
                            txt += effect.EffectType.ToString() +" "+ effect.DumpedValue+ Environment.NewLine;
                        }
                    }
                    else
                    {
                        txt += "?" + Environment.NewLine;
                    }
                }
            }
            return txt;
        }

        #region IUnlockable members

        /// <summary>
        /// Unique ID for the unlockable item
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Save the current state of the item
        /// </summary>
        public bool Unlocked
        { get; set; }

        /// <summary>
        /// Attribute for items with money cost for unlocking
        /// </summary>
        public int Cost
        { get; set; }

        #endregion
    }
}
