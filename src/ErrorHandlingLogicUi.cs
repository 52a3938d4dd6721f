/*
 * Shows an error to the user; the text is also written to the log and sent to the server.
 */
namespace gartavo.ui
{
    using System;
    using System.Windows;
    using gartavo.core;

    /// <summary>
    /// Обработка ошибок в UI.
    /// </summary>
    public static class ErrorHandlingLogicUi
    {
        public static void HandleError(Exception exception)
        {
            CommonLogic.DialogShowOkSafe("Произошла ошибка: " + exception.Message, MessageBoxImage.Error, "Gartavo", LogHelper.LogMessageType.Warn, true);
        }
    }
}
