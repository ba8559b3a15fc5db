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
            
            // On Android the mobile handler is created but then replaced by the next line, so a
            // DesktopHandler is always returned.
            if (Application.platform == RuntimePlatform.Android)  currentHandler = new MobileHandler();
            currentHandler = new DesktopHandler();

            return currentHandler;
        }

        /// <summary>
        /// Clears the cached handler so the next scene builds a new one with no leftover
        /// subscribers.
        /// </summary>
        public static void Dispose()
        {
            currentHandler = null;
        }

    }

}
