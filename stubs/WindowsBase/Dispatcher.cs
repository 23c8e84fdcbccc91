// Stand-in for WindowsBase's System.Windows.Threading.Dispatcher, which Mono has but does not pump
// from the WinForms message loop (and whose Invoke(Action) is not implemented there). A dispatcher
// belongs to the thread that first asks for CurrentDispatcher and runs work on that thread through
// the thread's WinForms synchronization context.
using System.Threading;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        [ThreadStatic]
        private static Dispatcher ThreadDispatcher;

        private readonly Thread OwnerThread;
        private readonly SynchronizationContext Context;

        private Dispatcher()
        {
            OwnerThread = Thread.CurrentThread;
            Context = SynchronizationContext.Current;
        }

        public static Dispatcher CurrentDispatcher => ThreadDispatcher ?? (ThreadDispatcher = new Dispatcher());

        /// <summary>
        /// Runs the action on the owner thread and waits for it; on the owner thread itself, or
        /// where that thread has no message loop, it runs at once.
        /// </summary>
        public void Invoke(Action callback)
        {
            if (Thread.CurrentThread == OwnerThread || Context == null)
            {
                callback();
                return;
            }
            Exception error = null;
            Context.Send(_ =>
            {
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }, null);
            if (error != null) throw error;
        }
    }
}
