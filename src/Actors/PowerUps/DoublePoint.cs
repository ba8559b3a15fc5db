using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class DoublePoint :BasePowerUp
    {
        public float Duration;
        /// <summary>
        /// Power up type
        /// </summary>
        public override PowerUpTypes PowerUpType
        {
            get
            {
                return PowerUpTypes.X2;
            }
        }

        /// <summary>
        /// Destroy action override
        /// </summary>
        public override void DestroyLogic()
        {
            // The pickup's lifetime is the X2 duration; X2 stays active until this object is
            // destroyed.
            Destroy(gameObject, CheckPowerUpBoost(Duration));
        }

     
    }
}
