/*
 * Each instance watches one power-up type and, on every power-up change, shows itself only while
 * that type is active. Visible notifiers are stacked 40 units apart in the order the manager lists
 * the active power-ups. Only Freeze, Shield, X2 and DoubleDamage count for that stacking.
 */
using Assets.Logic.Actors.PowerUps;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Shows the playing powerup that shown on screen. Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class PowerUpNotifier : BaseGUI
    {
        void Start()
        {
            notifyList = new List<PowerUpTypes>() { PowerUpTypes.Freeze, PowerUpTypes.Shield, PowerUpTypes.X2, PowerUpTypes.DoubleDamage };
            Manager.Instance.OnPowerUpChange += new DLGPowerUpTake(Instance_OnPowerUpChange);
            // Hidden after subscribing, and the handler still receives change events while the
            // object is inactive.
            this.gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            Manager.Instance.OnPowerUpChange -= new DLGPowerUpTake(Instance_OnPowerUpChange);
        }

        void Instance_OnPowerUpChange()
        {
            List<PowerUpTypes> activePowerUps = Manager.Instance.ActivePoweUps.Where(d => notifyList.Contains(d)).ToList();
            // FirstOrDefault gives the enum's default value when the watched type is not active,
            // and the > 0 test treats that as not shown.
            PowerUpTypes selectedPowerUp = activePowerUps.FirstOrDefault(d => d==PowerUpType);
                       
            if (selectedPowerUp > 0)
            {
                Vector3 positionPower = gameObject.GetComponent<RectTransform>().localPosition;
                // For example, with Shield and X2 active in that order, X2 is at index 1 and moves
                // to y = -40.
                positionPower.y = -(activePowerUps.IndexOf(selectedPowerUp))*40f;
                gameObject.GetComponent<RectTransform>().localPosition = positionPower;
                gameObject.SetActive(true);
            }
            else
                gameObject.SetActive(false);
        }

        public PowerUpTypes PowerUpType;
        private List<PowerUpTypes> notifyList;
    }
}
