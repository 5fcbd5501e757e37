namespace quaroro
{
    /// <summary>
    /// Difficulty settings
    /// </summary>
    public enum eGameDifficulty
    {
        /// <summary>
        /// Normal is zero, so it is the value of an unset difficulty.
        /// </summary>
        Normal,
        Easy,
        Hard
    }
}
