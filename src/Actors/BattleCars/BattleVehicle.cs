/*
 * Drives a scene vehicle through Unity's callbacks. Start runs Init, which records the current
 * Life as MaxLife; Update runs HandleUpdate unless the game Manager is paused; FixedUpdate runs
 * HandleFrame; and OnGUI runs DrawGUI. The Life setter is the centre of damage handling: each drop
 * queues a floating damage label, and the setter switches child smoke and flame particle systems
 * by the share of MaxLife left. Once Life reaches zero, the next unpaused Update calls Destroy,
 * which raises OnpreDestroy, spawns an explosion and removes the object. Subclasses override these
 * virtual steps to add behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Logic.Utils;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.GUIS;
using Assets.Logic.Velnefen;

namespace Assets.Logic.Actors.BattleCars
{
    public class BattleVehicle : MonoBehaviour, IBatteVehicle, IUnlockable
    {
        #region HitEffect
        /// <summary>
        /// Number of OnGUI calls a damage label lives; DrawGUI divides a label's Age by this to get
        /// its 0-to-1 animation ratio.
        /// </summary>
        private const int maxHitEffectAge = 100;
        #endregion

        #region VehicleMembers
        
        
        public GameObject DusterEmitter;
        public GameObject Explosion;
        private Vector3? centerPoint;
        public GameObject[] _Scokets;
        
        /// <summary>
        /// Kept out of Unity serialization. The Turrets getter replaces a null list with an empty
        /// one on every read, so callers never receive null.
        /// </summary>
        [NonSerialized]
        private List<ITurret> turrets;

        public BattleVehicles vehicleType;

        public int WaveLimit { get; set; }

        public ParticleSystem DustEmitterPE { get; set; }
        public bool Locked { get; set; }
        public int BattleValue{ get; set; }
        public float Speed { get; set; }
        public bool Unlocked { get; set; }
        public int Cost { get; set; }
        #endregion
        
        #region HitEffectMembers

        /// <summary>
        /// Damage labels waiting to be drawn; the Life setter adds to it and DrawGUI drops labels
        /// once they age out.
        /// </summary>
        List<HitLabel> hitLabels { get; set; }
        #endregion

        public event DlgOnPreDestroy OnpreDestroy;

        public Boolean IsDestroyed
        {
            get
            {
                // Zero counts as destroyed, so setting Life to exactly 0 triggers Destroy on the
                // next unpaused Update.
                return Life <= 0;
            }
        }

        #region IBatteVehicle Members

        public Vector3? CenterPoint
        {
            get
            {
                // Recomputed from the BoxCollider's world-space bounds on each read, so the object
                // needs a BoxCollider.
                return GetComponent<BoxCollider>().bounds.center;
            }
            set
            {

            }
        }

        public String tmp { get; set; }

        public float MaxLife { get; set; }

        public String Label { get; set; }

        public Boolean IsEnemy { get; set; }

        public GameObject[] Sockets { get { return _Scokets; } set { } }

        public List<ITurret> Turrets { 
            get
            {
                if (turrets == null)
                {
                    turrets = new List<ITurret>();
                }
                return turrets;
            }
            set
            {
                turrets = value;
            }
        }

        private Transform _smokeEffect;
        private Transform SmokeEffect
        {
            get
            {
                // If no child named Smoke exists, the field stays null, Find runs again on each
                // access, and the smoke effect is simply skipped.
                if (_smokeEffect == null)
                {
                    _smokeEffect = gameObject.transform.Find("Smoke");
                }

                return _smokeEffect;
            }
        }

        private Transform _fireEffect;
        private Transform FireEffect
        {
            get
            {
                if (_fireEffect == null)
                {
                    _fireEffect = gameObject.transform.Find("Flame");
                }

                return _fireEffect;
            }
        }

        public Boolean IsSelected
        {
            get;
            set;
        }

        private float life;
        public virtual float Life
        {
            get
            {
                return life;
            }

            set
            {
                // Only decreases produce a label, and its text is the damage rounded to one
                // decimal: life 50 set to 37.46 gives "12.5".
                if (value < life)
                {
                    hitLabels.Add(new HitLabel { Content = Math.Round(life - value, 1).ToString(), Position = gameObject.transform.position });
                }

                life = value;

                // While MaxLife is still 0 no cap applies, so a value assigned before Init can
                // become MaxLife there.
                if (MaxLife > 0 && life > MaxLife)
                {
                    life = MaxLife;
                }


                // The thresholds use the capped Life: with MaxLife 100, Life 45 plays smoke only,
                // Life 25 plays smoke and flame, and rising back above a threshold stops that
                // effect.
                if (SmokeEffect != null)
                {
                    if (Life < MaxLife * .6)
                    {
                        SmokeEffect.gameObject.GetComponent<ParticleSystem>().Play();
                    }
                    else
                    {
                        SmokeEffect.gameObject.GetComponent<ParticleSystem>().Stop();
                    }
                }

                if (FireEffect != null)
                {
                    if (Life < MaxLife * .3)
                    {
                        FireEffect.gameObject.GetComponent<ParticleSystem>().Play();
                    }
                    else
                    {
                        FireEffect.gameObject.GetComponent<ParticleSystem>().Stop();
                    }
                }
            }

        }

        #endregion

        #region Vehicle
        public virtual void HandleFrame()
        {

        }

        public virtual void Init()
        {
            hitLabels = new List<HitLabel>();

            if (DusterEmitter != null)
            {
                DustEmitterPE = DusterEmitter.GetComponent<ParticleSystem>();
            }

            // Whatever Life holds at Start becomes the cap, so Life must be set before then for
            // later healing to be capped.
            MaxLife = Life;
        }

        void Start()
        {
            Init();
        }

        void Update()
        {
            // Pausing freezes HandleUpdate, and with it destruction, while FixedUpdate and OnGUI
            // keep running.
            if (Manager.Instance.isPaused)
            {
                return;
            }

            HandleUpdate();
        }

        public virtual void MoveEffectLogic()
        {
            
        }

        public virtual void HandleUpdate()
        {
            MoveEffectLogic();

            if (IsDestroyed)
            {
                Destroy();
            }
        }

        void FixedUpdate()
        {
            HandleFrame();
        }

        public virtual void Destroy()
        {
            // Listeners run before any teardown, while the object and its position are still
            // valid.
            if (OnpreDestroy != null)
            {
                OnpreDestroy(this.gameObject);
            }

            if (Explosion != null)
            {
                GameObject explosion = (GameObject)Instantiate(Explosion);
                explosion.transform.position = gameObject.transform.position;
                Destroy(explosion,5);
            }

            // Unity defers this removal to the end of the frame; the explosion copy removes itself
            // after 5 seconds.
            Destroy(this.gameObject);
        }

        #endregion

        #region IBatteVehicle Members

        public BattleVehicles VehicleType
        {
            get
            {
                return vehicleType;
            }
            set
            {
                vehicleType = value;
            }
        }

        public UnityEngine.GameObject GO
        {
            get
            {
                return this.gameObject;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Limit for Turrets
        /// </summary>
        public int SocketLimit
        {
            get;
            set;
        }

        #endregion
        #region GUIS

        void OnGUI()
        {
            DrawGUI();
        }

        #region HitLavel
        public virtual void DrawGUI()
        {
            if (hitLabels.Count > 0)
            {
                foreach (HitLabel lbl in hitLabels)
                {
                    // The ratio runs from 0 to 1 over a label's life. The label rises 50 pixels
                    // and its font grows from 20 to 35, scaled by Screen.width/800: width 1600 at
                    // Age 50 gives ratio 0.5 and size 55.
                    float ratio = lbl.Age / (float)maxHitEffectAge;
                    Vector3 GUIPosition = Camera.main.WorldToViewportPoint(lbl.Position);
                    // Viewport y counts up from the bottom, while GUI coordinates count down from
                    // the top, hence the flip.
                    Vector3 Position = new Vector3(GUIPosition.x * Screen.width, Screen.height - GUIPosition.y * Screen.height, GUIPosition.z);

                    Rect rect = new Rect(Position.x, Mathf.Lerp(Position.y, Position.y - 50, ratio), 100, 50);
                    GUIStyle style = new GUIStyle();
                    style.fontSize = (int)Mathf.Lerp(20f * Screen.width / 800f, 35f * Screen.width / 800f, ratio);
                    style.fontStyle = FontStyle.Bold;
                    style.normal.textColor = Color.red;
                    GUI.Label(rect, lbl.Content, style);

                    // Age advances per OnGUI call, and Unity can call OnGUI several times per
                    // frame for layout and repaint, so lifetime is counted in GUI events, not
                    // frames.
                    lbl.Age++;
                }

                // Filtered after the loop, because the foreach cannot change the list it walks.
                hitLabels = hitLabels.Where(d => d.Age < maxHitEffectAge).ToList();
            }
        }

        #endregion
        #endregion

        public BattleVehicles PreReqVehicle { get; set; }

        public virtual bool ISMooving
        {
            get;
            set;
        }
    }
}
