/*
 * Power-up contract with its kind and a method that fires it on a GameObject; with no access
 * modifier it is internal to its assembly.
 */
using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    interface IPowerUp
    {
        PowerUpTypes PowerUpType { get; }
        void FireUpPowerUp(GameObject obj);
    }
}
