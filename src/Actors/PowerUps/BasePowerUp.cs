using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Mission;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Base power up class
    /// </summary>
    public class BasePowerUp :MonoBehaviour, IPowerUp
    {
        //Flag define if is a triggered power up
        bool triggered { get; set; }
        //Trigger point value
        const int pointValue = 300;

        //Unity trigger
        void OnTriggerEnter(Collider other)
        {   //Trigger player effect
            IBatteVehicle player = other.gameObject.GetComponent(typeof(IBatteVehicle)) as IBatteVehicle;
            // Only non-enemy vehicles collect the pickup; enemies pass through.
            if (player != null && !player.IsEnemy)
            {
                //send to mission
                this.triggered = true;
                Manager.Instance.HandleMissionEvet(new MissionSet() { MissionType = MissionTypes.CollectNPoweUp, PowerUpType = this.PowerUpType, SetValue = 1 });
                audio.Play();
                // Collecting gives 300 points, or 600 while X2 is active.
                Manager.Instance.Points += (Manager.Instance.ActivePoweUps.Any(r => r == PowerUpTypes.X2)) ? (pointValue * 2) : (pointValue);
                // FireUpPowerUp runs before DestroyLogic; subclasses that derive the destroy delay
                // from a boost rely on the effects already being in place.
                FireUpPowerUp(player.GO);
                DestroyLogic();
                // The pickup is moved far below the play area instead of being destroyed at once,
                // so its timed effect stays alive until the delayed Destroy.
                this.gameObject.transform.position = new Vector3(0,-100,0);
            }

        }

        //Power up type
        public virtual PowerUpTypes PowerUpType
        {
            // The base type reports Nuke; subclasses override it to identify themselves.
            get { return PowerUpTypes.Nuke; }
        }

        /// <summary>
        ///Initializer method
        /// </summary>
        public virtual void Init()
        {
            //Create delayed destroyer
            InvokeRepeating("Expire", 10, 100);
        }

        /// <summary>
        /// Delayed expire delegate
        /// </summary>
        public virtual void Expire()
        {
            //Excersize timeout event if power up isn't triggered
            if (!triggered)
            {
                this.gameObject.transform.position = new Vector3(0, -100, 0);
                DestroyLogic();
            }
        }


        /// <summary>
        /// Power up destroyer delegate
        /// </summary>
        public virtual void DestroyLogic()
        {
            // The default lifetime after collection or expiry is 15 seconds.
            Destroy(gameObject,15);
        }

        void Start()
        {
            Init();
        }

        /// <summary>
        /// Fire up power up logic
        /// </summary>
        /// <param name="obj">Target game object to manipulate</param>
        public virtual void FireUpPowerUp(GameObject obj)
        {
            //Trigger removeOnDestroy 
            removeOnDestroy = true;
            Manager.Instance.ActivePoweUps.Add(this.PowerUpType);
            Manager.Instance.TriggerPowerUpEffects();
        }

        //Flag to remove object from effects list
        private bool removeOnDestroy { get; set; }

        //Unity Destroy Monobehaviour delegate
        void OnDestroy()
        {
            if (removeOnDestroy)
            {
                // Removes a single matching entry, so overlapping pickups of the same type each
                // keep one entry until they are destroyed; nothing when the list was reset.
                Manager.Instance.ActivePoweUps.Remove(this.PowerUpType);
                Manager.Instance.TriggerPowerUpEffects();
            }
        }


        /// <summary>
        /// Check if player has the power up booster effect 
        /// </summary>
        /// <param name="baseValue">Base value</param>
        /// <returns>Original base value or boosted value</returns>
        public float CheckPowerUpBoost(float baseValue)
        {
            Effect boostEffect = Manager.Instance.ActiveGlobalEffects.FirstOrDefault(d => d.EffectType == EffectTypes.PowerUpBoost && d.PowerUpType == this.PowerUpType);
            if (boostEffect != null && boostEffect.PowerUpType == this.PowerUpType)
            {
                // Example: base 10 with boosts of 0.2 and 0.3 for this type returns 10 + 10 × 0.5
                // = 15.
                baseValue += baseValue * (Manager.Instance.ActiveGlobalEffects.Where(d => d.EffectType == EffectTypes.PowerUpBoost && d.PowerUpType == this.PowerUpType).Sum(d => d.DumpedValue));
            }
            return baseValue;
        }

    }
}
