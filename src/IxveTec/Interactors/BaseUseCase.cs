/*
 * Base for use cases that run their work as Rx observables. A subclass supplies BuildObservable,
 * and each Execute overload builds a fresh observable for its parameter and subscribes the given
 * observer or callbacks to it. Every subscription goes into one shared CompositeDisposable and
 * stays there even after it completes. A single Dispose call therefore ends all work still running
 * that was started through this instance.
 */
using System;
using System.Reactive.Disposables;

namespace IxveTec.Interactors
{
    public abstract class BaseUseCase<TResult, TParams> : IDisposable
    {
        /// <summary>
        /// Called once per Execute call, so each execution gets its own sequence.
        /// </summary>
        protected abstract System.IObservable<TResult> BuildObservable(TParams param);

        protected CompositeDisposable Disposables;

        #region Constructors
        protected BaseUseCase()
        {
            Disposables = new CompositeDisposable();
        }
        #endregion

        public void Execute(TParams param, IObserver<TResult> observer)
        {
            Disposables.Add(
                BuildObservable(param)
                .Subscribe(observer)
            );
        }

        public void Execute(TParams param, Action<TResult> onNext, Action<Exception> onError, Action onComplete)
        {
            Disposables.Add(
                BuildObservable(param)
                .Subscribe(onNext, onError, onComplete)
            );
        }

        public void Execute(TParams param, Action<TResult> onNext, Action onComplete)
        {
            Disposables.Add(
                BuildObservable(param)
                .Subscribe(onNext, onComplete)
            );
        }

        /// <summary>
        /// Overloads without an onError callback leave a failing sequence to Rx's default, which
        /// throws the error.
        /// </summary>
        public void Execute(TParams param, Action<TResult> onNext)
        {
            Disposables.Add(
                BuildObservable(param)
                .Subscribe(onNext)
            );
        }

        public void Execute(TParams param)
        {
            Disposables.Add(
                BuildObservable(param).Subscribe()
            );
        }

        #region IDisposable
        public virtual void Dispose()
        {
            Disposables.Dispose();
        }
        #endregion
    }
}
