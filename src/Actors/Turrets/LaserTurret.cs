using Assets.Logic.Actors.BattleCars;
using System;
using UnityEngine;

namespace Assets.Logic.Actors.Turrets
{
    /// <summary>
    /// Simple rotorizable turret
    /// </summary>
    public class LaserTurret : Turret
    {

        /// <summary>
        /// Target property
        /// </summary>
        public override IBatteVehicle Target
        {
            get
            {
                return base.Target;
            }
            set
            {
                // A null target clears the beam before the base setter runs.
                if (value == null)
                {
                    // Clears the beam by putting both ends on the turret and stops the sound.
                    killLaser();
                }
                base.Target = value;
            }
        }

        /// <summary>
        /// Laser update line render
        /// </summary>
        private LineRenderer line;

        /// <summary>
        /// Initializer class
        /// </summary>
        public override void Init()
        {
            base.Init();
            line = gameObject.GetComponent<LineRenderer>();
        }

        /// <summary>
        /// Update turret rotation
        /// </summary>
        public override void HandleTurretAction()
        {
          //Sync rotation if has target
            base.HandleTurretAction();
        }

        /// <summary>
        /// Kill Laser
        /// </summary>
        private void killLaser()
        {
            audio.Stop();
            // line can be null if this runs before Init has cached the LineRenderer.
            if (line != null)
            {
                line.SetPosition(0, this.gameObject.transform.position);
                line.SetPosition(1, this.gameObject.transform.position);
            }
        }

        /// <summary>
        /// Target destroyed
        /// </summary>
        public override void TargetDestroyed()
        {
            killLaser();
            base.TargetDestroyed();
        }

        /// <summary>
        /// Out of Range
        /// </summary>
        public override void OutOfRange()
        {
            base.OutOfRange();
            killLaser();
        }


        /// <summary>
        /// Engage the target
        /// </summary>
        public override void Engage()
        {
            // Assumes Target is set; the beam is drawn from the shot point to the target's centre.
            line.SetPosition(0, this.ShotPoint);
            line.SetPosition(1, Target.GO.transform.position);
            base.Engage();
        }

        /// <summary>
        /// Search Target method
        /// </summary>
        public override void SearchTarget()
        {
            base.SearchTarget();
        }

        /// <summary>
        /// Shoot with the turret with bullet physical appearance
        /// </summary>
        public override GameObject Shoot()
        {
            // The looping beam sound starts once and is not restarted each shot.
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            // Damage is applied straight to the target with no shell; null is returned because no
            // shell object exists.
            Target.Life -= Damage;
            return null;
        }
    }
}
