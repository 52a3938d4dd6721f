/*
 * Holds the publication types that CommonLogic.FillPublicationTypes names.
 */
namespace gartavo.ui.WindowAccountEditor
{
    /// <summary>
    /// Модель представления аккаунта.
    /// </summary>
    public class AccountViewModel
    {
        /// <summary>
        /// Тип публикации.
        /// </summary>
        public enum PublicationType
        {
            Video,
            Article,
            Post
        }
    }
}
