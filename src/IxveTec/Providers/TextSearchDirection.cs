/*
 * Text search modes used by BeginSearch; forwardFromNext is 0 and so is the default.
 */
namespace IxveTec.Providers
{
    public enum TextSearchDirection
    {
        forwardFromNext = 0,

        backwardFromPrevious = 1,

        forwardFromCurrent = 2
    }
}
