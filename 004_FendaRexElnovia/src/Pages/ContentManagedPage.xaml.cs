/*
 * Loads one server-held page by its guid, shows it in a web view, and tracks the fetch with three
 * bindable flags that switch the layout between progress, error and content. The constructor
 * starts the fetch on a background task. A connection check leads to the service call, whose
 * outcome goes to either the error path or the success path, and each path sets the flags on the
 * main thread. On success, image tags that end in the expected closing text are replaced by inline
 * base64 images fetched through the service client, then the HTML is wrapped in a bare body and
 * loaded. Taps on links open outside the app, and the retry button runs the whole fetch again.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentManagedPage : ContentPage, INotifyPropertyChanged

    {
        /// <summary>
        /// Page id sent to the service; it is also reused in the language dialog parameter.
        /// </summary>
        string guid = null;
        /// <summary>
        /// Supplies the translated page title and the Url handed to the language dialog.
        /// </summary>
        Models.MenuItem menu;
        /// <summary>
        /// Set only on an OK response, then rewritten in place by PopulateDataAsync as images are
        /// inlined.
        /// </summary>
        string pageHtmlContent;
        public string _contentData = string.Empty;

        public ContentManagedPage(string _guid, Models.MenuItem _menu)
        {
            InitializeComponent();
            // The page is its own binding source, so the XAML binds straight to the three flags
            // below.
            BindingContext = this;
            guid = _guid;
            menu = _menu;
            // The fetch starts inside the constructor and does not block it, because the work runs
            // under Task.Run.
            ShowProgressUIAndTryFetchContent();
        }

        #region Get content
        void ShowProgressUIAndTryFetchContent ()
        {
            // The flags are reset before the background work starts, so both the first load and a
            // retry show progress at once.
            IsNetworkOpInProgress = true;
            IsNetworkOpFailed = false;
            IsNetworkOpSuccessful = false;
            Task.Run(async () =>
            {
                await TryGetPageContentAsync();
            });
        }

        async Task TryGetPageContentAsync()
        {
            // Only the state reported by the connectivity plugin is checked; no request is made
            // when it reports no connection.
            if (CrossConnectivity.Current.IsConnected)
            {
                await GetPageContentAsync();
            }
            else
            {
                // When there is no connection, the error grid with the retry button is shown and
                // an alert is displayed.
                DisplayErrorUI();
                // The alert is marshalled to the main thread because this code runs on a pool
                // thread started by Task.Run.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(AppStrings.General.NotConnectedAlertTitle, AppStrings.General.NotConnectedAlertText, AppStrings.General.NotConnectedAlertButtonText);
                });
            }
        }

        async Task GetPageContentAsync()
        {
            IsNetworkOpInProgress = true;
            var response = await App.servicesClient.GetPageContentAsync(guid);
            // A null response, BadRequest and every other non-OK status all lead to the same error
            // grid; only OK goes on to render.
            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    pageHtmlContent = response.Content;
                    QuitNetworkOpAndRefreshUi();
                }
                else if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                {
                    DisplayErrorUI();
                }
                else
                {
                    DisplayErrorUI();
                }
            }
            else
            {
                DisplayErrorUI();
            }
        }
        #endregion

        #region Process
        void QuitNetworkOpAndRefreshUi()
        {
            // Flags and rendering run on the main thread because PopulateDataAsync sets Title and
            // the web view source.
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsNetworkOpInProgress = false;
                IsNetworkOpFailed = false;
                IsNetworkOpSuccessful = true;

                // An exception during image inlining switches the page to the error grid.
                try
                {
                    await PopulateDataAsync();
                }
                catch (Exception)
                {
                    QuitNetworkOpAndDisplayGeneralErrorMessage();
                }
            });
        }

        /// <summary>
        /// Sets only the failed state, without an alert; the general alert path is
        /// QuitNetworkOpAndDisplayGeneralErrorMessage.
        /// </summary>
        void DisplayErrorUI()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsNetworkOpInProgress = false;
                IsNetworkOpFailed = true;
                IsNetworkOpSuccessful = false;
            });
        }

        void QuitNetworkOpAndDisplayGeneralErrorMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsNetworkOpInProgress = false;
                IsNetworkOpFailed = true;
                IsNetworkOpSuccessful = false;

                await DisplayGeneralErrorMessageAsync();
            });
        }

        async Task DisplayGeneralErrorMessageAsync()
        {
            await DisplayAlert(AppStrings.General.CatchAllAlertTitle, AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);
        }
        #endregion

        /// <summary>
        /// Search resumes after the end of each match, so "ababa" with pattern "aba" gives 1, not
        /// 2.
        /// </summary>
        public static int CheckOccurrences(string str1, string pattern)
        {
            int occurrenceCount = 0;
            int pos = 0;
            while ((pos = str1.IndexOf(pattern, pos)) != -1)
            {
                pos += pattern.Length;
                occurrenceCount++;
            }

            return occurrenceCount;
        }

        async Task PopulateDataAsync()
        {
            // The user's culture is the key looked up in the menu's translations to get the page
            // title.
            string language = Global.userdata.culture;

            string wordNameInLanguage = string.Empty;
            // On a missing key, TryGetValue sets the out value to its default, and any exception
            // leaves the empty string in place.
            try
            {
                this.menu.Translations.TryGetValue(language, out wordNameInLanguage);
            }
            catch (Exception)
            {
                ;
            }

            Title = wordNameInLanguage;
            List<string> ModifiedIMGTag = new List<string>();
            // Only this format string is parsed for braces, so braces inside the page content do
            // not disturb string.Format below.
            string articleHtmlTemplate = (@"<html><body>{0}</body></html>");
            // This is a loose gate: any text containing "img" enters, and the count below decides
            // how many passes run.
            if (pageHtmlContent.Contains("img"))
            {
                string IMG_Pattern = "<img";
                System.Text.RegularExpressions.Match m1 = System.Text.RegularExpressions.Regex.Match(pageHtmlContent, IMG_Pattern);
                // Counts "<img" without overlap, matching case. For example, two tags give
                // matchCount = 2. A tag written as "<IMG" is not counted, even where the "img" check
                // above passes.
                int matchCount = CheckOccurrences(pageHtmlContent, IMG_Pattern);
                for (int a = 1; a <= matchCount; a++)
                {
                    string startsWithImgTag = "<img";
                    // Each pass starts from the first remaining "<img". The end of the pass swaps
                    // the tag for a numbered marker, so the next pass reaches the next image.
                    int start = pageHtmlContent.IndexOf(startsWithImgTag);
                    // The tag is cut up to this exact closing text, so it also takes the closing
                    // </p>. If this text is not found, the passes stop.
                    string endWithImgTag = "http-src-type=\"view\" /></p>";
                    int end = pageHtmlContent.IndexOf(endWithImgTag);
                    // For example, if the remaining tag lacks the closing text, end is -1 and the
                    // loop stops, but markers already placed are still restored below.
                    if (start < 0 || end < start)
                        break;

                    // The cut length includes the closing text; for start 10 and end 40 it is 30
                    // plus that text's length.
                    string retVal = pageHtmlContent.Substring(start, (end + endWithImgTag.Length) - start);

                    // Finds the first "http-src=" in the whole page, not inside the tag cut out
                    // above, so it gets the right address only because each earlier tag is
                    // already replaced. The +1 assumes a double quote straight after the equals
                    // sign.
                    int startIndex = pageHtmlContent.IndexOf("http-src=") + "http-src=".Length + 1; // Adding 1 for the '"' after http-src=
                    int endIndex = pageHtmlContent.IndexOf("\"", startIndex);
                    // The text between the quotes is the address passed to GetFileLibrary.
                    string requireString = pageHtmlContent.Substring(startIndex, (endIndex - startIndex));

                    var finalData = await App.servicesClient.GetFileLibrary(requireString);
                    var bytesArray = finalData.fileArray;
                    // The returned stream is read for its Length in bytes from its current
                    // position and then base64 encoded.
                    BinaryReader reader = new BinaryReader(bytesArray);
                    var bytes = reader.ReadBytes((int)bytesArray.Length);
                    string watermarkImg = Convert.ToBase64String(bytes, 0, bytes.Length);
                    // The new tag carries only src, so every other attribute of the original tag
                    // is dropped, and it is always labelled JPEG.
                    string res = "<img src=\"data:image/jpeg;base64," + watermarkImg + "\"/>";
                    ModifiedIMGTag.Add(res);
                    // Only this occurrence is swapped, so two identical image tags each get their
                    // own marker.
                    pageHtmlContent = pageHtmlContent.Remove(start, retVal.Length).Insert(start, "Imagetoreplace" + a + "_");
                }

                if (ModifiedIMGTag.Count > 0 && ModifiedIMGTag != null)
                {
                    // Starts at 1 to match the marker numbers the loop gave, which also start at
                    // 1.
                    int Count = 1;
                    foreach (string eachImgTag in ModifiedIMGTag)
                    {
                        // Markers are put back in fetch order. Each marker ends with "_", so
                        // "Imagetoreplace1_" is not a prefix of "Imagetoreplace10_".
                        pageHtmlContent = pageHtmlContent.Replace("Imagetoreplace" + Count + "_", eachImgTag);
                        Count++;
                    }
                }


            }
            // Without images, the content is wrapped unchanged.
            string formattedHtml = string.Format(articleHtmlTemplate, pageHtmlContent);
            HtmlWebViewSource htmlSource = new HtmlWebViewSource
            {
                Html = formattedHtml
            };
            // The empty string converts to a URL source, and the HtmlWebViewSource is assigned
            // only after it.
            ArticleWebView.Source = "";
            ArticleWebView.Source = htmlSource;
        }
        /// <summary>
        /// Back always goes to the home page, and returning true stops the default page pop.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            App.Current.HomePage();
            return true;
        }

        #region Binding
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When no name is passed, the caller's member name is used; the setters below pass nameof
        /// explicitly.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Every method that sets these flags leaves exactly one of the three true, though each
        /// setter raises its own event along the way.
        /// </summary>
        bool _isNetworkOpInProgress;
        public bool IsNetworkOpInProgress
        {
            get => _isNetworkOpInProgress;
            set
            {
                _isNetworkOpInProgress = value;
                RaisePropertyChanged(nameof(IsNetworkOpInProgress));
            }
        }

        bool _isNetworkOpFailed;
        public bool IsNetworkOpFailed
        {
            get => _isNetworkOpFailed;
            set
            {
                _isNetworkOpFailed = value;
                RaisePropertyChanged(nameof(IsNetworkOpFailed));
            }
        }

        bool _isNetworkOpSuccessful;
        public bool IsNetworkOpSuccessful
        {
            get => _isNetworkOpSuccessful;
            set
            {
                _isNetworkOpSuccessful = value;
                RaisePropertyChanged(nameof(IsNetworkOpSuccessful));
            }
        }
        #endregion

        void RetryButtonClicked(object sender, EventArgs e)
        {
            ShowProgressUIAndTryFetchContent();
        }

        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
            var toolBar = sender as ToolbarItem;
            var cmdParam = toolBar.CommandParameter;
            if (cmdParam != null)
            {
                if (cmdParam.Equals("LanguageTranslationToolbar"))
                {
                    // The dialog gets the guid and the menu Url joined by a comma, for example
                    // "abc,/page".
                    langDialog.Parameter = guid + "," + menu.Url;
                    langDialog.IsVisible = true;
                }
            }
        }

        private void ArticleWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Every navigation inside the web view is cancelled, and the target URL is handed to
            // the platform to open instead.
            e.Cancel = true;
            Device.OpenUri(new Uri(e.Url));
        }
    }
}
