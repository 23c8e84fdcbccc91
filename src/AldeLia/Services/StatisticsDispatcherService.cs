/*
 * Dispatches statistics on a dedicated lowest-priority thread: once straight after Start, then
 * once more after each 60-second sleep. Each failure is logged and the loop carries on.
 */
using System;
using System.Threading;
using IxveTec.Handlers;
using IxveTec.Providers;

namespace AldeLia.Services
{
    public class StatisticsDispatcherService : IStatisticsDispatcherService
    {
        Thread DispatcherThread;
        
        IStatisticsHandler StatisticsHandler;
        ILog               Log;
        
        public StatisticsDispatcherService(IStatisticsHandler statHandler, ILog logHandler)
        {
            StatisticsHandler = statHandler;
            Log               = logHandler;
        }
        
        public void Start()
        {
            DispatcherThread = new Thread
            (
                () =>
                {
                    // The thread tests its own state, which reads Running each time it wakes to
                    // reach this check.
                    while (DispatcherThread.ThreadState == ThreadState.Running)
                    {
                        try
                        {
                            StatisticsHandler.DispatchStatistics();
                        }
                        catch (Exception exc)
                        {
                            // Only the exception message is logged; the loop then sleeps and tries
                            // again.
                            Log.Error("StatisticsDispatcherService", exc.Message);
                        }
                        
                        Thread.Sleep(60 * 1000);
                    }
                }
            );
            
            DispatcherThread.Priority = ThreadPriority.Lowest;
            DispatcherThread.Start();
        }
        
        /// <summary>
        /// Start must run first, because DispatcherThread is null until then.
        /// </summary>
        public void Stop() => DispatcherThread.Abort();
    }
}
