using Xunit;

namespace FendaRex.Tests
{
    public class ChannelSmartTests : AppTest
    {
        public ChannelSmartTests(ApiServer api) : base(api) { }

        [Fact]
        public void Probe()
        {
            LogIn("retailer1");
            System.IO.File.WriteAllText("/tmp/tcs/probe.txt", Screen + "\n----\n" + Run("menu"));
        }
    }
}
