/*
 * Declares a parameterless, void callback type named for completion.
 */
namespace Assets.Logic.Mission
{
    public delegate void OnComplate();
}
