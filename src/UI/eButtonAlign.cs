namespace quaroro.UI
{
    /// <summary>
    /// Contains alignment options for buttons
    /// </summary>
    public enum eButtonAlign
    {
        /// <summary>
        /// Left is zero, so it is the value of an unset alignment.
        /// </summary>
        Left,
        Center,
        Right,
    }
}
