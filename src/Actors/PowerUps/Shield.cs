using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class Shield :BasePowerUp
    {
        //Shield Duration time
        public float ShieldValue;
        /// <summary>
        /// Power up type
        /// </summary>
        public override PowerUpTypes PowerUpType
        {
            get { return PowerUpTypes.Shield; }
        }

        /// <summary>
        /// Destroy power up
        /// </summary>
        public override void DestroyLogic()
        {
            // The shield lasts as long as this object lives, with the boosted value as its
            // lifetime in seconds.
            Destroy(gameObject, CheckPowerUpBoost(ShieldValue));
        }

    }
}
