/*
 * Strongly typed access to the texts in Resources.resx, as the resource designer writes it.
 */
namespace gartavo.ui.Properties
{
    using System.Resources;

    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new ResourceManager("gartavo.ui.Properties.Resources", typeof(Resources).Assembly));

        internal static string Application_Main_EssentialAppArgumentsNotSet => ResourceManager.GetString(nameof(Application_Main_EssentialAppArgumentsNotSet));

        internal static string Application_Main_WrongArguments => ResourceManager.GetString(nameof(Application_Main_WrongArguments));

        internal static string CommonLogic_PointsStringGet_Point => ResourceManager.GetString(nameof(CommonLogic_PointsStringGet_Point));

        internal static string CommonLogic_PointsStringGet_PointsA => ResourceManager.GetString(nameof(CommonLogic_PointsStringGet_PointsA));

        internal static string CommonLogic_PointsStringGet_PointOv => ResourceManager.GetString(nameof(CommonLogic_PointsStringGet_PointOv));

        internal static string MainWindow_LinkRequestNavigate_UnableToOpenWebpage => ResourceManager.GetString(nameof(MainWindow_LinkRequestNavigate_UnableToOpenWebpage));

        internal static string CommentsList_cmdDeleteCommentClick_DoYouWantToDeleteSelectedRecord => ResourceManager.GetString(nameof(CommentsList_cmdDeleteCommentClick_DoYouWantToDeleteSelectedRecord));
    }
}
