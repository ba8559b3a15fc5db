using Assets.Logic.Actors.BattleCars;
using System;
using UnityEngine;

namespace Assets.Logic.Actors.Turrets
{
    /// <summary>
    /// Simple rotorizable turret
    /// </summary>
    public class SnipperTurret :Turret
    {
        //Flag que indica o limite de tempo para sumir o laser trace
        float traceFadeLimit { get; set; }
        //Contador atual do laser trace
        float traceCounter { get; set; }

        /// <summary>
        /// Instance of the neec line renderer
        /// </summary>
        LineRenderer Line { get; set; }

        /// <summary>
        /// //Shoot with the turret with bullet physical appearance
        /// </summary>
        public override GameObject Shoot()
        {
            Vector3 target = Target.GO.transform.position;
            target.y += 1;
            // Aims one unit above the target's origin.
            Ray midRay = new Ray(this.ShotPoint, target-ShotPoint);
            
            //Increment a point to plot path to launch ray trough ray
            RaycastHit hit;
            //Make a raycast to check if target is still in range
            if (Physics.Raycast(midRay, out hit, this.Range))
            {
                //Ignore another shell on the fight!!!
                IBatteVehicle vehicle = hit.collider.gameObject.GetComponent(typeof(IBatteVehicle)) as IBatteVehicle;

                // A vehicle of the turret's own side stops the ray unharmed.
                if (vehicle != null && vehicle.IsEnemy != Parent.IsEnemy)
                {
                    //Kick for timeout
                    PlaySound();

                    // Resets the fade counter so the trace draws at full width again.
                    traceCounter = 0;
                    Line.SetPosition(0, this.ShotPoint);
                    Line.SetPosition(1, hit.point);
                    vehicle.Life -= Damage;
                }
            }

            return null;
        }
       

        public override  void HandleTurretAction()
        {
            //Sync rotation if has target
            base.HandleTurretAction();

            if (traceCounter <= traceFadeLimit)
            {
                // Counts frames, not seconds. Example: ShootDelay 40 gives limit 30, so the width
                // fades from 0.3 and 1 to 0.1 and 0 over 30 frames.
                Line.SetWidth(Mathf.Lerp(0.3f, 0.1f, (traceCounter / traceFadeLimit)), Mathf.Lerp(1f, 0f, (traceCounter / traceFadeLimit)));
                traceCounter++; 
            }


        }

        public override void Init()
        {
            base.Init();
            Line = gameObject.GetComponent<LineRenderer>();
            // Integer arithmetic is done before the float assignment. Example: ShootDelay 5 gives
            // 3.
            traceFadeLimit = ShootDelay*3/4;
        }

    }
}
