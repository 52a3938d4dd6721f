/*
 * View model of the dialog that creates or edits video entries. Create adds one entry per
 * non-empty line of the keyword box, EditSingle saves the entry shown, and EditMultiple applies
 * the hourly limit, pause flag and colour to every entry chosen in the main window. Saving goes to
 * the server and closes the dialog through Closed. Any close goes through CancelChanges, which asks
 * before unsaved changes are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using gartavo.core;

namespace gartavo.ui.WindowVideoEditor
{
    /// <summary>
    /// Модель представления окна редактирования видео.
    /// </summary>
    public class VideoEditorViewModel : ViewModelBase<VideoModel>
    {
        /// <summary>
        /// Записи, выбранные в главном окне (режим EditMultiple).
        /// </summary>
        private readonly List<VideoModel> _videosToEdit;

        /// <summary>
        /// Были ли изменения, не сохранённые на сервере.
        /// </summary>
        private bool _hasChanges;

        public RelayCommand SaveCommand { get; }

        public RelayCommand CancelCommand { get; }

        internal Mode CurrentMode { get; }

        /// <summary>
        /// Ссылка на экземпляр объекта окна.
        /// </summary>
        internal Window WindowInstance { get; set; }

        /// <summary>
        /// Событие "После закрытия окна".
        /// </summary>
        internal event Action Closed = () => { };

        /// <param name="mode">Режим работы окна.</param>
        /// <param name="model">The entry shown; in EditMultiple, one holding the chosen entries' keywords and the values to apply.</param>
        /// <param name="videosToEdit">The entries chosen in the main window, for EditMultiple.</param>
        public VideoEditorViewModel(Mode mode, VideoModel model, List<VideoModel> videosToEdit = null) : base(model)
        {
            CurrentMode = mode;
            _videosToEdit = videosToEdit;

            SaveCommand = new RelayCommand(DoSave);
            // Close goes through the view's Closing handler, which asks CancelChanges.
            CancelCommand = new RelayCommand(() => WindowInstance.Close());
        }

        /// <summary>
        /// Отмечает, что в окне есть изменения.
        /// </summary>
        internal void HasChangesModeOn()
        {
            _hasChanges = true;
        }

        /// <summary>
        /// Returns true to keep the window open: there are unsaved changes and the user chose not
        /// to drop them.
        /// </summary>
        internal bool CancelChanges()
        {
            return _hasChanges && CommonLogic.DialogShowYesNoSafe(WindowInstance, "Изменения не сохранены. Закрыть окно без сохранения?") != MessageBoxResult.OK;
        }

        private void DoSave()
        {
            if (string.IsNullOrWhiteSpace(Model.Keyword))
            {
                CommonLogic.DialogShowOkSafe(WindowInstance, "Не задано ключевое слово.", MessageBoxImage.Warning);

                return;
            }

            List<VideoModel> videosToSave;
            switch (CurrentMode)
            {
                case Mode.Create:
                    videosToSave = Model.Keyword.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                                        .Where(i => !string.IsNullOrWhiteSpace(i))
                                        .Select(i => new VideoModel(Model.AccountId) { Keyword = i.Trim(), MaxViewsPerHour = Model.MaxViewsPerHour, IsPaused = Model.IsPaused, FriendlyColor = Model.FriendlyColor })
                                        .ToList();
                    break;

                case Mode.EditSingle:
                    videosToSave = new List<VideoModel> { Model };
                    break;

                default:
                    foreach (VideoModel video in _videosToEdit)
                    {
                        video.MaxViewsPerHour = Model.MaxViewsPerHour;
                        video.IsPaused = Model.IsPaused;
                        video.FriendlyColor = Model.FriendlyColor;
                    }

                    videosToSave = _videosToEdit;
                    break;
            }

            WebserviceMethods.KeywordsSave(videosToSave);
            LogHelper.Info(string.Format("Сохранено записей: {0}.", videosToSave.Count));

            // Saved changes need no question when the window closes.
            _hasChanges = false;
            Closed();
        }
    }
}
