/*
 * Supplies the fixed file names of the additional content: the page hook script and the not-found
 * page.
 */
namespace IxveTec.Configuration
{
    public class BaseAdditionContentConfiguration : IAdditionContentConfiguration
    {
        public string ContentPageHookScriptName => "normevia.loader.v1.js";

        public string NotFoundPage => "error_not_found.html";
    }
}
