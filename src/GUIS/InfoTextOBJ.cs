/*
 * Builds a turret's stat text. A locked turret gets a LOCKED line with its gem cost and one ??
 * line per effect. An unlocked turret gets one localized line per effect, with the effect's value
 * shown as a rounded percentage.
 */
using Assets.Logic.Actors.Effects;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.GUIS;
using Assets.Logic.Velnefen;
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.Globalization;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Describes the Turret stats, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class InfoTextOBJ : BaseGUI
    {
        /// <summary>
        /// Each result is used as a format string, with the percentage filling {0}. An unmatched
        /// effect type falls back to "{0}", which shows the number alone.
        /// </summary>
        private string PowerUpStr(EffectTypes effectType)
        {
            switch (effectType)
            {
                case EffectTypes.DamageBoost:
                    return i18N.Instance.Labels.DamageBoost;
                case EffectTypes.LifeBoost:
                    return i18N.Instance.Labels.LifeBoost;
                case EffectTypes.SpeedBoost:
                    return i18N.Instance.Labels.SpeedBoost;
                case EffectTypes.AttackRate:
                    return i18N.Instance.Labels.AttackRate;
                case EffectTypes.RangeBoost:
                    return i18N.Instance.Labels.RangeBoost;
                case EffectTypes.ShellSpeed:
                    return i18N.Instance.Labels.ShellSpeed;
                case EffectTypes.PowerUpBoost:
                    return i18N.Instance.Labels.PowerUpBoost;
            }

            return "{0}";
        }
        /// <summary>
        /// Binds the specified turret.
        /// </summary>
        /// <param name="turret">The turret.</param>
        public void Bind(ITurret turret)
        {

            string text = string.Empty;

            if (!turret.Unlocked)
            {
                text += string.Format(" LOCKED! ({0} Gems){1}", turret.Cost, Environment.NewLine);
            }
            foreach (Effect effect in turret.Effects)
            {

                if (turret.Unlocked)
                {
                    // DumpedValue is scaled by 100 and rounded, so 0.256 becomes 26, and that
                    // number is then placed into the effect's label.
                    text += string.Format("{0} {1}",
                        string.Format(PowerUpStr(effect.EffectType), Math.Round(effect.DumpedValue * 100)),
                        Environment.NewLine);
                }
                else
                {
                    // Effect values stay hidden while the turret is locked, but the number of ??
                    // lines still shows how many effects it has.
                    text += string.Format("?? {0}", Environment.NewLine);
                }
            }

            gameObject.GetComponent<Text>().text = text;
        }


    }
}
