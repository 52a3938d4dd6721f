/*
 * Wrap one browser task record and one browser task step record from the web service for the
 * lists of the steps-and-results window, which bind the wrapped records' fields.
 */
namespace gartavo.ui
{
    using gartavo.core.GartavoWebService;

    /// <summary>
    /// Класс хранит информацию о браузерном задании.
    /// </summary>
    public class DataWithTooltipBrowserTask
    {
        /// <summary>
        /// "Как есть" полученная из БД запись о браузерном задании.
        /// </summary>
        public BrowserTaskData RawBrowserTaskDataFromDb { get; set; }

        public DataWithTooltipBrowserTask(BrowserTaskData rawBrowserTaskDataFromDb)
        {
            RawBrowserTaskDataFromDb = rawBrowserTaskDataFromDb;
        }
    }

    /// <summary>
    /// Класс хранит информацию о шаге браузерного задания.
    /// </summary>
    public class DataWithTooltipBrowserTaskStep
    {
        /// <summary>
        /// "Как есть" полученная из БД запись о шаге браузерного задания.
        /// </summary>
        public BrowserTaskStepData RawBrowserTaskStepDataFromDb { get; set; }

        public DataWithTooltipBrowserTaskStep(BrowserTaskStepData rawBrowserTaskStepDataFromDb)
        {
            RawBrowserTaskStepDataFromDb = rawBrowserTaskStepDataFromDb;
        }
    }
}
