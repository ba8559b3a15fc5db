/*
 * Declares an input handler whose events each carry a Vector3 position for standby, start,
 * pointing, drag start, end and escape, and which exposes the initial and current positions plus a
 * Handle method.
 */
using UnityEngine;
using Assets.Logic.GUIS;
using Assets.Logic.Controls.InputHandler;
using Assets.Logic.Actors.BattleCars;

namespace Assets.Logic.Controls.InputHandler
{
    public delegate void InputStateHandler(Vector3 position);
    public interface IInputHandler
    {
        event InputStateHandler OnStandByStart;
        event InputStateHandler OnInitilize;
        event InputStateHandler OnPositionPointed;
        event InputStateHandler OnDragStart;
        event InputStateHandler OnEnd;
        event InputStateHandler OnEscape;

        Vector3 InitialPosition { get; }
        Vector3 CurrentPostion { get; }
        void Handle();
    }
}
