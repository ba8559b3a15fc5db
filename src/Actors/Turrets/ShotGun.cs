/*
 * Fires a fan of shells at the current target. An enemy turret fires three and any other fires
 * five. Each shell is a copy of ShotPref placed at or one unit beside ShotPoint, aimed at the
 * target and then turned by a fixed yaw. Shoot returns null, since no single shell stands for the
 * volley.
 */
using UnityEngine;

namespace Assets.Logic.Actors.Turrets
{
    /// <summary>
    /// Simple rotorizable turret
    /// </summary>
    public class ShotGun :Turret
    {
       
        /// <summary>
        /// Shoot with the turret with bullet physical appearance
        /// </summary>
        public override GameObject Shoot()
        {
            if (Target == null)
            {
                return null;
            }
            PlaySound();

            //Lateral shot
            float plotTrace = -(gameObject.transform.position.z - Target.GO.transform.position.z) / Mathf.Abs(gameObject.transform.position.z - Target.GO.transform.position.z);

            // plotTrace is +1 when the target's z is above the turret's and -1 when it is below.
            // This mirrors the side angles.
            shot(this.ShotPoint, 0);
            shot(ShotPoint + Vector3.left, plotTrace * -10);
            // Vector3.left * -1 is one unit to the right, so the two side shells sit on opposite
            // sides.
            shot(ShotPoint + Vector3.left * -1, plotTrace * 10);
            // Enemy turrets stop at three shells. Others add an outer pair at plus and minus 30
            // degrees.
            if (IsEnemyTurret)
            {
                return null;
            }
            shot(ShotPoint + Vector3.left, plotTrace * -30);
            shot(ShotPoint + Vector3.left * -1, plotTrace * 30);
            return null;
        }

        private void shot(Vector3 position, float angle)
        {
            
            GameObject newShell = (GameObject)Instantiate(this.ShotPref);
            newShell.transform.position = position;
            var shell = (newShell.GetComponent(typeof(Shells.IShell)) as Shells.IShell);
            
            //Calculate main turret shot damage 
            shell.Damage = this.Damage;
            shell.IsEnemyShell = Parent.IsEnemy;

            newShell.transform.LookAt(Target.GO.transform.position);
            // The turn follows LookAt, so the angle is measured from the line to the target.
            newShell.transform.Rotate(Vector3.up, angle);
            //Calculate shot speed based on the turret facing direction against parent direction vectors
            float speed = Parent.Speed - ((Parent.GO.transform.forward.normalized - this.gameObject.transform.forward.normalized) * Parent.Speed).magnitude;
            // With Parent.Speed 10, a turret facing the same way as its parent adds 10. Facing
            // opposite gives 10-20 = -10, and Abs makes that 10. Facing perpendicular adds about
            // 4.1.
            shell.Speed = Shell.Speed + Mathf.Abs(speed);

            shell.PlotVector = newShell.transform.forward;
        }
    }
}
