/*
 * Picks the current mission's icon from textures set in the inspector. A power-up mission maps
 * each power-up type to its texture, and then an enemy mission maps EN1 to EN6 to theirs. When
 * both are set, the enemy texture is assigned last and replaces the power-up one. TP1 to TP6 and
 * unmatched types leave the texture unchanged. The object is hidden only when the mission names
 * neither a power-up nor an enemy type.
 */
using Assets.Logic.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Actors.PowerUps;

namespace Assets.Logic.GUIS
{
    /// <summary>
    /// Describes the mission icon that will showing, Implements <see cref="Assets.Logic.GUIS.BaseGUI" />
    /// </summary>
    public class MissionICO : BaseGUI
    {
        void Start()
        {
            // Null here skips the power-up mapping entirely.
            PowerUpTypes? powerUp = Manager.Instance.CurrentMission.PowerUpType;
           if(powerUp!=null)
           {
               // Switching on the nullable compares its underlying value; null was already ruled
               // out above.
               switch (powerUp)
               {
                   case PowerUpTypes.Nuke:
                       this.gameObject.GetComponent<RawImage>().texture = NukeICO;
                       break;
                   case PowerUpTypes.Shield:
                       this.gameObject.GetComponent<RawImage>().texture = ShieldICO;
                       break;
                   case PowerUpTypes.DeathFlower:
                       this.gameObject.GetComponent<RawImage>().texture = DeathFlowerICO;
                       break;
                   case PowerUpTypes.DoubleDamage:
                       this.gameObject.GetComponent<RawImage>().texture = DDamageICO;
                       break;
                   case PowerUpTypes.Health:
                       this.gameObject.GetComponent<RawImage>().texture = LifeICO;
                       break;
                   // Gold power-ups use the GemICO texture.
                   case PowerUpTypes.Gold:
                       this.gameObject.GetComponent<RawImage>().texture = GemICO;
                       break;
                   case PowerUpTypes.Freeze:
                       this.gameObject.GetComponent<RawImage>().texture = FreezeICO;
                       break;
                   case PowerUpTypes.X2:
                       this.gameObject.GetComponent<RawImage>().texture = X2ICO;
                       break;
                   default:
                       break;
               }
           }
           // Checked after the power-up, so an enemy texture wins when both are set.
           BattleVehicles? missionBattleCar = Manager.Instance.CurrentMission.EnemyType;
           if (missionBattleCar != null)
           {
               switch (missionBattleCar)
               {
                   // TP types keep whatever texture the image already has: the power-up one set
                   // above, or the image's initial texture.
                   case BattleVehicles.TP1:
                   case BattleVehicles.TP2:
                   case BattleVehicles.TP3:
                   case BattleVehicles.TP4:
                   case BattleVehicles.TP5:
                   case BattleVehicles.TP6:
                       break;
                   case BattleVehicles.EN1:
                       this.gameObject.GetComponent<RawImage>().texture = this.EN1ICO;
                       break;
                   case BattleVehicles.EN2:
                       this.gameObject.GetComponent<RawImage>().texture = this.EN2ICO;
                       break;
                   case BattleVehicles.EN3:
                       this.gameObject.GetComponent<RawImage>().texture = this.EN3ICO;
                       break;
                   case BattleVehicles.EN4:

                       this.gameObject.GetComponent<RawImage>().texture = this.EN4ICO;
                       break;
                   case BattleVehicles.EN5:

                       this.gameObject.GetComponent<RawImage>().texture = this.EN5ICO;
                       break;
                   case BattleVehicles.EN6:
                       
                       this.gameObject.GetComponent<RawImage>().texture = this.EN6ICO;
                       break;
                   default:
                       break;
               }
           }
           // Hidden only when both are null. A mission whose type has no icon here, such as a TP
           // enemy, stays visible with its existing texture.
           this.gameObject.SetActive(!(missionBattleCar==null && powerUp==null));
        }

        /// <summary>
        /// Power-up icon textures, assigned in the inspector and chosen in Start.
        /// </summary>
        public Texture FreezeICO;
        public Texture DDamageICO;
        public Texture DeathFlowerICO;
        public Texture GemICO;
        public Texture LifeICO;
        public Texture NukeICO;
        public Texture ShieldICO;
        public Texture X2ICO;
        /// <summary>
        /// Enemy icons, one for each EN type.
        /// </summary>
        public Texture EN1ICO;
        public Texture EN2ICO;
        public Texture EN3ICO;
        public Texture EN4ICO;
        public Texture EN5ICO;
        public Texture EN6ICO;
    }
}
