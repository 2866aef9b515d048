using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using PhoneDevice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FendaRex.Tests
{
    /// <summary>The loyalty API stand-in (stubs/LoyaltyApi), started on a free loopback port for one test class.</summary>
    public sealed class ApiServer : IDisposable
    {
        readonly Process process;
        readonly List<string> log = new List<string>();

        public ApiServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Root = "http://127.0.0.1:" + port;
            string repo = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "FendaRex.sln")))
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            string configuration = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
            var start = new ProcessStartInfo("dotnet", $"run --no-build -c {configuration} --project \"{Path.Combine(repo, "stubs", "LoyaltyApi")}\" -- --urls {Root}")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            using var http = new HttpClient();
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    http.GetAsync(Root + "/").Wait();
                    return;
                }
                catch
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("the API stand-in did not start:\n" + string.Join("\n", log));
        }

        public string Root { get; }

        /// <summary>The last SMS the server printed, as the phone would receive it.</summary>
        public string LastSms()
        {
            lock (log)
                return log.LastOrDefault(l => l.Contains("SMS to "))?.Split(": ", 2)[1];
        }

        public void Dispose()
        {
            try { process.Kill(true); } catch { }
        }
    }

    /// <summary>A test of the program as a user drives it: the app starts through MainActivity on the phone stand-in.</summary>
    public abstract class AppTest : IClassFixture<ApiServer>, IDisposable
    {
        protected readonly ApiServer Api;
        protected Phone Phone;
        protected string Screen;

        protected AppTest(ApiServer api)
        {
            Api = api;
        }

        /// <param name="data">The phone's data folder; null starts on a new one.</param>
        /// <param name="storeVersion">The app store's latest version (the phone's PHONE_STORE_VERSION); null: the installed one.</param>
        protected string Start(string data = null, string storeVersion = null)
        {
            // The app's statics outlive one phone in this process; a newly started app has none of these set.
            Data.EarnHistoryFilterPrefs = null;
            Data.Username = null;
            Data.userBearerToken = string.Empty;
            Data.bearerToken = null;
            FendaRex.Elnovia.Models.Global.userdata = new FendaRex.Elnovia.Models.UserData();
            AppConstants.Settings.EarnRange = AppConstants.Settings.EarnFromDate = AppConstants.Settings.EarnToDate = string.Empty;
            AppConstants.Settings.isOTPLogin = false;
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = null;
            AppConstants.Settings.loginMode = "Activation";
            Environment.SetEnvironmentVariable("PHONE_STORE_VERSION", storeVersion);
            data ??= Path.Combine(Path.GetTempPath(), "fendarex-phone-" + Guid.NewGuid().ToString("N"));
            Phone = new Phone(data, new Dictionary<string, string>
            {
                ["ServicesRoot"] = Api.Root,
            });
            return Screen = Phone.Start();
        }

        /// <summary>Quits the app and starts it again on the same phone data, as a relaunch.</summary>
        protected string Restart()
        {
            Run("quit");
            Phone.Dispose();
            return Start(Environment.GetEnvironmentVariable("PHONE_DATA_DIR"));
        }

        protected string Run(string command) => Screen = Phone.Run(command);

        /// <summary>The app's settings (Application.Properties) as saved in the phone's data folder.</summary>
        protected static string SavedSettings() =>
            File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("PHONE_DATA_DIR"), "properties.json"));

        /// <summary>Lets the phone run until the screen shows the text (work the app starts without awaiting it).</summary>
        protected string WaitFor(string text)
        {
            for (int i = 0; i < 40 && !Screen.Contains(text); i++)
                Run("wait 500");
            return Screen;
        }

        /// <summary>Starts the app and signs in with a username and password, as on the login page.</summary>
        protected string LogIn(string username, string password = "Test@1234")
        {
            Start();
            Run("tap SIGN IN");
            Run("type UsernameEntry " + username);
            Run("type PasswordEntry " + password);
            return Run("tap LoginButton");
        }

        public void Dispose()
        {
            Phone?.Dispose();
        }
    }
}
