/*
 * Three game phases; Waiting is zero and so the default value.
 */
namespace Assets.Logic
{
	public enum GameStates
	{
		Waiting,
		OnPlay,
		Ended
	};
}
