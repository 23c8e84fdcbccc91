/*
 * Disposable update checker: the check can be cancelled by token, and completion is reported with
 * an exception and a string.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IxveTec.Providers;
using AldeLia.Configuration;

namespace AldeLia.Handlers
{
   public interface IAppUpdatesHandler: IDisposable
   { 

        event Action<Exception, string> OnComplete;

        /// <summary>
        /// A Func event: when several handlers are subscribed, invoking it returns only the last
        /// handler's result.
        /// </summary>
        event Func<bool> OnCheckIfApplicationBusy;

        bool IsDownloadActive { get; }

        Task<string> CheckForUpdatesAsync(CancellationToken token);
    }
}
