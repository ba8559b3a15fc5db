using Assets.Logic.Actors.BattleCars;
using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class Freezer :BasePowerUp
    {
        //Freeze duration in seconds
        public float FreezeDuration;

        /// <summary>
        /// Power up type
        /// </summary>
        public override PowerUpTypes PowerUpType
        {
            get { return PowerUpTypes.Freeze; }
        }

        /// <summary>
        /// Destroy power up
        /// </summary>
        public override void DestroyLogic()
        {
            // Freeze lasts as long as this object lives, so the boosted duration sets how long
            // enemies stay stopped.
            Destroy(gameObject, CheckPowerUpBoost(FreezeDuration));
        }
    }


}
