/*
 * The main window, opened by Application.Main. Its view model reads the client's data and video
 * entries from the main web server, shows the client id, the balance and the program's version,
 * and opens the other windows as owned dialogs for the selected entries: the video editor (add,
 * edit one, edit several), the comments, the steps and results, and the search-positions chart.
 * After the video editor closes, the list is read again. Once the window is shown it shows the
 * server's message, if any, and, when asked to, offers to earn points: only one running copy per
 * login may do so, which a named semaphore held until the window closes ensures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using gartavo.core;
using gartavo.core.GartavoWebService;
using gartavo.ui.Properties;
using gartavo.ui.WindowReminderToRunAppLater;
using gartavo.ui.WindowSearchPositionsChart;
using gartavo.ui.WindowServerPopupMessage;
using gartavo.ui.WindowStepsAndResults;
using gartavo.ui.WindowVideoEditor;

namespace gartavo.ui.WindowMain
{
    /// <summary>
    /// Модель представления главного окна.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase<MainWindowModel>
    {
        private ObservableCollection<VideoModel> _videos;

        private string _balanceText;

        /// <summary>
        /// Аккаунт, для которого создаются новые записи.
        /// </summary>
        private Guid _accountId;

        /// <summary>
        /// Семафор зарабатывания баллов, пока он занят этой копией приложения.
        /// </summary>
        private Semaphore _pointsEarningSemaphore;

        public RelayCommand VideoAddCommand { get; }

        public RelayCommand VideoEditCommand { get; }

        public RelayCommand VideosEditCommand { get; }

        public RelayCommand CommentsEditCommand { get; }

        public RelayCommand StepsAndResultsShowCommand { get; }

        public RelayCommand SearchPositionsChartShowCommand { get; }

        public ObservableCollection<VideoModel> Videos
        {
            get => _videos;
            private set => SetPropertyValue(ref _videos, value);
        }

        public string BalanceText
        {
            get => _balanceText;
            private set => SetPropertyValue(ref _balanceText, value);
        }

        /// <summary>
        /// Записи, выбранные в списке; the view sets them on each selection change.
        /// </summary>
        internal List<VideoModel> SelectedVideos { get; set; } = new List<VideoModel>();

        /// <summary>
        /// Ссылка на экземпляр объекта окна.
        /// </summary>
        internal Window WindowInstance { get; set; }

        public MainWindowViewModel(MainWindowModel model) : base(model)
        {
            Model.ClientId = SingletonGlobals.ClientId;
            Model.AboutText = "Gartavo, версия " + typeof(MainWindowViewModel).Assembly.GetName().Version;

            VideoAddCommand = new RelayCommand(() => VideoEditorShow(ViewModelBase<VideoModel>.Mode.Create, new VideoModel(_accountId), null));
            VideoEditCommand = new RelayCommand(() => VideoEditorShow(ViewModelBase<VideoModel>.Mode.EditSingle, SelectedVideos[0], null), IsSingleVideoSelected);
            VideosEditCommand = new RelayCommand(DoVideosEdit, () => SelectedVideos.Count > 1);
            CommentsEditCommand = new RelayCommand(DoCommentsEdit, IsSingleVideoSelected);
            StepsAndResultsShowCommand = new RelayCommand(DoStepsAndResultsShow, IsSingleVideoSelected);
            SearchPositionsChartShowCommand = new RelayCommand(DoSearchPositionsChartShow, IsSingleVideoSelected);

            Refresh();
        }

        private bool IsSingleVideoSelected()
        {
            return SelectedVideos.Count == 1;
        }

        /// <summary>
        /// Читает с сервера данные клиента и список видео.
        /// </summary>
        private void Refresh()
        {
            LogHelper.Debug("Обновление данных клиента и списка видео.");

            ClientInfoData clientInfo = WebserviceMethods.ClientInfoGet();
            SingletonGlobals.CurrentUserLogin = clientInfo.Login;
            _accountId = clientInfo.AccountId;
            Model.CurrentClientBalance = clientInfo.Balance;
            BalanceText = CommonLogic.PointsStringGet(Model.CurrentClientBalance);

            Videos = new ObservableCollection<VideoModel>(WebserviceMethods.KeywordsGet());
        }

        /// <summary>
        /// Показывает сообщение с сервера, если оно есть.
        /// </summary>
        internal void ServerPopupMessageShow()
        {
            PopupMessageData message = WebserviceMethods.PopupMessageGet();

            if (!string.IsNullOrEmpty(message?.MessageText))
            {
                new ServerPopupMessageView(new ServerPopupMessageViewModel(message.MessageText, message.MessageLinkNavigateUri, new ServerPopupMessageModel())) { Owner = WindowInstance }.ShowDialog();
            }
        }

        /// <summary>
        /// Предлагает зарабатывать баллы. The semaphore is taken without waiting: when another
        /// running copy holds it, the reminder to run the program later is shown instead, unless
        /// the user asked not to see it again.
        /// </summary>
        internal void PointsEarningStart()
        {
            if (CommonLogic.DialogShowYesNoSafe(WindowInstance, "Начать зарабатывать баллы?") != MessageBoxResult.OK)
            {
                return;
            }

            var semaphore = new Semaphore(1, 1, CommonLogic.GetPointsEarningSemaphoreName());
            if (semaphore.WaitOne(0))
            {
                _pointsEarningSemaphore = semaphore;
                LogHelper.Info("Начато зарабатывание баллов.");

                return;
            }

            semaphore.Dispose();
            LogHelper.Info("Баллы уже зарабатывает другая копия приложения.");

            if (!Settings.Default.MessageBoxDoNotShowAgain_ReminderToRunAppLater)
            {
                new ReminderToRunAppLaterView(new ReminderToRunAppLaterViewModel(new ReminderToRunAppLaterModel())) { Owner = WindowInstance }.ShowDialog();
            }
        }

        /// <summary>
        /// Освобождает семафор зарабатывания баллов, если он занят.
        /// </summary>
        internal void PointsEarningStop()
        {
            if (_pointsEarningSemaphore != null)
            {
                _pointsEarningSemaphore.Release();
                _pointsEarningSemaphore.Dispose();
                _pointsEarningSemaphore = null;
            }
        }

        /// <summary>
        /// The editor shows the chosen entries' keywords and takes the first one's values as the
        /// ones to apply to all.
        /// </summary>
        private void DoVideosEdit()
        {
            VideoModel firstVideo = SelectedVideos[0];
            var model = new VideoModel(_accountId)
            {
                Keyword = string.Join(Environment.NewLine, SelectedVideos.Select(i => i.Keyword)),
                MaxViewsPerHour = firstVideo.MaxViewsPerHour,
                IsPaused = firstVideo.IsPaused,
                FriendlyColor = firstVideo.FriendlyColor
            };

            VideoEditorShow(ViewModelBase<VideoModel>.Mode.EditMultiple, model, SelectedVideos.ToList());
        }

        private void VideoEditorShow(ViewModelBase<VideoModel>.Mode mode, VideoModel model, List<VideoModel> videosToEdit)
        {
            new VideoEditorView(new VideoEditorViewModel(mode, model, videosToEdit)) { Owner = WindowInstance }.ShowDialog();

            Refresh();
        }

        private void DoCommentsEdit()
        {
            VideoModel video = SelectedVideos[0];
            var commentsList = new CommentsList { Owner = WindowInstance, Comments = WebserviceMethods.CommentsGet(video.RecordId) };

            commentsList.ShowDialog();

            if (commentsList.HasChanges)
            {
                WebserviceMethods.CommentsSave(video.RecordId, commentsList.Comments);
                LogHelper.Info("Комментарии к видео \"" + video.Keyword + "\" сохранены.");
            }
        }

        /// <summary>
        /// The window reads the tasks when it loads and clears the wait cursor once it is shown.
        /// </summary>
        private void DoStepsAndResultsShow()
        {
            VideoModel video = SelectedVideos[0];
            Mouse.OverrideCursor = Cursors.Wait;

            new StepsAndResultsView(new StepsAndResultsViewModel("Подробности выполнения: " + video.Keyword, new StepsAndResultsModel(video.RecordId))) { Owner = WindowInstance }.ShowDialog();
        }

        /// <summary>
        /// The view model reads the positions when it is created; the window clears the wait
        /// cursor once it is shown.
        /// </summary>
        private void DoSearchPositionsChartShow()
        {
            VideoModel video = SelectedVideos[0];
            Mouse.OverrideCursor = Cursors.Wait;

            new SearchPositionsChartView(new SearchPositionsChartViewModel("Позиции в поиске: " + video.Keyword, new SearchPositionsChartModel(video.RecordId))) { Owner = WindowInstance }.ShowDialog();
        }
    }

    /// <summary>
    /// Главное окно.
    /// </summary>
    public partial class MainWindowView : Window
    {
        private readonly MainWindowViewModel _viewModel;

        private readonly bool _askForEarningPoints;

        private ListSortDirection _sortDirection = ListSortDirection.Descending;

        public MainWindowView(bool askForEarningPoints, MainWindowViewModel viewModel)
        {
            viewModel.WindowInstance = this;
            _viewModel = viewModel;
            _askForEarningPoints = askForEarningPoints;
            InitializeComponent();

            //Указываем свойство DataContext всегда в конце.
            DataContext = viewModel;

            // отслеживание активности пользователя
            OtherProjectsHelper.AttachUserActivityEvents(this);
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            _viewModel.ServerPopupMessageShow();

            if (_askForEarningPoints)
            {
                _viewModel.PointsEarningStart();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _viewModel.PointsEarningStop();

            // The other windows keep their placement in the settings; they are written here.
            Settings.Default.Save();

            LogHelper.Info("Главное окно закрыто.");
        }

        private void lvVideos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.SelectedVideos = lvVideos.SelectedItems.Cast<VideoModel>().ToList();
        }

        /// <summary>
        /// Each click on a header turns the sort order round.
        /// </summary>
        private void lvVideosColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            _sortDirection = _sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;

            CommonLogic.ApplyGridSorting(lvVideos, e.OriginalSource as GridViewColumnHeader, ref _sortDirection);
        }
    }
}
