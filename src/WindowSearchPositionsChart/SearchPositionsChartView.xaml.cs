/*
 * Shows a line chart of one video's search positions in the platform over the last 30 days. The
 * view model does all the work in its constructor: it builds 30 day labels, fetches positions for
 * the model's VideoId from the web service and sets the Y axis top. The web service call therefore
 * happens before the window exists. The view only binds to these values, keeps its placement in
 * Settings, and closes itself as a dialog when the close command makes the view model raise
 * Closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using gartavo.core;
using gartavo.ui.Properties;

namespace gartavo.ui.WindowSearchPositionsChart
{
    /// <summary>
    /// Модель окна с графиком позиций в выдаче Дзена.
    /// </summary>
    public class SearchPositionsChartModel
    {
        /// <summary>
        /// Id видео во внешней системе.
        /// </summary>
        public Guid VideoId { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public SearchPositionsChartModel(Guid videoId)
        {
            VideoId = videoId;
        }
    }

    /// <summary>
    /// Модель представления окна с графиком позиций в выдаче Дзена.
    /// </summary>
    public class SearchPositionsChartViewModel : ViewModelBase<SearchPositionsChartModel>
    {
        /// <summary>
        /// Синоним для той позиции в выдаче, когда видео не найдено в рекомендациях.
        /// </summary>
        private const int NOT_FOUND_IN_SEARCH_RESULTS = 1000;


        /// <summary>
        /// Команда закрытия окна.
        /// </summary>
        public RelayCommand CloseWindowCommand { get; }

        /// <summary>
        /// Заголовок окна.
        /// </summary>
        public string WindowTitle { get; }


        /// <summary>
        /// Максимальное значение оси Y на графике.
        /// </summary>
        private double _axisYMaxValue;

        /// <summary>
        /// Максимальное значение оси Y на графике.
        /// </summary>
        public double AxisYMaxValue
        {
            get => _axisYMaxValue;
            set => SetPropertyValue(ref _axisYMaxValue, value);
        }

        /// <summary>
        /// Коллекция данных для отображения графика позиций в выдаче Дзена.
        /// </summary>
        public LiveCharts.SeriesCollection SeriesCollection { get; set; }

        /// <summary>
        /// Коллекция отметок на оси Х графика.
        /// </summary>
        public System.Collections.Generic.List<string> Labels { get; set; }

        /// <summary>
        /// Метод форматирования текста выводимой во всплывающей подсказке информации.
        /// </summary>
        public Func<double, string> YFormatter { get; set; }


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
        /// <param name="windowTitle">Заголовок окна.</param>
        /// <param name="model">Объект модели.</param>
        public SearchPositionsChartViewModel(string windowTitle, SearchPositionsChartModel model) : base(model)
        {
            //Создаём команды.
            CloseWindowCommand = new RelayCommand(DoCloseWindow);

            //Задаём заголовок окна.
            WindowTitle = windowTitle;

            // This starting value is replaced at once by Refresh. The window's markup fixes the Y
            // axis minimum at 0.
            AxisYMaxValue = 100;
            
            //Заполняем данными элементы окна.
            Refresh();
        }

        /// <summary>
        /// Обновление отображаемых данных.
        /// </summary>
        private void Refresh()
        {
            // Builds 30 labels, oldest first: i runs from -29 to 0, so the last label is today and
            // the first is 29 days earlier. Each label uses the current culture's month-day
            // pattern "M".
            Labels = new System.Collections.Generic.List<string>();
            for (var i = -29; i <= 0; i++)
            {
                Labels.Add(DateTime.Now.AddDays(i).ToString("M"));
            }

            // Only the first row of the returned jagged array is charted; a null row leaves the
            // series empty and the axis top at 100.
            int[][] keywordSearchPositions = WebserviceMethods.KeywordSearchPositionsGet(Model.VideoId);
            var regularPositions = new LiveCharts.ChartValues<int>();
            int[] regularPositionsData = keywordSearchPositions[0];
            var maxValueOnGraph = 0;
            if (regularPositionsData != null)
            {
                regularPositions.AddRange(regularPositionsData);
                // For positions 12, 250, 1000 and 40, the maximum is 250 and the axis top becomes
                // 250. For 5 and 1000, the maximum is 5, and the axis top stays at 100.
                GetArrayMaxValue(regularPositionsData, ref maxValueOnGraph);
            }

            // Labels and SeriesCollection are auto-properties that raise no change notice, so they
            // must be filled before the view sets its DataContext; running Refresh from the
            // constructor ensures this.
            SeriesCollection = new LiveCharts.SeriesCollection
            {
                new LiveCharts.Wpf.LineSeries
                {
                    Title = "Позиция в поиске Дзен:",
                    Values = regularPositions,
                    LineSmoothness = 0.3,
                    Stroke = System.Windows.Media.Brushes.Green,
                }
            };

            //Ось Y на графике должна отображать минимум до 100.
            AxisYMaxValue = Math.Max(maxValueOnGraph, 100);
        }

        /// <summary>
        /// Получение максимального значения в массиве.
        /// </summary>
        /// <param name="dbData">Массив с данными, в котором ищется максимальное значение.</param>
        /// <param name="maxValue">Максимальное значение в массиве.</param>
        private static void GetArrayMaxValue(int[] dbData, ref int maxValue)
        {
            // Raises maxValue only for values above it that are not NOT_FOUND_IN_SEARCH_RESULTS,
            // so 1000, the not-found position, never lifts the axis. Starting from the caller's 0,
            // an empty array, or one holding only zeros, negatives or 1000s, leaves maxValue at 0.
            foreach (int dbDataValue in dbData)
            {
                if (dbDataValue > maxValue && dbDataValue != NOT_FOUND_IN_SEARCH_RESULTS)
                    maxValue = dbDataValue;
            }
        }

        internal void DoCloseWindow()
        {
            // The view's handler answers this by setting DialogResult to true, which closes the
            // modal window.
            Closed();
        }
    }

    /// <summary>
    /// Представление модального окна с графиком позиций видео в выдаче Дзена.
    /// </summary>
    public partial class SearchPositionsChartView : Window
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="viewModel">Экземпляр модели представления окна.</param>
        public SearchPositionsChartView(SearchPositionsChartViewModel viewModel)
        {
            // The view keeps no field for the view model; the Closed subscription is its only link
            // back to it.
            viewModel.WindowInstance = this;
            InitializeComponent();
            viewModel.Closed += ViewModelOnClosed;

            // установим источник данных для UI-формы
            DataContext = viewModel;

            // отслеживание активности пользователя
            OtherProjectsHelper.AttachUserActivityEvents(this);
        }

        /// <summary>
        /// Событие происходит при инициализации исходного элемента.
        /// Может быть вызвано многократно, в частности если произошло
        /// разрушение и воссоздание дескриптора окна.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void SearchPositionsChart_OnSourceInitialized(object sender, EventArgs e)
        {
            //Восстанавливаем предыдущее состояние и положение окна.
            WindowPlacement.SetPlacement(this, Settings.Default.Placement_SearchPositionsChartForm);

            // подавление значка в строке заголовка                                                      
            IconHelper.RemoveIcon(this);
        }

        /// <summary>
        /// Событие, когда окно полностью отображено на экране.
        /// </summary>
        /// <param name="sender">Элемент, инициировавший событие.</param>
        /// <param name="e">Данные события.</param>
        private void SearchPositionsChart_OnContentRendered(object sender, EventArgs e)
        {
            // Clears any override cursor once the chart is on screen, so the normal cursor shows
            // again.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// В случае изменения размера окна (или, возможно, события SourceInitialized).
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void SearchPositionsChart_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // IsLoaded keeps the placement restored at SourceInitialized, and layout passes before
            // loading, from being saved as a user resize.
            if (IsLoaded)
            {
                //Сохраняем размер окна.
                Settings.Default.Placement_SearchPositionsChartForm = WindowPlacement.GetPlacement(this);
            }
        }

        /// <summary>
        /// Событие перед закрытием окна по кнопке крестика.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void SearchPositionsChart_OnClosing(object sender, CancelEventArgs e)
        {
            //Сохраняем настройки положения и размеров окна.
            Settings.Default.Placement_SearchPositionsChartForm = WindowPlacement.GetPlacement(this);
        }

        /// <summary>
        /// Обработка события возникновения события "После закрытия окна" у модели представления.
        /// </summary>
        private void ViewModelOnClosed()
        {
            if (IsLoaded)
            {
                // WPF accepts DialogResult only on a window opened with ShowDialog; the IsLoaded
                // check skips this when the window is not showing.
                DialogResult = true;
            }
        }
    }
}
