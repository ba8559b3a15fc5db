/*
 * Specializes the scene vehicle for the player. Init subscribes to the current input handler's
 * drag start and end events, which switch ISMooving and the dust particle emission on and off. The
 * Life setter ignores damage while a Shield power-up is active. Destroy unsubscribes from input,
 * marks the game Ended and calls EndGame before the base teardown.
 */
using System;
using System.Linq;
using UnityEngine;

using Assets.Logic.Actors.PowerUps;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Controls.InputHandler;

namespace Assets.Logic.Actors.BattleCars
{
    public class PlayerVehicle:BattleVehicle
    {
        #region PlayerVehicle Members
        private int shield = 0;
        private int doubleDamage = 0;
        IInputHandler handler;

        /// <summary>
        /// Life control overriden with shield control
        /// </summary>
        public override float Life
        {
            get
            {
                return base.Life;
            }

            set
            {
                // Only decreases are blocked, so healing still applies while shielded.
                if (base.Life > value && HasShield)
                {
                    return;
                }
                base.Life = value;
            }
        }
        public override void Init()
        {
            base.Init();

            // Must come after base.Init, which fills DustEmitterPE that both drag callbacks use.
            handler = HandlerFactory.GetCurrentHandler();
            
            handler.OnDragStart += new InputStateHandler(handler_OnDragStart);
            handler.OnEnd += new InputStateHandler(handler_OnEnd);
            MaxLife = Life;

            // The game enters play once the player vehicle's Start has run.
            Manager.Instance.GameState = GameStates.OnPlay;
        }

        void handler_OnEnd(Vector3 position)
        {
            ISMooving = false;
            DustEmitterPE.enableEmission = false;
            
        }

        void handler_OnDragStart(Vector3 position)
        {
            ISMooving = true;
            DustEmitterPE.enableEmission = true;
        }

        public override void MoveEffectLogic()
        {
            base.MoveEffectLogic();
        }
        #endregion

        public override string ToString()
        {
            return String.Format("L:{0} P:{1}", Life, Manager.Instance.Points);
        }



        /// <summary>
        /// return player-vehicle mounted turret
        /// </summary>
        public Turret[] MountedTurrets
        {
            get
            {
                // Includes any Turret on this object itself as well as those on its children.
                return this.gameObject.transform.GetComponentsInChildren<Turret>();
            }
        }

        public bool HasShield
        {
            get
            {

                // True when any active power-up is a Shield.
                return Manager.Instance.ActivePoweUps.Any(d => d == PowerUpTypes.Shield);

            }
        }


        #region Abstract Vehicle Members
        public override void HandleUpdate()
        {
            base.HandleUpdate();
        }

        public override void Destroy()
        {
            // A new delegate for the same method and target compares equal, so these lines remove
            // the subscriptions made in Init and later input no longer reaches this vehicle.
            handler.OnDragStart -= new InputStateHandler(handler_OnDragStart);
            handler.OnEnd -= new InputStateHandler(handler_OnEnd);
            Manager.Instance.GameState = GameStates.Ended;
            Manager.Instance.EndGame();
            base.Destroy();
        }
        
        #endregion
    }
}
