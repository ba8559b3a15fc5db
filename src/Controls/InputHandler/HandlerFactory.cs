/*
 * Lazily builds one shared input handler, MobileHandler on Android and DesktopHandler elsewhere,
 * and returns it until Dispose clears it so the next call builds a new one.
 */
using UnityEngine;

namespace Assets.Logic.Controls.InputHandler
{
    public static class HandlerFactory
    {
        public static IInputHandler currentHandler { get; set; }

        public static IInputHandler GetCurrentHandler()
        {
            if(currentHandler != null)
                return currentHandler;
            
            // Android gets the touch handler, every other platform the mouse handler.
            if (Application.platform == RuntimePlatform.Android)  currentHandler = new MobileHandler();
            else currentHandler = new DesktopHandler();

            return currentHandler;
        }

        public static void Dispose()
        {
            currentHandler = null;
        }

    }

}
