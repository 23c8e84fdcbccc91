/*
 * Sets up Windows application paths and a device id on top of BaseAppConfiguration. The
 * constructor fills the base-class fields for the database, cache and book-storage index. These
 * live under the roaming ApplicationData folder in an AppName subfolder. The system, UI and update
 * directories are all worked out from the parent of the cache path, so they rely on the
 * constructor having run. The device id is the MD5 helper's result over processor properties read
 * through WMI.
 */
using IxveTec.Configuration;
using IxveTec.Utils;
using System;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using static System.Environment;

namespace AldeLia.Configuration
{
    public class WindowsAppConfiguration : BaseAppConfiguration, IWinAppConfiguration
    {
        public const string APP_PRODUCT_ID = "YOUR_APP_PRODUCT_ID";

        private const string UI_DIR = "UI";

        #region Public

        /// <summary>
        /// Returns the version of the executing assembly, which is the assembly that holds this
        /// class.
        /// </summary>
        public static Version GetAssemblyVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        public WindowsAppConfiguration()
        {
            // Example layout: the database and index sit in ApplicationData\AppName\System, and
            // the cache sits in the sibling folder ApplicationData\AppName\Cache.
            _appDatabasePath = Path.Combine(GetFolderPath(SpecialFolder.ApplicationData), AppName, "System", DEFAULT_APP_DATABASE_NAME);
            _appCacheDirectoryPath = Path.Combine(GetFolderPath(SpecialFolder.ApplicationData), AppName, "Cache");
            _appBookStorageIndexDatabasePath = Path.Combine(GetFolderPath(SpecialFolder.ApplicationData), AppName, "System", DEFAULT_APP_BOOK_STORAGE_INDEX_DATABASE_NAME);
            // The WMI query runs inside the constructor, so if the processor data cannot be read,
            // creating this configuration throws.
            _devidceId = MD5Helper.CreateMD5(GetMachineIdString());
        }

        #endregion

        #region Public

        public string AppSystemDir
        {
            get
            {
                return GetAppSystemDirectory();
            }
        }

        public string AppUIDir
        {
            get
            {
                return GetAppUIDirectory();
            }
        }

        public string AppDocumentsDir
        {
            get
            {
                return GetAppDocumentsDirectory();
            }
        }

        public string AppExternalStorage
        {
            get
            {
                return GetExternalStoragePath();
            }
        }

        public Version AssemblyVersion
        {
            get
            {
                return GetAssemblyVersion();
            }
        }

        public string AppUpdatesDownloadDir
        {
            get
            {
                // Updates sits under the application root, for example
                // ApplicationData\AppName\Updates.
                return Path.Combine(AppSystemDir, "Updates");
            }
        }

        public string AppProductId
        {
            get
            {
                return APP_PRODUCT_ID;
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Appends Architecture, Caption, Family and ProcessorId for each processor object
        /// returned, in enumeration order and with no separators. A ManagementException is rethrown
        /// as a general Exception with a fixed message.
        /// </summary>
        private string GetMachineIdString()
        {
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_Processor");
                StringBuilder cpuInfo = new StringBuilder();
                foreach (ManagementObject mo in mos.Get())
                {
                    cpuInfo.Append(mo["Architecture"]);
                    cpuInfo.Append(mo["Caption"]);
                    cpuInfo.Append(mo["Family"]);
                    cpuInfo.Append(mo["ProcessorId"]);
                }

                return cpuInfo.ToString();
            }
            catch (ManagementException)
            {
                throw new Exception("Невозможно получить идентификатор устройства!");
            }
        }

        /// <summary>
        /// Takes the parent of the cache path, so ApplicationData\AppName\Cache gives
        /// ApplicationData\AppName. This is the application root, not its System subfolder.
        /// </summary>
        private string GetAppSystemDirectory()
        {
            return Path.GetDirectoryName(AppCacheDirectoryPath);
        }

        private string GetAppUIDirectory()
        {
            return Path.Combine(GetAppSystemDirectory(), UI_DIR);
        }

        private string GetAppDocumentsDirectory()
        {
            return Path.Combine(GetFolderPath(SpecialFolder.Personal), AppName);
        }

        /// <summary>
        /// Returns the Personal folder itself, without the AppName subfolder that
        /// GetAppDocumentsDirectory adds.
        /// </summary>
        private string GetExternalStoragePath()
        {
            return GetFolderPath(SpecialFolder.Personal);
        }

        #endregion
    }
}
