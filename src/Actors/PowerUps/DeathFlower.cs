/*
 * Fires a ring of player shells when picked up. The base class first registers the power-up. Then
 * ShellCount copies of ShellPref are placed evenly on a circle of Radius around the pickup at
 * height 1, and each moves outward along its own heading.
 */
using Assets.Logic.Actors.Shells;
using UnityEngine;

namespace Assets.Logic.Actors.PowerUps
{
    /// <summary>
    /// Power up class
    /// </summary>
    public class DeathFlower :BasePowerUp
    {
        public GameObject ShellPref;
        public int ShellCount;
        public int Damage;
        public float Radius;
        public float Speed;

        /// <summary>
        /// Power up type
        /// </summary>
        public override PowerUpTypes PowerUpType
        {
            get
            {
                return PowerUpTypes.DeathFlower;
            }
        }

        public override void FireUpPowerUp(GameObject obj)
        {
            base.FireUpPowerUp(obj);
            for (int i = 0; i < ShellCount; i++)
            {
                GameObject newShell = (GameObject)Instantiate(ShellPref);
                // 360/ShellCount is integer division, so 8 shells step 45 degrees apart and 7 step
                // 51. A ShellCount of 0 never enters the loop, so nothing divides.
                newShell.transform.Rotate(Vector3.up, ((360/ShellCount) * i));
                // The shell's forward is taken after the rotation, so each one starts Radius out
                // along its own direction.
                Vector3 pos = this.gameObject.transform.position + (newShell.transform.forward *Radius);
                pos.y = 1;
                newShell.transform.position= pos;
                IShell nShell = (newShell.GetComponent(typeof(IShell)) as IShell);
                nShell.Speed = Speed;
                nShell.Damage = Damage;
                nShell.IsEnemyShell = false;
                nShell.PlotVector = newShell.transform.forward;
            }
        }
    }
}
