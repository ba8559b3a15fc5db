/*
 * Eight power-up kinds; Nuke is zero, so an unset value reads as Nuke.
 */
namespace Assets.Logic.Actors.PowerUps
{
    public enum PowerUpTypes
    {
        Nuke,
        Shield,
        DeathFlower,
        DoubleDamage,
        Health,
        Gold,
        Freeze,
        X2
    }
}
