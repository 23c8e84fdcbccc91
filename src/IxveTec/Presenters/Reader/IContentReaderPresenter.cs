namespace IxveTec.Presenters.Reader
{
    /// <summary>
    /// Connects a reader view to its content.
    /// </summary>
    public interface IContentReaderPresenter
    {
    }
}
