/*
 * One comment of a video as the comments list and its editor work on it. The editor changes
 * CommentText in place and sets HasChanges; the list deletes softly through IsDeleted. The other
 * values come from the server and go back to it unchanged.
 */
namespace gartavo.ui
{
    using System;

    /// <summary>
    /// Класс хранит информацию о комментарии к видео.
    /// </summary>
    public class DataWithTooltipComment
    {
        public Guid RecordId { get; }

        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string CommentText { get; set; }

        public int LikesCount { get; }

        public int DislikesCount { get; }

        public int RepliesCount { get; }

        public int SetAttemptsCount { get; }

        public int SetErrorsCount { get; }

        /// <summary>
        /// Комментарий уже написан под видео.
        /// </summary>
        public bool AlreadySet { get; }

        public DateTime CreatedAt { get; }

        public bool IsDeleted { get; set; }

        public int Priority { get; }

        /// <summary>
        /// Комментарий изменён в текущем сеансе работы.
        /// </summary>
        public bool HasChanges { get; set; }

        public DataWithTooltipComment(Guid recordId, string commentText, int likesCount, int dislikesCount, int repliesCount, int setAttemptsCount, int setErrorsCount, bool alreadySet, DateTime createdAt, bool isDeleted, int priority, bool hasChanges)
        {
            RecordId = recordId;
            CommentText = commentText;
            LikesCount = likesCount;
            DislikesCount = dislikesCount;
            RepliesCount = repliesCount;
            SetAttemptsCount = setAttemptsCount;
            SetErrorsCount = setErrorsCount;
            AlreadySet = alreadySet;
            CreatedAt = createdAt;
            IsDeleted = isDeleted;
            Priority = priority;
            HasChanges = hasChanges;
        }
    }
}
