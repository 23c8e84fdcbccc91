/*
 * Disposable content server with async start and stop, and an OnStarted event that carries a
 * string.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace IxveTec.Services.Server
{
    public interface IContentServer : IDisposable
    {
        event Action<string> OnStarted;

        Task BeginStart();

        Task BeginStop();
    }
}
