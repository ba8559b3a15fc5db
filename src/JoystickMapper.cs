/*
 * Turns pointer drags into an on-screen joystick that steers ControlTarget and moves this object
 * along behind it. Start takes the shared input handler and subscribes to its events, OnDestroy
 * removes them, and Update runs the handler each frame. A drag start shows the joystick centred on
 * the gesture's initial position and OnEnd hides it; while it is visible, FixedUpdate rotates and
 * moves the target. Escape toggles pause with a yes/no quit toast.
 */
using UnityEngine;
using Assets.Logic;
using Assets.Logic.GUIS;
using Assets.Logic.Controls.InputHandler;
using Assets.Logic.Actors.BattleCars;
using Assets.Logic.Globalization;
using Assets.Logic.GUIS.Toastz;
using Assets.Logic.Scene;

public class JoystickMapper : MonoBehaviour {

    public GameObject ControlTarget;
    IInputHandler handler;

    public Texture JoystickBase;
    public Texture JoystickTip;
    public int TargetDistance;

    Rect JoystickRect { get; set; }
    bool JoystickVisible { get; set; }

    /// <summary>
    /// World units per second used by moveTarget; Turret raises it on a SpeedBoost effect.
    /// </summary>
    public float MoveSpeed { get; set; }
    void Start()
    {
        handler = HandlerFactory.GetCurrentHandler();
        handler.OnDragStart += new InputStateHandler(handler_OnDragStart);
        handler.OnEnd += new InputStateHandler(handler_OnEnd);
        handler.OnInitilize += new InputStateHandler(handler_OnInitilize);
        handler.OnPositionPointed += new InputStateHandler(handler_OnPositionPointed);
        handler.OnStandByStart += new InputStateHandler(handler_OnStandByStart);
        handler.OnEscape += new InputStateHandler(handler_OnEscape);
    }

    void OnDestroy()
    {
        // Removing a fresh delegate works because delegates compare equal by target and method.
        handler.OnDragStart -= new InputStateHandler(handler_OnDragStart);
        handler.OnEnd -= new InputStateHandler(handler_OnEnd);
        handler.OnInitilize -= new InputStateHandler(handler_OnInitilize);
        handler.OnPositionPointed -= new InputStateHandler(handler_OnPositionPointed);
        handler.OnStandByStart -= new InputStateHandler(handler_OnStandByStart);
        handler.OnEscape -= new InputStateHandler(handler_OnEscape);
    }

    void handler_OnEscape(Vector3 position) 
    {
        // The confirm handler is attached only while paused and detached on unpause, so repeated
        // Escape presses do not stack handlers.
        Manager.Instance.isPaused = !Manager.Instance.isPaused;
        Time.timeScale = Manager.Instance.isPaused ? 0 : 1;

        if (Manager.Instance.isPaused == true) 
        {
            Manager.Instance.Toast(i18N.Instance.Labels.Quit, ToastTypes.YesNo);
            Manager.Instance.OnToastConfirm += new DLGToast(Instance_OnToastConfirm);
        }
        else {
            Manager.Instance.OnToastConfirm -= Instance_OnToastConfirm;
            Manager.Instance.ClearToast();
        }
    }

    /// <summary>
    /// Any button unpauses and detaches this handler. On Yes the shared input handler is discarded
    /// before Armory loads, so the next scene builds a new one.
    /// </summary>
    void Instance_OnToastConfirm(BTNTypes btnType)
    {
        Manager.Instance.isPaused = false;
        Time.timeScale = 1;

        Manager.Instance.OnToastConfirm -= new DLGToast(Instance_OnToastConfirm);

        if (btnType == BTNTypes.Yes)
        {
            HandlerFactory.Dispose();
            Application.LoadLevel((int)Scenes.Armory);
        }

    } 
    void handler_OnStandByStart(Vector3 position)
    {

    }

    void handler_OnPositionPointed(Vector3 position)
    {

    }

    void handler_OnInitilize(Vector3 position)
    {

    }

    void handler_OnEnd(Vector3 position)
    {
        JoystickVisible = false;
    }

    void handler_OnDragStart(Vector3 position)
    {
        var size = GUILocker.DIPWidth(0.13f);
        // GUI rectangles measure y from the top while input positions measure it from the bottom,
        // hence Screen.height minus y. On an 800-pixel-high screen, a start at y 200 with size 100
        // gives a top edge of 550.
        JoystickRect = new Rect((handler.InitialPosition.x - size / 2), (Screen.height - handler.InitialPosition.y - size / 2), size, size);
        JoystickVisible = true;

    }
    // Update is called once per frame
    void Update ()
	{
	    handler.Handle();
    }

    void FixedUpdate()
    {
        if (JoystickVisible) moveTarget();
    }

    void moveTarget()
    {
        if (ControlTarget == null) return;
        // Heading from the pointer's offset to its initial position: Atan2 gives degrees
        // counterclockwise from screen right, and negating and adding 90 turns that into a yaw
        // clockwise from +z. Dragging up gives 0 (facing +z) and dragging right gives 90 (facing
        // +x).
        ControlTarget.transform.eulerAngles = new Vector3(0,-(Mathf.Atan2(handler.CurrentPostion.y-handler.InitialPosition.y,handler.CurrentPostion.x-handler.InitialPosition.x) * 180 / Mathf.PI)+90,0);

        var direction = ControlTarget.transform.forward;
        // The unit forward vector is clamped to MoveSpeed times the time step, for example 10 ×
        // 0.02 = 0.2 units per physics step, capped at 1.
        var pos = Vector3.ClampMagnitude(direction.normalized, MoveSpeed * Time.deltaTime) + ControlTarget.transform.position;

        // Height is kept and physics velocities are zeroed so only this MovePosition moves the
        // target.
        pos.y = ControlTarget.transform.position.y;
        var rig = ControlTarget.GetComponent<Rigidbody>();
        rig.MovePosition(pos);
        rig.velocity = rig.angularVelocity = Vector3.zero;

        //-- The View Camera
        Vector3 vec = gameObject.transform.position; 
        // This object follows in x and stays TargetDistance behind in z; its y is left unchanged.
        vec.x = ControlTarget.transform.position.x;
        vec.z =  ControlTarget.transform.position.z - TargetDistance;
        gameObject.transform.position = vec;

    }

    void OnGUI()
    {
        if (JoystickVisible)
        {
            GUI.DrawTexture(JoystickRect, JoystickBase);
            // The tip sits on the line from the initial to the current pointer at half the base
            // width. Lerp clamps t to 1, so a pointer inside that radius is drawn at its own
            // position and a farther one at the rim: width 100 and distance 200 give t 0.25, 50
            // pixels out.
            var minPoint = Vector3.Lerp(handler.InitialPosition, handler.CurrentPostion, (JoystickRect.width * 0.5f) / Vector3.Distance(handler.InitialPosition, handler.CurrentPostion));
            GUI.DrawTexture(new Rect(minPoint.x - JoystickRect.width / 4, Screen.height - minPoint.y - JoystickRect.width / 4, JoystickRect.width / 2, JoystickRect.width / 2), JoystickTip);
        }
    }
   
}
