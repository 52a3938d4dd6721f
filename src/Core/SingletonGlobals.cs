/*
 * Process-wide values of the client: its type, the web-service objects created at start, the login
 * the server reports for this client, the main web server's address and this installation's id.
 */
namespace gartavo.core
{
    using System;
    using gartavo.ui.Properties;

    /// <summary>
    /// Глобальные объекты приложения.
    /// </summary>
    public static class SingletonGlobals
    {
        public static AutoplayCoordinator.ClientType AppClientType { get; set; }

        public static WebserviceGartavoRuMethods WebserviceGartavoRuMethods { get; set; }

        public static WebserviceMethods WebserviceMethods { get; set; }

        /// <summary>
        /// Логин пользователя, полученный с сервера.
        /// </summary>
        public static string CurrentUserLogin { get; set; }

        private static string _mainWebserverAddress;

        /// <summary>
        /// Адрес SOAP-сервиса основного веб-сервера; по умолчанию из настроек. It is read on first
        /// use, after Main has carried the settings over from a previous version.
        /// </summary>
        public static string MainWebserverAddress
        {
            get => _mainWebserverAddress ?? (_mainWebserverAddress = Settings.Default.MainWebserverAddress);
            set => _mainWebserverAddress = value;
        }

        /// <summary>
        /// Id этой установки клиента. It is made on first use and kept in the settings, which the
        /// settings upgrade carries over to new versions.
        /// </summary>
        public static string ClientId
        {
            get
            {
                if (string.IsNullOrEmpty(Settings.Default.ClientId))
                {
                    Settings.Default.ClientId = Guid.NewGuid().ToString();
                    Settings.Default.Save();
                }

                return Settings.Default.ClientId;
            }
        }
    }

    /// <summary>
    /// Координатор клиентов.
    /// </summary>
    public static class AutoplayCoordinator
    {
        /// <summary>
        /// Тип клиента, отправляемый серверу в данных клиента.
        /// </summary>
        public enum ClientType
        {
            UiVersion
        }
    }

    /// <summary>
    /// Методы веб-сервиса сайта; only created at start, nothing calls it yet.
    /// </summary>
    public class WebserviceGartavoRuMethods
    {
    }
}
