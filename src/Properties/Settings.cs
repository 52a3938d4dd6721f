/*
 * The program's user settings, kept by the standard settings provider in the user's profile. The
 * windows keep their placement and column widths here, the main window the reminder choice, and
 * the core this installation's id and the main web server's address.
 */
namespace gartavo.ui.Properties
{
    using System.Configuration;

    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool SettingsFromPreviousVersionUpgradeRequired
        {
            get => (bool)this[nameof(SettingsFromPreviousVersionUpgradeRequired)];
            set => this[nameof(SettingsFromPreviousVersionUpgradeRequired)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool MessageBoxDoNotShowAgain_ReminderToRunAppLater
        {
            get => (bool)this[nameof(MessageBoxDoNotShowAgain_ReminderToRunAppLater)];
            set => this[nameof(MessageBoxDoNotShowAgain_ReminderToRunAppLater)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Placement_SearchPositionsChartForm
        {
            get => (string)this[nameof(Placement_SearchPositionsChartForm)];
            set => this[nameof(Placement_SearchPositionsChartForm)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Placement_StepsAndResultsForm
        {
            get => (string)this[nameof(Placement_StepsAndResultsForm)];
            set => this[nameof(Placement_StepsAndResultsForm)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("150")]
        public double StepsAndResults_Tasks_Column_Width
        {
            get => (double)this[nameof(StepsAndResults_Tasks_Column_Width)];
            set => this[nameof(StepsAndResults_Tasks_Column_Width)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("250")]
        public double StepsAndResults_TaskSteps_Column_Width
        {
            get => (double)this[nameof(StepsAndResults_TaskSteps_Column_Width)];
            set => this[nameof(StepsAndResults_TaskSteps_Column_Width)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public double StepsAndResults_TaskStepResults_Column_Width
        {
            get => (double)this[nameof(StepsAndResults_TaskStepResults_Column_Width)];
            set => this[nameof(StepsAndResults_TaskStepResults_Column_Width)] = value;
        }

        /// <summary>
        /// Id этой установки клиента, made once on first use.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ClientId
        {
            get => (string)this[nameof(ClientId)];
            set => this[nameof(ClientId)] = value;
        }

        /// <summary>
        /// Адрес SOAP-сервиса основного веб-сервера; by default the local server stand-in.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("http://localhost:8732/Service.asmx")]
        public string MainWebserverAddress
        {
            get => (string)this[nameof(MainWebserverAddress)];
            set => this[nameof(MainWebserverAddress)] = value;
        }
    }
}
