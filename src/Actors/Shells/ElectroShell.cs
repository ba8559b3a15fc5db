using Assets.Logic.Actors.BattleCars;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Logic.Actors.Shells
{
    /// <summary>
    /// Bullet class
    /// </summary>
    public class ElectroShell :Bullet
    {
        /// <summary>
        /// Hitting this many distinct vehicles ends the shell.
        /// </summary>
        const int bounceLimit = 3;
        //Bounce objects
        List<int> bouncedTargets;

        //Constructor required for unity engine
        public ElectroShell()
        {
        }

        //List of bounce 
        public List<int> BouncedTargets
        {
            get
            {
                return bouncedTargets;
            }
            set
            {
                bouncedTargets = value;
                // The limit is checked only when the whole list is assigned; Add on the existing
                // list skips this check.
                if (bouncedTargets.Count >= bounceLimit)
                {
                    Destroy(this.gameObject);
                }
            }
        }

        //Bounce range attribute
        public float BounceRange
        {
            get;
            set;
        }

        //Hit effect alpha
        public override void HitEffect(Collider collision)
        {
            //Ignore another shell on collider
            if (collision.gameObject.GetComponent(typeof(IShell)) != null)
            {
                return;
            }

            //Apply player damage, if hit an enemy or other bullet
            var hit = collision.gameObject.GetComponent(typeof(IBatteVehicle)) as IBatteVehicle;
            if (hit != null)
            {
                hit.Life -= this.Damage;
                //Set last bounced enemy
                BouncedTargets.Add(hit.GO.GetInstanceID());
                // After the third hit the loop is skipped and the shell is destroyed below.
                if (BouncedTargets.Count < bounceLimit)
                {
                    //Seach for next bounce targget
                    foreach (IBatteVehicle enemy in Manager.Instance.Enemies)
                    {
                        //Search for enemies in range, that wasn't bounced
                        if ((enemy.GO.transform.position - this.gameObject.transform.position).magnitude < this.BounceRange && !BouncedTargets.Any(d => d == enemy.GO.GetInstanceID()))
                        {
                            Vector3 pos = this.gameObject.transform.position;
                            // Raised to height 4 before aiming, so the new direction is computed
                            // from the raised point.
                            pos.y = 4;
                            this.gameObject.transform.position = pos;
                            //Redefine next bullet vector plot
                            this.PlotVector = (enemy.GO.transform.position - this.gameObject.transform.position).normalized;
                            // Returns without destroying, so the shell flies on toward the new
                            // target.
                            return;
                        }
                    }
                }
            }
            // Destroy the shell
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Initializer override
        /// </summary>
        public override void Init()
        {
            base.Init();
            //Create bounce list
            this.BouncedTargets = new List<int>();
        }
    }
}
