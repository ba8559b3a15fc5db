using UnityEngine;

namespace Assets.Logic.Actors.Shells
{
    /// <summary>
    /// Rocket shell class
    /// </summary>
    public class Mine :Rocket

    {
        /// <summary>
        /// Flag marking if the mine has already exploded
        /// </summary>
        private bool exploded { get; set; }

        public override int LifeTime
        {
            get
            {
                return 8;
            }
        }

        public override void Init()
        {
            // Schedules destruction after 8 seconds, which fires OnDestroy and the delayed
            // explosion.
            base.Init();
            var pos = this.gameObject.transform.position;
            pos.y = 1;
            this.gameObject.transform.position = pos;
            // Mines stay in place at height 1.
            Speed = 0;
        }
        

         public override void HitEffect(Collider collision)
        {
             // Guards against a second explosion from the trigger or from OnDestroy.
             if (exploded)
             {
                 return;
             }
             //Ignore another shell on collider
             if (collision.gameObject.GetComponent(typeof(IShell)) != null)
             {
                 return;
             }

             base.HitEffect(collision);
             // Set only after Rocket.HitEffect has run and destroyed the object.
             exploded = true;
             
        }
        
         /// <summary>
         /// Make hit audio/video render
         /// </summary>
         public override void RunHitVFX()
         {
             if (HitParticle != null)
             {
                 GameObject newParticle = (GameObject)Instantiate(HitParticle, this.gameObject.transform.position, this.gameObject.transform.rotation);
                 //Destroy particle emiter after 2 seconds
                 foreach (Transform child in newParticle.transform)
                 {
                     child.gameObject.GetComponent<ParticleSystem>().Play();
                 }
                 Destroy(newParticle, 2.0F);
             }
         }
                 
        
        //Unity Destroy event
        void OnDestroy()
        { // Destroy the shell, only if not exploded before
            if (exploded)
            {
                return;
            }
            //Destroy explosion
            exploded = true;
            // Passes null to Rocket.HitEffect, which explodes with area damage on timing out.
            base.HitEffect(null);
        }
    }
}
