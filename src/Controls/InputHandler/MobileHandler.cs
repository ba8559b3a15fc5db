/*
 * The touch counterpart of the mouse handler, with the same states, transitions and events, driven
 * by Input.touchCount and the first touch. A gesture starts when any finger goes down and ends
 * when all are lifted. LastTouchPoint is stored only while a finger is down, so after a release it
 * keeps the last touched point. The events raised on release and CurrentPostion report that point
 * in place of touches[0].
 */
using UnityEngine;

namespace Assets.Logic.Controls.InputHandler
{
    public class MobileHandler : BaseHandler, IInputHandler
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

                    // StandBy and PositionPointed follow a release, when no finger is down, so they
                    // report the last stored point as Ending does; the others read touches[0].
                    case InputStates.StandBy: { if (OnStandByStart != null) OnStandByStart(LastTouchPoint); } break;
                    // Initilazing is entered only from StandBy with a touch present, and
                    // DragStarting only from Initilazing with a touch present, so touches[0]
                    // exists in both cases.
                    case InputStates.Initilazing: { InitialPosition = (Vector3)Input.touches[0].position; if (OnInitilize != null) OnInitilize((Vector3)Input.touches[0].position); } break;
                    case InputStates.PositionPointed: { if (OnPositionPointed != null) OnPositionPointed(LastTouchPoint); } break;
                    case InputStates.DragStarting: { if (OnDragStart != null) OnDragStart((Vector3)Input.touches[0].position); } break;
                    case InputStates.Ending: { if (OnEnd != null) OnEnd(LastTouchPoint); } break;
                }
                inputState = value;
            }
        }

        public Vector3 CurrentPostion
        {
            get
            {
                // With no finger down, as in the frame after a release, the last stored point.
                return Input.touchCount > 0 ? (Vector3)Input.touches[0].position : LastTouchPoint;
            }
        }
         

 
        public void Handle()
        {

            // Escape is checked every frame in any state and reported with a zero vector.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (OnEscape !=null )
                    OnEscape(new Vector3());
            }

            switch (InputState)
            {

                case InputStates.StandBy:
                    {
                        // Any number of fingers starts a gesture; only the first touch is tracked.
                        if (Input.touchCount > 0)
                        {
                            InputState = InputStates.Initilazing;
                        }
                    }
                    break;

                // Lifting every finger here counts as a tap. Otherwise a move of more than 0.5% of
                // screen width since the last frame, for example over 5.4 pixels on a
                // 1080-pixel-wide screen, starts a drag. On the first frame here LastTouchPoint
                // holds the touch-down point.
                case InputStates.Initilazing:
                    {
                        if (Input.touchCount == 0)
                        {
                            InputState = InputStates.PositionPointed;
                        }
                        else if (Vector3.Distance(LastTouchPoint, CurrentPostion) > Screen.width * 0.005f)
                        {
                            InputState = InputStates.DragStarting;
                        }

                    }
                    break;

                // PositionPointed and Ending last one frame each.
                case InputStates.PositionPointed:
                    {
                        InputState = InputStates.Ending;
                    }
                    break;

                case InputStates.DragStarting:
                    {
                        if (Input.touchCount == 0)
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
                        if (Input.touchCount == 0)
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

            if (Input.touchCount > 0) LastTouchPoint = Input.touches[0].position;
        }

    }
}
