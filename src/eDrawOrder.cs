namespace quaroro
{
    /// <summary>
    /// Draw order of all in-game objects
    /// </summary>
    public enum eDrawOrder
    {
        /// <summary>
        /// Default is zero, so it is the value of an unset draw order.
        /// </summary>
        Default,
        Background,
        Foreground
    }
}
