using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.Enemies;
using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Mission;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Logic.Actors
{
    /// <summary>
    /// Game enemy object class
    /// </summary>
    public class Enemy : BattleVehicle
    {

        /// <summary>
        /// Navigation Mesh Controller
        /// </summary>
        NavMeshAgent navMeshAgent { get; set; }

        /// <summary>
        /// Navegration target position
        /// </summary>
        Vector3 targetPosition { get; set; }

        /// <summary>
        /// Type of AI controlling the enemy
        /// </summary>
        AITypes aiType { get; set; }



        float plotSpeed { get; set; }


        /// <summary>
        /// Rigibody controller
        /// </summary>
        Rigidbody rb { get; set; }

        /// <summary>
        /// Initializer class
        /// </summary>
        public override void Init()
        {
            // Runs before registering so the base setup is complete before the manager can see
            // this enemy in its list.
            base.Init();
            //Add self to manager enemy list
            Manager.Instance.Enemies.Add(this);
            // Even odds from the engine's shared generator, so enemies made in the same tick differ:
            // below 5 of 10 gives Agressive, the rest Regular.
            //Define wonder ai type
            if (UnityEngine.Random.Range(0f, 10f) < 5)
            {
                aiType = AITypes.Agressive;
            }
            else
            {
                aiType = AITypes.Regular;
            }

            // Cached once here; HandleFrame and CalculatePlotVector use navMeshAgent without null
            // checks, so the component must be on the same object.
            rb = gameObject.GetComponent<Rigidbody>();
            navMeshAgent = gameObject.GetComponent<NavMeshAgent>();

        }

        /// <summary>
        /// Current position
        /// </summary>
        public Vector3 Position
        {
            get { return this.gameObject.transform.position; }
        }

        public override float Life
        {
            get
            {
                return base.Life;
            }
            set
            {
                // Only decreases count toward the damage mission; healing passes through
                // unreported. Example: Life 50 set to 30 reports 20.
                if (value < base.Life)
                {//Send damage value to mission events
                    // The difference is truncated to int, so a 0.5 loss reports 0.
                    Manager.Instance.HandleMissionEvet(new MissionSet() { MissionType = MissionTypes.InflictNDamage, SetValue = (int)(base.Life - value) });
                }
                base.Life = value;
            }
        }

        /// <summary>
        /// Handle frame render
        /// </summary>
        public override void HandleFrame()
        {
            // While Freeze is active the agent is stopped and base.HandleFrame is skipped
            // entirely, so the base per-frame logic does not run either.
            if (Manager.Instance.ActivePoweUps.Any(d => d == PowerUpTypes.Freeze))
            {
                navMeshAgent.Stop();
                return;
            }

            base.HandleFrame();
            // Re-plans every 30th frame rather than every frame, so the destination changes in
            // steps.
            if (Time.frameCount % 30 == 0)
            {
                CalculatePlotVector();
            }
        }

        /// <summary>
        /// Plot AI logic
        /// </summary>
        public void CalculatePlotVector()
        {
            // Outside OnPlay the agent is stopped and no new destination is set.
            if (Manager.Instance.GameState != GameStates.OnPlay)
            {
                navMeshAgent.Stop();
                return;
            }
            // The random offset of up to 10 units is applied on x and z, along the ground.
            float offset = 10f;
            //Find next navigation point
            targetPosition = Manager.Instance.Player.GO.transform.position + new Vector3(UnityEngine.Random.Range(-offset, offset), 0, UnityEngine.Random.Range(-offset, offset));

            // Moves again after a Freeze or a pause stopped the agent.
            navMeshAgent.Resume();

            navMeshAgent.SetDestination(targetPosition);

        }

       

        //Colision Unity Trigger
       void OnCollisionEnter(Collision collision)
        {
            //Evita colisão entre os inimigos
            Vector3 plotVector =collision.gameObject.transform.position - gameObject.transform.position;
            // Turns the enemy halfway between its heading and the direction of the other collider.
            gameObject.transform.LookAt(gameObject.transform.position + gameObject.transform.forward + plotVector.normalized);
        }

       /// <summary>
       /// Destroy class and calculate points
       /// </summary>
       public override void Destroy()
       {
           // Points are BattleValue times 2, or times 4 while X2 is active. Example: BattleValue
           // 10 gives 20, or 40 with X2.
           Manager.Instance.Points += ((Manager.Instance.ActivePoweUps.Any(r => r==PowerUpTypes.X2)) ? (this.BattleValue * 2) : (this.BattleValue)) * 2;
           Manager.Instance.KilledEnemies++;
           // Removed before base.Destroy so area damage loops over Manager.Instance.Enemies no
           // longer reach this enemy.
           Manager.Instance.Enemies.Remove(this);
           //Advance mission
           Manager.Instance.HandleMissionEvet(new MissionSet() { EnemyType = this.VehicleType, SetValue = 1, MissionType = MissionTypes.KillNEnemy });
           base.Destroy();
       }
    }
}
