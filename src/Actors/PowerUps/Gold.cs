using Assets.Logic.Data;
using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class Gold :BasePowerUp
    {
        /// <summary>
        /// Power up type
        /// </summary>
        public override PowerUpTypes PowerUpType
        {
            get
            {
                return PowerUpTypes.Gold;
            }
        }


        /// <summary>
        /// On fire up power up
        /// </summary>
        /// <param name="obj"></param>
        public override void FireUpPowerUp(GameObject obj)
        {
            // Adds exactly one gold; base FireUpPowerUp is not called, so no active effect is
            // registered.
            DataManager.Instance.CurrentData.Gold++;
        }
    }
}
