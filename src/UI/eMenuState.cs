namespace quaroro.UI
{
    /// <summary>
    /// Contains all the states of the main menu.
    /// </summary>
    public enum eMenuState
    {
        /// <summary>
        /// MainMenu is zero, so it is the value of an unset menu state.
        /// </summary>
        MainMenu,
        Instructions,
        Enemies,
    }
}
