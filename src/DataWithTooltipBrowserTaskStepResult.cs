/*
 * Wraps one step result record from the web service and exposes ready-made strings for a grid:
 * result text, local creation time, a yes/no screenshot flag in long and short form, and a
 * combined tooltip. Every property reads the wrapped record when called, so replacing
 * RawBrowserTaskStepResultDataFromDb changes all captions at once. A null record makes each
 * caption throw when read.
 */
namespace gartavo.ui
{
    using System.Threading;
    using gartavo.core.GartavoWebService;

    /// <summary>
    /// Класс хранит информацию с всплывающей подсказкой о результате выполнения задания.
    /// </summary>
    // ReSharper disable once PossibleInterfaceMemberAmbiguity
    public class DataWithTooltipBrowserTaskStepResult
    {
        /// <summary>
        /// "Как есть" полученная из БД запись о результате выполнения задания.
        /// </summary>
        public BrowserTaskStepResultData RawBrowserTaskStepResultDataFromDb { get; set; }

        /// <summary>
        /// Содержимое столбца результата шага задания.
        /// </summary>
        public string ResultTextCaption => RawBrowserTaskStepResultDataFromDb.ResultText;

        /// <summary>
        /// Содержимое столбца времени результата задания.
        /// </summary>
        public string CreatedAtCaption => RawBrowserTaskStepResultDataFromDb.CreatedAt.ToLocalTime().ToString(Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// Содержимое столбца наличия скриншота.
        /// </summary>
        public string IsResultScreenshotExistsCaption
        {
            get
            {
                // The long yes/no text used in the tooltip.
                return RawBrowserTaskStepResultDataFromDb.IsResultScreenshotExists ? "да" : "нет";
            }
        }

        /// <summary>
        /// Содержимое столбца наличия скриншота (краткое).
        /// </summary>
        public string IsResultScreenshotExistsCaptionShort
        {
            get
            {
                // The short form leaves the cell empty for no, so only rows that have a screenshot
                // show text in that column.
                return RawBrowserTaskStepResultDataFromDb.IsResultScreenshotExists ? "да" : string.Empty;
            }
        }

        /// <summary>
        /// Содержимое подсказки о данных результата.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                // This is built from the other captions with CRLF line breaks, so it shows the
                // same date format and yes/no text as the grid columns.
                return "Информация о результате шага задания\r\nДата и время: " + CreatedAtCaption + "\r\nРезультат: " + ResultTextCaption + "\r\nСкриншот: " + IsResultScreenshotExistsCaption;
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="rawBrowserTaskStepResultDataFromDb">"Как есть" полученная из БД запись о результате выполнения задания.</param>
        public DataWithTooltipBrowserTaskStepResult(BrowserTaskStepResultData rawBrowserTaskStepResultDataFromDb)
        {
            RawBrowserTaskStepResultDataFromDb = rawBrowserTaskStepResultDataFromDb;
        }
    }
}
