/*
 * Six input phases from StandBy through Ending; StandBy is zero and so the default.
 */
namespace Assets.Logic.Controls.InputHandler
{
    public enum InputStates
    {
        StandBy,
        Initilazing,
        PositionPointed,
        DragStarting,
        Dragging,
        Ending
    }
}
