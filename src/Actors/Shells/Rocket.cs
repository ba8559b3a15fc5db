using Assets.Logic.Actors.BattleCars;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Logic.Actors.Shells
{
    /// <summary>
    /// Rocket shell class
    /// </summary>
    public class Rocket :Bullet

    {
        /// <summary>
        /// Explosion area radian for rocket shells
        /// </summary>
        public float Radius;

        /// <summary>
        /// Override the hit effect action
        /// </summary>
        /// <param name="collision"></param>
        public override void HitEffect(Collider collision)
        {
            //Allow explosion on near enemies,even in self colision
            //Ignore another shell on collider
            if (collision != null && collision.gameObject.GetComponent(typeof(IShell)) != null)
            {
                return;
            }
            List<IBatteVehicle> vehicles = IsEnemyShell ? new List<IBatteVehicle> { Manager.Instance.Player } : Manager.Instance.Enemies;
            foreach (IBatteVehicle enemy in vehicles)
            {
                // Area damage uses a strict less-than, so a vehicle at exactly Radius is missed,
                // and it reaches the other side of whoever fired it.
                if (Vector3.Distance(enemy.GO.transform.position, this.gameObject.transform.position) < Radius)
                {
                    enemy.Life -= this.Damage;
                }
            }
            RunHitVFX();
            Destroy(this.gameObject);
        }

        public override void RunHitVFX()
        {
            if (HitParticle != null)
            {
                GameObject newParticle = (GameObject)Instantiate(HitParticle, this.gameObject.transform.position, this.gameObject.transform.rotation);
                //Destroy particle emiter after 2 seconds
                foreach (Transform child in newParticle.transform)
                {
                    // The hit prefab's effects live on its children; each child must have a
                    // ParticleSystem.
                    child.gameObject.GetComponent<ParticleSystem>().Play();
                }
                Destroy(newParticle, 2.0F);
            }
        }
    }
}
