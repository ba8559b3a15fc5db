/*
 * Two enemy behaviour kinds; Regular is zero and so the default value.
 */
namespace Assets.Logic.Actors.Enemies
{
    public enum AITypes
    {
        Regular,
        Agressive
    }
}
