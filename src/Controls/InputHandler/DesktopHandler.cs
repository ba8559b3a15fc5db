/*
 * A mouse input state machine. Handle, called once per frame, moves InputState from StandBy
 * through Initilazing to either a click (PositionPointed) or a drag (DragStarting, then Dragging),
 * then to Ending and back to StandBy. The InputState setter raises the event of each state it
 * enters, passing the current mouse position, and records InitialPosition on entering Initilazing.
 * LastTouchPoint is stored at the end of each Handle, so movement is measured from the previous
 * frame.
 */
using UnityEngine;

namespace Assets.Logic.Controls.InputHandler
{
    public class DesktopHandler : BaseHandler, IInputHandler
    {
        public event InputStateHandler OnStandByStart;
        public event InputStateHandler OnInitilize;
        public event InputStateHandler OnPositionPointed;
        public event InputStateHandler OnDragStart;
        public event InputStateHandler OnEnd;
        public event InputStateHandler OnEscape;

        InputStates inputState;
        public override InputStates InputState
        {
            get
            {
                return inputState;
            }

            set
            {
                switch (value)
                {

                    // Dragging raises no event; the position during a drag is read through
                    // CurrentPostion.
                    case InputStates.StandBy: { if (OnStandByStart != null) OnStandByStart(Input.mousePosition); } break;
                    case InputStates.Initilazing: { InitialPosition = Input.mousePosition; if (OnInitilize != null) OnInitilize(Input.mousePosition); } break;
                    case InputStates.PositionPointed: { if (OnPositionPointed != null) OnPositionPointed(Input.mousePosition); } break;
                    case InputStates.DragStarting: { if (OnDragStart != null) OnDragStart(Input.mousePosition); } break;
                    case InputStates.Ending: {  if (OnEnd != null) OnEnd(Input.mousePosition); } break;
                }
                inputState = value;
            }
        }

        public Vector3 CurrentPostion { get { return Input.mousePosition; } }


        public void Handle()
        {
            // Escape is checked in every state and reported with a zero vector.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (OnEscape != null)
                    OnEscape(new Vector3());
            }

            switch (InputState)
            {

                case InputStates.StandBy:
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            InputState = InputStates.Initilazing;
                        }
                    }
                    break;

                case InputStates.Initilazing:
                    {
                        // Releasing the button in this state is a click. Otherwise, moving more
                        // than 0.5% of screen width since the last frame, for example over 5
                        // pixels on a 1000-pixel-wide screen, starts a drag. The step is measured
                        // per frame, so a slow enough move stays here.
                        if (Input.GetMouseButtonUp(0))
                        {
                            InputState = InputStates.PositionPointed;
                        }
                        else if (Vector3.Distance(LastTouchPoint, Input.mousePosition) > Screen.width * 0.005f)
                        {
                            InputState = InputStates.DragStarting;
                        }

                    }
                    break;

                // PositionPointed and Ending each last one frame, so every click or drag ends with
                // OnEnd and then OnStandByStart.
                case InputStates.PositionPointed:
                    {
                        InputState = InputStates.Ending;
                    }
                    break;

                case InputStates.DragStarting:
                    {
                        // DragStarting lasts one frame: a release ends the gesture, otherwise it
                        // continues as Dragging.
                        if (Input.GetMouseButtonUp(0))
                        {
                            InputState = InputStates.Ending;
                        }
                        else
                        {
                            InputState = InputStates.Dragging;
                        }
                    }
                    break;

                case InputStates.Dragging:
                    {
                        if (Input.GetMouseButtonUp(0))
                        {
                            InputState = InputStates.Ending;
                        }
                    }
                    break;

                case InputStates.Ending:
                    {
                        InputState = InputStates.StandBy;
                    }
                    break;

            }
            LastTouchPoint = Input.mousePosition;
        }

    }
}
