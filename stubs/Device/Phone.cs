// The phone stand-in: launches the Android head's main activity on the headless Forms platform (stubs/Android),
// keeps the pages' Appearing/Disappearing as a phone would, and shows the screen as text after each command.
// Tests drive it in-process: new Phone(dataDir, settings) → Start() → Run("tap Login") ... → Dispose().
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AndroidActivity = Android.App.Activity;
using AndroidActivityAttribute = Android.App.ActivityAttribute;
using AndroidApplication = Android.App.Application;
using IntentFilterAttribute = Android.App.IntentFilterAttribute;
using BroadcastReceiver = Android.Content.BroadcastReceiver;
using Intent = Android.Content.Intent;
using Bundle = Android.OS.Bundle;
using SmsRetriever = Android.Gms.Auth.Api.Phone.SmsRetriever;
using Statuses = Android.Gms.Common.Apis.Statuses;
using CommonStatusCodes = Android.Gms.Common.Apis.CommonStatusCodes;

namespace PhoneDevice
{
    public sealed class Phone : IDisposable
    {
        public const string Help =
            "tap <text or name> | type <name or placeholder> <text> | select <list name or 'list'> <row index or text> | " +
            "check <name> | pick <name> <index, text or date> | back | menu | wait <ms> | sms <message> | show | quit " +
            "(a name or text ending in #N takes the Nth control that it names, e.g. Product#2)";

        sealed class Dialog
        {
            public string Title;
            public string Choices;
            public Func<string, string> Answer;   // null when the answer is taken, else what to answer
        }

        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        readonly BlockingCollection<Action> jobs = new BlockingCollection<Action>();
        readonly Thread main;
        readonly Dictionary<string, string> settings;
        readonly Assembly headAssembly;
        readonly Queue<Dialog> dialogs = new Queue<Dialog>();
        readonly ConditionalWeakTable<Cell, object> cellsShown = new ConditionalWeakTable<Cell, object>();
        readonly ConditionalWeakTable<VisualElement, object> focusHooked = new ConditionalWeakTable<VisualElement, object>();
        List<Page> shownPages = new List<Page>();
        VisualElement focused;
        Assembly head;
        bool started;

        /// <param name="dataDir">The phone's data folder (PHONE_DATA_DIR); null keeps PHONE_DATA_DIR or ./phone-data.</param>
        /// <param name="settings">Application.Properties to preset before the app starts, e.g. ServicesRoot.</param>
        /// <param name="head">The assembly with the [Activity(MainLauncher = true)] class; null searches the app folder.</param>
        public Phone(string dataDir = null, IDictionary<string, string> settings = null, Assembly head = null)
        {
            if (dataDir != null)
            {
                dataDir = Path.GetFullPath(dataDir);
                Directory.CreateDirectory(dataDir);
                Environment.SetEnvironmentVariable("PHONE_DATA_DIR", dataDir);
            }
            this.settings = new Dictionary<string, string>(settings ?? new Dictionary<string, string>());
            headAssembly = head;
            _ = HttpWatch.Instance;
            // The phone's network reaches this machine only: calls to other hosts go to a closed local port and fail at once.
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9") { BypassProxyOnLocal = true };
            using (var ready = new ManualResetEventSlim())
            {
                main = new Thread(() =>
                {
                    MainLoop.Main.Attach();
                    AppWork.Value = this;
                    ready.Set();
                    foreach (Action job in jobs.GetConsumingEnumerable())
                        job();
                }) { Name = "main", IsBackground = true };
                main.Start();
                ready.Wait();
            }
        }

        /// <summary>Answers for the next alerts, action sheets and prompts, taken in order as they appear.</summary>
        public Queue<string> Answers { get; } = new Queue<string>();

        /// <summary>How long one command may wait for the app's HTTP calls and handlers.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>How long the main loop and the app's HTTP calls and pool work must stay quiet to count as idle.</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(50);

        /// <summary>True when an alert, action sheet or prompt waits for its answer (the next Run line).</summary>
        public bool WaitingForAnswer => OnMain(() => dialogs.Count > 0);

        /// <summary>True after quit.</summary>
        public bool Closed { get; private set; }

