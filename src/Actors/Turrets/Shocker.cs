using System;
using UnityEngine;

namespace Assets.Logic.Actors.Turrets
{
    /// <summary>
    /// Simple rotorizable turret
    /// </summary>
    public class Shocker :Turret
    {
        /// <summary>
        /// Shoot with the turret with bullet physical appearance
        /// </summary>
        public override GameObject Shoot()
        {
            var obj = base.Shoot();
            // The spawned shell must be an ElectroShell; it chains to enemies within the turret's
            // own range.
            obj.GetComponent<Shells.ElectroShell>().BounceRange = this.Range;
            return obj;
        }
    }
}
