/*
 * Shows the browser tasks run for one video as a three-level drill-down: tasks for the video,
 * steps of the selected task, and results of the selected step. Each level is reloaded into a new
 * collection and depends on the selection one level up, so a refresh must load tasks, then steps,
 * then results. A full refresh keeps the user's selections by matching record ids in the reloaded
 * lists. The saved HTML of a selected result can be written to a local file and opened in Chrome.
 */
using System;

using System.Collections.ObjectModel;

using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using gartavo.core;

using BRIREZO_ns.CommonAppCode;
using BRIREZO_ns.CommonAppCode.DataContracts;

using System.Xml.Xsl;

namespace gartavo.ui.WindowStepsAndResults
{
    /// <summary>
    /// Carries only the video record id that the task query is made for.
    /// </summary>
    public class StepsAndResultsModel
    {
        internal Guid VideoRecordId;

        public StepsAndResultsModel(Guid videoRecordId)
        {
            VideoRecordId = videoRecordId;
        }
    }


    public class StepsAndResultsViewModel : ViewModelBase<StepsAndResultsModel>
    {
        /// <summary>
        /// Subfolder of the application startup folder that receives the HTML files written for
        /// Chrome.
        /// </summary>
        private const string TEMP_WEBPAGES_FOLDER_NAME = "TempWebpages";

        private const string CHROME_EXE_FILE_FULL_NAME = "chrome.exe";

        /// <summary>
        /// Set to false while a refresh runs and back to true in its finally block.
        /// </summary>
        private bool _isEnabled;

        private bool _isWebpageOpenInChromeEnabled;

        private bool _isWebpageOpenInChromeVisible;

        public RelayCommand StatisticsRefreshCommand { get; }

        public RelayCommand WebpageOpenInChromeCommand { get; }

        public bool IsEnabled
        {
            get => _isEnabled;

            set => SetPropertyValue(ref _isEnabled, value);
        }

        public bool IsWebpageOpenInChromeEnabled
        {
            get => _isWebpageOpenInChromeEnabled;

            internal set => SetPropertyValue(ref _isWebpageOpenInChromeEnabled, value);
        }

        public bool IsWebpageOpenInChromeVisible
        {
            get => _isWebpageOpenInChromeVisible;

            set => SetPropertyValue(ref _isWebpageOpenInChromeVisible, value);
        }

        public string WindowTitle { get; }

        /// <summary>
        /// True only while DoStatisticsRefresh runs, including its selection restores; it is reset
        /// in finally even if a load throws.
        /// </summary>
        internal bool IsListUpdateInProgress { get; set; }

        private ObservableCollection<DataWithTooltipBrowserTask> _browserTasks;

        public ObservableCollection<DataWithTooltipBrowserTask> BrowserTasks
        {
            get => _browserTasks;

            set => SetPropertyValue(ref _browserTasks, value);
        }

        private DataWithTooltipBrowserTask _selectedBrowserTask;

        public DataWithTooltipBrowserTask SelectedBrowserTask
        {
            get => _selectedBrowserTask;

            set => SetPropertyValue(ref _selectedBrowserTask, value);
        }

        private ObservableCollection<DataWithTooltipBrowserTaskStep> _browserTaskSteps;

        public ObservableCollection<DataWithTooltipBrowserTaskStep> BrowserTaskSteps
        {
            get => _browserTaskSteps;

            set => SetPropertyValue(ref _browserTaskSteps, value);
        }

        private DataWithTooltipBrowserTaskStep _selectedBrowserTaskStep;

        public DataWithTooltipBrowserTaskStep SelectedBrowserTaskStep
        {
            get => _selectedBrowserTaskStep;

            set => SetPropertyValue(ref _selectedBrowserTaskStep, value);
        }

        private ObservableCollection<DataWithTooltipBrowserTaskStepResult> _browserTaskStepResults;

        public ObservableCollection<DataWithTooltipBrowserTaskStepResult> BrowserTaskStepResults
        {
            get => _browserTaskStepResults;

            set => SetPropertyValue(ref _browserTaskStepResults, value);
        }

        private DataWithTooltipBrowserTaskStepResult _selectedBrowserTaskStepResult;

        public DataWithTooltipBrowserTaskStepResult SelectedBrowserTaskStepResult
        {
            get => _selectedBrowserTaskStepResult;

            set => SetPropertyValue(ref _selectedBrowserTaskStepResult, value);
        }

        internal Window WindowInstance { get; set; }

        public StepsAndResultsViewModel(string windowTitle, StepsAndResultsModel model) : base(model)
        {
            WindowTitle = windowTitle;

            // Refresh has no enable condition, and the Chrome command's condition always returns
            // true.
            StatisticsRefreshCommand = new RelayCommand(DoStatisticsRefresh);
            WebpageOpenInChromeCommand = new RelayCommand(DoWebpageOpenInChrome, CanWebpageOpenInChrome);
        }

        private void DoStatisticsRefresh()
        {
            try
            {
                IsListUpdateInProgress = true;

                Mouse.OverrideCursor = Cursors.Wait;
                IsEnabled = false;

                // The ids are saved before reloading because each refresh builds new item objects,
                // so the old selected instances are no longer in the lists; selection is restored
                // by RecordId instead.
                Guid? selectedTaskStepIdSaved = SelectedBrowserTaskStep?.RawBrowserTaskStepDataFromDb.RecordId;
                Guid? selectedTaskStepResultIdSaved = SelectedBrowserTaskStepResult?.RawBrowserTaskStepResultDataFromDb.RecordId;

                // Order matters: the task list restores its own selection, the step list is then
                // loaded for that task, and the result list for the restored step. If a saved item
                // is gone, FirstOrDefault yields null and the level below is set to null.
                BrowserTasksListRefresh(true);
                BrowserTaskStepsListRefresh();
                SelectedBrowserTaskStep = BrowserTaskSteps?.FirstOrDefault(i => i.RawBrowserTaskStepDataFromDb.RecordId == selectedTaskStepIdSaved);
                BrowserTaskStepResultsListRefresh();
                SelectedBrowserTaskStepResult = BrowserTaskStepResults?.FirstOrDefault(i => i.RawBrowserTaskStepResultDataFromDb.RecordId == selectedTaskStepResultIdSaved);
            }
            finally
            {
                // Runs even if a load throws, so the window is not left disabled with a wait
                // cursor.
                IsEnabled = true;

                Mouse.OverrideCursor = null;

                IsListUpdateInProgress = false;
            }
        }

