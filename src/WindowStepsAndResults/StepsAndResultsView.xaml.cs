/*
 * Shows a browser task's history as three linked lists: tasks, the steps of the selected task, and
 * the results of the selected step, with the selected result's screenshot below them. Selecting a
 * row makes the view model refresh the next list, and the handler then selects that list's first
 * row, so one click cascades down to the screenshot. The view model's IsListUpdateInProgress flag
 * stops that cascade while the task list is filled on load. Window placement and three text column
 * widths are restored from Settings when the native window is created, and they are saved on
 * resize only after _windowIsLoaded is set at first render.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using gartavo.ui.Properties;
using gartavo.core;
using System.IO;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace gartavo.ui.WindowStepsAndResults
{
    /// <summary>
    /// Окно "Подробности выполнения".
    /// </summary>
    public partial class StepsAndResultsView : Window
    {
        //======================================================================
        #region - Поля -
        //======================================================================

        private readonly StepsAndResultsViewModel _viewModel;

        /// <summary>
        /// Признак, что загрузка окна завершена.
        /// </summary>
        /// <remarks>
        /// Признак стоит в true после того, как окно полностью отображено на экране.
        /// 
        /// Он используется в событии, когда регулируют размер панелей и событие "SizeChanged"
        /// возникает во время выполнения метода InitializeComponent (во время загрузки окна),
        /// чтобы исключить бесполезные исполнения кода в событии во время загрузки окна.
        /// 
        /// Также он используется в событии изменения значения грида, чтобы сохранять ширину
        /// колонок только после того, как окно загружено и с ними уже работают.
        /// </remarks>
        private bool _windowIsLoaded;

        #endregion - Поля -


        //======================================================================
        #region - Конструкторы -
        //======================================================================

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="viewModel">Модель представления.</param>
        public StepsAndResultsView(StepsAndResultsViewModel viewModel)
        {
            // The view model gets its window reference before the markup is loaded by
            // InitializeComponent.
            viewModel.WindowInstance = this;
            _viewModel = viewModel;
            InitializeComponent();

            //Указываем свойство DataContext всегда в конце.
            this.DataContext = viewModel;

            // Passing true as handledEventsToo lets GridHelper.Thumb_DragDelta receive
            // column-header drag events even after the header has already marked them handled.
            lvBrowserTasks.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(GridHelper.Thumb_DragDelta), true);
            lvBrowserTaskSteps.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(GridHelper.Thumb_DragDelta), true);
            lvBrowserTaskStepResults.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(GridHelper.Thumb_DragDelta), true);
            
            // отслеживание активности пользователя
            OtherProjectsHelper.AttachUserActivityEvents(this);
        }

        /// <summary>
        /// Событие при инициализации исходного элемента.
        /// Может быть вызвано многократно, например, если произошло
        /// разрушение и воссоздание дескриптора окна.
        /// </summary>
        /// <param name="e">Данные события.</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // Everything restored here happens while _windowIsLoaded is still false, so the
            // SizeChanged handlers that react to the new placement and column widths do not save
            // them straight back.
            base.OnSourceInitialized(e);

            //Запрещаем кнопку сворачивания окна.
            WindowPlacement.DisableMinimizeButton(this);

            //Восстановление предыдущего состояния и размеров окна.
            WindowPlacement.SetPlacement(this, Settings.Default.Placement_StepsAndResultsForm);

            //Восстанавливаем ширину колонок гридов.
            colBrowserTaskResultText.Width = Settings.Default.StepsAndResults_Tasks_Column_Width;
            colBrowserTaskStepName.Width = Settings.Default.StepsAndResults_TaskSteps_Column_Width;
            colBrowserTaskStepResultResultText.Width = Settings.Default.StepsAndResults_TaskStepResults_Column_Width;
        }

        #endregion - Конструкторы -

        //======================================================================
        #region - Обработчики событий -
        //======================================================================

        /// <summary>
        /// Событие при загрузке окна.
        /// </summary>
        /// <param name="sender">Элемент, инициировавший событие.</param>
        /// <param name="e">Данные события.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag makes the three SelectionChanged handlers skip their work while the task
            // list is refilled and scrolled, so loading fetches no steps, results or screenshot;
            // those start with the next selection change.
            _viewModel.IsListUpdateInProgress = true;
            _viewModel.BrowserTasksListRefresh(restoreSelectedRow: false);
            if (lvBrowserTasks.Items.Count > 0)
            {
                // Picks the task with the latest AppointedAt. Tasks without AppointedAt are
                // ignored, and if none has one, FirstOrDefault gives null and nothing is scrolled.
                // For example, among tasks appointed one hour ago, three hours ago and never, the
                // one from an hour ago is brought into view.
                DataWithTooltipBrowserTask itemToScroll = lvBrowserTasks.Items.OfType<DataWithTooltipBrowserTask>()
                                                                      .Where(i => i.RawBrowserTaskDataFromDb.AppointedAt.HasValue)
                                                                      .OrderByDescending(i => i.RawBrowserTaskDataFromDb.AppointedAt.Value.ToLocalTime())
                                                                      .FirstOrDefault();
                if (itemToScroll != null)
                {
                    lvBrowserTasks.ScrollIntoView(itemToScroll);
                }
            }
            _viewModel.IsListUpdateInProgress = false;
        }

        /// <summary>
        /// Событие, когда окно полностью отображено на экране.
        /// </summary>
        /// <param name="sender">Элемент, инициировавший событие.</param>
        /// <param name="e">Данные события.</param>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Setting the flag after the first render, rather than in Loaded, keeps the layout
            // passes of loading from being treated as user resizing.
            _windowIsLoaded = true;

            //Разблокируем окно, делаем видимым, отображаем курсор.
            this.IsEnabled = true;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Событие перед закрытием окна по кнопке крестика.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //Сохраняем настройки положения и размеров окна.
            Settings.Default.Placement_StepsAndResultsForm = WindowPlacement.GetPlacement(this);
            // WPF accepts DialogResult only on a window opened with ShowDialog, so this window
            // must be shown that way; the caller then gets true however the window is closed.
            DialogResult = true;
        }

        /// <summary>
        /// В случае закрытия окна.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            LogHelper.Info("Окно 'Подробности выполнения' закрыто.", false);
        }

        /// <summary>
        /// В случае изменения размера окна (или, возможно, события SourceInitialized).
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The first SizeChanged arrives with a PreviousSize of 0. Without this guard, that
            // event would widen each adjusted column by a third of the whole window width and save
            // the placement mid-load.
            if (_windowIsLoaded)
            {
                //Делаем все три грида одинаковыми по ширине, без учета ширины вертикальной полосы прокрутки.
                double columnDeltaWidth = (e.NewSize.Width - e.PreviousSize.Width) / 3;
                // The change in window width is split equally over the three lists: growing from
                // 1200 to 1290 pixels adds 30 to each list, and shrinking by 90 takes 30 from
                // each. Indexes 3, 0 and 2 point at the task result text, step name and step
                // result text columns, the same columns whose widths are saved and restored.
                GridHelper.GridColumnSizeAdjust(lvBrowserTasks.View as GridView, gridViewColumnIndexForAdjustment: 3, deltaWidth: columnDeltaWidth);
                GridHelper.GridColumnSizeAdjust(lvBrowserTaskSteps.View as GridView, gridViewColumnIndexForAdjustment: 0, deltaWidth: columnDeltaWidth);
                GridHelper.GridColumnSizeAdjust(lvBrowserTaskStepResults.View as GridView, gridViewColumnIndexForAdjustment: 2, deltaWidth: columnDeltaWidth);

                //Сохраняем размер окна.
                Settings.Default.Placement_StepsAndResultsForm = WindowPlacement.GetPlacement(this);
            }
        }

        /// <summary>
        /// В случае изменения размера колонки грида списка браузерных заданий.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void colBrowserTaskResultText_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each width change is written to disk at once by Settings.Default.Save, which also
            // stores the other settings held in memory, such as the window placement.
            if (_windowIsLoaded)
            {
                //Сохраняем размер колонки.
                Settings.Default.StepsAndResults_Tasks_Column_Width = colBrowserTaskResultText.Width;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// В случае изменения размера колонки грида списка шагов браузерного задания.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void colBrowserTaskStepName_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_windowIsLoaded)
            {
                //Сохраняем размер колонки.
                Settings.Default.StepsAndResults_TaskSteps_Column_Width = colBrowserTaskStepName.Width;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// В случае изменения размера колонки грида списка результатов шагов браузерного задания.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void colBrowserTaskStepResultResultText_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Restoring the width in OnSourceInitialized also raises this event, but that happens
            // before _windowIsLoaded is set, so the restored value is not saved again.
            if (_windowIsLoaded)
            {
                //Сохраняем размер колонки.
                Settings.Default.StepsAndResults_TaskStepResults_Column_Width = colBrowserTaskStepResultResultText.Width;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// В случае выделения строки в гриде списка браузерных заданий.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void lvBrowserTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This handler expects the SelectedItem binding to have already given the new task to
            // the view model. Setting SelectedIndex to 0 raises the steps list's SelectionChanged,
            // which in turn refreshes the results, so one task click reaches the screenshot.
            if (!_viewModel.IsListUpdateInProgress)
            {
                //Обновляем список шагов браузерного задания.
                _viewModel.BrowserTaskStepsListRefresh();

                //Выделяем первую запись в списке.
                lvBrowserTaskSteps.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// В случае выделения строки в гриде списка шагов браузерного задания.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void lvBrowserTaskSteps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is the same cascade one level down: the selected step drives the results list,
            // and selecting its first row triggers the screenshot refresh.
            if (!_viewModel.IsListUpdateInProgress)
            {
                //Обновляем список результатов шага браузерного задания.
                _viewModel.BrowserTaskStepResultsListRefresh();

                //Выделяем первую запись в списке.
                lvBrowserTaskStepResults.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// В случае выделения строки в гриде списка результатов шагов браузерного задания.
        /// </summary>
        /// <param name="sender">Объект-источник.</param>
        /// <param name="e">Аргументы события.</param>
        private void lvBrowserTaskStepResults_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The action that opens the page in Chrome is enabled only when a result is selected
            // and its stored data reports an HTML page; with no selection, the null checks fall
            // through to false.
            if (!_viewModel.IsListUpdateInProgress)
            {
                //Обновляем изображение и комментарий выбранного результата шага браузерного задания.
                BrowserTaskStepResultDetailsRefresh();
                
                //Устанавливаем признак доступности просмотра html страницы результата шага задания.
                _viewModel.IsWebpageOpenInChromeEnabled = _viewModel.SelectedBrowserTaskStepResult?.RawBrowserTaskStepResultDataFromDb?.IsResultHtmlExists ?? false;
            }
        }

        #endregion - Обработчики событий -

        //======================================================================
        #region - Методы -
        //======================================================================

        /// <summary>
        /// Обновление изображения выбранного результата шага браузерного задания.
        /// </summary>
        private void BrowserTaskStepResultDetailsRefresh()
        {
            // Fetches the selected result's screenshot as Base64 text from the web service,
            // decodes it and shows it. With no selection or an empty answer, the image is only
            // hidden, and its previous Source stays assigned.
            LogHelper.Debug("Обновление изображения результата выполнения шага браузерного задания на экране.");

            //Делаем форму неактивной и отображаем курсор ожидания.
            try
            {
                // The window is disabled, and DoEvents lets the wait cursor and the disabled state
                // paint before the blocking web service call. The finally block restores both even
                // if the call or the Base64 decoding throws.
                Mouse.OverrideCursor = Cursors.Wait;
                this.IsEnabled = false;
                CommonLogic.DoEvents();

                if (_viewModel.SelectedBrowserTaskStepResult != null)
                {
                    string base64encoded = WebserviceMethods.BrowserTaskStepResultScreenshotGet(_viewModel.SelectedBrowserTaskStepResult.RawBrowserTaskStepResultDataFromDb);
                    if (!string.IsNullOrEmpty(base64encoded))
                    {
                        byte[] bitmapData = Convert.FromBase64String(base64encoded);
                        var bitmapImage = new BitmapImage();
                        using (var stream = new System.IO.MemoryStream(bitmapData))
                        {
                            bitmapImage.BeginInit();
                            // OnLoad reads the whole image during EndInit, which is what allows
                            // the MemoryStream to be disposed as soon as the using block ends.
                            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            bitmapImage.StreamSource = stream;                            
                            bitmapImage.EndInit();
                        }
                        // Freezing makes the bitmap read-only, so it can be shared across threads
                        // and WPF need not track changes to it.
                        bitmapImage.Freeze();

                        imgResultViewer.Source = bitmapImage;
                        imgResultViewer.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        imgResultViewer.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    imgResultViewer.Visibility = Visibility.Hidden;
                }
            }
            finally
            {
                //Отображаем форму и курсор по умолчанию.
                this.IsEnabled = true;
                Mouse.OverrideCursor = null;
            }
        }

        #endregion - Методы -
    }
}
