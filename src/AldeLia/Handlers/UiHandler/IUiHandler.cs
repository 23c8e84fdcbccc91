namespace AldeLia.Handlers.UiHandler
{
    /// <summary>
    /// Tracks the current and previous screen, which makes back navigation possible.
    /// </summary>
    public interface IUiHandler
   {
       /// <summary>
       /// Current visible ui screen
       /// </summary>
       /// <value></value>
       UiNavigationScreens CurrentScreen { get; set; }

       UiNavigationScreens PreviousScreen { get; }

        IMainForm MainForm { get; set; }
    }
}
