/*
 * Declares the display texts the game reads, grouped by comment into toast, garage, level, store,
 * mission and turret strings. Every member is a get-only string, so an implementation supplies
 * each text and callers cannot change it. The mission strings hold numbered placeholders whose
 * meaning is noted beside each member.
 */
namespace Assets.Logic.Globalization
{
    public interface ILangugage
    {
        // Toast
        string GameOver { get; }
        string AreYouSure { get; }


        //GarageScene
        string SelectAVehicle { get; }
        string SelectATurret { get; }
        string HasEmptySlotsAvailable { get; }
        string DoYouWantToUnlock { get; }
        string NotEnoughGems { get; }
        string UnlockPreviousVehicles { get; }

        //LevelScene
        string MissionIndex { get; }
        string AlllevelsComplated { get; }

        //StoreScene
        string ItemPurchased { get; }
        string ThisPackAllReadyPurchased { get; }
        string NewRecord { get; }
        string HighScore { get; }
        string ArmoryIsFull { get; }
        string Quit { get; }


        // Mission
        string DestroyNEnemyType { get; } //1= enemymType, 2=amount
        string DestroyNEnemyies { get; } //1=amount
        string CollectNPoints { get; } //1=amount
        string DealNDamage { get; } //1=amount
        string CollectNPowerUpType { get; } //1=amount
        string CollectNPowerUp { get; } //1=PowerUpName, 2=amount
        /// <summary>
        /// Eight names follow, as many as PowerUpTypes has members; nothing in this interface links
        /// the two.
        /// </summary>
        string Nuke { get; }
        string Shield { get; }
        string FireFlower { get; }
        string X2Damage { get; }
        string Health { get; }
        string Gem { get; }
        string Freezer { get; }
        string X2Points { get; }
        string MissionComleted { get; }

        // Turret
        string DamageBoost { get; }
        string LifeBoost { get; }
        string SpeedBoost { get; }
        string RangeBoost { get; }
        string AttackRate { get; }
        string ShellSpeed { get; }
        string PowerUpBoost { get; }
    }
}
