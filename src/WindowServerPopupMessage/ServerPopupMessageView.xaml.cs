/*
 * Shows a server message with an optional web link and an OK button. The view model holds the text
 * and the link, and carries out the link and OK commands. It ends the dialog by raising its Closed
 * event, which the view answers by copying WindowDialogResult into its own DialogResult. The link
 * row is visible only when a non-empty URI was passed in, and only absolute http or https
 * addresses are ever handed to the system to open.
 */
using System;
using System.ComponentModel;
using System.Windows;
using gartavo.core;
using gartavo.ui.Properties;

namespace gartavo.ui.WindowServerPopupMessage
{
    /// <summary>
    /// Модель окна с сообщением с сервера.
    /// </summary>
    public class ServerPopupMessageModel
    {
    }

    /// <summary>
    /// Модель представления окна с сообщением с сервера.
    /// </summary>
    public class ServerPopupMessageViewModel : ViewModelBase<ServerPopupMessageModel>
    {
        /// <summary>
        /// Текст сообщения.
        /// </summary>
        private string _messageText;

        /// <summary>
        /// URI ссылки на текст сообщения.
        /// </summary>
        private string _messageLinkNavigateUri;

        /// <summary>
        /// Признак отображения ссылки (гиперссылки).
        /// </summary>
        private bool _isMessageLinkVisible;

        /// <summary>
        /// Результат выполнения модального окна.
        /// </summary>
        internal bool? WindowDialogResult { get; set; }

        /// <summary>
        /// Команда при переходе на ссылку.
        /// </summary>
        public RelayCommand LinkRequestNavigateCommand { get; }

        /// <summary>
        /// Команда при подтверждении сообщения.
        /// </summary>
        public RelayCommand OkCommand { get; }


        /// <summary>
        /// Текст сообщения.
        /// </summary>
        public string MessageText
        {
            get => _messageText;
            internal set => SetPropertyValue(ref _messageText, value);
        }

        /// <summary>
        /// URI ссылки на текст сообщения.
        /// </summary>
        public string MessageLinkNavigateUri
        {
            get => _messageLinkNavigateUri;
            internal set => SetPropertyValue(ref _messageLinkNavigateUri, value);
        }

        /// <summary>
        /// Признак отображения ссылки (гиперссылки).
        /// </summary>
        public bool IsMessageLinkVisible
        {
            get => _isMessageLinkVisible;
            internal set => SetPropertyValue(ref _isMessageLinkVisible, value);
        }

        /// <summary>
        /// Ссылка на экземпляр объекта окна.
        /// </summary>
        internal System.Windows.Window WindowInstance { get; set; }


        /// <summary>
        /// Событие "После закрытия окна".
        /// </summary>
        internal event Action Closed = () => { };

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="messageText">Текст сообщения.</param>
        /// <param name="messageLinkNavigateUri">URI ссылки на текст сообщения.</param>
        /// <param name="model">Объект модели.</param>
        public ServerPopupMessageViewModel(string messageText, string messageLinkNavigateUri, ServerPopupMessageModel model) : base(model)
        {
            MessageText = messageText;
            MessageLinkNavigateUri = messageLinkNavigateUri;
            LinkRequestNavigateCommand = new RelayCommand(DoLinkRequestNavigate);
            OkCommand = new RelayCommand(DoOk);
        }

        /// <summary>
        /// Обработка нажатия кнопки перехода по ссылке.
        /// </summary>
        private void DoLinkRequestNavigate()
        {
            try
            {
                //Открываем только веб-ссылки, чтобы не запускать произвольные программы.
                if (!Uri.TryCreate(MessageLinkNavigateUri, UriKind.Absolute, out Uri linkUri)
                    || (linkUri.Scheme != Uri.UriSchemeHttp && linkUri.Scheme != Uri.UriSchemeHttps))
                {
                    // Throwing Win32Exception sends a rejected link, such as a relative path or a
                    // file or mailto address, to the same warning dialog as a link the system
                    // failed to open.
                    throw new System.ComponentModel.Win32Exception();
                }

                // When the file name is a URL and UseShellExecute keeps its .NET Framework default
                // of true, Process.Start hands the address to the shell, which opens it in the
                // default browser.
                using (var process = new System.Diagnostics.Process())
                {
                    process.StartInfo = new System.Diagnostics.ProcessStartInfo(MessageLinkNavigateUri);
                    process.Start();
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // The warning shows the URI exactly as it was passed in; exception types other
                // than Win32Exception are not caught here.
                CommonLogic.DialogShowOkSafe(WindowInstance,
                                             string.Format(Resources.MainWindow_LinkRequestNavigate_UnableToOpenWebpage, MessageLinkNavigateUri),
                                             System.Windows.MessageBoxImage.Warning,
                                             "Gartavo",
                                             LogHelper.LogMessageType.Warn,
                                             false);
            }
        }

        /// <summary>
        /// Обработка нажатия кнопки "Ок".
        /// </summary>
        private void DoOk()
        {
            // The result is stored before Closed is raised because the view's handler reads
            // WindowDialogResult at that moment. Closed starts with an empty handler, so raising
            // it never hits null even when no view has subscribed.
            WindowDialogResult = true;
            Closed();
        }
    }

    /// <summary>
    /// Представление окна с сообщением с сервера.
    /// </summary>
    public partial class ServerPopupMessageView : Window
    {
        /// <summary>
        /// Модель представления.
        /// </summary>
        private readonly ServerPopupMessageViewModel _viewModel;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="viewModel">Модель представления.</param>
        public ServerPopupMessageView(ServerPopupMessageViewModel viewModel)
        {
            viewModel.WindowInstance = this;
            _viewModel = viewModel;
            InitializeComponent();
            _viewModel.Closed += ViewModelOnClosed;
            
            //Указываем свойство DataContext всегда в конце.
            DataContext = viewModel;

            // Visibility is decided here from the URI passed to the view model: a null or empty
            // URI hides the link row.
            viewModel.IsMessageLinkVisible = !string.IsNullOrEmpty(viewModel.MessageLinkNavigateUri);

            // отслеживание активности пользователя
            OtherProjectsHelper.AttachUserActivityEvents(this);
        }

        /// <summary>
        /// Runs once the native window exists; here it only removes the title-bar icon.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // подавление значка в строке заголовка                                                      
            IconHelper.RemoveIcon(this);
        }

        /// <summary>
        /// Обработка события возникновения события "После закрытия окна" у модели представления.
        /// </summary>
        private void ViewModelOnClosed()
        {
            // On a modal window, setting DialogResult closes it and makes ShowDialog return this
            // value. The IsLoaded check skips this when the window is not showing or has already
            // closed.
            if (IsLoaded)
            {
                DialogResult = _viewModel.WindowDialogResult;
            }
        }
    }
}
