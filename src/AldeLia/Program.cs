/*
 * Starts the desktop app by initializing the core and then running the main form. A failure in
 * either stage is shown in a message box along with the assembly version. Afterwards, services
 * resolved from the TinyIoC container are shut down.
 */
using System;
using System.Windows.Forms;
using AldeLia.App;
using AldeLia.Handlers;
using AldeLia.Services;
using AldeLia.Services.Windows;
using AldeLia.Configuration;
using TinyIoC;

namespace AldeLia
{
    internal static class Program
    {
        /// <summary>
        /// Builds the user-facing text from the description, the exception type name, the message
        /// and the inner exception's message, which is left empty when there is none.
        /// </summary>
        private static string FormatException(string descr, Exception e)
        {
            return string.Format("{0} ({1}): \n{2} \n{3}", descr, e.GetType().Name, e.Message, e.InnerException?.Message);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            try
            {
                try
                {
                    AppInitializer appInitializer = new AppInitializer();

                    appInitializer.Init();
                }
                catch (Exception e)
                {
                    // Rewrapping with a stage description lets the outer message show which stage
                    // failed. Only the formatted text is carried forward.
                    throw new Exception(FormatException("Ошибка инициализации ядра", e));
                }

                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Blocks until the main form closes, so the cleanup in finally runs only after
                    // the application exits.
                    Application.Run(new MainForm());
                }
                catch (Exception e)
                {
                    throw new Exception(FormatException("Ошибка инициализации визуальных компонентов", e));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show($"{e.Message} \n{WindowsAppConfiguration.GetAssemblyVersion()}v", "Ошибка запуска", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    // An exception from any of these calls, including a failed Resolve, skips the
                    // calls after it and is swallowed by the empty catch.
                    TinyIoCContainer.Current.Resolve<IAppUpdatesHandler>().Dispose();
                    TinyIoCContainer.Current.Resolve<IBookDownloaderWindows>().Dispose();
                    TinyIoCContainer.Current.Resolve<IStatisticsDispatcherService>().Stop();
                }
                catch
                {

                }
            }
        }
    }
}
