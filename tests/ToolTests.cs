using GMCommandLine;
using Xunit;

namespace Tests
{
    public class ToolTests
    {
        class Echo
        {
            public string[] Heard;

            [GMMethod("Echo")]
            bool Run(string[] Parameters)
            {
                Heard = Parameters;
                return Parameters.Length > 0;
            }
        }

        [Fact]
        public void J25_ARegisteredCommandRunsByNameWithItsParametersAndAnUnknownOneIsRefused()
        {
            Play.Start("MainGame", "wait 0.1");
            Echo echo = new Echo();
            GMTool.Instance.RegisterClass(typeof(Echo), echo);
            Assert.True(GMTool.Instance.HandleCommand("Echo 10 far"));
            Assert.Equal(new[] { "10", "far" }, echo.Heard);
            Assert.False(GMTool.Instance.HandleCommand("Echo"));

            Assert.False(GMTool.Instance.HandleCommand("Teleport 5"));
            Assert.True(Play.Logged("Teleport"));
        }
    }
}
