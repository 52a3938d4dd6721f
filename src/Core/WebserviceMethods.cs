/*
 * The calls the windows make to the main web server. Each call opens the SOAP Service proxy at
 * SingletonGlobals.MainWebserverAddress, passes the encrypted client data first, and turns the
 * server's records into the types the windows show.
 */
namespace gartavo.core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRIREZO_ns.CommonAppCode.DataContracts;
    using gartavo.core.GartavoWebService;
    using gartavo.ui;
    using gartavo.ui.WindowVideoEditor;

    /// <summary>
    /// Методы веб-сервиса основного веб-сервера.
    /// </summary>
    public class WebserviceMethods
    {
        /// <summary>
        /// Тайм-аут вызова веб-сервиса, мс.
        /// </summary>
        internal const int SERVICE_TIMEOUT = 30000;

        /// <summary>
        /// Calls the service with a new proxy and fresh client data; the proxy is disposed after
        /// the call.
        /// </summary>
        private static T Call<T>(Func<Service, string, T> call)
        {
            using (var svc = new Service())
            {
                svc.Url = SingletonGlobals.MainWebserverAddress;
                svc.Timeout = SERVICE_TIMEOUT;

                return call(svc, new ClientRequestData().ClientDataEncryptedCreate());
            }
        }

        private static void Call(Action<Service, string> call)
        {
            Call((svc, clientData) =>
            {
                call(svc, clientData);
                return true;
            });
        }

        public static ClientInfoData ClientInfoGet()
        {
            return Call((svc, clientData) => svc.ClientInfoGet(clientData));
        }

        public static PopupMessageData PopupMessageGet()
        {
            return Call((svc, clientData) => svc.PopupMessageGet(clientData));
        }

        public static void LogMessageSend(LogHelper.LogMessageType logMessageType, string messageText)
        {
            Call((svc, clientData) => svc.LogMessageSend(clientData, logMessageType.ToString(), messageText));
        }

        public static List<VideoModel> KeywordsGet()
        {
            KeywordData[] keywords = Call((svc, clientData) => svc.KeywordsGet(clientData)) ?? new KeywordData[0];

            return keywords.Select(i => new VideoModel(i.RecordId, i.AccountId, i.Keyword, i.FriendlyColor, i.ViewsCompletedCount, i.LikesAddedCount, i.SubscriptionsAddedCount, i.MaxViewsPerHour, i.CreatedAt, i.IsPaused, i.IsDeleted, i.IsForAccount)).ToList();
        }

        public static void KeywordsSave(IEnumerable<VideoModel> videos)
        {
            KeywordData[] keywords = videos.Select(i => new KeywordData
            {
                RecordId = i.RecordId,
                AccountId = i.AccountId,
                Keyword = i.Keyword,
                FriendlyColor = i.FriendlyColor,
                ViewsCompletedCount = i.ViewsCompletedCount,
                LikesAddedCount = i.LikesAddedCount,
                SubscriptionsAddedCount = i.SubscriptionsAddedCount,
                MaxViewsPerHour = i.MaxViewsPerHour,
                CreatedAt = i.CreatedAt,
                IsPaused = i.IsPaused,
                IsDeleted = i.IsDeleted,
                IsForAccount = i.IsForAccount
            }).ToArray();

            Call((svc, clientData) => svc.KeywordsSave(clientData, keywords));
        }

        public static List<DataWithTooltipComment> CommentsGet(Guid keywordId)
        {
            CommentData[] comments = Call((svc, clientData) => svc.CommentsGet(clientData, keywordId)) ?? new CommentData[0];

            return comments.Select(i => new DataWithTooltipComment(i.RecordId, i.CommentText, i.LikesCount, i.DislikesCount, i.RepliesCount, i.SetAttemptsCount, i.SetErrorsCount, i.AlreadySet, i.CreatedAt, i.IsDeleted, i.Priority, false)).ToList();
        }

        /// <summary>
        /// Sends the whole list; the server drops the comments flagged deleted.
        /// </summary>
        public static void CommentsSave(Guid keywordId, IEnumerable<DataWithTooltipComment> comments)
        {
            CommentData[] commentsData = comments.Select(i => new CommentData
            {
                RecordId = i.RecordId,
                KeywordId = keywordId,
                CommentText = i.CommentText,
                LikesCount = i.LikesCount,
                DislikesCount = i.DislikesCount,
                RepliesCount = i.RepliesCount,
                SetAttemptsCount = i.SetAttemptsCount,
                SetErrorsCount = i.SetErrorsCount,
                AlreadySet = i.AlreadySet,
                CreatedAt = i.CreatedAt,
                IsDeleted = i.IsDeleted,
                Priority = i.Priority
            }).ToArray();

            Call((svc, clientData) => svc.CommentsSave(clientData, keywordId, commentsData));
        }

        public static int[][] KeywordSearchPositionsGet(Guid keywordId)
        {
            return Call((svc, clientData) => svc.KeywordSearchPositionsGet(clientData, keywordId));
        }

        public static List<DataWithTooltipBrowserTaskStep> BrowserTaskStepsListGet(BrowserTaskData browserTask)
        {
            BrowserTaskStepData[] steps = Call((svc, clientData) => svc.BrowserTaskStepsGet(clientData, browserTask.RecordId)) ?? new BrowserTaskStepData[0];

            return steps.Select(i => new DataWithTooltipBrowserTaskStep(i)).ToList();
        }

        public static List<DataWithTooltipBrowserTaskStepResult> BrowserTaskStepResultsListGet(BrowserTaskStepData browserTaskStep)
        {
            BrowserTaskStepResultData[] results = Call((svc, clientData) => svc.BrowserTaskStepResultsGet(clientData, browserTaskStep.RecordId)) ?? new BrowserTaskStepResultData[0];

            return results.Select(i => new DataWithTooltipBrowserTaskStepResult(i)).ToList();
        }

        public static string BrowserTaskStepResultHtmlTextGet(BrowserTaskStepResultData browserTaskStepResult)
        {
            return Call((svc, clientData) => svc.BrowserTaskStepResultHtmlTextGet(clientData, browserTaskStepResult.RecordId));
        }

        /// <summary>
        /// Скриншот результата в Base64.
        /// </summary>
        public static string BrowserTaskStepResultScreenshotGet(BrowserTaskStepResultData browserTaskStepResult)
        {
            return Call((svc, clientData) => svc.BrowserTaskStepResultScreenshotGet(clientData, browserTaskStepResult.RecordId));
        }
    }
}
