using System;
using System.Collections.Generic;
using IxveTec.Models.Database;
using SQLite;
using System.Linq;
using IxveTec.Exceptions.Database;
using IxveTec.Configuration;

namespace IxveTec.Database.Impl
{
    // Поставщик полностью сконфигурирован к работе с выбранным БД, но не выставляет его как Singleton
    // для позможности создания с различными конфигурациями для разных БД
    public abstract class BasicDatabaseSqliteProvider : ISqliteDatabaseProvider
    {
        #region System Keys
        // Ключ для хранения версии базы
        public const string SYSKEY_APP_DATABASE_VERSION = "AppDatabaseVersion";
        #endregion

        #region Database version operations
        // Версия внутренней БД, актуализированная с программой.
        protected abstract Version GetActualDatabaseVersion();


        // Процедура обновления Бд к актуальной версии
        protected abstract void OnUpgradeDB(Version actual, Version currentDb);

        // Процедура понижения версии БД до актуальной
        protected abstract void OnDowngradeDB(Version actual, Version currentDb);

        // Процедура получения пути БД
        protected abstract string OnRequestDatabasePath();
        #endregion

        #region Private operations
        // Струкутра для получения данных о существующих таблиц в БД
        protected class TableListItem
        {
            public string TableName { get; set; }
        }

        protected IAppConfiguration AppConfig;

        // Получение имени таблицы для определенного класса (таблицы)
        protected string GetValuesTableName(Type table)
        {
            return (table
                .GetCustomAttributes(typeof(TableAttribute), true)
                .FirstOrDefault() as TableAttribute)?.Name;
        }

        // Получение списка существующих на данный момент таблиц в БД
        protected List<TableListItem> GetTablesList()
        {
            // A failed listing is not an empty database: it reaches InitDatabase, which fails
            // rather than write version 0.0 over the stored one.
            using (var connection = this.GetConnection())
            {
                return connection.Query<TableListItem>(
                    "SELECT name as TableName FROM sqlite_master WHERE type = ? ORDER BY 1",
                    new string[] { "table" }
                );

            }
        }

        // Инициализация БД
        protected virtual void InitDatabase()
        {
            try
            {
                var valueTableName = GetValuesTableName(typeof(ValuesTable));
                List<TableListItem> tableList = this.GetTablesList();
                Version actualDbVersion = GetActualDatabaseVersion();
                Version currentDbVersion = new Version(0, 0);


                // Базовые таблицы не созданы или часть из них не существует - инициализируем новую БД
                if (!tableList.Exists(x => x.TableName == valueTableName))
                {
                    // создаем базовые таблицы из текущей версии
                    using (var connection = this.GetConnection())
                    {
                        connection.CreateTable<ValuesTable>();
                    }
                    // Изначало была пустая БД. Пишем версию = 0.0 - она была пустой.
                    WriteCurrentDbVersion(currentDbVersion);
                }
                else
                {
                    // тут же таблицы существуют.
                    // Получим версию БД
                    currentDbVersion = GetCurrentDbVersion();
                }

                // Проверим, актуальна ли текущая версия
                if (actualDbVersion > currentDbVersion)
                {
                    // обновляем БД на следующую версию
                    OnUpgradeDB(actualDbVersion, currentDbVersion);
                }
                // Checked separately, so equal versions run neither upgrade nor downgrade.
                if (actualDbVersion < currentDbVersion)
                {
                    OnDowngradeDB(actualDbVersion, currentDbVersion);
                }

                OnInitDatabaseCompleted();
            }
            catch(Exception e)
            {
                // Any init failure, including upgrade errors, ends here; by default it throws,
                // which propagates out of the constructor.
                OnInitDatabaseFailed(e);
            }
        }

        protected virtual void OnInitDatabaseCompleted()
        {

        }

        protected virtual void OnInitDatabaseFailed(Exception exception)
        {
            throw new DatabaseInitializationException(innerException: exception);
        }

        // Получация текущей установленной версии БД
        protected Version GetCurrentDbVersion()
        {
            Version result = new Version();
            using (var connection = this.GetConnection())
            {
                var strVersion = connection.Table<ValuesTable>()
                    .Where(x => x.Key == SYSKEY_APP_DATABASE_VERSION)
                    .FirstOrDefault();
                // A missing or unparsable stored value reads as 0.0, which makes the next init
                // rerun every upgrade step.
                if (!Version.TryParse(strVersion?.Value,out result))
                {
                    result = new Version(0, 0);
                }
           }
            return result;
        }

        // Запись текущей версии БД
        protected void WriteCurrentDbVersion(Version version)
        {
            using (var connection = this.GetConnection())
            {
                var item = new ValuesTable()
                {
                    Key = SYSKEY_APP_DATABASE_VERSION,
                    Value = version.ToString()
                };

                // The version key is unique in the values table, so this replaces the previous
                // version row.
                connection.InsertOrReplace(item);
            }
        }

        #endregion

        /// <summary>
        /// Calls the virtual InitDatabase and abstract members before derived constructors run, so
        /// overrides must not rely on their own fields.
        /// </summary>
        public BasicDatabaseSqliteProvider(IAppConfiguration appConfig)
        {
            AppConfig = appConfig;
            InitDatabase();
        }

        #region ISqliteDatabaseProvider impl
        public Version DatabaseVersion
        {
            get
            {
                return this.GetCurrentDbVersion();
            }
        }

        /// <summary>
        /// Each call opens a new connection; callers own it and must dispose it.
        /// </summary>
        public SQLiteConnection GetConnection()
        {
            // Если не создана БД, что подключение автоматически вызовет создание БД
            return new SQLiteConnection(OnRequestDatabasePath(), true);
        }

        public SQLiteAsyncConnection GetAsyncConnection()
        {
            // Если не создана БД, что подключение автоматически вызовет создание БД
            return new SQLiteAsyncConnection(OnRequestDatabasePath(), true);
        }
        #endregion
    }
}
