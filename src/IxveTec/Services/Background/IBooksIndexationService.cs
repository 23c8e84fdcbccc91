using System;
using System.Reactive;
using System.Reactive.Linq;
using IxveTec.Models.Events;

namespace IxveTec.Services.Background
{
    /// <summary>
    /// Runs book indexation in the background and publishes its progress through EventsObservable.
    /// </summary>
    public interface IBooksIndexationService : IDisposable
    {
        BooksIndexationServiceStates State { get; }

        /// <summary>
        /// Признак работы сервиса
        /// </summary>
        /// <value></value>
        bool IsServiceRunning { get; }

        /// <summary>
        /// Оповещения о событиях сервиса
        /// </summary>
        /// <value></value>
        IObservable<BooksIndexationServiceEventArgs> EventsObservable { get; }

        void Start(bool forceRefresh = false);

        void Stop();
    }
}
