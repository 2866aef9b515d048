// Stand-in for the Xamarin.Forms Android platform's services (Forms.Init): with no phone screen, Forms runs
// headless on the main loop, and what a phone would show or do outside the app is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Headless
    {
        /// <summary>Screen width and height in device-independent units (1080 x 1920 pixels at scale 3).</summary>
        public const double ScreenWidth = 360, ScreenHeight = 640;

        /// <summary>Where the phone's messages go (opened links, quit, exceptions); the console unless the device sets it.</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>Set when the app asks to quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>The phone's data folder: PHONE_DATA_DIR if set, else ./phone-data.</summary>
        public static string DataDir
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("PHONE_DATA_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Directory.GetCurrentDirectory(), "phone-data");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>The file Application.Properties are kept in.</summary>
        public static string PropertiesFile => Path.Combine(DataDir, "properties.json");

        /// <summary>Installs the headless platform; the calling thread becomes the main thread unless one is attached.</summary>
        public static void Install()
        {
            if (MainLoop.Main.Thread == null || !MainLoop.Main.Thread.IsAlive)
                MainLoop.Main.Attach();
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new ScreenInfo();
            Ticker.SetDefault(new MainLoopTicker());
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertiesDeserializer>();
        }

        internal static string Md5(string input)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var text = new StringBuilder();
                foreach (byte b in hash)
                    text.Append(b.ToString("x2"));
                return text.ToString();
            }
        }

        internal static double NamedSize(NamedSize size)
        {
            switch (size)
            {
                case global::Xamarin.Forms.NamedSize.Micro: return 10;
                case global::Xamarin.Forms.NamedSize.Small: return 14;
                case global::Xamarin.Forms.NamedSize.Medium: return 17;
                case global::Xamarin.Forms.NamedSize.Large: return 22;
                case global::Xamarin.Forms.NamedSize.Body: return 16;
                case global::Xamarin.Forms.NamedSize.Caption: return 12;
                case global::Xamarin.Forms.NamedSize.Header: return 96;
                case global::Xamarin.Forms.NamedSize.Subtitle: return 16;
                case global::Xamarin.Forms.NamedSize.Title: return 24;
                default: return 14;
            }
        }
    }

    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !MainLoop.Main.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, whatever the phone's setting; the Android platform reports Dark when
        /// the device's night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Main.Post(_ => action(), null);

        public Ticker CreateTicker() => new MainLoopTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Headless.Md5(input);

        public string GetMD5Hash(string input) => Headless.Md5(input);

        /// <summary>
        /// Only the size is used here: targetElementType and useOldSizes are ignored, while the
        /// Android platform uses both to choose the size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => Headless.NamedSize(size);

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(uri, cancellationToken);
                if (!response.IsSuccessStatusCode)
                    return null;
                return await response.Content.ReadAsStreamAsync();
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new UserStore(Path.Combine(Headless.DataDir, "files"));

        /// <summary>
        /// Only prints the address here; on Android the platform starts an activity to view it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Headless.Print("[open] " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.Main.StartTimer(interval, callback);

        public void QuitApplication()
        {
            // Nothing is closed here: the line is printed and the flag is set, where Android would
            // finish the activity.
            Headless.Print("[quit]");
            Headless.QuitRequested = true;
        }

        // No native views to measure: text is taken as 0.6 em wide per character and 1.2 em high per line.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            switch (view)
            {
                case Label label: text = label.FormattedText?.ToString() ?? label.Text; fontSize = label.FontSize; break;
                case Button button: text = button.Text; fontSize = button.FontSize; break;
                case Entry entry: text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text; fontSize = entry.FontSize; break;
            }
            double width = (text ?? "").Length * fontSize * 0.6;
            double height = fontSize * 1.2;
            if (view is Button || view is Entry || view is Picker || view is DatePicker)
                height += 24;
            if (!double.IsInfinity(widthConstraint) && width > widthConstraint && widthConstraint > 0)
            {
                height *= Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            if (view is Switch || view is CheckBox)
                width = height = 40;
            return new SizeRequest(new Size(width, height));
        }
    }

    sealed class ScreenInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed at 1080 x 1920 pixels and scale 3; a real device reports its own display metrics,
        /// and they change when it rotates.
        /// </summary>
        public override Size PixelScreenSize => new Size(Headless.ScreenWidth * 3, Headless.ScreenHeight * 3);

        public override Size ScaledScreenSize => new Size(Headless.ScreenWidth, Headless.ScreenHeight);

        public override double ScalingFactor => 3;
    }

    /// <summary>Animation frames: each tick on the main loop moves every running animation to its end.</summary>
    sealed class MainLoopTicker : Ticker
    {
        bool enabled;

        protected override void EnableTimer()
        {
            if (enabled)
                return;
            enabled = true;
            MainLoop.Main.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (enabled)
                    SendSignals(int.MaxValue);
                return enabled;
            });
        }

        protected override void DisableTimer()
        {
            enabled = false;
        }
    }

    /// <summary>The system styles (Device.Styles keys) an Android phone provides.</summary>
    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(NamedSize.Title);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(NamedSize.Subtitle);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(NamedSize.Body);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(NamedSize.Caption);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(NamedSize.Medium);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(NamedSize.Small);
            return resources;
        }

        static Style LabelStyle(NamedSize size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Headless.NamedSize(size) });
            return style;
        }
    }

    /// <summary>Application.Properties, kept as JSON in the phone's data folder (properties.json).</summary>
    sealed class PropertiesDeserializer : IDeserializer
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            string file = Headless.PropertiesFile;
            IDictionary<string, object> properties = null;
            if (File.Exists(file))
                properties = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file), Settings);
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(Headless.PropertiesFile, JsonConvert.SerializeObject(properties, Formatting.Indented));
            return Task.CompletedTask;
        }
    }

    /// <summary>The app's own file store, a folder in the phone's data folder.</summary>
    sealed class UserStore : IIsolatedStorageFile
    {
        readonly string root;

        public UserStore(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
