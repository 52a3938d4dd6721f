namespace gartavo.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using BRIREZO_ns.CommonAppCode.DataContracts;
    using gartavo.core;
    using gartavo.core.GartavoWebService;
    using gartavo.ui;
    using gartavo.ui.WindowVideoEditor;
    using gartavo.WebService;
    using Xunit;

    /// <summary>
    /// The windows' calls through WebserviceMethods, answered by the server stand-in started in
    /// this process on a free port with its shipped data.
    /// </summary>
    public class WebserviceMethodsTests : IDisposable
    {
        private static readonly Guid BicycleKeywordId = new Guid("10000000-0000-0000-0000-000000000001");

        private readonly StandInServer _server;

        public WebserviceMethodsTests()
        {
            int port = FreePortGet();
            _server = new StandInServer(port, StandInService.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandInData.xml")));
            _server.Start();
            SingletonGlobals.MainWebserverAddress = string.Format("http://localhost:{0}/Service.asmx", port);
        }

        public void Dispose()
        {
            _server.Stop();
        }

        private static int FreePortGet()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            return port;
        }

        [Fact]
        public void TasksOfEntry_ThenStepsResultsPageAndScreenshot()
        {
            BrowserTaskData[] tasks;
            using (var svc = new Service { Url = SingletonGlobals.MainWebserverAddress })
            {
                tasks = svc.BrowserTasksByKeywordIdGet(new ClientRequestData().ClientDataEncryptedCreate(), BicycleKeywordId);
            }

            Assert.Equal(2, tasks.Length);
            Assert.Null(tasks.Single(i => i.ResultText == "Ожидает выполнения").AppointedAt);

            var steps = WebserviceMethods.BrowserTaskStepsListGet(tasks.Single(i => i.AppointedAt.HasValue));
            Assert.Equal(new[] { "Поиск видео", "Просмотр видео" }, steps.Select(i => i.RawBrowserTaskStepDataFromDb.Name));

            DataWithTooltipBrowserTaskStepResult result = WebserviceMethods.BrowserTaskStepResultsListGet(steps[0].RawBrowserTaskStepDataFromDb).Single();
            Assert.True(result.RawBrowserTaskStepResultDataFromDb.IsResultHtmlExists);
            Assert.Contains("<h1>как выбрать велосипед</h1>", WebserviceMethods.BrowserTaskStepResultHtmlTextGet(result.RawBrowserTaskStepResultDataFromDb));

            byte[] screenshot = Convert.FromBase64String(WebserviceMethods.BrowserTaskStepResultScreenshotGet(result.RawBrowserTaskStepResultDataFromDb));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, screenshot.Take(4));
        }

        [Fact]
        public void KeywordSearchPositionsGet_ThirtyDaysWithNotFound_NoRowForEntryWithout()
        {
            int[] positions = WebserviceMethods.KeywordSearchPositionsGet(BicycleKeywordId)[0];

            Assert.Equal(30, positions.Length);
            Assert.Contains(1000, positions);
            Assert.Null(WebserviceMethods.KeywordSearchPositionsGet(Guid.NewGuid())[0]);
        }

        [Fact]
        public void KeywordsSave_NewEntryAddedWithCreationTime_SavedAgainReplaced()
        {
            var video = new VideoModel(Guid.NewGuid()) { Keyword = "горный велосипед", MaxViewsPerHour = 4.5m, IsPaused = true };

            WebserviceMethods.KeywordsSave(new[] { video });
            VideoModel saved = WebserviceMethods.KeywordsGet().Single(i => i.RecordId == video.RecordId);
            Assert.Equal(4.5m, saved.MaxViewsPerHour);
            Assert.True(saved.IsPaused);
            Assert.NotEqual(DateTime.MinValue, saved.CreatedAt);

            saved.FriendlyColor = 3;
            WebserviceMethods.KeywordsSave(new[] { saved });
            Assert.Equal(3, WebserviceMethods.KeywordsGet().Single(i => i.RecordId == video.RecordId).FriendlyColor);
            Assert.Equal(3, WebserviceMethods.KeywordsGet().Count);
        }

        [Fact]
        public void CommentsSave_DeletedDropped_ChangedAndAddedKept()
        {
            var comments = WebserviceMethods.CommentsGet(BicycleKeywordId);
            Assert.Equal(2, comments.Count);
            Assert.True(comments.Single(i => i.AlreadySet).AlreadySet);

            comments.Single(i => !i.AlreadySet).IsDeleted = true;
            comments.Single(i => i.AlreadySet).CommentText = "Отличный обзор!";
            comments.Add(new DataWithTooltipComment(Guid.NewGuid(), "Новый комментарий", 0, 0, 0, 0, 0, false, DateTime.Now, false, 0, true));
            WebserviceMethods.CommentsSave(BicycleKeywordId, comments);

            Assert.Equal(new[] { "Новый комментарий", "Отличный обзор!" }, WebserviceMethods.CommentsGet(BicycleKeywordId).Select(i => i.CommentText).OrderBy(i => i));
        }

        [Fact]
        public void ClientInfoGet_LoginBalanceAccount()
        {
            ClientInfoData client = WebserviceMethods.ClientInfoGet();

            Assert.Equal("ivan.petrov", client.Login);
            Assert.Equal(1252, client.Balance);
            Assert.Equal(new Guid("a0000000-0000-0000-0000-000000000001"), client.AccountId);
        }

        [Fact]
        public void PopupMessageGet_TextAndLink()
        {
            PopupMessageData message = WebserviceMethods.PopupMessageGet();

            Assert.StartsWith("Вышла новая версия", message.MessageText);
            Assert.Equal("https://gartavo.ru/news", message.MessageLinkNavigateUri);
        }

        [Fact]
        public void LogHelper_SendToServer_LineReachesServer()
        {
            TextWriter consoleOut = Console.Out;
            var serverOut = new StringWriter();
            Console.SetOut(serverOut);
            try
            {
                LogHelper.Warn("Проверка отправки в лог сервера", true);
            }
            finally
            {
                Console.SetOut(consoleOut);
            }

            Assert.Contains("LOG Warn: Проверка отправки в лог сервера", serverOut.ToString());
        }

        [Fact]
        public void LogHelper_ServerUnreachable_FailureOnlyWrittenToFile()
        {
            _server.Stop();
            string logFileName = Path.Combine(gartavo.core.CommonLogic.GetClientApplicationStartupPath(), "gartavo.log");

            LogHelper.Info("Строка при недоступном сервере", true);

            string[] lastLines = File.ReadAllLines(logFileName).Reverse().Take(2).ToArray();
            Assert.Contains("Не удалось отправить сообщение на сервер", lastLines[0]);
            Assert.EndsWith("INFO Строка при недоступном сервере", lastLines[1]);
        }
    }
}
