using System;

namespace quaroro
{
    /// <summary>
    /// A collection of variables that is relatively global
    /// used for general settings
    /// </summary>
    public static class GlobalDefines
    {
        // mouse settings
        public static int iMouseCursorSize = 32;
        /// <summary>
        /// These are mutable static fields, not constants. A change made at run time is seen by
        /// every reader.
        /// </summary>
        public static float fMouseDefaultSpeed = 1.2f;

        // miscellaneous
        public static float fCameraZoom = 20f;

        public static bool bVSync = true;

        public static bool bFullScreen = false;

        // Windowed resolution
        public static int WindowedWidth = 1024;
        public static int WindowHeight = 768;

        // Enemy Type Strings for Reflection
        public static string GRUNT = "grunt";
        public static string GRUNT_SMALL = "gruntsmall";
        public static string SHOOTER = "shooter";
        public static string BOSS = "boss";

    }
}
