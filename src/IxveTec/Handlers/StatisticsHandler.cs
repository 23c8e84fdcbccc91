/*
 * Queues usage statistics in the app database and later sends them to the web API.
 * AddStatisticsEntry only stores an entry. DispatchStatistics walks the stored task results and
 * then the page views, sending each one and removing it from the collection once the send returns.
 * A failed send leaves the entry stored for a later dispatch, and losing the connection stops the
 * current loop.
 */
using System;
using IxveTec.Models.Data.Statistics;
using IxveTec.Providers;
using IxveTec.Utils;
using IxveTec.Providers.Database;
using IxveTec.Web;

namespace IxveTec.Handlers
{
    public class StatisticsHandler : IStatisticsHandler
    {
        private ILog Log;
        private IAppDatabase AppDatabase;
        private IWebApiMoodle WebApi;

        public StatisticsHandler(ILog log,
                                 IAppDatabase appDatabase,
                                 IWebApiMoodle webApi)
        {
            Log = log;
            AppDatabase = appDatabase;
            WebApi = webApi;
        }

        public void DispatchStatistics()
        {
            try
            {
                // Availability is checked again before each entry, so a dropped connection ends
                // this loop after the entries already sent. The page-view loop then checks again
                // on its own.
                foreach (var entry in AppDatabase.GetDataFromCollection<UserTaskStaticstics>())
                {
                    // Если нет интернет соединения - не будем вызывать отправку
                    if (!WebConnectionHelper.IsMoodleAvailable())
                    {
                        break;
                    }

                    try
                    {
                        WebApi.DispatchTaskStatistics(
                            entry.Data.Result,
                            entry.Data.Email,
                            entry.Data.TaskId,
                            entry.Data.IsResultInPercent,
                            entry.Data.UserClassId
                            );
                        // Removal comes after the send, so an entry is deleted only when
                        // DispatchTaskStatistics didn't throw.
                        AppDatabase.RemoveEntryFromCollection(entry.Id);
                    }
                    catch (System.Exception e)
                    {
                        // Игнорируем обработку ошибки.
                        // Данные будут отправлены при следующий раз.
                        Console.WriteLine("DispatchStatistics (UserTaskStaticstics) >> Error = {0}", e.Message);
                    }
                }


                foreach (var entry in AppDatabase.GetDataFromCollection<CoursePageViewStatistics>())
                {
                    // Если нет интернет соединения - не будем вызывать отправку
                    if (!WebConnectionHelper.IsMoodleAvailable())
                    {
                        break;
                    }

                    try
                    {
                        WebApi.DispatchCoursePageViewStatistics(
                            entry.Data.Email,
                            entry.Data.EpubId);
                        AppDatabase.RemoveEntryFromCollection(entry.Id);
                    }
                    catch (System.Exception e)
                    {
                        // Данные будут отправлены при следующий раз.
                        Console.WriteLine("DispatchStatistics (CoursePageViewStatistics) >> Error = {0}", e.Message);
                    }
                }


            }
            catch (System.Exception ex)
            {
                // Only errors outside the per-entry try blocks reach here, such as a failure
                // reading a collection or in the availability check. They are logged and rethrown,
                // wrapped, with the method name as the message.
                Log.Error("DispatchStatistics", ex.Message);
                throw new Exception("DispatchStatistics", ex);
            }
        }

        public void AddStatisticsEntry(BaseStatisticsEntry entry)
        {
            AppDatabase.StoreDataToCollection(entry);
        }

    }
}
