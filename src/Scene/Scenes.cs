/*
 * Three scenes; Garage is zero and so the default value.
 */
namespace Assets.Logic.Scene
{
    public enum Scenes
    {
        Garage,
        DeathMatch,
        Armory
    }
}
