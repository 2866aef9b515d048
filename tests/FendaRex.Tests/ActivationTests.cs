using Xunit;

namespace FendaRex.Tests
{
    public class ActivationTests : AppTest
    {
        public ActivationTests(ApiServer api) : base(api) { }

        [Fact]
        public void Debug()
        {
            var s = Start();
            s += Run("tap SIGN IN");
            s += Run("type UsernameEntry retailer1");
            s += Run("type PasswordEntry Test@1234");
            s += Run("tap LoginButton");
            Assert.Fail(s);
        }
    }
}
