/*
 * Drives one turret mounted on a battle vehicle: each unpaused frame Update runs
 * HandleTurretAction, which in Searching picks a target, in Engageing aims and fires at it, and in
 * CoolDown does nothing. The State setter has side effects: entering Searching unlocks and drops
 * the old target, and entering Engageing locks the current one, so transitions must go through it.
 * Init, run from Start, finds the ShotPoint child and applies each not-yet-applied effect once, to
 * the shell, the parent vehicle or this turret's stats. Shoot spawns ShotPref and sets up its
 * shell from this turret's Shell, Damage and Parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Actors.Shells;
using Assets.Logic.Velnefen;
using UnityEngine;

namespace Assets.Logic.Actors.Turrets
{
    public class Turret : MonoBehaviour, ITurret, IUnlockable
    {
        /// <summary>
        /// Backing field of State; assign through State so the lock and subscription side effects
        /// run.
        /// </summary>
        private TurretStates state;

        public GameObject ShotPref;

        public event DLGOnMountChange OnMountChange;

        public bool Mounted { get; set; }
        public virtual IBatteVehicle Target { get; set; }
        public IBatteVehicle Parent { get; set; }
        /// <summary>
        /// Frames between shots: Engage fires when the frame counter is a multiple of ShootDelay,
        /// so a zero value fails the integer modulo with a DivideByZeroException.
        /// </summary>
        public int ShootDelay { get; set; }
        /// <summary>
        /// Shots fired before Engage goes back to Searching to pick a target again; also an integer
        /// modulo divisor.
        /// </summary>
        public int STSDelay { get; set; }
        public int SocketIndex { get; set; }
        public float Range { get; set; }

        public TurretTypes turrentType;
        int _fFrame;
        int fShot;
        Transform shotPointer;
        public string Label { get; set; }
        public IShell Shell { get; set; }
        public bool IsEnemyTurret { get; set; }
        public TurretTypes TurretType { get { return turrentType; } set { turrentType = value; } }
        public string ID { get; set; }
        public bool Unlocked { get; set; }
        public int Cost { get; set; }

        public IEnumerable<Effect> Effects { get; set; }

        /// <summary>
        /// Advanced once per unpaused frame, and wrapped from 1001 back to 1, which shifts the
        /// ShootDelay cadence at the wrap: with ShootDelay 7, after a shot at 994 the next comes at
        /// 7, thirteen frames later.
        /// </summary>
        int fFrame
        {
            get
            {
                return _fFrame;
            }
            set
            {
                _fFrame = value;
                if (_fFrame > 1000)
                {
                    _fFrame = 1;
                }
            }
        }

        /// <summary>
        /// Side effects run before the new value is stored. Entering Searching sets Locked false on
        /// the old target, removes the OnpreDestroy handler and clears Target. Entering Engageing
        /// sets Locked on Target, so Target must already be set.
        /// </summary>
        public TurretStates State
        {
            get
            {
                return state;
            }
            set
            {
                switch (value)
                {
                    case TurretStates.Searching:
                        {
                            if (Target != null)
                            {
                                Target.Locked = false;
                                Target.OnpreDestroy -= Target_OnpreDestroy;
                            }
                            Target = null;
                        } break;
                    case TurretStates.Engageing:
                        {
                            Target.Locked = true;
                        } break;
                    case TurretStates.CoolDown:
                        {
                           
                        } break;

                }                
                state = value;
            }
        }

        public Vector3 ShotPoint { get { return shotPointer.position; } }

        void Start()
        {
            Init();
        }

        /// <summary>
        /// Each effect scales a stat by DumpedValue, so DamageBoost 0.2 on damage 10 gives 12.
        /// Inited is kept on the effect object itself, so an effect reached from several turrets is
        /// applied and added to ActiveGlobalEffects only once.
        /// </summary>
        public virtual void Init()
        {
            shotPointer = gameObject.transform.Find("ShotPoint");
            State = TurretStates.Searching;

            if (Effects != null)
            {
                foreach (var efc in Effects)
                {
                    if (!efc.Inited)
                    {
                        Manager.Instance.ActiveGlobalEffects.Add(efc);
                        switch (efc.EffectType)
                        {
                            case EffectTypes.DamageBoost:
                                {
                                    Shell.Damage += (Shell.Damage * efc.DumpedValue);
                                    break;
                                }

                            case EffectTypes.LifeBoost:
                                {
                                    Parent.MaxLife += (Parent.MaxLife * efc.DumpedValue);
                                    Parent.Life = Parent.MaxLife;
                                    break;
                                }

                            case EffectTypes.SpeedBoost:
                                {
                                    // Looks up the JoystickMapper on the object named Master so
                                    // the joystick moves at the boosted speed.
                                    var pad = GameObject.Find("Master").GetComponent<JoystickMapper>();
                                    Parent.Speed += efc.DumpedValue * Parent.Speed;
                                    pad.MoveSpeed = Parent.Speed;
                                    break;
                                }

                            case EffectTypes.AttackRate:
                                {
                                    // Shorter delay means faster fire, and the cast truncates:
                                    // ShootDelay 20 with 0.25 loses 5 and becomes 15, and with
                                    // 0.26 it loses 5.2, truncated to 5.
                                    ShootDelay -= (int)(ShootDelay * efc.DumpedValue);
                                    break;
                                }

                            case EffectTypes.RangeBoost:
                                {
                                    Range += (Range * efc.DumpedValue);
                                    break;
                                }

                            case EffectTypes.ShellSpeed:
                                {
                                    Shell.Speed += (Shell.Speed * efc.DumpedValue);
                                    break;
                                }
                        }//--eof switch
                        efc.Inited = true;                       
                    }//--eof if
                }
            }//--eof for's
        }//--Init

        void Update()
        {
            // While paused nothing advances, not even the frame counter.
            if (Manager.Instance.isPaused) return;
            HandleTurretAction();
        }

        public virtual void HandleTurretAction()
        {
            // The counter advances in every state, so the first shot after engaging comes at the
            // next multiple of ShootDelay, not ShootDelay frames after the engagement.
            fFrame++;
            switch (State)
            {
                case TurretStates.Searching:
                    {
                        SearchTarget();
                    } break;

                case TurretStates.Engageing:
                    {
                        Engage();
                    } break;
                 
                case TurretStates.CoolDown: { } break;
            }
        }

        /// <summary>
        /// Player turrets choose among Manager's enemies, preferring unlocked ones within Range and
        /// falling back to all enemies when none qualify; enemy turrets always target the player.
        /// The choice becomes an engagement only if it lies within Range.
        /// </summary>
        public virtual void SearchTarget()
        {
            if (Manager.Instance.GameState != GameStates.OnPlay) return;
            
            if (!IsEnemyTurret)
            {
                if (Manager.Instance.Enemies.Count == 0) return;

                var targets = Manager.Instance.Enemies.Where(d => !d.Locked && Vector3.Distance((gameObject.transform.position), (d.GO.transform.position)) < Range);
                // The fallback can pick an enemy already locked by another turret, so several
                // turrets may engage the same enemy.
                if (targets.Count() == 0)
                {
                    targets = Manager.Instance.Enemies;
                }

                // Starts from the first candidate and switches only to in-range candidates nearer
                // than the current pick, so an out-of-range first pick is replaced by any in-range
                // candidate.
                Target = targets.First();
                //-- Search for the nearness target.
                foreach (var target in targets)
                {
                    float distance = Vector3.Distance((gameObject.transform.position), (target.GO.transform.position));

                    //-- Compare each target by distance
                    if (distance < Range)
                        if (distance < Vector3.Distance(gameObject.transform.position, Target.GO.transform.position))
                        {
                            Target = target;
                        }
                }
            }
            else
            {
                Target = Manager.Instance.Player;
            }

            if (Target == null || Target.IsDestroyed) return;

            //-- If we have found any target in range.
            if ((Vector3.Distance((gameObject.transform.position), (Target.GO.transform.position))) <= Range)
            {
                // Subscribes on every engagement; going back to Searching unsubscribes.
                Target.OnpreDestroy += Target_OnpreDestroy;
                State = TurretStates.Engageing;
            }
            else
            {
                // Cleared directly rather than through State, since no lock is taken before
                // Engageing.
                Target = null;
            }
        }

        public virtual void OutOfRange()
        {
            State = TurretStates.Searching;
        }

        /// <summary>
        /// Falls back to Searching when the target is gone or beyond Range. Otherwise it faces the
        /// target's CenterPoint, which must have a value, and fires on each multiple of ShootDelay.
        /// </summary>
        public virtual void Engage()
        {
            if (Manager.Instance.GameState != GameStates.OnPlay) return;
            if ((Target == null) || (Target.GO == null) || Vector3.Distance(Target.GO.transform.position, gameObject.transform.position) > Range)
            {
                OutOfRange();
                return;
            }

            gameObject.transform.LookAt(Target.CenterPoint.Value);

            if ((fFrame % ShootDelay) == 0)
            {
                // The shot is counted even when Freeze keeps it from firing.
                fShot++;

                // Freeze silences only turrets whose Parent is an enemy; player turrets keep
                // firing.
                if ((!Parent.IsEnemy) || (!Manager.Instance.ActivePoweUps.Any(d => d == PowerUpTypes.Freeze)))
                {
                    Shoot();
                }
                if ((fShot % STSDelay) == 0)
                {
                    State = TurretStates.Searching;
                    // Reset to 1, not 0, so with STSDelay 3 the first volley is 3 shots and later
                    // ones are 2. fShot is not reset when the turret leaves through OutOfRange.
                    fShot = 1;
                }
            }
        }

        public virtual void TargetDestroyed()
        {
            State = TurretStates.Searching;
            Target = null;
        }

        /// <summary>
        /// Subscribed in SearchTarget on each engagement; a destroyed target sends the turret back
        /// to Searching.
        /// </summary>
        void Target_OnpreDestroy(GameObject obj)
        {
            TargetDestroyed();
        }

        public float Damage
        {
            get
            {
                // DoubleDamage doubles only player turrets' damage.
                if (!IsEnemyTurret)
                    if (Manager.Instance.ActivePoweUps.Any(d => d == PowerUpTypes.DoubleDamage))
                    {
                        return Shell.Damage * 2;
                    }
                return Shell.Damage;
            }
        }

        public virtual void PlaySound()
        {
            if (audio != null)
            {
                audio.Play();

            }

        }//-- Play Sound.

        /// <summary>
        /// The plot vector points from the shot to the target position raised one unit in y, then
        /// normalized.
        /// </summary>
        public virtual GameObject Shoot()
        {
            PlaySound();
            var shot = Instantiate(ShotPref) as GameObject;
            shot.transform.position = ShotPoint;
            shot.transform.LookAt(Target.GO.transform.position);

            var shellComp = shot.GetComponent(typeof(IShell)) as IShell;
            shellComp.Damage = Damage;
            shellComp.IsEnemyShell = Parent.IsEnemy;
            var vector = (Target.GO.transform.position - shot.transform.position);
            vector.y++;
            shellComp.PlotVector = vector.normalized;

            // Example with Parent.Speed 10, ignoring the raised y: driving straight at the target,
            // forward and aim match and delta is 10. Driving perpendicular, the difference has
            // length about 1.41 and delta is -4.14. Driving away, the length is 2 and delta is
            // -10. The Abs below adds 10, 4.14 and 10 to Shell.Speed.
            var delta = Parent.Speed - ((Parent.GO.transform.forward.normalized - vector.normalized) * Parent.Speed).magnitude;//-- Calculate the Speed Delte caused by potential
                                                                                                                         //-- Direction caused by defferent directions by both cars And Plot Vector.

            shellComp.Speed = Shell.Speed +  Mathf.Abs(delta);//-- The Bigger the Delta Value is the more Un Predictable the shot become

            return shot;
        }
    }
}
