/*
 * Three turret phases; Searching is zero and so the state of an unset value.
 */
namespace Assets.Logic.Actors.Turrets
{
    public enum TurretStates
    {
        Searching,
        Engageing,
        CoolDown
    }
}
