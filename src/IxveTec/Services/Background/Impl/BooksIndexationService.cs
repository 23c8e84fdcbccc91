/*
 * Runs a book indexing pass as four steps in fixed order: index web-service books, their covers,
 * stored books, then their covers. Each step sets State, which pushes an event to subscribers of
 * EventsObservable. The token source exists only during a run: it marks the service as running,
 * lets Stop cancel the steps, and is cleared when the run ends. Every run, even a cancelled or
 * failed one, ends by reporting finished, then idle.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using IxveTec.Models.Events;
using IxveTec.Providers;
using IxveTec.Services.Indexers;

namespace IxveTec.Services.Background.Impl
{
    public class BooksIndexationService : IBooksIndexationService, IDisposable
    {
        /// <summary>
        /// Backing field for State; write through the property so subscribers are told.
        /// </summary>
        private BooksIndexationServiceStates _state;
        private CancellationTokenSource TokenSource;
        private Subject<BooksIndexationServiceEventArgs> ServiceEventsSubject;

        private ILog Log;
        private IBookStorageIndexer StorageIndexer;
        private IBookCoversIndexer CoversIndexer;

        /// <summary>
        /// True from the moment Start creates the token source until its finally block clears it.
        /// </summary>
        public bool IsServiceRunning 
            => (this.TokenSource != null);

        public IObservable<BooksIndexationServiceEventArgs> EventsObservable 
            => this.ServiceEventsSubject;

        public BooksIndexationServiceStates State
        {
            get => this._state;
            set
            {
                this._state = value;
                // A run still ending after Dispose has no one left to tell.
                if (!this.ServiceEventsSubject.IsDisposed)
                    this.ServiceEventsSubject.OnNext(
                        new BooksIndexationServiceEventArgs(this._state));
            }
        }


        private void OnCoversIndexProgress(IndexServiceOnProgressEventArgs args)
        { }

        private void OnBooksIndexProgress(IndexServiceOnProgressEventArgs args)
        { }


        public BooksIndexationService(
                    ILog log,
                    IBookStorageIndexer storageIndexer,
                    IBookCoversIndexer coversIndexer)
        {
            this.Log = log;
            this.StorageIndexer = storageIndexer;
            this.CoversIndexer = coversIndexer;
            this.ServiceEventsSubject = new Subject<BooksIndexationServiceEventArgs>();
        }

        /// <summary>
        /// Returns at once if a run is in progress, so a second call starts nothing. Being async
        /// void, it lets no exception escape: a cancelled step ends the run quietly and any other
        /// error is logged.
        /// </summary>
        public async void Start(bool forceRefresh = false)
        {
            if (this.IsServiceRunning)
            {
                return;
            }
            // Created before the first await, so IsServiceRunning is already true when the first
            // state event goes out.
            this.TokenSource = new CancellationTokenSource();

            try
            {    
                this.State = BooksIndexationServiceStates.indexWebItems;
                await this.StorageIndexer.IndexWebServiceBooksAsync(this.TokenSource.Token, forceRefresh);

                this.State = BooksIndexationServiceStates.indexWebItemsCovers;
                await this.CoversIndexer.IndexWebServiceCoversAsync(this.TokenSource.Token, 
                                                    this.OnCoversIndexProgress, forceRefresh);

                this.State = BooksIndexationServiceStates.indexStorageItems;
                await this.StorageIndexer.IndexFileStorageBooksAsync(this.TokenSource.Token, 
                                                    this.OnBooksIndexProgress, forceRefresh);

                this.State = BooksIndexationServiceStates.indexStorageItemsCovers;
                await this.CoversIndexer.IndexBookStorageCoversAsync(this.TokenSource.Token, 
                                                    this.OnCoversIndexProgress, forceRefresh);
            }
            catch (TaskCanceledException)
            {
                // The finally block still runs, so a cancelled run also reports finished and idle.
                return;
            }
            catch (Exception ex)
            {
                this.Log.Error("BooksIndexationService", ex.Message);
            }
            finally
            {
                // The field is cleared before the source is disposed, so a later Stop finds null
                // and cancels nothing.
                this.State = BooksIndexationServiceStates.finished;
                var tokenSource = this.TokenSource;
                this.TokenSource = null;
                tokenSource.Dispose();
                this.State = BooksIndexationServiceStates.idle;
            }
            
        }

        /// <summary>
        /// Only requests cancellation; Start sees it when a step observes the token, and its
        /// cleanup then runs.
        /// </summary>
        public void Stop()
        {
            this.TokenSource?.Cancel();
        }


        #region IDisposable Support

        /// <summary>
        /// Ends the event stream; the State setter checks IsDisposed, so a run still ending after
        /// this reports nothing.
        /// </summary>
        public void Dispose()
        {
            this.ServiceEventsSubject.Dispose();
        }

        #endregion
    }
}
