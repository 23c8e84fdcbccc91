/*
 * Keeps briefcase rows in the app's SQLite database. Each synchronous call opens a fresh
 * connection, while SetItemAsync uses an async connection. SetItemAsync treats CourseId as the key
 * and updates, inserts or deletes the matching row depending on the enabled flag.
 */
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Models.Web;
using IxveTec.Providers.Database;
using IxveTec.Repositories;
using IxveTec.Utils;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace IxveTec.Repositories.Impl {
    public class BriefcaseDatabaseRepository : IBriefcaseRepository {
        
        private IxveTec.Database.IAppDatabaseProvider DBProvider;

        public BriefcaseDatabaseRepository(IxveTec.Database.IAppDatabaseProvider appDatabaseProvider) {
            this.DBProvider = appDatabaseProvider;
        }

        public List<BriefcaseTable> GetAll() {
            using (var con = DBProvider.GetConnection()) {
                return con.Table<BriefcaseTable>().ToList();
            }
        }

        public BriefcaseTable FindById(int id) {
            using (var con = DBProvider.GetConnection()) {
                // Returns null when no row has this id.
                return con.Table<BriefcaseTable>().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public void Add(BriefcaseTable item) {
            this.AddRange(new List<BriefcaseTable>() { item });
        }

        public void AddRange(List<BriefcaseTable> list) {
            using (var con = DBProvider.GetConnection()) {
                con.BeginTransaction();
                // Inserts all rows and commits them together.
                con.InsertAll(list, true);
                con.Commit();
            }
        }

        public void RemoveById(int id) {
            using (var con = DBProvider.GetConnection()) {
                con.Delete<BriefcaseTable>(id);
            }
        }

        public void RemoveAll() {
            using (var con = DBProvider.GetConnection()) {
                con.DeleteAll<BriefcaseTable>();
            }
        }

        public async Task SetItemAsync(BriefcaseTable item, bool enabled) {
            // A null item or CourseId leaves the database unchanged.
            if (item == null || item.CourseId == null) { return; }
            var conn = DBProvider.GetAsyncConnection();
            // When several rows share the CourseId, only the first one found is considered.
            var curr = await conn.Table<BriefcaseTable>().Where(x => x.CourseId == item.CourseId).FirstOrDefaultAsync();
            if (enabled) {
                if (curr != null) {
                    // Copying the stored Id into the item makes UpdateAsync overwrite that
                    // existing row instead of adding another; the caller's object is changed by
                    // this.
                    item.Id = curr.Id;
                    await conn.UpdateAsync(item);
                }
                else {
                    await conn.InsertAsync(item);
                }
            }
            else {
                if (curr != null) {
                    // Disabling deletes the stored row found by CourseId, not the passed item, so
                    // the item's own Id does not matter; with no stored row, nothing happens.
                    await conn.DeleteAsync(curr);
                }
            }
        }

    }
}
