/*
 * Builds an IContentServer from reader start parameters.
 */
using IxveTec.Models.Data.Reader;

namespace IxveTec.Services.Server
{
    public interface IContentServerFactory
    {
        IContentServer CreateServer(ReaderStartParams startParams);
    }
}
