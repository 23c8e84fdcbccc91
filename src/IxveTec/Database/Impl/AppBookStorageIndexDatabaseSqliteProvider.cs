/*
 * Manages the SQLite book storage index database at AppBookStorageIndexDatabasePath. The base
 * constructor checks the stored version and, when it is below 1.0, calls OnUpgradeDB, which
 * repeats IncrementDbVersion until no step applies. The only step creates the book and book
 * addition-data tables in one transaction and records 1.0. Downgrade does nothing.
 */
using System;
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Models.Database.BookList;
using SQLite;
using IxveTec.Configuration;
using IxveTec.Providers.Database.Wrappers;
using IxveTec.Models.Database;

namespace IxveTec.Database.Impl
{
    public class AppBookStorageIndexDatabaseSqliteProvider : BasicDatabaseSqliteProvider, IAppBookStorageIndexDatabaseProvider
    {
        /// <summary>
        /// Runs the single migration that starts at currentDbVersion and returns true, or returns
        /// false when none starts there, which ends the upgrade loop.
        /// </summary>
        private bool IncrementDbVersion(Version currentDbVersion)
        {
            switch (currentDbVersion)
            {
                case var _ when currentDbVersion == new Version(0,0):
                    {
                        using (var connection = this.GetConnection())
                        {
                            connection.BeginTransaction();
                            {
                                connection.CreateTable<BooksTableModel>();
                                connection.CreateTable<BooksAdditionDataTable>();
                            }
                            connection.Commit();
                        }

                        WriteCurrentDbVersion(new Version(1, 0));
                    }
                    return true;
            }

            return false;
        }

        protected override Version GetActualDatabaseVersion()
        {
            return new Version(1, 0);
        }

        public AppBookStorageIndexDatabaseSqliteProvider(IAppConfiguration appConfig) : base(appConfig)
        {
        }

        protected override string OnRequestDatabasePath()
        {
            return AppConfig.AppBookStorageIndexDatabasePath;
        }

        protected override void OnDowngradeDB(Version actual, Version currentDb)
        {
            // Нет понижения версии для сейчас.
        }

        protected override void OnUpgradeDB(Version actual, Version currentDb)
        {
            // Re-reading the stored version after each step moves the loop on: 0.0 becomes 1.0,
            // then no case matches and the loop stops.
            while (IncrementDbVersion(currentDb))
            {
                currentDb = this.GetCurrentDbVersion();
            }
        }
    }
}
