using Xunit;

namespace FendaRex.Tests
{
    public class AuthTests : AppTest
    {
        public AuthTests(ApiServer api) : base(api) { }

        [Fact]
        public void SignInOpensTheLoginPage()
        {
            Assert.Contains("=== StartUpPage ===", Start());
            Assert.Contains("(LoginPage", Run("tap SIGN IN"));
        }

        [Fact]
        public void PasswordLoginShowsTheUsersHome()
        {
            LogIn("retailer1");
            Assert.Contains("(HomePage", Screen);
            Assert.Contains("Prakash Patil", Screen);
            Assert.Contains("Balance Points", Screen);
        }

        [Fact]
        public void WrongPasswordShowsTheServersMessage()
        {
            LogIn("retailer1", "wrong");
            Assert.Contains("(LoginPage", Screen);
            Assert.Contains("Please enter the valid credentials", Screen);
        }
    }
}
