/*
 * Shows a note asking the user to start the app later, with a "do not show again" check box and an
 * OK button. The check box is bound straight to a stored setting, so its state is kept whether or
 * not OK is pressed. OK sets WindowDialogResult to true and raises Closed, which the view turns
 * into its DialogResult. WindowDialogResult stays false unless OK is pressed.
 */
using System;
using System.Windows;
using gartavo.core;
using gartavo.ui.Properties;

namespace gartavo.ui.WindowReminderToRunAppLater
{
    /// <summary>
    /// Модель окна, используемого для напоминания запустить приложение позже.
    /// </summary>
    public class ReminderToRunAppLaterModel
    {
    }

    /// <summary>
    /// Модель представления окна, используемого для напоминания запустить приложение позже.
    /// </summary>
    public class ReminderToRunAppLaterViewModel : ViewModelBase<ReminderToRunAppLaterModel>
    {
        /// <summary>
        /// Результат выполнения модального окна.
        /// </summary>
        internal bool? WindowDialogResult { get; set; }

        /// <summary>
        /// Команда при подтверждении сообщения.
        /// </summary>
        public RelayCommand OkCommand { get; }

        /// <summary>
        /// Свойство: "Больше не показывать это сообщение".
        /// </summary>
        public bool DoNotShowThisMessageAgain
        {
            // There is no backing field: the property reads and writes the setting directly, and
            // each set calls Save, so a click on the check box reaches disk at once.
            get => Settings.Default.MessageBoxDoNotShowAgain_ReminderToRunAppLater;
            set
            {
                Settings.Default.MessageBoxDoNotShowAgain_ReminderToRunAppLater = value;
                Settings.Default.Save();
            }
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
        /// <param name="model">Объект модели.</param>
        public ReminderToRunAppLaterViewModel(ReminderToRunAppLaterModel model) : base(model)
        {
            OkCommand = new RelayCommand(DoOk);

            // Passes the stored value through the setter, which writes the same value back and
            // saves the settings.
            DoNotShowThisMessageAgain = Settings.Default.MessageBoxDoNotShowAgain_ReminderToRunAppLater;

            WindowDialogResult = false;
        }

        /// <summary>
        /// Обработка нажатия кнопки "Ок".
        /// </summary>
        private void DoOk()
        {
            // Stored before Closed is raised because the view's handler reads the value at that
            // moment.
            WindowDialogResult = true;
            Closed();
        }
    }

    /// <summary>
    /// Представление окна, используемого для напоминания запустить приложение позже.
    /// </summary>
    public partial class ReminderToRunAppLaterView : Window
    {
        /// <summary>
        /// Модель представления.
        /// </summary>
        private readonly ReminderToRunAppLaterViewModel _viewModel;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="viewModel">Модель представления.</param>
        public ReminderToRunAppLaterView(ReminderToRunAppLaterViewModel viewModel)
        {
            viewModel.WindowInstance = this;
            _viewModel = viewModel;
            InitializeComponent();
            _viewModel.Closed += ViewModelOnClosed;

            //Указываем свойство DataContext всегда в конце.
            DataContext = viewModel;

            // отслеживание активности пользователя
            OtherProjectsHelper.AttachUserActivityEvents(this);
        }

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
            // value. The IsLoaded check skips this when the window is not showing.
            if (IsLoaded)
            {
                DialogResult = _viewModel.WindowDialogResult;
            }
        }
    }
}
