/*
 * Runs background work that can be cancelled as a group. BeginTask starts each action on a pool
 * task with its own cancellation token and tracks the token source until that task finishes.
 * CancelTasks cancels every tracked source and forgets them all.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IxveTec.Handlers
{
    public class BasicAsyncHandler
    {
        private List<CancellationTokenSource> TaskTokenList = new List<CancellationTokenSource>();

        public BasicAsyncHandler()
        {
        }

        public virtual void CancelTasks()
        {
            // Tasks end on pool threads, so the list is only touched under its lock.
            lock (TaskTokenList)
            {
                foreach (var tokenItem in TaskTokenList)
                {
                    tokenItem.Cancel();
                }
                TaskTokenList.Clear();
            }
        }

        protected virtual void BeginTask(Action<CancellationToken> start)
        {
            CancellationTokenSource cancellationSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationSource.Token;
            lock (TaskTokenList) TaskTokenList.Add(cancellationSource);
            // Because the token is passed to StartNew, a task cancelled before it starts never
            // calls start; an action that is already running must check the token itself.
            Task tempTask = Task.Factory.StartNew(() =>
            {
                start(cancellationToken);
            }, cancellationToken);
            // The continuation runs whether the task succeeded, failed or was cancelled, so every
            // finished task leaves the list.
            tempTask.ContinueWith(t => { lock (TaskTokenList) TaskTokenList.Remove(cancellationSource); });
        }
    }

}
