using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class DoubleDamage :BasePowerUp
    {
        public float Duration;
        /// <summary>
        /// Power up type
        /// </summary>
        public override PowerUpTypes PowerUpType
        {
            get
            {
                return PowerUpTypes.DoubleDamage;
            }
        }


        /// <summary>
        /// Destroy action override
        /// </summary>
        public override void DestroyLogic()
        {
            // The pickup's lifetime is the effect duration, because destruction removes
            // DoubleDamage from the active list.
            Destroy(gameObject, CheckPowerUpBoost(Duration));
        }

     
    }
}