        internal void BrowserTasksListRefresh(bool restoreSelectedRow)
        {
            LogHelper.Debug("Обновление списка браузерных заданий на экране.");

            Guid? selectedTaskIdSaved = SelectedBrowserTask?.RawBrowserTaskDataFromDb.RecordId;

            var browserTasksList = new System.Collections.Generic.List<DataWithTooltipBrowserTask>();

            // A new SOAP client is created for each refresh and disposed by the using block; it
            // waits as long as the other web service calls.
            using (var svc = new gartavo.core.GartavoWebService.Service())
            {
                svc.Url = SingletonGlobals.MainWebserverAddress;
                svc.Timeout = WebserviceMethods.SERVICE_TIMEOUT;
                string clientData = new ClientRequestData().ClientDataEncryptedCreate();

                gartavo.core.GartavoWebService.BrowserTaskData[] wsBrowserTasks = null;
                // Network, SOAP, invalid-operation and I/O failures are logged and shown to the
                // user, and leave wsBrowserTasks null, so the task list comes out empty. Other
                // exceptions propagate to the caller.
                try
                {
                    wsBrowserTasks = svc.BrowserTasksByKeywordIdGet(clientData, Model.VideoRecordId);
                }
                catch (Exception ex) when 
                (ex is System.Net.WebException
                || ex is System.Web.Services.Protocols.SoapException
                || ex is InvalidOperationException
                || ex is IOException)
                {
                    CommonLogic.DialogShowOkSafe(WindowInstance, "Не удалось получить список браузерных заданий: " + ex.Message, MessageBoxImage.Warning, "Gartavo", LogHelper.LogMessageType.Warn, false);
                }

                if (wsBrowserTasks != null)
                {
                    browserTasksList.AddRange(wsBrowserTasks.Select(currentRawBrowserTaskDataFromDb => new DataWithTooltipBrowserTask(currentRawBrowserTaskDataFromDb)));
                }
            }

            BrowserTasks = new ObservableCollection<DataWithTooltipBrowserTask>(browserTasksList);

            // When nothing was selected the saved id is null, no Guid equals it, and the selection
            // becomes null. When the argument is false, the selection is left unchanged here.
            if (restoreSelectedRow)
            {
                SelectedBrowserTask = BrowserTasks.FirstOrDefault(i => i.RawBrowserTaskDataFromDb.RecordId == selectedTaskIdSaved);
            }
        }

        internal void BrowserTaskStepsListRefresh()
        {
            LogHelper.Debug("Обновление списка шагов на экране.");

            if (SelectedBrowserTask != null)
            {
                BrowserTaskSteps = new ObservableCollection<DataWithTooltipBrowserTaskStep>(WebserviceMethods.BrowserTaskStepsListGet(SelectedBrowserTask.RawBrowserTaskDataFromDb));
            }
            else
            {
                // Without a selected task the step list is set to null, not to an empty
                // collection.
                BrowserTaskSteps = null;
            }
        }

        internal void BrowserTaskStepResultsListRefresh()
        {
            LogHelper.Debug("Обновление списка результата выполнения шагов браузерных заданий на экране.");

            if (SelectedBrowserTaskStep != null)
            {
                BrowserTaskStepResults = new ObservableCollection<DataWithTooltipBrowserTaskStepResult>(WebserviceMethods.BrowserTaskStepResultsListGet(SelectedBrowserTaskStep.RawBrowserTaskStepDataFromDb));
            }
            else
            {
                BrowserTaskStepResults = null;
            }
        }

        private void DoWebpageOpenInChrome()
        {
            if (SelectedBrowserTaskStepResult != null)
            {
                string htmlText = WebserviceMethods.BrowserTaskStepResultHtmlTextGet(SelectedBrowserTaskStepResult.RawBrowserTaskStepResultDataFromDb);
                // Nothing is written or opened when the service returns null or empty HTML.
                if (!string.IsNullOrEmpty(htmlText))
                {
                    string pathToTempWebpagesFolderName = System.IO.Path.Combine(gartavo.core.CommonLogic.GetClientApplicationStartupPath(), TEMP_WEBPAGES_FOLDER_NAME);
                    // CreateDirectory does nothing if the folder already exists, so it can run on
                    // every open.
                    Directory.CreateDirectory(pathToTempWebpagesFolderName);
                    // The current tick count names the file, so repeated opens produce separate
                    // files instead of overwriting one.
                    string fileFullName = System.IO.Path.Combine(pathToTempWebpagesFolderName, $"{DateTime.Now.Ticks}.html");
                    File.WriteAllText(fileFullName, htmlText);
                    // The path is wrapped in quotes so that spaces in the startup folder do not
                    // split it into several arguments; --new-tab is passed after it.
                    Process.Start(CHROME_EXE_FILE_FULL_NAME, '"' + fileFullName + '"' + " --new-tab");
                }
            }
        }

        public bool CanWebpageOpenInChrome()
        {
            // Always true, so this check never disables the command.
            return true;
        }
    }
}
