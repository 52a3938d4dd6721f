/*
 * Holds three values in plain auto-properties; assigning them raises no change notification.
 */
namespace gartavo.ui.WindowMain
{
    using System.Runtime.CompilerServices;
    using System.Windows;

    public class MainWindowModel
    {
        #region Properties (3) 

        public string AboutText { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// Stored as int, so it holds no fractional part.
        /// </summary>
        public int CurrentClientBalance { get; set; }

        #endregion Properties 
    }
}
