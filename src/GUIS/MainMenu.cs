/*
 * Waits for an input end from the current handler to start the game. The handler is polled every
 * frame, and the first end event unsubscribes, sets the frame rate and vsync, loads the data and
 * switches to the Armory scene.
 */
using Assets.Logic.Controls.InputHandler;
using Assets.Logic.Data;
using Assets.Logic.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.GUIS
{
    public class MainMenu : BaseGUI
    {
        IInputHandler handler;

        public override void Touched()
        {
        }
        // Use this for initialization
        void Start()
        {
            handler= HandlerFactory.GetCurrentHandler();
            handler.OnEnd+=new InputStateHandler(currentHandler_OnEnd);
        }

        void currentHandler_OnEnd(Vector3 position)
        {
            StartGame();
        }
        public void StartGame()
        {
            // Unsubscribed first, so the handler can trigger StartGame only once.
            handler.OnEnd-=new InputStateHandler(currentHandler_OnEnd);
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 2;
            DataManager.Instance.LoadData();
            Application.LoadLevel((int)Scenes.Armory);
        }
        // Update is called once per frame
        void Update()
        {
            handler.Handle();
        }
    }
}
