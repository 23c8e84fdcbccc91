/*
 * Contract for a statistics dispatch service that is started and stopped explicitly.
 */
namespace AldeLia.Services
{
    public interface IStatisticsDispatcherService
    {
        void Start();

        void Stop();
    }
}
