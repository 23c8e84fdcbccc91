/*
 * Manages the main application SQLite database at AppDatabasePath, whose current schema version is
 * 1.1. Each IncrementDbVersion call handles exactly one stored version: it creates that step's
 * tables and writes the next version number. OnUpgradeDB repeats the call with the freshly read
 * version until no step applies. Downgrade does nothing.
 */
using System;
using IxveTec.Models.Database.AppDatabase;
using SQLite;
using IxveTec.Providers.Database.Wrappers;
using IxveTec.Configuration;

namespace IxveTec.Database.Impl
{
    public class AppDatabaseSqliteProvider : BasicDatabaseSqliteProvider, IAppDatabaseProvider
    {
        public AppDatabaseSqliteProvider(IAppConfiguration appConfig) : base(appConfig)
        {
        }

        protected override string OnRequestDatabasePath()
        {
            return AppConfig.AppDatabasePath;
        }

        protected override Version GetActualDatabaseVersion()
        {
            return new Version(1, 1);
        }

        /// <summary>
        /// Step 0.0 creates the value-storage and object-collection tables in a transaction and
        /// writes 1.0. Step 1.0 adds the briefcase table and writes 1.1. A new schema version needs
        /// a case here and a matching bump in GetActualDatabaseVersion.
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
                                connection.CreateTable<ValueStorageWrapper>();
                                connection.CreateTable<ObjectCollectionWrapper>();
                            }
                            connection.Commit();
                        }

                        WriteCurrentDbVersion(new Version(1, 0));
                    }
                    return true;
                
                case var _ when currentDbVersion == new Version(1,0):
                    {
                        using (var connection = this.GetConnection())
                        {
                            connection.CreateTable<BriefcaseTable>();
                        }

                        WriteCurrentDbVersion(new Version(1, 1));
                    }
                    return true;
            }

            return false;
        }

        protected override void OnDowngradeDB(Version actual, Version currentDb)
        {
            // Нет понижения версии для сейчас.
        }

        protected override void OnUpgradeDB(Version actual, Version currentDb)
        {
            // Traced from an empty database: 0.0 goes to 1.0, then 1.0 goes to 1.1. The third call
            // matches no case and returns false.
            while (IncrementDbVersion(currentDb))
            {
                currentDb = this.GetCurrentDbVersion();
            }
        }
    }
}
