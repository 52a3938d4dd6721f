/*
 * Client proxy of the main web server's SOAP service, in the form of a generated web reference:
 * each method sends its arguments as a document/literal SOAP 1.1 call and returns the answer. The
 * data classes below are the records the server sends and takes. Every call takes the encrypted
 * client data first, so the server knows which client asks.
 */
namespace gartavo.core.GartavoWebService
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Прокси веб-сервиса основного веб-сервера.
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = Service.NAMESPACE)]
    public class Service : SoapHttpClientProtocol
    {
        public const string NAMESPACE = "http://gartavo.ru/";

        [SoapDocumentMethod(NAMESPACE + "ClientInfoGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ClientInfoData ClientInfoGet(string clientData)
        {
            return (ClientInfoData)Invoke("ClientInfoGet", new object[] { clientData })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "PopupMessageGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public PopupMessageData PopupMessageGet(string clientData)
        {
            return (PopupMessageData)Invoke("PopupMessageGet", new object[] { clientData })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "LogMessageSend", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void LogMessageSend(string clientData, string messageType, string messageText)
        {
            Invoke("LogMessageSend", new object[] { clientData, messageType, messageText });
        }

        [SoapDocumentMethod(NAMESPACE + "KeywordsGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public KeywordData[] KeywordsGet(string clientData)
        {
            return (KeywordData[])Invoke("KeywordsGet", new object[] { clientData })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "KeywordsSave", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void KeywordsSave(string clientData, KeywordData[] keywords)
        {
            Invoke("KeywordsSave", new object[] { clientData, keywords });
        }

        [SoapDocumentMethod(NAMESPACE + "CommentsGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CommentData[] CommentsGet(string clientData, Guid keywordId)
        {
            return (CommentData[])Invoke("CommentsGet", new object[] { clientData, keywordId })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "CommentsSave", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void CommentsSave(string clientData, Guid keywordId, CommentData[] comments)
        {
            Invoke("CommentsSave", new object[] { clientData, keywordId, comments });
        }

        [SoapDocumentMethod(NAMESPACE + "KeywordSearchPositionsGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int[][] KeywordSearchPositionsGet(string clientData, Guid keywordId)
        {
            return (int[][])Invoke("KeywordSearchPositionsGet", new object[] { clientData, keywordId })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "BrowserTasksByKeywordIdGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public BrowserTaskData[] BrowserTasksByKeywordIdGet(string clientData, Guid keywordId)
        {
            return (BrowserTaskData[])Invoke("BrowserTasksByKeywordIdGet", new object[] { clientData, keywordId })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "BrowserTaskStepsGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public BrowserTaskStepData[] BrowserTaskStepsGet(string clientData, Guid browserTaskId)
        {
            return (BrowserTaskStepData[])Invoke("BrowserTaskStepsGet", new object[] { clientData, browserTaskId })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "BrowserTaskStepResultsGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public BrowserTaskStepResultData[] BrowserTaskStepResultsGet(string clientData, Guid browserTaskStepId)
        {
            return (BrowserTaskStepResultData[])Invoke("BrowserTaskStepResultsGet", new object[] { clientData, browserTaskStepId })[0];
        }

        [SoapDocumentMethod(NAMESPACE + "BrowserTaskStepResultHtmlTextGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string BrowserTaskStepResultHtmlTextGet(string clientData, Guid browserTaskStepResultId)
        {
            return (string)Invoke("BrowserTaskStepResultHtmlTextGet", new object[] { clientData, browserTaskStepResultId })[0];
        }

        /// <summary>
        /// The screenshot comes as Base64 text.
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "BrowserTaskStepResultScreenshotGet", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string BrowserTaskStepResultScreenshotGet(string clientData, Guid browserTaskStepResultId)
        {
            return (string)Invoke("BrowserTaskStepResultScreenshotGet", new object[] { clientData, browserTaskStepResultId })[0];
        }
    }

    /// <summary>
    /// Данные клиента.
    /// </summary>
    [XmlType(Namespace = Service.NAMESPACE)]
    public class ClientInfoData
    {
        public string Login { get; set; }

        public int Balance { get; set; }

        /// <summary>
        /// The account that new entries are made for.
        /// </summary>
        public Guid AccountId { get; set; }
    }

    /// <summary>
    /// Сообщение с сервера.
    /// </summary>
    [XmlType(Namespace = Service.NAMESPACE)]
    public class PopupMessageData
    {
        public string MessageText { get; set; }

        public string MessageLinkNavigateUri { get; set; }
    }

    /// <summary>
    /// Запись о ключевом слове (видео).
    /// </summary>
    [XmlType(Namespace = Service.NAMESPACE)]
    public class KeywordData
    {
        public Guid RecordId { get; set; }

        public Guid AccountId { get; set; }

        public string Keyword { get; set; }

        public int FriendlyColor { get; set; }

        public int ViewsCompletedCount { get; set; }

        public int LikesAddedCount { get; set; }

        public int SubscriptionsAddedCount { get; set; }

        public decimal MaxViewsPerHour { get; set; }

        public DateTime CreatedAt { get; set; }

        public bool IsPaused { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsForAccount { get; set; }
    }

    /// <summary>
    /// Запись о комментарии к видео.
    /// </summary>
    [XmlType(Namespace = Service.NAMESPACE)]
    public class CommentData
    {
        public Guid RecordId { get; set; }

        public Guid KeywordId { get; set; }

        public string CommentText { get; set; }

        public int LikesCount { get; set; }

        public int DislikesCount { get; set; }

        public int RepliesCount { get; set; }

        public int SetAttemptsCount { get; set; }

        public int SetErrorsCount { get; set; }

        /// <summary>
        /// The comment is already set under the video.
        /// </summary>
        public bool AlreadySet { get; set; }

        public DateTime CreatedAt { get; set; }

        public bool IsDeleted { get; set; }

        public int Priority { get; set; }
    }

    /// <summary>
    /// Запись о браузерном задании.
    /// </summary>
    [XmlType(Namespace = Service.NAMESPACE)]
    public class BrowserTaskData
    {
        public Guid RecordId { get; set; }

        public Guid KeywordId { get; set; }

        public DateTime ScheduledAt { get; set; }

        [XmlElement(IsNullable = true)]
        public DateTime? AppointedAt { get; set; }

        public DateTime CompletedAt { get; set; }

        public string ResultText { get; set; }
    }

    /// <summary>
    /// Запись о шаге браузерного задания.
    /// </summary>
    [XmlType(Namespace = Service.NAMESPACE)]
    public class BrowserTaskStepData
    {
        public Guid RecordId { get; set; }

        public Guid BrowserTaskId { get; set; }

        public string Name { get; set; }

        public string ResultText { get; set; }
    }

    /// <summary>
    /// Запись о результате выполнения шага браузерного задания.
    /// </summary>
    [XmlType(Namespace = Service.NAMESPACE)]
    public class BrowserTaskStepResultData
    {
        public Guid RecordId { get; set; }

        public Guid BrowserTaskStepId { get; set; }

        public DateTime CreatedAt { get; set; }

        public string ResultText { get; set; }

        public bool IsResultHtmlExists { get; set; }

        public bool IsResultScreenshotExists { get; set; }
    }
}
