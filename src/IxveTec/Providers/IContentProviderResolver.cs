using IxveTec.Providers.Content;

namespace IxveTec.Providers
{
    /// <summary>
    /// Resolves content providers by their result type. RegisterProvider registers one instance for
    /// each M.
    /// </summary>
    public interface IContentProviderResolver
    {
        T GetResult<T>(IContentProviderParameters param) where T : class;

        T GetResult<T>() where T : class;

        /// <summary>
        /// Register a single instance of provider
        /// </summary>
        /// <param name="provider"></param>
        /// <typeparam name="M"></typeparam>
        void RegisterProvider<M>(IContentProvider<M> provider);
    }
}
