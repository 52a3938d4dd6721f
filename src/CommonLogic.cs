/*
 * Static UI helpers shared by the windows. The Safe message and confirmation methods write the
 * text to the log, move the call onto the owner window's dispatcher when called from another
 * thread, and disable the owner while the box is open. Other helpers build the Russian points
 * wording, fixed lookup tables for publication types and colours, single-column sorting for list
 * views, and a per-login semaphore name. The ru-RU culture is created lazily, once per process.
 */
namespace gartavo.ui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using gartavo.core;
    using gartavo.core.GartavoWebService;
    using gartavo.ui.WindowAccountEditor;

    /// <summary>
    /// Общая логика приложения.
    /// </summary>
    public static class CommonLogic
    {
        /// <summary>
        /// This field is volatile for the double-checked locking below, so a reader outside the
        /// lock never sees a partly built CultureInfo.
        /// </summary>
        static volatile CultureInfo _ruRuCulture;
        internal static CultureInfo RuRuCulture
        {
            get {
                // The first check avoids taking the lock once the culture exists. The second
                // check, inside the lock, stops two racing threads from each creating one.
                if (_ruRuCulture == null)
                {
                    lock (_syncRoot)
                    {
                        if (_ruRuCulture == null)
                        {
                            _ruRuCulture = new CultureInfo("ru-RU");
                        }
                    }
                }
                return _ruRuCulture;
            }
        }

        /// <summary>
        /// Объект для синхронизации.
        /// </summary>
        private static readonly object _syncRoot = new object();
        
        /// <summary>
        /// Оповещение пользователя.
        /// </summary>
        /// <param name="messageText">Сообщение.</param>
        /// <param name="messageBoxImage">Изображение в сообщении.</param>
        /// <param name="messageTitle">Заголовок сообщения.</param>
        /// <param name="logMessageType">Тип сообщения в лог.</param>
        /// <param name="sendToServer">Послать вместе с диагностикой на сервер.</param>
        internal static void DialogShowOkSafe(string messageText, MessageBoxImage messageBoxImage = MessageBoxImage.Information, string messageTitle = "Gartavo", LogHelper.LogMessageType logMessageType = LogHelper.LogMessageType.Info, bool sendToServer = false)
        {
            // This overload passes a null owner, so the box is shown on the calling thread without
            // an owner window.
            DialogShowOkSafe(null, messageText, messageBoxImage, messageTitle, logMessageType, sendToServer);
        }

        /// <summary>
        /// Оповещение пользователя.
        /// </summary>
        /// <param name="owner">Родительское окно.</param>
        /// <param name="messageText">Сообщение.</param>
        /// <param name="messageBoxImage">Изображение в сообщении.</param>
        /// <param name="messageTitle">Заголовок сообщения.</param>
        /// <param name="logMessageType">Тип сообщения в лог.</param>
        /// <param name="sendToServer">Послать вместе с диагностикой на сервер.</param>
        internal static void DialogShowOkSafe(Window owner, string messageText, MessageBoxImage messageBoxImage = MessageBoxImage.Information, string messageTitle = "Gartavo", LogHelper.LogMessageType logMessageType = LogHelper.LogMessageType.Info, bool sendToServer = false)
        {
            // Logging happens before the box is shown and always on the calling thread. A
            // LogMessageType outside Debug, Info and Warn is not logged at all.
            switch (logMessageType)
            {
                case LogHelper.LogMessageType.Debug:
                    LogHelper.Debug(messageText, sendToServer);
                    break;

                case LogHelper.LogMessageType.Info:
                    LogHelper.Info(messageText, sendToServer);
                    break;

                case LogHelper.LogMessageType.Warn:
                    LogHelper.Warn(messageText, sendToServer);
                    break;
            }

            if (owner != null)
            {
                // Dispatcher.Invoke is synchronous, so even from a worker thread this returns only
                // after the user closes the box.
                if (!owner.Dispatcher.CheckAccess())
                {
                    owner.Dispatcher.Invoke(() => DialogShowOk(owner, messageText, messageBoxImage, messageTitle));

                    return;
                }

                DialogShowOk(owner, messageText, messageBoxImage, messageTitle);    
            }
            else
            {
                DialogShowOk(null, messageText, messageBoxImage, messageTitle);
            }
        }

        /// <summary>
        /// Оповещение пользователя.
        /// </summary>
        private static void DialogShowOk(Window owner, string messageText, MessageBoxImage messageBoxImage, string messageTitle)
        {
            // This defaults to true so the finally block has a value, but it is only used when an
            // owner exists.
            bool ownerEnabledSaved = true;

            LogHelper.Debug("Отображение пользователю окна с текстом \"" + messageText + "\"", false);

            if (owner != null)
            {
                // The owner's enabled state is saved so it can be restored exactly. For example,
                // CommentsList disables itself before asking for delete confirmation and stays
                // disabled afterwards, until its own finally block enables it.
                ownerEnabledSaved = owner.IsEnabled;
            }

            try
            {
                if (owner != null)
                {
                    // The owner is brought to the front so the box opens over it, then disabled so
                    // it takes no input while the box is open.
                    owner.Activate();
                    owner.IsEnabled = false;

                    // ReSharper disable once RedundantArgumentDefaultValue
                    // ReSharper disable once LocalizableElement
                    MessageBox.Show(owner, messageText, messageTitle, MessageBoxButton.OK, messageBoxImage, MessageBoxResult.OK);
                }
                else
                {
                    // ReSharper disable once RedundantArgumentDefaultValue
                    // ReSharper disable once LocalizableElement
                    MessageBox.Show(messageText, messageTitle, MessageBoxButton.OK, messageBoxImage, MessageBoxResult.OK);
                }
            }
            finally
            {
                if (owner != null)
                {
                    owner.IsEnabled = ownerEnabledSaved;
                }
            }
        }

        /// <summary>
        /// Запрос подтверждения у пользователя.
        /// </summary>
        /// <param name="owner">Родительское окно.</param>
        /// <param name="messageText">Сообщение.</param>
        /// <param name="messageTitle">Заголовок сообщения.</param>
        /// /// <param name="logMessageType">Тип сообщения в лог.</param>
        /// <param name="defaultResult">Результат по умолчанию.</param>
        /// <param name="sendToServer">Послать вместе с диагностикой на сервер.</param>
        internal static MessageBoxResult DialogShowYesNoSafe(Window owner, string messageText, string messageTitle = "Gartavo", LogHelper.LogMessageType logMessageType = LogHelper.LogMessageType.Info, MessageBoxResult defaultResult = MessageBoxResult.Cancel, bool sendToServer = false)
        {
            // Cancel is the starting value. Every branch below overwrites it with the box's
            // answer, including one set inside the synchronous Invoke callback.
            MessageBoxResult result = MessageBoxResult.Cancel;

            // This uses the same logging rule as DialogShowOkSafe: only Debug, Info and Warn are
            // written.
            switch (logMessageType)
            {
                case LogHelper.LogMessageType.Debug:
                    LogHelper.Debug(messageText, sendToServer);
                    break;

                case LogHelper.LogMessageType.Info:
                    LogHelper.Info(messageText, sendToServer);
                    break;

                case LogHelper.LogMessageType.Warn:
                    LogHelper.Warn(messageText, sendToServer);
                    break;
            }

            if (owner != null)
            {
                if (owner.Dispatcher.CheckAccess() == false)
                {
                    owner.Dispatcher.Invoke(() =>
                    {
                        result = DialogShowYesNo(owner, messageText, messageTitle, defaultResult);
                    });
                }
                else
                {
                    result = DialogShowYesNo(owner, messageText, messageTitle, defaultResult);
                }
            }
            else
            {
                result = DialogShowYesNo(null, messageText, messageTitle, defaultResult);
            }

            return result;
        }

        /// <summary>
        /// Запрос подтверждения у пользователя.
        /// </summary>
        private static MessageBoxResult DialogShowYesNo(Window owner, string messageText, string messageTitle, MessageBoxResult defaultResult)
        {
            MessageBoxResult result;

            bool ownerEnabledSaved = true;
            if (owner != null)
            {
                ownerEnabledSaved = owner.IsEnabled;
            }

            try
            {
                if (owner != null)
                {
                    owner.Activate();
                    owner.IsEnabled = false;

                    // ReSharper disable LocalizableElement
                    result = MessageBox.Show(owner, messageText, messageTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question, defaultResult);
                    // ReSharper restore LocalizableElement
                }
                else
                {
                    // ReSharper disable LocalizableElement
                    result = MessageBox.Show(messageText, messageTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question, defaultResult);
                    // ReSharper restore LocalizableElement
                }
            }
            finally
            {
                if (owner != null)
                {
                    // This restores the saved state, so an owner that was already disabled is not
                    // enabled by the box closing.
                    owner.IsEnabled = ownerEnabledSaved;
                }
            }
            return result;
        }

        /// <summary>
        /// Устанавливает фокус в переданном списке.
        /// </summary>
        internal static void ListviewSetFocus(ListView listView, int selectedItemIndex)
        {
            // Focus comes first, then the index. An index outside the list gives no selected row.
            listView.Focus();
            listView.SelectedIndex = selectedItemIndex;
        }

        /// <summary>
        /// Получает строку, отображающую количество баллов.
        /// </summary>
        internal static string PointsStringGet(int points)
        {
            string pointsText;

            // Abs is used only to pick the word form. The formatted text still shows the original
            // signed value.
            var pointsAbs = Math.Abs(points);

            var pointsLastTwoDigits = pointsAbs % 100;
            // Numbers ending in 10 to 20 always take the PointOv form. For example, 112 gives 112
            // % 100 = 12, so PointOv is used even though the last digit is 2.
            if (pointsLastTwoDigits >= 10 && pointsLastTwoDigits <= 20)
            {
                pointsText = string.Format(Properties.Resources.CommonLogic_PointsStringGet_PointOv, points);
            }
            else
            {
                var pointsLastDigit = pointsAbs % 10;

                // Otherwise the last digit decides. For example, 21 ends in 1 and takes Point. 3
                // and 24 take PointsA. 0, 5 to 9 and 100 take PointOv.
                switch (pointsLastDigit)
                {
                    case 1:
                        pointsText = string.Format(Properties.Resources.CommonLogic_PointsStringGet_Point, points);
                        break;

                    case 2:
                        pointsText = string.Format(Properties.Resources.CommonLogic_PointsStringGet_PointsA, points);
                        break;
                    case 3:
                        pointsText = string.Format(Properties.Resources.CommonLogic_PointsStringGet_PointsA, points);
                        break;

                    case 4:
                        pointsText = string.Format(Properties.Resources.CommonLogic_PointsStringGet_PointsA, points);
                        break;

                    default:
                        pointsText = string.Format(Properties.Resources.CommonLogic_PointsStringGet_PointOv, points);
                        break;
                }
            }

            return pointsText;
        }

        /// <summary>
        /// Заполнение публикаций по типам.
        /// </summary>
        internal static Dictionary<AccountViewModel.PublicationType, string> FillPublicationTypes()
        {
            // A new dictionary is built on every call, so a caller may change its copy without
            // affecting others.
            return new Dictionary<AccountViewModel.PublicationType, string>
            {
                {AccountViewModel.PublicationType.Video, "видео"},
                {AccountViewModel.PublicationType.Article, "статья"},
                {AccountViewModel.PublicationType.Post, "пост"}
            };
        }

        /// <summary>
        /// Заполнение цветов по читаемым именам.
        /// </summary>
        internal static Dictionary<string, string> FillFriendlyColors()
        {
            // Keys are each colour's ToString() hex form, so stored colour strings in that format
            // can be looked up directly. Transparent maps to the "- none -" entry.
            return new Dictionary<string, string>
            {
                {Colors.Transparent.ToString(), "- none -"},
                {Colors.MistyRose.ToString(), "MistyRose"},
                {Colors.Pink.ToString(), "Pink"},
                {Colors.Aquamarine.ToString(), "Aquamarine"},
                {Colors.PaleGreen.ToString(), "PaleGreen"},
                {Colors.PaleTurquoise.ToString(), "PaleTurquoise"},
                {Colors.PowderBlue.ToString(), "PowderBlue"},
                {Colors.LightGoldenrodYellow.ToString(), "LightGoldenrodYellow"},
                {Colors.PapayaWhip.ToString(), "PapayaWhip"},
                {Colors.Wheat.ToString(), "Wheat"},
                {Colors.WhiteSmoke.ToString(), "WhiteSmoke"},
                {Colors.LightGray.ToString(), "LightGray"}
            };
        }

        /// <summary>
        /// Применить сортировку к Grid-у.
        /// </summary>
        internal static void ApplyGridSorting(ListView listView, GridViewColumnHeader columnHeader, ref System.ComponentModel.ListSortDirection sortDirection)
        {
            // The column header's CommandParameter holds the property name to sort by. A missing
            // header or parameter leaves the sorting unchanged.
            if (columnHeader?.CommandParameter == null)
            {
                return;
            }

            if (listView != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(listView.ItemsSource);

                // ReSharper disable once PossibleNullReferenceException
                string propertyName = columnHeader.CommandParameter.ToString();

                if (view != null)
                {
                    // Existing sort descriptions are cleared first, so the list is always sorted
                    // by exactly one property. sortDirection is only read here, and the caller
                    // keeps any toggling of it.
                    view.SortDescriptions.Clear();
                    view.SortDescriptions.Add(new SortDescription(propertyName, sortDirection));
                }
            }
        }

        /// <summary>
        /// Имя семафора, ограничивающего доступ к начислению баллов для текущей группы пользователей.
        /// </summary>
        internal static string GetPointsEarningSemaphoreName()
        {
            // The name depends only on the current login, so every process running under the same
            // login gets the same name. The login is hashed before it is used in the name.
            string login = SingletonGlobals.CurrentUserLogin;
            string loginMd5 = EncryptionLogic.GetHashMd5(login);

            return "GartavoApplication_PointsEarning_" + loginMd5;
        }

        /// <summary>
        /// Даёт диспетчеру отрисовать ожидающие изменения.
        /// </summary>
        internal static void DoEvents()
        {
            // An empty call at Background priority returns only after the dispatcher has run
            // everything of higher priority, layout and rendering included.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { }));
        }
    }
}
