namespace Drasanex.Battleship.UI
{
    /// <summary>
    /// Names of functions in the movies.
    /// </summary>
    public static class GUIConstants
    {
        /// <summary>
        /// TextOutputScreen.gfx: sets the page text.
        /// </summary>
        public const string X_S_SET_TEXT = "SetText";

        /// <summary>
        /// TextOutputScreen.gfx: sets the page header.
        /// </summary>
        public const string X_S_SET_CAPTION = "SetCaption";
    }
}
