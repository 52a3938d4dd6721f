/*
 * Dialog that edits the text of one comment in place. OK with a changed text writes it to the
 * comment and sets its HasChanges; an empty text, or one that another comment of the list that is
 * not deleted already has, is refused with a message and the dialog stays open. Cancel changes
 * nothing.
 */
namespace gartavo.ui
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Логика взаимодействия для wcommenteditor.xaml
    /// </summary>
    public partial class CommentEditor : Window
    {
        private readonly DataWithTooltipComment _comment;

        private readonly List<DataWithTooltipComment> _comments;

        public CommentEditor(DataWithTooltipComment comment, List<DataWithTooltipComment> comments)
        {
            _comment = comment;
            _comments = comments;

            this.InitializeComponent();
            txtCommentText.Text = comment.CommentText;

            OtherProjectsHelper.AttachUserActivityEvents(this);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            WindowPlacement.DisableMinimizeButton(this);
            IconHelper.RemoveIcon(this);
        }

        private void cmdOk_Click(object sender, RoutedEventArgs e)
        {
            string commentText = txtCommentText.Text;

            if (string.IsNullOrWhiteSpace(commentText))
            {
                CommonLogic.DialogShowOkSafe(this, "Текст комментария не может быть пустым.", MessageBoxImage.Warning);

                return;
            }

            if (_comments.Any(i => i != _comment && !i.IsDeleted && i.CommentText == commentText))
            {
                CommonLogic.DialogShowOkSafe(this, "Такой комментарий уже есть в списке.", MessageBoxImage.Warning);

                return;
            }

            if (commentText != _comment.CommentText)
            {
                _comment.CommentText = commentText;
                _comment.HasChanges = true;
            }

            this.DialogResult = true;
        }
    }
}
