/*
 * Stores the book index in SQLite through SQLite-Net Extensions. Each method opens its own
 * connection from the provider and disposes it before returning, and writes run inside a
 * transaction. GetAll and FindById load related child records, while GetAllByItemSource returns
 * rows without them.
 */
using Newtonsoft.Json;
using IxveTec.Database;
using IxveTec.Models.Data;
using IxveTec.Models.Database;
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Models.Database.BookList;
using IxveTec.Utils;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace IxveTec.Repositories.Impl {
    public class BookIndexDatabaseRepository : IBookIndexRepository {
        private IAppBookStorageIndexDatabaseProvider DbProvider;

        private string GetStorageValue(string key) {
            using (var db = this.DbProvider.GetConnection()) {
                // When the key is missing, the Value of a freshly constructed ValuesTable is
                // returned instead of throwing.
                var value = db.Table<ValuesTable>().Where(item => item.Key == key).FirstOrDefault() ?? new ValuesTable();
                return value.Value;
            }
        }

        public BookIndexDatabaseRepository(IAppBookStorageIndexDatabaseProvider dbProvider) {
            this.DbProvider = dbProvider;
        }

        public List<BooksTableModel> GetAll() {
            using (var db = this.DbProvider.GetConnection()) {
                return db.GetAllWithChildren<BooksTableModel>();
            }
        }

        public BooksTableModel FindById(int id) {
            using (var db = this.DbProvider.GetConnection()) {
                return db.GetWithChildren<BooksTableModel>(id);
            }
        }

        public List<BooksTableModel> GetAllByItemSource(BookIndexRepositoryItemSourceEnum itemSource) {
            using (var db = this.DbProvider.GetConnection()) {
                // Plain table query, so relationship properties of the returned rows are not
                // loaded.
                return db.Table<BooksTableModel>().Where(x => x.ItemSource == itemSource).ToList();
            }
        }

        public void Add(BooksTableModel item) {
            this.AddRange(new List<BooksTableModel>() { item });
        }

        public void AddRange(List<BooksTableModel> items) {
            using (var db = this.DbProvider.GetConnection()) {
                db.BeginTransaction();
                // Inserts the rows together with their related child objects in one transaction.
                db.InsertAllWithChildren(items);
                db.Commit();
            }
        }

        public void RemoveById(int id) {
            using (var db = this.DbProvider.GetConnection()) {
                var item = db.FindWithChildren<BooksTableModel>(id);
                // An unknown id is ignored, so removing the same id twice does nothing the second
                // time.
                if (item == null) {
                    return;
                }
                db.BeginTransaction();
                // The true argument makes the delete recursive, removing related child records
                // along with the book.
                db.Delete(item, true);
                db.Commit();
            }
        }

        public void RemoveAll() {
            using (var db = this.DbProvider.GetConnection()) {
                db.BeginTransaction();
                // Addition data is cleared before the books, both in the same transaction.
                db.DeleteAll<BooksAdditionDataTable>();
                db.DeleteAll<BooksTableModel>();
                db.Commit();
            }
        }

        public void RemoveRange(List<BooksTableModel> items) {
            using (var db = this.DbProvider.GetConnection()) {
                db.BeginTransaction();
                foreach (var item in items) {
                    // Each item is deleted recursively with its children, and all deletions are
                    // committed together.
                    db.Delete(item, true);
                }
                db.Commit();
            }
        }

    }
}
