/*
 * Checks two storage layers directly, without the reader. The app database keeps one model per
 * type plus keyed collection entries, and the briefcase repository keys its items by course. Each
 * test removes what it stored, so runs leave no entries behind.
 */
using System.Linq;
using IxveTec.Models.Data;
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Providers.Database;
using IxveTec.Repositories;
using Xunit;

namespace AldeLia.Tests
{
    public class CoreStorageTests
    {
        [Fact]
        public void AppDatabaseStoresModelAndCollectionItem()
        {
            var database = TestServices.Resolve<IAppDatabase>();
            // Storing a second model of the same type replaces the first, so the login read back
            // is the later one.
            database.StoreDataModel(new Credentials("ivanov", "secret"));
            database.StoreDataModel(new Credentials("petrov", "secret2"));
            database.StoreDataToCollection("entry-1", new BookmarkCollectionItem { CourseId = "c1", CommentText = "Закладка" });

            Assert.Equal("petrov", database.GetDataModel<Credentials>().Login);
            // Collection entries are found by the id they were stored under; Data holds the stored
            // item.
            var item = database.GetDataFromCollection<BookmarkCollectionItem>().Single(x => x.Id == "entry-1");
            Assert.Equal("Закладка", item.Data.CommentText);

            database.RemoveEntryFromCollection("entry-1");
            database.RemoveDataModel<Credentials>();
            Assert.DoesNotContain(database.GetDataFromCollection<BookmarkCollectionItem>(), x => x.Id == "entry-1");
            // With the model removed, reading it gives null.
            Assert.Null(database.GetDataModel<Credentials>());
        }

        [Fact]
        public void BriefcaseRepositoryAddsListsAndRemovesItem()
        {
            var briefcase = TestServices.Resolve<IBriefcaseRepository>();
            var item = new BriefcaseTable { CourseId = "course-7", BookId = "book-7", Title = "Азбука", OwnerProfileId = "user-1" };

            briefcase.SetItemAsync(item, true).Wait();
            // The same course id with true replaces the item: one entry remains, carrying the
            // newer title.
            briefcase.SetItemAsync(new BriefcaseTable { CourseId = "course-7", Title = "Азбука, 2-е изд." }, true).Wait();
            var stored = briefcase.GetAll().Where(x => x.CourseId == "course-7").ToList();
            Assert.Single(stored);
            Assert.Equal("Азбука, 2-е изд.", stored[0].Title);

            // With false the item is removed, matched by course id alone.
            briefcase.SetItemAsync(new BriefcaseTable { CourseId = "course-7" }, false).Wait();
            Assert.DoesNotContain(briefcase.GetAll(), x => x.CourseId == "course-7");
        }
    }
}
