namespace gartavo.Tests
{
    using System;
    using gartavo.core.GartavoWebService;
    using gartavo.ui;
    using SingletonGlobals = gartavo.core.SingletonGlobals;
    using Xunit;

    public class UiLogicTests
    {
        [Theory]
        [InlineData(1, "1 балл")]
        [InlineData(21, "21 балл")]
        [InlineData(2, "2 балла")]
        [InlineData(34, "34 балла")]
        [InlineData(0, "0 баллов")]
        [InlineData(5, "5 баллов")]
        [InlineData(12, "12 баллов")]
        [InlineData(20, "20 баллов")]
        [InlineData(112, "112 баллов")]
        [InlineData(-22, "-22 балла")]
        public void PointsStringGet_WordFormByCount(int points, string expected)
        {
            Assert.Equal(expected, CommonLogic.PointsStringGet(points));
        }

        [Fact]
        public void Main_RunsOnStaThread_SoWindowsCanBeCreated()
        {
            Assert.True(typeof(gartavo.ui.Application).GetMethod("Main").IsDefined(typeof(STAThreadAttribute), false));
        }

        [Fact]
        public void GetPointsEarningSemaphoreName_SameForLogin()
        {
            SingletonGlobals.CurrentUserLogin = "ivan.petrov";

            Assert.Equal("GartavoApplication_PointsEarning_690245380de4b06b4b4841102770bd64", CommonLogic.GetPointsEarningSemaphoreName());
        }

        [Fact]
        public void BrowserTaskStepResult_CaptionsAndTooltip_WithAndWithoutScreenshot()
        {
            var rawResult = new BrowserTaskStepResultData { ResultText = "Видео найдено", CreatedAt = new DateTime(2026, 12, 10, 9, 2, 10, DateTimeKind.Utc), IsResultScreenshotExists = true };
            var result = new DataWithTooltipBrowserTaskStepResult(rawResult);

            Assert.Equal("да", result.IsResultScreenshotExistsCaptionShort);
            Assert.Equal("Информация о результате шага задания\r\nДата и время: " + result.CreatedAtCaption + "\r\nРезультат: Видео найдено\r\nСкриншот: да", result.ToolTipText);

            rawResult.IsResultScreenshotExists = false;
            Assert.Equal(string.Empty, result.IsResultScreenshotExistsCaptionShort);
            Assert.EndsWith("Скриншот: нет", result.ToolTipText);
        }
    }
}
