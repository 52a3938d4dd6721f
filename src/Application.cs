/*
 * Entry point of the UI process. It marks the client as the UI version, carries user settings over
 * once after an upgrade, and installs a handler for unhandled exceptions. It then sets
 * process-wide HTTPS options for later web-service calls. The first command-line argument decides
 * whether the main window asks about earning points. The web-service singletons are created before
 * the main window, so it can use them as soon as it opens.
 */
namespace gartavo.ui
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows;
    using gartavo.core;
    using gartavo.ui.WindowMain;
    using System.Windows.Interop;

    /// <summary>
    /// Входная точка, в которой вызывается код. 
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Входная точка.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            SingletonGlobals.AppClientType = AutoplayCoordinator.ClientType.UiVersion;

            // The flag is true in a fresh settings file. After the values from the previous
            // settings are pulled in, it is set false and saved, so the upgrade runs once per new
            // settings file.
            if (Properties.Settings.Default.SettingsFromPreviousVersionUpgradeRequired)
            {
                LogHelper.Debug("Требуется обновление настроек. Обновление...", false);

                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.SettingsFromPreviousVersionUpgradeRequired = false;

                Properties.Settings.Default.Save();
            }

            LogHelper.Info("Запущена основная сборка gartavo.core.", false);

            // This is hooked before any window exists, so failures later in startup, such as a bad
            // argument, reach the error handler too.
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

            // These ServicePointManager settings are global to the process and affect every web
            // request made afterwards. Expect100Continue off means request bodies are sent without
            // first waiting for a 100-Continue reply.
            System.Net.ServicePointManager.Expect100Continue = false;
            System.Net.ServicePointManager.ServerCertificateValidationCallback += ServerCertificateValidationCallback;
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // With no arguments the process shows an error, logs it as a warning with sendToServer
            // set, and exits before any web-service object is created.
            if (args.Length == 0)
            {
                CommonLogic.DialogShowOkSafe(Properties.Resources.Application_Main_EssentialAppArgumentsNotSet, MessageBoxImage.Error, Properties.Resources.Application_Main_WrongArguments, LogHelper.LogMessageType.Warn, true);

                return;
            }

            SingletonGlobals.WebserviceGartavoRuMethods = new WebserviceGartavoRuMethods();
            SingletonGlobals.WebserviceMethods = new WebserviceMethods();

            // bool.Parse accepts only "true" or "false" in any letter case, with optional
            // surrounding whitespace. Any other value throws a FormatException, which ends in the
            // unhandled-exception handler.
            bool askForEarningPoints = bool.Parse(args[0]);

            MainWindowViewModel mainWindowViewModel = new MainWindowViewModel(new MainWindowModel());
            MainWindowView mainWindowView = new MainWindowView(askForEarningPoints, mainWindowViewModel);

            // ShowDialog blocks until the main window closes, and the process ends when Main
            // returns.
            mainWindowView.ShowDialog();
        }

        /// <summary>
        /// Обратный вызов для проверки сертификата.
        /// </summary>
        private static bool ServerCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // A certificate is accepted only when .NET found no name, chain or availability
            // errors.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Необработанное исключение, возникшее в ходе работы программы.
        /// </summary>
        private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Only the text of ExceptionObject is passed on, wrapped in a new Exception. The
                // original exception type and stack object are not forwarded, only their string
                // form.
                ErrorHandlingLogicUi.HandleError(new Exception(e.ExceptionObject.ToString()));
            }
            catch (Exception exception)
            {
                // If error handling itself fails, the failure is only logged, so this handler
                // never throws.
                LogHelper.Warn(string.Format("При обработке ошибки {0}, возникшей не в потоке UI, произошла неизвестная ошибка: {1}", e.ExceptionObject, exception), false);
            }
        }
    }
}
