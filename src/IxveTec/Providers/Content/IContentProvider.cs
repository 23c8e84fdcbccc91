/*
 * Generic provider that returns a T computed from an IContentProviderParameters argument.
 */
namespace IxveTec.Providers.Content
{
    public interface IContentProvider<T>
    {
        T GetResult(IContentProviderParameters param);
    }
}
