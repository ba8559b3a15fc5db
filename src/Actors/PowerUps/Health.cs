using Assets.Logic.Actors.BattleCars;
using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class Health :BasePowerUp
    {
        //Life value
        public int LifeValue;
        /// <summary>
        /// Power up type
        /// </summary>
        public override PowerUpTypes PowerUpType
        {
            get
            {
                return PowerUpTypes.Health;
            }
        }

        /// <summary>
        /// Fire up power up logic
        /// </summary>
        /// <param name="obj">Target game object to manipulate</param>
        public override void FireUpPowerUp(GameObject obj)
        {
            // Requires a PlayerVehicle on the collector; the trigger filter only guarantees a
            // non-enemy IBatteVehicle.
            obj.GetComponent<PlayerVehicle>().Life += LifeValue;
        }
    }
}
