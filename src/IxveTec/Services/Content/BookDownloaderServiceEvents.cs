/*
 * Event kinds and lifecycle states for the book downloader service; idle is 0, the default state.
 */
namespace IxveTec.Services.Content
{
    public enum BookDownloaderServiceEventTypeEnum
    {
        onStatusChanged = 0,

        onProgress = 1,

        onError = 2
    }


    public enum BookDownloaderServiceStatesEnum
    {
        idle = 0,

        preparing = 1,

        processing = 2,

        finished = 3
    }
}
