namespace quaroro
{
    /// <summary>
    /// Contains all game states
    /// </summary>
    public enum eGameState
    {
        /// <summary>
        /// None is zero, so it is the value before any state is chosen.
        /// </summary>
        None,
        MainMenu,
        Gameplay
    }
}
