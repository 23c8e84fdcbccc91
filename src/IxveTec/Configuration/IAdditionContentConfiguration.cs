/*
 * Read-only names for addition content: a page hook script and a not-found page.
 */
namespace IxveTec.Configuration
{
    public interface IAdditionContentConfiguration
    {
        string ContentPageHookScriptName { get; }

        string NotFoundPage { get; }
    }
}
