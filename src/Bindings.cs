namespace quaroro
{
    /// <summary>
    /// Contains all the binding identifiers
    /// </summary>
    public enum eBindings
    {
        /// <summary>
        /// Values are numbered from zero in the order listed.
        /// </summary>
        UI_Exit,
        UI_Skill,
        Ability_1,
        Ability_2,
        Ability_3,
        Ability_4,
        UI_LevelUp,
        DEV_SpawnEnemyShooter,
        DEV_SpawnEnemyGrunt,
        DEV_NextLevel,
        NUM_BINDINGS,
    }

    /// <summary>
    /// Contains all the binding types
    /// </summary>
    public enum eBindType
    {
        /// <summary>
        /// Decides when a binding fires: on the press, on the release, or while held.
        /// </summary>
        JustPressed,
        JustReleased,
        Held,
    }
}
