namespace quaroro
{
    /// <summary>
    /// Switches for debugging. The game draws no cursor of its own, so the system cursor is shown.
    /// </summary>
    public static class DebugDefines
    {
        public static bool bShowWindowsMouseCursor = true;

        public static bool bGodMode = false;
    }
}
