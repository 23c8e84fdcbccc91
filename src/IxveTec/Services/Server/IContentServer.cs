using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using IxveTec.Logging;
using IxveTec.Realizations.Server;
using SimpleHttpServer.Models;

namespace IxveTec.Services.Server
{
    /// <summary>
    /// Serves book content to the reader. OnStarted fires once the server is running, with a string
    /// value.
    /// </summary>
    public interface IContentServer : IDisposable
    {
        event Action<string> OnStarted;

        Task BeginStart();

        Task BeginStop();
    }
}
