/*
 * Decides whether a course may be opened on this device. IsCourseHasValidActivation checks, in
 * order, an unlimited license in the book storage config, a still-valid activation saved in the
 * database, and the web service's license answer. When the service gives no answer, it grants a
 * one-time trial unless the course is excluded. ValidateCourceActivation turns a negative answer
 * into an exception carrying a store URL. Activations obtained from the service or granted as a
 * trial are saved, so later checks can succeed locally while they stay valid.
 */
using IxveTec.Configuration;
using IxveTec.Exceptions;
using IxveTec.Exceptions.Web;
using IxveTec.Models.Data;
using IxveTec.Models.Web;
using IxveTec.Providers.Database;
using IxveTec.Repositories;
using IxveTec.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IxveTec.Providers {
    public class CourseLicenseProvider : ICourseLicenseProvider {
        /// <summary>
        /// Length of the trial, stored as ActivationPeriod when the service returns no license.
        /// </summary>
        public const int BOOK_TRIAL_PERIOD_DAYS = 14;

        private Database.IAppDatabase DatabaseProvider;
        private IWebApi NormeviaWebServiceProvider;
        private IBookStorage BookStorage;
        private IAppConfiguration AppConfiguration;
        private IBookIndexRepository IndexRepo;
        /// <summary>
        /// Course ids compared as exact strings against courseId; these courses get no trial when
        /// the web service returns no license.
        /// </summary>
        private List<string> CoursesWithoutTestingPeriod = new List<string>() { "251", "252", "253", "254", "255", "256", "257", "258", "259", "260", "263", "264", "265", "266", "267", "271", "272", "294", "295", "296", "297", "298", "299", "300", "301", "302", "303", "304", "305", "306", "273", "274", "275", "276", "277", "278", "279", "280", "281", "282", "283", "285", "286", "287", "288", "289", "290", "291", "292", "293", "318", "319", "320", "518", "347", "343", "334", "341", "348", "484", "485", "335", "344", "552", "553", "554", "555", "556", "557", "558" };

        public CourseLicenseProvider(IAppConfiguration appConfiguration, Database.IAppDatabase databaseProvider, IWebApi normeviaWebServiceProvider, IBookStorage bookStorage, IBookIndexRepository indexRepo) {
            this.AppConfiguration = appConfiguration;
            this.DatabaseProvider = databaseProvider;
            this.NormeviaWebServiceProvider = normeviaWebServiceProvider;
            this.BookStorage = bookStorage;
            this.IndexRepo = indexRepo;
        }

        // проверяем учебник на наличие действующей активации (проверяет ранее сохраненные активации)
        public bool IsCourseHasValidActivation(string courseId) {

            if (courseId == null || courseId.Length == 0) {
                throw new BookNotFoundException();
            }

            // для учебников с безлимитной лицензией исключаем проверку активации
            var courseStorageItem = BookStorage.FindItemByCourseId(courseId);
            if (courseStorageItem != null && courseStorageItem.Config != null && courseStorageItem.Config.License != null && courseStorageItem.Config.License.IsUnlimitedLicense) {
                return true;
            }

            // Deferred query: it runs again on each Count(), so both checks read the collection as
            // it is at that moment.
            var activations = DatabaseProvider.GetDataFromCollection<DeviceActivatedCourseItem>().Where(x => x.Data.CourseId == courseId);
            if (activations.Where(x => x.Data.IsValid()).Count() > 0) {
                return true;
            }

            CheckCourseActivationResponse webActResp = null;
            try {
                webActResp = this.NormeviaWebServiceProvider.CheckLicense(courseId, AppConfiguration.DeviceId);
            }
            catch (BasicWebException ex) {
                throw new BasicWebException(ex);
            }
            catch (Exception) { webActResp = null; }

            if (webActResp == null) {
                if (this.CoursesWithoutTestingPeriod.Exists(x => x == courseId)) {
                    // для перечисленных в массиве CoursesWithoutTestingPeriod учебников тестовый период не действует
                    return false;
                }
                else
                {
                    // устанавливаем тестовый период доступа к учебнику
                    if (activations.Count() > 0)
                        return false;
                    DatabaseProvider.StoreDataToCollection(new DeviceActivatedCourseItem() {
                        ActivatedOn = DateTime.Now,
                        ActivationPeriod = BOOK_TRIAL_PERIOD_DAYS,
                        CourseId = courseId,
                        Type = DeviceActivatedCourseItemTypes.tempActivation
                    });
                    return true;
                }
            }

            var item = new DeviceActivatedCourseItem() {
                ActivatedOn = webActResp.ActivatedOn,
                ActivationPeriod = webActResp.ActivationPeriod,
                CourseId = courseId,
                Type = DeviceActivatedCourseItemTypes.tempActivation,
            };
            // A service answer is saved only when IsValid accepts it, so after a rejected answer
            // the next check asks the service again.
            var isValid = item.IsValid();
            if (isValid) {
                this.DatabaseProvider.StoreDataToCollection(item);
            }
            return isValid;
        }

        public void ValidateCourceActivation(string courseId) {
            // Looked up before the check so the exception can point to this course's store page;
            // with no web-service index entry for the course, the configured default URL is used.
            var bk = IndexRepo.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.webService).Where(x => x.CourseId == courseId).FirstOrDefault();
            if (!this.IsCourseHasValidActivation(courseId)) {
                throw new BookLicenseExpiredException(bk?.BookStoreUrl ?? AppConfiguration.BookStoreDefaultUrl);
            }
        }
    }
}