        /// <summary>Runs a function on the phone's main thread, e.g. to look at Application.Current in a test.</summary>
        public T OnMain<T>(Func<T> function)
        {
            if (Thread.CurrentThread == main)
                return function();
            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                jobs.Add(() =>
                {
                    try { result = function(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        /// <summary>The page on screen (the flyout when the menu is open).</summary>
        public Page VisiblePage => OnMain(() => Application.Current?.MainPage == null ? null : BuildScreen().Page);

        /// <summary>Launches the app: presets the settings, creates the main activity, runs OnCreate and sends Start.</summary>
        public string Start()
        {
            return Session(() =>
            {
                if (started)
                    throw new InvalidOperationException("The phone has started already.");
                started = true;
                PresetProperties();
                Headless.QuitRequested = false;
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Alert(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => ActionSheet(args));
                MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => Prompt(args));
                Type activityType = FindMainActivity();
                head = activityType.Assembly;
                LoadReferences(head, new HashSet<string>());
                Console.WriteLine("[launch] " + activityType.FullName);
                object activity = Activator.CreateInstance(activityType);
                MethodInfo onCreate = activityType.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Bundle) }, null);
                try
                {
                    // Only OnCreate runs, with no saved state as on a first launch; the later
                    // activity callbacks Android would send (OnStart and OnResume, then OnPause
                    // and OnStop on leaving) are never called here.
                    onCreate.Invoke(activity, new object[] { null });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                Application.Current?.SendStart();
            });
        }

        /// <summary>Runs one command line (or, while a dialog waits, answers it); returns what the phone printed and the screen.</summary>
        public string Run(string line)
        {
            return Session(() =>
            {
                if (Closed)
                {
                    Console.WriteLine("[phone] the app has quit");
                    return;
                }
                if (dialogs.Count > 0)
                    AnswerDialog(line);
                else
                    Execute(line ?? "");
            });
        }

        public void Dispose()
        {
            if (main.IsAlive)
            {
                OnMain(() =>
                {
                    MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                    MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                    MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
                    return 0;
                });
                jobs.CompleteAdding();
                main.Join();
            }
        }

        // Runs on the main thread with the console captured: the body, then the loop until idle, then the screen.
        string Session(Action body)
        {
            return OnMain(() =>
            {
                TextWriter console = Console.Out;
                var capture = new StringWriter();
                Console.SetOut(TextWriter.Synchronized(capture));
                try
                {
                    try
                    {
                        body();
                    }
                    catch (Exception e)
                    {
                        // An exception from launching or from a command is printed and the phone
                        // carries on; on Android an unhandled exception on the main thread ends
                        // the app.
                        Console.WriteLine("[exception] " + e);
                    }
                    if (started && !Closed)
                    {
                        Settle();
                        Console.Write(Render());
                    }
                }
                finally
                {
                    Console.SetOut(console);
                }
                return capture.ToString();
            });
        }

        void PresetProperties()
        {
            if (settings.Count == 0)
                return;
            string file = Headless.PropertiesFile;
            var properties = File.Exists(file)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file), JsonSettings) ?? new Dictionary<string, object>()
                : new Dictionary<string, object>();
            foreach (var setting in settings)
                properties[setting.Key] = setting.Value;
            File.WriteAllText(file, JsonConvert.SerializeObject(properties, Formatting.Indented));
        }

        Type FindMainActivity()
        {
            foreach (Assembly assembly in HeadCandidates())
                foreach (Type type in TypesOf(assembly))
                    if (typeof(AndroidActivity).IsAssignableFrom(type) && !type.IsAbstract
                        && type.GetCustomAttribute<AndroidActivityAttribute>()?.MainLauncher == true)
                        return type;
            throw new InvalidOperationException("No [Activity(MainLauncher = true)] class was found.");
        }

