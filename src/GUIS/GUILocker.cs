/*
 * Scales immediate-mode GUI drawn for a 1920x1080 reference screen to the real screen, with Lock
 * and Release placed around the drawing.
 */
using UnityEngine;


namespace Assets.Logic.GUIS
{
    public static class GUILocker
    {
        //Reference Screen
        public const float refWidth = 1920;
        public const float refHeight = 1080;


        //Keep the original GUI
        public static Matrix4x4 OriginalMatrix = GUI.matrix;


        public static void Lock()
        {

            float resWidth = Screen.width / refWidth;
            float resHeight = Screen.height / refHeight;

            // The scale factors are screen size over reference size, e.g. a 960x540 screen draws
            // everything at 0.5.
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity,
            new Vector3(resWidth, resHeight, 1.0f));
        }



        public static float DIPWidth(float widthRef)
        {
            // widthRef is a fraction of the screen width, e.g. 0.1 on a 1920-pixel screen gives
            // 192.
            return Screen.width * widthRef;
        }


        public static Vector3 MapVector(Vector3 inputV)
        {
            float resWidth = Screen.width / refWidth * inputV.x;
            float resHeight = Screen.height / refHeight * inputV.y;
            return new Vector3(resWidth, resHeight, inputV.z);
        }

        public static Vector3 ConvertPostition(Vector2 target)
        {
            // The inverse of MapVector: it turns a screen point into reference coordinates, with z
            // left at 0.
            return new Vector3(refWidth / Screen.width * target.x, refHeight / Screen.height * target.y);
        }


        public static void Release()
        {
            GUI.matrix = OriginalMatrix;
        }

    }
}
