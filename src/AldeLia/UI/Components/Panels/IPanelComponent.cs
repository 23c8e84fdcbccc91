namespace AldeLia.UI.Components.Panels
{
    /// <summary>
    /// A panel drawn over the main window (the reader's zoom dialog).
    /// </summary>
    public interface IPanelComponent
    {
    }
}
