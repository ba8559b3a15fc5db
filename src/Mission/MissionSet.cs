/*
 * Describes one mission: a goal value, a progress counter and an optional power-up or enemy
 * filter. Progress is written through SetValue, whose setter raises OnMissionComplate the first
 * time progress reaches GoalValue. The guard flag and the event are marked NonSerialized, so
 * neither is kept when the object is serialized. ToString builds a localized description from the
 * current i18N labels.
 */
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.PowerUps;
using System;

namespace Assets.Logic.Mission
{
    [Serializable]
    public class MissionSet
    {
        /// <summary>
        /// Makes the completion event one-shot for this instance. Being NonSerialized, it is not
        /// stored with the mission.
        /// </summary>
        [NonSerialized]
        private bool eventHandled = false;

        private int setValue;

        /// <summary>
        /// Every newly constructed mission gets its own Guid string as ID.
        /// </summary>
        public MissionSet()
        {
            ID = Guid.NewGuid().ToString();
        }

        public int LevelIndex { get; set; }

        public string ID { get; set; }

        public bool Achieved { get; set; }

        public MissionTypes MissionType { get; set; }
        public int SetValue
        {
            get
            {
                return setValue;
            }
            set
            {
                setValue = value;
                // Falling back below the goal does not re-arm the event. With GoalValue 10,
                // setting 7 does nothing, 12 fires it, and 15 does nothing.
                if (setValue >= GoalValue && !eventHandled)
                {
                    eventHandled = true;
                    if (OnMissionComplate != null)
                    {
                        OnMissionComplate();
                    }
                }
            }
        }
        public int GoalValue { get; set; }
        public PowerUpTypes? PowerUpType { get; set; }
        public BattleVehicles? EnemyType { get; set; }

        /// <summary>
        /// field: targets the event's backing delegate, so subscribers are not serialized along
        /// with the mission.
        /// </summary>
        [field: NonSerialized]
        public event OnComplate OnMissionComplate;

        /// <summary>
        /// Computed directly from progress and independent of whether the event has fired.
        /// </summary>
        public bool IsComplated
        {
            get { return SetValue >= GoalValue; }
        }

        /// <summary>
        /// Maps the power-up type to its label: DeathFlower is shown as Fire Flower and Gold as
        /// Gem. A null or unmatched type yields an empty string.
        /// </summary>
        private string getPowerUpString
        {
            get
            {
                if (!PowerUpType.HasValue)
                {
                    return string.Empty;
                }
                switch (PowerUpType.Value)
                {
                    case PowerUpTypes.Nuke:
                        return Globalization.i18N.Instance.Labels.Nuke;
                    case PowerUpTypes.Shield:
                        return Globalization.i18N.Instance.Labels.Shield;
                    case PowerUpTypes.DeathFlower:
                        return Globalization.i18N.Instance.Labels.FireFlower;
                    case PowerUpTypes.DoubleDamage:
                        return Globalization.i18N.Instance.Labels.X2Damage;
                    case PowerUpTypes.Health:
                        return Globalization.i18N.Instance.Labels.Health;
                    case PowerUpTypes.Gold:
                        return Globalization.i18N.Instance.Labels.Gem;
                    case PowerUpTypes.Freeze:
                        return Globalization.i18N.Instance.Labels.Freezer;
                    case PowerUpTypes.X2:
                        return Globalization.i18N.Instance.Labels.X2Points;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Picks the label by mission type and fills in GoalValue. A kill or power-up mission with
        /// a filter uses the filtered form. Any other mission type falls back to object.ToString.
        /// </summary>
        public override string ToString()
        {
            switch (MissionType)
            {
                case MissionTypes.KillNEnemy:
                    if (EnemyType.HasValue)
                    {
                        return string.Format(Globalization.i18N.Instance.Labels.DestroyNEnemyType, GoalValue, EnemyType.Value);
                    }
                    return string.Format(Globalization.i18N.Instance.Labels.DestroyNEnemyies, GoalValue);

                case MissionTypes.CollectNPoints:
                    return string.Format(Globalization.i18N.Instance.Labels.CollectNPoints, GoalValue);

                case MissionTypes.InflictNDamage:
                    return string.Format(Globalization.i18N.Instance.Labels.DealNDamage, GoalValue);

                case MissionTypes.CollectNPoweUp:
                    if (PowerUpType.HasValue)
                    {
                        return string.Format(Globalization.i18N.Instance.Labels.CollectNPowerUpType, GoalValue, getPowerUpString);
                    }
                    return string.Format(Globalization.i18N.Instance.Labels.CollectNPowerUp, GoalValue);
            }
            return base.ToString();
        }

    }
}
