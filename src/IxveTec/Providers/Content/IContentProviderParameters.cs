namespace IxveTec.Providers.Content
{
    /// <summary>
    /// Marks the parameters handed to a content provider.
    /// </summary>
    public interface IContentProviderParameters
    {
    }
}
