/*
 * Eleven turret kinds; TR8 comes last, so it takes value 10, not 7.
 */
namespace Assets.Logic.Actors.Turrets
{
    public enum TurretTypes
    {
        TR1,
        TR2,
        TR3,
        TR4,
        TR5,
        TR6,
        TR7,
        EN1,
        EN2,
        EN3,
        TR8
    }
}
