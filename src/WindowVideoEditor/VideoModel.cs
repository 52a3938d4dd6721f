/*
 * Holds the editable fields of one video entry. The identifiers and the deleted and account flags
 * are internal. The keyword, colour index, counters, hourly view limit, creation time and pause
 * flag are public for the editor's bindings. One constructor starts a new entry with a fresh id
 * and defaults, and the other rebuilds an entry from stored values.
 */
using gartavo.core;
using System;

namespace gartavo.ui.WindowVideoEditor
{
    /// <summary>
    /// Класс, содержащий свойства объекта для редактирования.
    /// </summary>
    public class VideoModel
    {
        internal Guid RecordId { get; set; }

        internal Guid AccountId { get; set; }

        public string Keyword { get; set; }

        /// <summary>
        /// Bound to the colour combo box's SelectedIndex in the editor, so it holds a position in
        /// the list the view loads, not a colour value.
        /// </summary>
        public int FriendlyColor { get; set; }

        public int ViewsCompletedCount { get; set; }

        public int LikesAddedCount { get; set; }

        public int SubscriptionsAddedCount { get; set; }

        public decimal MaxViewsPerHour { get; set; }

        public DateTime CreatedAt { get; set; }

        public bool IsPaused { get; set; }

        internal bool IsDeleted { get; set; }

        internal bool IsForAccount { get; set; }

        /// <summary>
        /// Computed on every read by calling the generator with long.MaxValue, so two reads can
        /// return different values and nothing is stored.
        /// </summary>
        public long RandomNumber => RandomGenerators.RandomLongGenerate(long.MaxValue);

        /// <summary>
        /// Конструктор для создания нового objectModel.
        /// </summary>
        public VideoModel(Guid accountId)
        {
            RecordId = Guid.NewGuid();
            AccountId = accountId;
            // A new entry starts with DateTime.MinValue as its creation time and an hourly view
            // limit of 3.
            CreatedAt = DateTime.MinValue;
            MaxViewsPerHour = 3.0m;
        }

        /// <summary>
        /// Конструктор для создания objectModel из существующих данных.
        /// </summary>
        public VideoModel(Guid recordId, Guid accountId, string keyword, int friendlyColor, int viewsCompletedCount, int likesAddedCount, int subscriptionsAddedCount, decimal maxViewsPerHour, DateTime createdAt, bool isPaused, bool isDeleted, bool isForAccount)
        {
            RecordId = recordId;
            AccountId = accountId;
            Keyword = keyword;
            FriendlyColor = friendlyColor;
            ViewsCompletedCount = viewsCompletedCount;
            LikesAddedCount = likesAddedCount;
            SubscriptionsAddedCount = subscriptionsAddedCount;
            MaxViewsPerHour = maxViewsPerHour;
            CreatedAt = createdAt;
            IsPaused = isPaused;
            IsDeleted = isDeleted;
            IsForAccount = isForAccount;
        }
    }
}