        IEnumerable<Assembly> HeadCandidates()
        {
            if (headAssembly != null)
            {
                yield return headAssembly;
                yield break;
            }
            string android = typeof(AndroidActivity).Assembly.GetName().Name;
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(file);
                    if (name.Name == android || name.Name.StartsWith("System.") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("xunit"))
                        continue;
                    assembly = Assembly.Load(name);
                }
                catch (Exception)
                {
                    continue;
                }
                if (assembly.GetReferencedAssemblies().Any(r => r.Name == android))
                    yield return assembly;
            }
        }

        static Type[] TypesOf(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        // Loads what the head references, so DependencyService finds the [assembly: Dependency] registrations.
        static void LoadReferences(Assembly assembly, HashSet<string> done)
        {
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                if (!done.Add(reference.Name) || reference.Name.StartsWith("System") || reference.Name.StartsWith("Microsoft") || reference.Name == "netstandard" || reference.Name == "mscorlib")
                    continue;
                try { LoadReferences(Assembly.Load(reference), done); }
                catch (Exception) { }
            }
        }

        // ---- the main loop ----

        void Settle()
        {
            for (int round = 0; round < 20; round++)
            {
                bool idle = MainLoop.Main.RunUntilIdle(KeepWaiting, Timeout, Quiet);
                if (!idle)
                    Console.WriteLine("[phone] still busy after " + Timeout.TotalSeconds + " s (" + HttpWatch.Instance.InFlight + " HTTP requests in flight)");
                bool more = false;
                while (dialogs.Count > 0 && Answers.Count > 0)
                {
                    string answer = Answers.Dequeue();
                    Console.WriteLine("answer> " + answer);
                    AnswerDialog(answer);
                    more = true;
                }
                if (Headless.QuitRequested && !Closed)
                {
                    Quit();
                    return;
                }
                if (UpdatePages())
                    more = true;
                if (!more || !idle)
                    return;
            }
        }

        // Waits while the app's HTTP calls are in flight (until their responses are read) or work it started on the thread
        // pool (Task.Run, continuations) is queued or running. A handler that awaits nothing of these (an answer, a popup) does not hold the screen.
        bool KeepWaiting() => dialogs.Count == 0 && (HttpWatch.Instance.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0 || Volatile.Read(ref appThreads) > 0);

        // Work started from the main thread carries its execution context, and with it this marker, to the pool threads
        // that run it: appThreads counts the threads other than the main one that run such work now.
        static readonly AsyncLocal<object> AppWork = new AsyncLocal<object>(OnAppWork);
        static int appThreads;

        static void OnAppWork(AsyncLocalValueChangedArgs<object> change)
        {
            if (!change.ThreadContextChanged || Thread.CurrentThread.Name == "main")
                return;
            if (change.PreviousValue == null && change.CurrentValue != null)
                Interlocked.Increment(ref appThreads);
            else if (change.PreviousValue != null && change.CurrentValue == null)
                Interlocked.Decrement(ref appThreads);
        }

        // ---- pages on screen ----

        static bool IsPopup(Page page)
        {
            for (Type type = page.GetType(); type != null; type = type.BaseType)
                if (type.Name == "PopupPage")
                    return true;
            return false;
        }

        static IReadOnlyList<Page> ModalStack(Application app) => app.NavigationProxy.ModalStack;

        // The page on top: the last modal page if any, else the main page.
        static Page TopPage(Application app) => ModalStack(app).Count > 0 ? ModalStack(app).Last() : app.MainPage;

        // Every page that is on screen now, containers before the pages they hold.
        static List<Page> ShownPages(Application app)
        {
            var pages = new List<Page>();
            var modal = ModalStack(app);
            int i = modal.Count - 1;
            while (i >= 0 && IsPopup(modal[i]))
                AddChain(modal[i--], pages);
            AddChain(i >= 0 ? modal[i] : app.MainPage, pages);
            return pages;
        }

        static void AddChain(Page page, List<Page> pages)
        {
            if (page == null || pages.Contains(page))
                return;
            pages.Add(page);
            if (page is FlyoutPage flyout)
            {
                AddChain(flyout.Flyout, pages);
                AddChain(flyout.Detail, pages);
            }
            else if (page is IPageContainer<Page> container)
                AddChain(container.CurrentPage, pages);
        }

        // Sends Disappearing/Appearing as the shown pages change, lays them out on the screen and shows list rows.
        bool UpdatePages()
        {
            Application app = Application.Current;
            if (app?.MainPage == null)
                return false;
            bool changed = false;
            List<Page> now = ShownPages(app);
            var gone = shownPages.Where(p => !now.Contains(p)).Reverse().ToList();
            var come = now.Where(p => !shownPages.Contains(p)).ToList();
            shownPages = now;
            if (gone.Count > 0 || come.Count > 0)
                Unfocus();
            foreach (Page page in gone)
            {
                Guard(page.SendDisappearing);
                changed = true;
            }
            foreach (Page page in come)
            {
                // IsPlatformEnabled is set by hand here, in place of the renderer a phone would
                // create for each page it shows.
                page.IsPlatformEnabled = true;
                Guard(page.SendAppearing);
                changed = true;
            }
            // Every shown page gets the whole fixed 360 x 640 screen: no status bar takes room,
            // and no soft keyboard opens on focus to shrink it.
            var bounds = new Rectangle(0, 0, Headless.ScreenWidth, Headless.ScreenHeight);
            foreach (Page page in now)
            {
                if (page is FlyoutPage flyout)
                {
                    ((IFlyoutPageController)flyout).FlyoutBounds = new Rectangle(0, 0, Headless.ScreenWidth * 0.8, Headless.ScreenHeight);
                    ((IFlyoutPageController)flyout).DetailBounds = bounds;
                }
                if (page.Bounds != bounds)
                    Guard(() => page.Layout(bounds));
            }
            Screen screen = BuildScreen();
            foreach (ListOnScreen list in screen.Lists)
            {
                if (!(list.View is ListView))
                    continue;
                // Only the first ten rows get Appearing here, once each; on a phone cells appear
                // as they scroll into view.
                foreach (Row row in list.Rows.Take(10))
                {
                    if (row.Cell == null || cellsShown.TryGetValue(row.Cell, out _))
                        continue;
                    cellsShown.Add(row.Cell, null);
                    Guard(row.Cell.SendAppearing);
                    changed = true;
                }
            }
            return changed;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("[exception] " + e);
            }
        }

        static FlyoutPage FlyoutOnScreen(Application app) => ShownPages(app).OfType<FlyoutPage>().FirstOrDefault();

        Screen BuildScreen()
        {
            Application app = Application.Current;
            Page top = TopPage(app);
            var note = "";
            var modal = ModalStack(app);
            if (modal.Count > 0)
            {
                note += IsPopup(top) ? ", popup" : ", modal";
                if (IsPopup(top))
                {
                    Page under = ShownPages(app).FirstOrDefault(p => !IsPopup(p));
                    if (under != null)
                        note += " over " + (string.IsNullOrEmpty(under.Title) ? under.GetType().Name : under.Title);
                }
            }
            List<Page> pages = ShownPages(app);
            NavigationPage navigation = pages.OfType<NavigationPage>().LastOrDefault();
            if (navigation != null && navigation.StackDepth > 1)
            {
                Page previous = navigation.Navigation.NavigationStack[navigation.StackDepth - 2];
                note += ", back to " + (string.IsNullOrEmpty(previous.Title) ? previous.GetType().Name : previous.Title);
            }
            if (pages.Any(p => p.IsBusy))
                note += ", busy";
            FlyoutPage flyout = FlyoutOnScreen(app);
            if (flyout != null && !flyout.IsPresented)
                note += ", menu";
            return new Screen(top, pages, flyout != null && flyout.IsPresented, note, HookFocus);
        }

        string Render()
        {
            Application app = Application.Current;
            if (app?.MainPage == null)
                return "=== (nothing on screen) ===\n";
            Screen screen = BuildScreen();
            string text = string.Join("\n", screen.Lines) + "\n";
            if (dialogs.Count > 0)
                text += "(waiting for an answer to " + dialogs.Peek().Title + ": " + dialogs.Peek().Choices + ")\n";
            return text;
        }

        // ---- focus ----

        // What a renderer does for each view it shows: the view is platform-enabled and takes focus requests.
        void HookFocus(VisualElement element)
        {
            element.IsPlatformEnabled = true;
            if (focusHooked.TryGetValue(element, out _))
                return;
            focusHooked.Add(element, null);
            element.FocusChangeRequested += (sender, args) =>
            {
                if (args.Focus)
                    Focus(element);
                else if (focused == element)
                    Unfocus();
            };
            if (element is WebView web)
            {
                web.PropertyChanged += (sender, args) => { if (args.PropertyName == WebView.SourceProperty.PropertyName) Load(web); };
                Load(web);
            }
        }

        // What the platform's web view does with a web address (local HTML raises no navigation events on Android):
        // it reports the navigation, loads the page (only this machine's servers can be reached) and reports the result.
        void Load(WebView web)
        {
            if (!(web.Source is UrlWebViewSource source) || string.IsNullOrEmpty(source.Url))
                return;
            MainLoop.Main.Post(async _ =>
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url);
                Guard(() => ((IWebViewController)web).SendNavigating(navigating));
                if (navigating.Cancel)
                    return;
                var result = WebNavigationResult.Failure;
                if (Uri.TryCreate(source.Url, UriKind.Absolute, out Uri uri) && uri.IsLoopback)
                {
                    try
                    {
                        using (var http = new System.Net.Http.HttpClient())
                            if ((await http.GetAsync(uri)).IsSuccessStatusCode)
                                result = WebNavigationResult.Success;
                    }
                    catch (System.Net.Http.HttpRequestException) { }
                }
                Guard(() => ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, result)));
            }, null);
        }

        void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            Unfocus();
            focused = element;
            element.SetValue(VisualElement.IsFocusedPropertyKey, true);
            // On a phone, focusing a picker opens its native dialog; here only a line is printed,
            // and the choice comes through the pick command.
            if (element is Picker || element is DatePicker || element is TimePicker)
                Console.WriteLine("[" + element.GetType().Name + " opened] choose with: pick <name> <value>");
        }

        void Unfocus()
        {
            VisualElement element = focused;
            focused = null;
            element?.SetValue(VisualElement.IsFocusedPropertyKey, false);
        }

        // ---- dialogs ----

        void Show(Dialog dialog, string text)
        {
            // Dialogs are not drawn: each one is queued and printed, and it waits for the next Run
            // line or an entry of Answers, one at a time in the order they came.
            dialogs.Enqueue(dialog);
            Console.WriteLine(text);
        }

        static string Quote(string text) => text == null ? "" : "\n    " + text.Replace("\n", "\n    ");

        void Alert(AlertArguments args)
        {
            var buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList();
            Show(new Dialog
            {
                Title = "alert \"" + args.Title + "\"",
                Choices = string.Join(" / ", buttons) + (buttons.Count > 0 ? " (empty = " + buttons[0] + ")" : ""),
                Answer = answer =>
                {
                    answer = answer.Trim();
                    string chosen = answer.Length == 0 ? buttons.FirstOrDefault() : buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
                    if (chosen == null && buttons.Count > 0)
                        return "answer with " + string.Join(" or ", buttons);
                    bool accepted = args.Accept != null && chosen == args.Accept;
                    MainLoop.Main.Post(_ => args.SetResult(accepted), null);
                    return null;
                }
            }, "[alert] " + args.Title + Quote(args.Message) + "\n    buttons: " + string.Join(" ", buttons.Select(b => "[" + b + "]")));
        }

        void ActionSheet(ActionSheetArguments args)
        {
            var buttons = args.Buttons.ToList();
            var extra = new[] { args.Destruction, args.Cancel }.Where(b => b != null).ToList();
            Show(new Dialog
            {
                Title = "action sheet \"" + args.Title + "\"",
                Choices = "a number or a button" + (args.Cancel != null ? " (empty = " + args.Cancel + ")" : ""),
                Answer = answer =>
                {
                    answer = answer.Trim();
                    string chosen;
                    if (answer.Length == 0)
                        chosen = args.Cancel;
                    else if (int.TryParse(answer, out int n) && n >= 1 && n <= buttons.Count)
                        chosen = buttons[n - 1];
                    else
                    {
                        chosen = buttons.Concat(extra).FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
                        if (chosen == null)
                            return "answer with a number 1-" + buttons.Count + " or " + string.Join(" / ", buttons.Concat(extra));
                    }
                    MainLoop.Main.Post(_ => args.SetResult(chosen), null);
                    return null;
                }
            }, "[action sheet] " + args.Title + string.Concat(buttons.Select((b, i) => "\n    " + (i + 1) + ") " + b))
               + (extra.Count > 0 ? "\n    buttons: " + string.Join(" ", extra.Select(b => "[" + b + "]")) : ""));
        }

        void Prompt(PromptArguments args)
        {
            Show(new Dialog
            {
                Title = "prompt \"" + args.Title + "\"",
                Choices = "the text to enter, or !cancel",
                Answer = answer =>
                {
                    string result = answer == "!cancel" ? null : answer.Length == 0 ? args.InitialValue ?? "" : answer;
                    if (result != null && args.MaxLength >= 0 && result.Length > args.MaxLength)
                        result = result.Substring(0, args.MaxLength);
                    MainLoop.Main.Post(_ => args.SetResult(result), null);
                    return null;
                }
            }, "[prompt] " + args.Title + Quote(args.Message) + "\n    [" + args.Placeholder + "] " + args.InitialValue
               + "\n    buttons: [" + args.Accept + "] [" + args.Cancel + "]");
        }

        void AnswerDialog(string answer)
        {
            string retry = dialogs.Peek().Answer(answer ?? "");
            if (retry != null)
                Console.WriteLine("[phone] " + retry);
            else
                dialogs.Dequeue();
        }

        // ---- commands ----

        void Execute(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "tap": Tap(rest); break;
                case "type": TypeText(rest); break;
                case "select": Select(rest); break;
                case "check": Check(rest); break;
                case "pick": Pick(rest); break;
                case "back": Back(); break;
                case "menu": Menu(); break;
                case "wait":
                    MainLoop.Main.RunFor(TimeSpan.FromMilliseconds(int.TryParse(rest, out int ms) ? ms : 1000));
                    break;
                case "sms": Sms(rest); break;
                case "show":
                case "":
                    break;
                case "quit": Quit(); break;
                default:
                    Console.WriteLine("[phone] unknown command; commands: " + Help);
                    break;
            }
        }

        static readonly Func<Target, string, bool>[] MatchLevels =
        {
            (t, q) => t.Name == q,
            (t, q) => string.Equals(t.Name, q, StringComparison.OrdinalIgnoreCase),
            (t, q) => string.Equals(t.Text?.Trim(), q, StringComparison.OrdinalIgnoreCase),
            (t, q) => string.Equals(Screen.KindOf(t.Element), q, StringComparison.OrdinalIgnoreCase),
            (t, q) => t.Text != null && t.Text.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0,
        };

        // By x:Name, then by text; among equal matches the first that does something, or with "#N" the Nth.
        static Target Find(IEnumerable<Target> targets, string query, Func<Target, bool> preferred, bool exactOnly = false)
        {
            query = query.Trim();
            int hash = query.LastIndexOf('#'), nth = 0;
            if (hash > 0 && int.TryParse(query.Substring(hash + 1), out nth) && nth > 0)
                query = query.Substring(0, hash).Trim();
            if (query.Length == 0)
                return null;
            var list = targets.ToList();
            for (int level = 0; level < (exactOnly ? 4 : 5); level++)
            {
                var matches = list.Where(t => MatchLevels[level](t, query)).ToList();
                if (matches.Count > 0)
                    return nth > 0 ? matches.ElementAtOrDefault(nth - 1) : matches.FirstOrDefault(preferred) ?? matches[0];
            }
            return null;
        }

        // "target rest": the target in quotes, or the longest leading words that name a candidate.
        static Target Split(string text, List<Target> candidates, out string rest)
        {
            rest = "";
            if (text.StartsWith("\""))
            {
                int close = text.IndexOf('"', 1);
                if (close > 0)
                {
                    rest = text.Substring(close + 1).TrimStart();
                    return Find(candidates, text.Substring(1, close - 1), _ => true);
                }
            }
            Target best = null;
            for (int at = 0; at <= text.Length; at++)
            {
                if (at < text.Length && text[at] != ' ')
                    continue;
                Target target = Find(candidates, text.Substring(0, at), _ => true, exactOnly: true);
                if (target != null)
                {
                    best = target;
                    rest = at < text.Length ? text.Substring(at + 1) : "";
                }
            }
            if (best == null)
            {
                int space = text.IndexOf(' ');
                best = Find(candidates, space < 0 ? text : text.Substring(0, space), _ => true);
                rest = space < 0 ? "" : text.Substring(space + 1);
            }
            return best;
        }

        Action TapAction(Target target)
        {
            switch (target.Element)
            {
                case MenuItem item:
                    return item.IsEnabled ? () => ((IMenuItemController)item).Activate() : (Action)null;
                case Page tab when tab.Parent is MultiPage<Page> tabs:
                    return () => tabs.CurrentPage = tab;
                case Button button:
                    return button.IsEnabled ? button.SendClicked : (Action)null;
                case ImageButton imageButton:
                    return imageButton.IsEnabled ? imageButton.SendClicked : (Action)null;
                case Switch toggle:
                    return toggle.IsEnabled ? () => toggle.IsToggled = !toggle.IsToggled : (Action)null;
                case CheckBox check:
                    return check.IsEnabled ? () => check.IsChecked = !check.IsChecked : (Action)null;
                case InputView _:
                case Picker _:
                case DatePicker _:
                case TimePicker _:
                    var input = (VisualElement)target.Element;
                    return input.IsEnabled ? () => Focus(input) : (Action)null;
                case Span span when target.Owner != null && span.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    return () => { foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(target.Owner); };
            }
            Element rowRoot = target.Row == null ? null : target.Row.View ?? (Element)target.Row.Cell;
            for (Element element = target.Element is Span ? target.Owner : target.Element; element != null && !(element is Page); element = element.Parent)
            {
                if (element is View view && Screen.Tappable(view) && view.IsEnabled)
                    return () => { foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view); };
                if (target.Row != null && (element == rowRoot || element == target.Row.Cell))
                    return RowAction(target.Row);
            }
            return target.Row != null ? RowAction(target.Row) : null;
        }

        static Action RowAction(Row row)
        {
            switch (row.List.View)
            {
                case ListView listView when listView.IsEnabled && row.Cell != null:
                    if (row.Group >= 0)
                        return () => listView.NotifyRowTapped(row.Group, row.InGroup, row.Cell);
                    return () => listView.NotifyRowTapped(row.Index, row.Cell);
                case SelectableItemsView items when items.IsEnabled && items.SelectionMode != SelectionMode.None:
                    return () => items.SelectedItem = row.Item;
                default:
                    return null;
            }
        }

        void Tap(string query)
        {
            Screen screen = BuildScreen();
            Target target = Find(screen.Targets, query, t => TapAction(t) != null);
            if (target == null)
            {
                Console.WriteLine("[phone] nothing called \"" + query + "\" on the screen");
                return;
            }
            Action action = TapAction(target);
            if (action == null)
                Console.WriteLine("[phone] tapping \"" + query + "\" does nothing" + (target.Element is VisualElement v && !v.IsEnabled ? " (disabled)" : ""));
            else
                action();
        }

        void TypeText(string text)
        {
            Screen screen = BuildScreen();
            var inputs = screen.Targets.Where(t => t.Element is InputView).ToList();
            Target target = Split(text, inputs, out string value);
            if (target == null)
            {
                Console.WriteLine("[phone] no entry called \"" + text + "\" on the screen");
                return;
            }
            var input = (InputView)target.Element;
            if (!input.IsEnabled || input.IsReadOnly)
            {
                Console.WriteLine("[phone] " + (target.Name ?? target.Text) + " can't be typed into");
                return;
            }
            if (input.MaxLength >= 0 && value.Length > input.MaxLength)
                value = value.Substring(0, input.MaxLength);
            Focus(input);
            // The whole value replaces the old text in one change, so TextChanged fires once,
            // where typing on a phone changes the text key by key.
            input.Text = value;
        }

        void Select(string text)
        {
            Screen screen = BuildScreen();
            int space = text.IndexOf(' ');
            string key = space < 0 ? text : text.Substring(0, space);
            string which = space < 0 ? "" : text.Substring(space + 1).Trim();
            ListOnScreen list = screen.Lists.FirstOrDefault(l => l.Name == key)
                ?? screen.Lists.FirstOrDefault(l => string.Equals(l.Name, key, StringComparison.OrdinalIgnoreCase))
                ?? (string.Equals(key, "list", StringComparison.OrdinalIgnoreCase) ? screen.Lists.FirstOrDefault() : null);
            if (list == null)
            {
                Console.WriteLine("[phone] no list called \"" + key + "\" on the screen");
                return;
            }
            Row row = int.TryParse(which, out int index)
                ? list.Rows.ElementAtOrDefault(index)
                : list.Rows.FirstOrDefault(r => string.Equals(r.Text, which, StringComparison.OrdinalIgnoreCase))
                  ?? list.Rows.FirstOrDefault(r => which.Length > 0 && r.Text != null && r.Text.IndexOf(which, StringComparison.OrdinalIgnoreCase) >= 0);
            if (row == null)
            {
                Console.WriteLine("[phone] no row \"" + which + "\" in " + (list.Name ?? "the list") + " (" + list.Rows.Count + " rows)");
                return;
            }
            Action action = RowAction(row);
            if (action == null)
                Console.WriteLine("[phone] rows of " + (list.Name ?? "this list") + " can't be selected");
            else
                action();
        }

        void Check(string name)
        {
            Screen screen = BuildScreen();
            Target target = Find(screen.Targets.Where(t => t.Element is Switch || t.Element is CheckBox), name, _ => true);
            if (target == null)
            {
                Console.WriteLine("[phone] no switch or checkbox called \"" + name + "\" on the screen");
                return;
            }
            Action action = TapAction(target);
            if (action == null)
                Console.WriteLine("[phone] " + name + " is disabled");
            else
                action();
        }

        void Pick(string text)
        {
            Screen screen = BuildScreen();
            var pickers = screen.Targets.Where(t => t.Element is Picker || t.Element is DatePicker || t.Element is TimePicker).ToList();
            Target target = Split(text, pickers, out string value);
            if (target == null)
            {
                Console.WriteLine("[phone] no picker called \"" + text + "\" on the screen");
                return;
            }
            var element = (VisualElement)target.Element;
            if (!element.IsEnabled)
            {
                Console.WriteLine("[phone] " + (target.Name ?? target.Text) + " is disabled");
                return;
            }
            value = value.Trim();
            Action choose = null;
            switch (element)
            {
                case Picker picker:
                    int index = int.TryParse(value, out int n) && n >= 0 && n < picker.Items.Count ? n
                        : picker.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0 && value.Length > 0)
                        index = picker.Items.ToList().FindIndex(i => i != null && i.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                    if (index >= 0)
                        choose = () => picker.SelectedIndex = index;
                    break;
                case DatePicker date:
                    if (DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime day))
                        choose = () => date.Date = day.Date;
                    break;
                case TimePicker time:
                    if (TimeSpan.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, out TimeSpan at))
                        choose = () => time.Time = at;
                    break;
            }
            if (choose == null)
            {
                Console.WriteLine("[phone] \"" + value + "\" is not a choice of " + (target.Name ?? target.Text));
                return;
            }
            Focus(element);
            choose();
            Unfocus();
        }

        void Back()
        {
            Application app = Application.Current;
            if (app?.MainPage == null)
                return;
            FlyoutPage flyout = FlyoutOnScreen(app);
            if (flyout != null && flyout.IsPresented && ModalStack(app).Count == 0)
            {
                flyout.IsPresented = false;
                return;
            }
            if (!TopPage(app).SendBackButtonPressed())
                Console.WriteLine("[phone] back: nothing to go back to (a phone would close the app)");
        }

        void Menu()
        {
            Application app = Application.Current;
            FlyoutPage flyout = app?.MainPage == null ? null : FlyoutOnScreen(app);
            if (flyout == null)
                Console.WriteLine("[phone] this screen has no menu");
            else
                flyout.IsPresented = !flyout.IsPresented;
        }

        // Play Services delivers a retrieved SMS to the receivers whose intent filter names its action.
        void Sms(string message)
        {
            var extras = new Bundle();
            extras.PutParcelable(SmsRetriever.ExtraStatus, new Statuses(CommonStatusCodes.Success));
            extras.PutString(SmsRetriever.ExtraSmsMessage, message);
            var intent = new Intent(SmsRetriever.SmsRetrievedAction);
            intent.PutExtras(extras);
            int delivered = 0;
            foreach (System.Type type in TypesOf(head))
            {
                if (type.IsAbstract || !typeof(BroadcastReceiver).IsAssignableFrom(type))
                    continue;
                if (!type.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                    continue;
                // Only receivers in the head assembly declared with a matching [IntentFilter] get
                // the message; a receiver registered at run time with RegisterReceiver, which
                // Android would also deliver to, gets nothing here.
                var receiver = (BroadcastReceiver)Activator.CreateInstance(type);
                receiver.OnReceive(AndroidApplication.Context, intent);
                delivered++;
            }
            Console.WriteLine("[sms] delivered to " + delivered + (delivered == 1 ? " receiver" : " receivers"));
        }

        void Quit()
        {
            Application.Current?.SendSleep();
            // After Sleep the app stays closed here: later Run calls only report that it has quit,
            // and no Resume is ever sent.
            MainLoop.Main.RunUntilIdle(null, Timeout, Quiet);
            Closed = true;
            Console.WriteLine("[phone] the app has stopped");
        }
    }
}
