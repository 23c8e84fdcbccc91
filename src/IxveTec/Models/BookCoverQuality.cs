/*
 * Cover quality levels: max is 0 and is the enum default, while mid, the default quality in
 * IWebApi cover calls, is 2.
 */
namespace IxveTec.Models
{
    public enum BookCoverQuality
    {
        max = 0,
        min = 1,
        mid = 2
    }
}
