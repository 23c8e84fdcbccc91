namespace AldeLia.Handlers
{
    /// <summary>
    /// Screen ids with explicit numbers, so stored and compared values stay stable.
    /// </summary>
    public enum UiNavigationScreens
    {
        blank = 0,

        // "No screen", the enum default that UiHandler.NavigateBack checks for.
        none = blank,

        loginPage = 1,

        bookshelf = 2,

        briefcase = 3,

        contentReader = 4,

        bookmarkList = 5,

        userProfile = 6,

        welcome = 7,

        userRegistration = 8,

        diary = 9,

        codeActivation = 10,

        aboutNormevia = 11
    }
}
