/*
 * Holds a serializable effect record: its type, raw value, optional power-up source and an Inited
 * flag. DumpedValue scales the raw value by type. DamageBoost, LifeBoost and PowerUpBoost count at
 * 30 percent, SpeedBoost at 20 percent, and the other types at full value.
 */
using System;

using Assets.Logic.Actors.PowerUps;

namespace Assets.Logic.Actors.Effects
{
    [Serializable]
    public class Effect
    {
        public Effect()
        {
            
        }

        public PowerUpTypes? PowerUpType
        {
            get;
            set;
        }

        public EffectTypes EffectType
        {
            get;
            set;
        }

        public float EffectValue
        {
            get;
            set;
        }

        public bool Inited { get; set; }
        public float DumpedValue
        {
            get
            {
                // For example, DamageBoost with EffectValue 10 yields 3, and SpeedBoost with 10
                // yields 2.
                switch(EffectType)
                {
                    case EffectTypes.DamageBoost:
                        {
                            return EffectValue * 0.3f;
                        }
                    case EffectTypes.AttackRate:
                        {
                            return EffectValue;
                        }
                    case EffectTypes.RangeBoost:
                        {
                            return EffectValue;
                        }

                    case EffectTypes.SpeedBoost:
                        {
                            return EffectValue * 0.2f;
                        }

                    case EffectTypes.LifeBoost:
                        {
                            return EffectValue * 0.3f;
                        }

                    case EffectTypes.ShellSpeed:
                        {
                            return EffectValue;
                        }
                    case EffectTypes.PowerUpBoost:
                        {
                            return EffectValue * 0.3f;
                        }
                }
                // Any type the switch does not list passes through unchanged.
                return EffectValue;
            }
        }
    }
}
