/*
 * Stand-in for the main web server's data and calls (see StandInServer). The records are read
 * from StandInData.xml and kept in memory: a save changes what later calls return, and is gone
 * when the program ends. Each method answers the proxy method of the same name; the client data,
 * checked by StandInServer, comes first.
 */
namespace gartavo.WebService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using gartavo.core.GartavoWebService;

    public class StandInService
    {
        public ClientInfoData Client;

        public PopupMessageData PopupMessage;

        public List<KeywordData> Keywords;

        public List<CommentData> Comments;

        public List<KeywordSearchPositions> SearchPositions;

        public List<BrowserTaskData> BrowserTasks;

        public List<BrowserTaskStepData> BrowserTaskSteps;

        public List<StoredBrowserTaskStepResult> BrowserTaskStepResults;

        /// <summary>
        /// The 30 daily search positions of one keyword, 1000 where it was not found.
        /// </summary>
        public class KeywordSearchPositions
        {
            public Guid KeywordId;

            public int[] Positions;
        }

        /// <summary>
        /// A step result with its page and its screenshot (Base64 PNG).
        /// </summary>
        public class StoredBrowserTaskStepResult
        {
            public BrowserTaskStepResultData Data;

            public string HtmlText;

            public string ScreenshotBase64;
        }

        public static StandInService Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (StandInService)new XmlSerializer(typeof(StandInService), Service.NAMESPACE).Deserialize(stream);
            }
        }

        public ClientInfoData ClientInfoGet(string clientData)
        {
            return Client;
        }

        public PopupMessageData PopupMessageGet(string clientData)
        {
            return PopupMessage;
        }

        public void LogMessageSend(string clientData, string messageType, string messageText)
        {
            Console.WriteLine("LOG {0}: {1}", messageType, messageText);
        }

        public KeywordData[] KeywordsGet(string clientData)
        {
            return Keywords.ToArray();
        }

        /// <summary>
        /// Replaces the entries with the same id and adds the others; a new entry gets the time it
        /// was first saved.
        /// </summary>
        public void KeywordsSave(string clientData, KeywordData[] keywords)
        {
            foreach (KeywordData keyword in keywords)
            {
                int index = Keywords.FindIndex(i => i.RecordId == keyword.RecordId);
                if (index >= 0)
                {
                    Keywords[index] = keyword;
                }
                else
                {
                    keyword.CreatedAt = DateTime.Now;
                    Keywords.Add(keyword);
                }
            }
        }

        public CommentData[] CommentsGet(string clientData, Guid keywordId)
        {
            return Comments.Where(i => i.KeywordId == keywordId).ToArray();
        }

        /// <summary>
        /// Replaces the keyword's comments with the same id and adds the others; a comment flagged
        /// deleted is removed.
        /// </summary>
        public void CommentsSave(string clientData, Guid keywordId, CommentData[] comments)
        {
            foreach (CommentData comment in comments)
            {
                Comments.RemoveAll(i => i.RecordId == comment.RecordId);
                if (!comment.IsDeleted)
                {
                    comment.KeywordId = keywordId;
                    Comments.Add(comment);
                }
            }
        }

        /// <summary>
        /// One row, the regular positions; null for a keyword with none.
        /// </summary>
        public int[][] KeywordSearchPositionsGet(string clientData, Guid keywordId)
        {
            return new[] { SearchPositions.FirstOrDefault(i => i.KeywordId == keywordId)?.Positions };
        }

        public BrowserTaskData[] BrowserTasksByKeywordIdGet(string clientData, Guid keywordId)
        {
            return BrowserTasks.Where(i => i.KeywordId == keywordId).ToArray();
        }

        public BrowserTaskStepData[] BrowserTaskStepsGet(string clientData, Guid browserTaskId)
        {
            return BrowserTaskSteps.Where(i => i.BrowserTaskId == browserTaskId).ToArray();
        }

        public BrowserTaskStepResultData[] BrowserTaskStepResultsGet(string clientData, Guid browserTaskStepId)
        {
            return BrowserTaskStepResults.Where(i => i.Data.BrowserTaskStepId == browserTaskStepId).Select(i => i.Data).ToArray();
        }

        public string BrowserTaskStepResultHtmlTextGet(string clientData, Guid browserTaskStepResultId)
        {
            return BrowserTaskStepResults.FirstOrDefault(i => i.Data.RecordId == browserTaskStepResultId)?.HtmlText;
        }

        public string BrowserTaskStepResultScreenshotGet(string clientData, Guid browserTaskStepResultId)
        {
            return BrowserTaskStepResults.FirstOrDefault(i => i.Data.RecordId == browserTaskStepResultId)?.ScreenshotBase64;
        }
    }
}
