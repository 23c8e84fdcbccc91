/*
 * Holds one string constant whose value is the same as its name.
 */
namespace AldeLia.App
{
    public class AppConsts
    {
        public const string CLICK_SKIP = "CLICK_SKIP";
    }
}
