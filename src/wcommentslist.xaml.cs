/*
 * Shows the caller-supplied Comments list in a dialog where the user adds, edits and deletes
 * comments, and reports through HasChanges whether anything changed. Every action follows the same
 * path: disable the window, run the CommentEditor dialog or a confirmation on one
 * DataWithTooltipComment, rebuild the visible list with CommentsListRefresh, then restore the
 * selection and focus. Deletion is soft: the item stays in Comments with IsDeleted set and is only
 * filtered out of the view. Comments must be assigned before the window loads, because
 * Window_Loaded reads it at once. Resize handlers keep the text column following the window width
 * and keep the state column fixed.
 */
namespace gartavo.ui
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using gartavo.core;
    using gartavo.core.GartavoWebService;

    /// <summary>
    /// Логика взаимодействия для wcommentslist.xaml
    /// </summary>
    public partial class CommentsList : Window
    {
        /// <summary>
        /// Ширина столбцов текста комментариев по умолчанию.
        /// </summary>
        const int GRID_COLUMN_MIN_WIDTH_DEFAULT = 110;

        /// <summary>
        /// Имели ли место изменения списка в текущем сеансе работы.
        /// </summary>
        private bool _hasChanges = false;

        /// <summary>
        /// The list is shared with the caller and with CommentEditor: edits change items in place,
        /// adds append to it, and deletes only flag items, so the caller reads the results from
        /// this same list.
        /// </summary>
        internal List<DataWithTooltipComment> Comments { get; set; }

        /// <summary>
        /// Before the window is loaded, any assignment is dropped and _hasChanges stays false.
        /// After that, setting it also adds or removes a trailing asterisk in the title.
        /// </summary>
        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                if (!IsLoaded)
                {
                    return;
                }

                _hasChanges = value;

                // The asterisk is derived from the stored flag, so setting false after true
                // restores the plain title.
                this.Title = HasChanges
                                 ? "Gartavo - комментарии для видео*"
                                 : "Gartavo - комментарии для видео";
            }
        }

        public CommentsList()
        {
            this.InitializeComponent();
            // handledEventsToo is true, so Thumb_DragDelta still runs for drag events on
            // column-header grips that an inner handler has already marked handled.
            this.lvComments.AddHandler(System.Windows.Controls.Primitives.Thumb.DragDeltaEvent, new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.Thumb_DragDelta), true);
            OtherProjectsHelper.AttachUserActivityEvents(this);
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // This runs once the window handle exists and removes the minimize button and the icon
            // from the title bar.
            WindowPlacement.DisableMinimizeButton(this);
            IconHelper.RemoveIcon(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CommentsListRefresh();

            // WindowStartupLocation centres the window on its owner before Loaded runs, so these
            // fixed offsets move it right and down from that centred spot.
            this.Left += 97;
            this.Top += 60;

            // Starts with the first (newest) comment selected and keyboard focus in the list, so
            // the keys in LvComments_OnKeyDown work at once.
            CommonLogic.ListviewSetFocus(lvComments, 0);
        }

        /// <summary>
        /// Обновляем список комментариев из переданного параметра.
        /// </summary>
        private void CommentsListRefresh()
        {
            // The index is saved because replacing ItemsSource clears the selection. The index is
            // restored rather than the item, so the same row position stays selected.
            int selectedCommentIndex = lvComments.SelectedIndex;

            // A new view is built on every call from a filtered copy of Comments. Deleted items
            // drop out, and the newest CreatedAt comes first. New or flagged items show up only
            // after this method runs again.
            ICollectionView collectionViewSource = CollectionViewSource.GetDefaultView(Comments.Where(i => !i.IsDeleted).OrderByDescending(i => i.CreatedAt));
            lvComments.ItemsSource = collectionViewSource;

            lvComments.SelectedIndex = selectedCommentIndex;
        }

        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditSelectedComment();
        }

        private void cmdAddComment_Click(object sender, RoutedEventArgs e)
        {
            AddNewComment();
        }

        private void cmdEditComment_Click(object sender, RoutedEventArgs e)
        {
            EditSelectedComment();
        }

        private void cmdDeleteComment_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedComment();
        }

        /// <summary>
        /// Insert adds, Return edits and Delete removes the selection. Each handled key is marked
        /// so the ListView does not also process it.
        /// </summary>
        private void LvComments_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Insert)
            {
                AddNewComment();

                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                EditSelectedComment();

                e.Handled = true;
            }

            // This is a separate if rather than an else-if, but since Key.Delete can never match
            // the earlier keys, the result is the same.
            if (e.Key == Key.Delete)
            {
                DeleteSelectedComment();

                e.Handled = true;
            }
        }

        private void AddNewComment()
        {
            try
            {
                // The window is disabled while the editor is open. The finally block turns it back
                // on, even on the early return when the editor is closed without changes.
                this.IsEnabled = false;

                // The new comment has a fresh Guid, empty text, zeroed numeric fields and
                // CreatedAt set to now. It is handed to the editor but is not yet part of
                // Comments.
                DataWithTooltipComment comment = new DataWithTooltipComment(Guid.NewGuid(), string.Empty, 0, 0, 0, 0, 0, false, DateTime.Now, false, 0, false);

                // ReSharper disable once PossibleNullReferenceException
                CommentEditor commentEditor = new CommentEditor(comment, Comments) {Owner = this};

                // The editor gets both the comment and the whole list. It changes the comment in
                // place and sets HasChanges on it when something was entered.
                commentEditor.ShowDialog();

                // If the editor was closed without changes, the new comment is discarded and the
                // list and HasChanges stay as they were.
                if (!comment.HasChanges)
                {
                    return;
                }

                // Полноценное добавление.
                Comments.Add(comment);

                CommentsListRefresh();

                HasChanges = true;

                // Index 0 is used because the view sorts by CreatedAt descending. A comment
                // created just now will normally be in the first row.
                CommonLogic.ListviewSetFocus(lvComments, 0);
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        private void EditSelectedComment()
        {
            // AllowChangeComment only checks that a row is selected, so double-click, Return and
            // the button all do nothing when the list has no selection.
            if (!AllowChangeComment)
            {
                return;
            }

            // This is captured before the try so the finally block can refocus the same row
            // whether the edit was saved, cancelled or never started.
            int selectedCommentIndex = lvComments.SelectedIndex;
            try
            {
                this.IsEnabled = false;

                object selectedComment = lvComments.SelectedItem;

                if (selectedComment == null)
                {
                    return;
                }

                DataWithTooltipComment comment = (DataWithTooltipComment)selectedComment;

                // ReSharper disable once PossibleNullReferenceException
                CommentEditor commentEditor = new CommentEditor(comment, Comments) { Owner = this };
                // The comment object is the one inside Comments, so the editor's changes land in
                // the shared list directly.
                commentEditor.ShowDialog();

                // A cancelled edit skips the refresh, but the finally block still restores focus
                // and selection.
                if (!comment.HasChanges)
                {
                    return;
                }

                CommentsListRefresh();

                // Можно явно указывать индекс, т.к. кол-во элементов не изменилось.
                lvComments.SelectedIndex = selectedCommentIndex;

                HasChanges = true;
            }
            finally
            {
                this.IsEnabled = true;

                // This runs on every path, so after an edit or a cancel, focus returns to the list
                // at the row that was selected.
                CommonLogic.ListviewSetFocus(lvComments, selectedCommentIndex);
            }
        }

        private void DeleteSelectedComment()
        {
            // A comment flagged AlreadySet cannot be deleted, and the request ends here without
            // any prompt.
            if (!AllowDeleteComment)
            {
                return;
            }

            int selectedCommentIndex = lvComments.SelectedIndex;
            try
            {
                this.IsEnabled = false;

                object selectedComment = lvComments.SelectedItem;
                if (selectedComment == null)
                {
                    return;
                }

                // DialogShowYesNoSafe shows OK and Cancel buttons, so only an explicit OK
                // continues. Closing the box or pressing Cancel leaves the comment untouched.
                if (CommonLogic.DialogShowYesNoSafe(this, Properties.Resources.CommentsList_cmdDeleteCommentClick_DoYouWantToDeleteSelectedRecord, "Gartavo", LogHelper.LogMessageType.Info) != MessageBoxResult.OK)
                {
                    return;
                }

                // With no main web server address set, the method returns without flagging the
                // comment or giving any message.
                if (string.IsNullOrEmpty(SingletonGlobals.MainWebserverAddress))
                {
                    return;
                }

                DataWithTooltipComment comment = (DataWithTooltipComment)selectedComment;
                // This is a soft delete. The comment stays in Comments with IsDeleted set, and the
                // refresh below drops it from the view.
                comment.IsDeleted = true;

                CommentsListRefresh();

                // This clamps the selection to the shortened list. For example, deleting row 2 of
                // three leaves two rows, Min(2, 1) = 1, so the new last row is selected. Deleting
                // the only row gives Min(0, -1) = -1, so no row is selected.
                lvComments.SelectedIndex = Math.Min(selectedCommentIndex, lvComments.Items.Count - 1);

                HasChanges = true;
            }
            finally
            {
                this.IsEnabled = true;

                CommonLogic.ListviewSetFocus(lvComments, selectedCommentIndex);
            }
        }

        /// <summary>
        /// Both buttons are recomputed on every selection change. Disabled buttons get an
        /// explanatory tooltip, and the tooltip is cleared when they are enabled again.
        /// </summary>
        private void lvComments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (AllowChangeComment)
            {
                cmdEditComment.IsEnabled = true;
                cmdEditComment.ToolTip = null;
            }
            else
            {
                cmdEditComment.IsEnabled = false;
                cmdEditComment.ToolTip = "Изменение написанных для публикации комментариев невозможно.";
            }

            if (AllowDeleteComment)
            {
                cmdDeleteComment.IsEnabled = true;
                cmdDeleteComment.ToolTip = null;
            }
            else
            {
                cmdDeleteComment.IsEnabled = false;
                cmdDeleteComment.ToolTip = "Удаление написанных для публикации комментариев невозможно.";
            }
        }

        private bool AllowChangeComment
        {
            get
            {
                // Any selected row can be edited, including AlreadySet comments that cannot be
                // deleted.
                return lvComments.SelectedIndex > -1;
            }
        }

        private bool AllowDeleteComment
        {
            get
            {
                bool result = false;

                object selectedComment = lvComments.SelectedItem;
                if (selectedComment != null)
                {
                    // Deletion is allowed only for a selected comment whose AlreadySet flag is
                    // false.
                    result = !((DataWithTooltipComment)selectedComment).AlreadySet;
                }

                return result;
            }
        }

        /// <summary>
        /// Событие изменения размера окна.
        /// </summary>
        private void CommentsList_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // SizeChanged also fires during the first layout, before load. Skipping it there keeps
            // the XAML width of 400 from being shifted by the window's whole initial size.
            if (!IsLoaded)
            {
                return;
            }

            GridView gridView = lvComments.View as GridView;

            if (gridView == null)
            {
                return;
            }

            // The text column takes all of the window's width change. For example, widening from
            // 600 to 700 turns a 400 column into 500.
            double widthDifference = e.NewSize.Width - e.PreviousSize.Width;

            // The column never shrinks below 50. For example, a 400 column with a -380 change
            // would reach 20, so it is set to 50 instead.
            if (gridView.Columns[1].Width + widthDifference < GridHelper.GRID_COLUMN_MIN_WIDTH)
            {
                gridView.Columns[1].Width = GridHelper.GRID_COLUMN_MIN_WIDTH;
            }
            else
            {
                gridView.Columns[1].Width += widthDifference;
            }
        }

        /// <summary>
        /// Событие изменения размера колонки.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The drag comes from the grip inside a column header. Its TemplatedParent is the
            // header itself. Any other source has no header and is ignored.
            System.Windows.Controls.Primitives.Thumb thumb = e.OriginalSource as System.Windows.Controls.Primitives.Thumb;

            var columnHeader = thumb?.TemplatedParent as GridViewColumnHeader;

            if (columnHeader == null)
            {
                return;
            }

            // The state column is recognised by the x:Name given to its header in XAML.
            if (columnHeader.Name != "cohState")
            {
                // A text column dragged narrower than 110 is snapped back to 110 on each drag
                // step. This keeps 110 as its floor, but the window-resize path allows it to go
                // down to 50.
                if (columnHeader.Column.ActualWidth < GRID_COLUMN_MIN_WIDTH_DEFAULT)
                {
                    columnHeader.Column.Width = GRID_COLUMN_MIN_WIDTH_DEFAULT;
                }
            }
            else // Колонка cohState.
            {
                // Setting the width back to the header's current rendered width cancels each drag
                // step, so the state column keeps its size.
                columnHeader.Column.Width = columnHeader.RenderSize.Width;
            }
        }
    }
}
