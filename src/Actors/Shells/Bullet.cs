using Assets.Logic.Actors.BattleCars;
using System.Linq;
using UnityEngine;

namespace Assets.Logic.Actors.Shells
{
    /// <summary>
    /// Bullet class
    /// </summary>
    public class Bullet :MonoBehaviour, IShell
    {

        /// <summary>
        /// Particle mark to hit action
        /// </summary>
        public GameObject HitParticle;
        /// <summary>
        /// Particle mark to bounce / miss hit
        /// </summary>
        public GameObject MissParticle;

        /// <summary>
        /// Base damage, used to reset damage calculations
        /// </summary>
        float baseDamage;

        //Construcotr required for unity engine
        public Bullet()
        {
        }

        /// <summary>
        /// Shell speed to pass in the Update method
        /// </summary>
        public float Speed
        { get; set; }

        /// <summary>
        /// Vector plot target
        /// </summary>
        public Vector3 PlotVector
        { get; set; }


        /// <summary>
        /// Shell life time to destroy itself
        /// </summary>
        public virtual int LifeTime
        {
            get
            {
                // Seconds before the shell is destroyed if it hits nothing; subclasses override
                // it, for example Mine uses 8.
                return 5;
            }
        }

        /// <summary>
        /// Flag to mark if its a shell from  enemy
        /// </summary>
        public bool IsEnemyShell
        { get; set; }

        /// <summary>
        /// Damage caused by the shell
        /// </summary>
        public float Damage
        {
            get
            {
                return baseDamage;
            }
            set
            {
                baseDamage = value;
            }
        }

        //Monobehavior init method
        void Start()
        {
            Init();
        }

        /// <summary>
        /// Initializer class
        /// </summary>
        public virtual void Init()
        {
            //Call destroy method after X seconds
            Destroy(gameObject, LifeTime);
        }

        /// <summary>
        /// Game update callback
        /// </summary>
        void Update()
        {
            // Movement freezes on pause, but the lifetime timer from Init keeps running.
            if (Manager.Instance.isPaused)
            {
                return;
            }
            MoveBullet();
        }


       /// <summary>
       /// Move Bullet logic
       /// </summary>
        public virtual void MoveBullet()
        {
            //Define next frame position
            Vector3 nextPos = this.gameObject.transform.position;
            // Moves by frame time, so PlotVector should be a unit vector for Speed to be in units
            // per second.
            nextPos += this.PlotVector * this.Speed * Time.deltaTime;
            this.gameObject.transform.position = nextPos;
        }

        //Unity collision managment
        void OnTriggerEnter(Collider other)
        {   //Check if shot collided a enemy player, from colision flag
            IBatteVehicle vehicule = other.gameObject.GetComponent(typeof(IBatteVehicle)) as IBatteVehicle;
            //Its a friend / player and a enemy shot, so bonce back againt it!!
            if (vehicule != null && vehicule.IsEnemy == this.IsEnemyShell)
            {
                return;
            }
            HitEffect(other);
        }

        //Unity collision managment
        void OnCollisionStay(Collision collision)
        {
        }

        /// <summary>
        /// Make hit audio/video render
        /// </summary>
        public virtual void RunHitVFX()
        {
            //Join hit particle to the world
            if (HitParticle != null)
            {
                GameObject newParticle = (GameObject)Instantiate(HitParticle, this.gameObject.transform.position, this.gameObject.transform.rotation);
                newParticle.audio.Play();
                newParticle.GetComponent<ParticleSystem>().Play();
                //Destroy particle emiter after 2 seconds
                Destroy(newParticle, 2.0F);
            }
        }


        /// <summary>
        /// Hint Effect managment
        /// </summary>
        /// <param name="collision"></param>
        public virtual void HitEffect(Collider collision)
        {
            //Apply player damage, if hit an enemy or other bullet
            var hit = collision.gameObject.GetComponent(typeof(IBatteVehicle)) as IBatteVehicle;
            if (hit != null)
            {
                // Damage applies to any other vehicle reached here, and the hit effect plays only
                // on a vehicle hit.
                hit.Life -= this.Damage;
                RunHitVFX();
            }
            else if (MissParticle != null)//Ground collision!
            {
                GameObject newMiss = (GameObject)Instantiate(MissParticle, this.gameObject.transform.position, this.gameObject.transform.rotation);
                newMiss.GetComponent<ParticleSystem>().Play();
                //Destroy particle emiter after 2 seconds
                Destroy(newMiss, 2.0F);
            }

            //Ignore another shell on collider
            if (collision.gameObject.GetComponent(typeof(IShell)) != null)
            {
                return;
            }
            // Destroy the shell
            Destroy(this.gameObject);
        }
    }
}
