using System;
using SQLite;

namespace IxveTec.Database
{
    /// <summary>
    /// Hands out the SQLite connections used against the app database.
    /// </summary>
    public interface ISqliteDatabaseProvider
    {
        /// <summary>
        /// Текущая версия БД
        /// </summary>
        /// <returns></returns>
        Version DatabaseVersion { get; }

        /// <summary>
        /// Блокирующее подключение
        /// </summary>
        /// <returns></returns>
        SQLiteConnection GetConnection();

        /// <summary>
        /// Non-blockin connection
        /// </summary>
        /// <returns></returns>
        SQLiteAsyncConnection GetAsyncConnection();
    }
}
