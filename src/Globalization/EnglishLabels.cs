/*
 * Supplies the English text for every label of the ILangugage interface, each as a read-only
 * property returning a fixed string. Many of the strings are composite format strings whose {0}
 * and {1} placeholders are filled in by string.Format at the call site. MissionSet.ToString, for
 * example, formats the mission labels with the mission's goal value. Manager.Toast displays whole
 * messages such as ItemPurchased.
 */
namespace Assets.Logic.Globalization
{
    public class EnglishLabels : ILangugage
    {

        public string GameOver { get { return "Game Over"; } }

        public string AreYouSure { get { return "Are you sure?"; } }

        public string SelectAVehicle { get { return "Select a vehicle!"; } }

        public string SelectATurret { get { return "Select a turret!"; } }

        /// <summary>
        /// {0} is filled with a count of slots, so with 2 the text reads "This vehicle has 2 empty
        /// turret slot(s) available...".
        /// </summary>
        public string HasEmptySlotsAvailable { get { return "This vehicle has {0} empty turret slot(s) available. Do you want to continue anyway?"; } }
        public string DoYouWantToUnlock { get { return "Do you want to unlock this item for {0} gems?"; } }
        public string NotEnoughGems { get { return "You haven't got enough gems!"; } }
        public string UnlockPreviousVehicles { get { return "Unlock previous vehicles first!"; } }
        /// <summary>
        /// Takes two arguments: the current mission number for {0} and the total for {1}, giving
        /// for instance "Mission 3/10".
        /// </summary>
        public string MissionIndex { get { return "Mission {0}/{1}"; } }
        public string AlllevelsComplated { get { return "ALL LEVELS COMPLETED!"; } }
        public string ItemPurchased { get { return "Item purchased and adverts removed!"; } }
        public string ThisPackAllReadyPurchased { get { return "You have already purchased this pack"; } }
        public string ArmoryIsFull { get { return "Armory is full!"; } }
        public string NewRecord { get { return "New Record"; } }
        public string HighScore { get { return "High Score"; } }
        public string Quit { get { return "Quit?"; } }


        #region Missions
        /// <summary>
        /// The mission labels below are formatted by MissionSet.ToString, which passes GoalValue as
        /// the first argument.
        /// </summary>
        public string DestroyNEnemyType { get { return "Destroy {0} special vehicle(s)"; } }
        public string DestroyNEnemyies { get { return "Destroy {0} enemie(s)"; } }
        public string CollectNPoints { get { return "Collect {0} points"; } }
        public string DealNDamage { get { return "Deal {0} damage(s)"; } }
        /// <summary>
        /// {0} is the goal count and {1} is the localized power-up name from MissionSet, so a goal
        /// of 5 shields reads "Collect 5 Shield(s)".
        /// </summary>
        public string CollectNPowerUpType { get { return "Collect {0} {1}(s)"; } }
        public string CollectNPowerUp { get { return "Collect {0} power up(s)"; } }
        #endregion

        #region Power ups
        /// <summary>
        /// Power-up names are looked up by MissionSet when it builds the text for a power-up
        /// mission.
        /// </summary>
        public string Nuke { get { return "Nuke"; } }
        public string Shield { get { return "Shield"; } }
        public string FireFlower { get { return "Fire Flower"; } }
        public string X2Damage { get { return "X2 Damage"; } }
        public string Health { get { return "Health"; } }
        public string Gem { get { return "Gem"; } }
        public string Freezer { get { return "Freezer"; } }
        public string X2Points { get { return "X2 Points";} }
        #endregion

        /// <summary>
        /// {0} is the number of gems won for the completed mission.
        /// </summary>
        public string MissionComleted 
        {
            get { return "Mission Completed. You Won {0} Gems";}
        }

        #region Effects
        /// <summary>
        /// The effect labels put the percent sign before the number, so 15 formats as "%15 more
        /// damage".
        /// </summary>
        public string DamageBoost { get { return "%{0} more damage"; } }
        public string LifeBoost { get { return "%{0} more health"; } }
        public string SpeedBoost { get { return "%{0} more speed"; } }
        public string RangeBoost { get { return "%{0} more range"; } }
        public string AttackRate { get { return "%{0} better attack rate"; } }
        public string ShellSpeed { get { return "%{0} faster shot move"; } }
        public string PowerUpBoost { get { return "%{0} longer power ups"; } } 
        #endregion

    }
}
