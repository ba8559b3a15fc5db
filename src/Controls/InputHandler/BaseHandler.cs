using UnityEngine;

namespace Assets.Logic.Controls.InputHandler
{
    /// <summary>
    /// Base class for the Screen Handlers ex Touch, Mouse.
    /// </summary>
    public abstract class BaseHandler
    {
        /// <summary>
        /// Shared touch or mouse positions that the input state machines and the joystick read.
        /// </summary>
        public virtual Vector3 LastTouchPoint { get; set; }
        public virtual Vector3 InitialPosition { get; set; }
        public virtual InputStates InputState { get; set; }
    }

}
