/*
 * Shows one article: the constructor starts a background fetch of the article by message and
 * article id, the JSON reply supplies a title and an HTML body, and each image in the body is
 * downloaded and embedded as a base64 data URI before the wrapped HTML is handed to the web view.
 * Three flags (in progress, failed, successful) report the page state to bindings, because the
 * page is its own BindingContext. Each outcome of the fetch is posted to the main thread, where
 * the flags are set and any alert is shown. A toolbar item opens a language dialog that is given
 * both ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Security;
using System.Threading.Tasks;
using System.IO;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage, INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// These ids select the article for the content request and also form the language dialog
        /// parameter.
        /// </summary>
        string articleId;
        string messageId;

        /// <summary>
        /// Both are written after parsing on a background thread and read later by PopulateData on
        /// the main thread. PopulateData also rewrites pageHtmlContent in place while it replaces
        /// image tags.
        /// </summary>
        string pageHtmlContent;
        string articleTitle;



        #endregion

        #region Properties

        /// <summary>
        ///     Indicates whether the service client is currently busy with fetching/updating cloud data
        /// </summary>
        bool _isNetworkOpInProgress;

        /// <summary>
        /// The three flag setters raise PropertyChanged, so bindings on this page update. The code
        /// always assigns all three together, leaving exactly one of them true.
        /// </summary>
        public bool IsNetworkOpInProgress
        {
            get => _isNetworkOpInProgress;
            set
            {
                _isNetworkOpInProgress = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Indicates whether the service client encountered an error while conducting the operation
        /// </summary>
        bool _isNetworkOpFailed;

        public bool IsNetworkOpFailed
        {
            get => _isNetworkOpFailed;
            set
            {
                _isNetworkOpFailed = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Indicates whether the service client succeeded in conducting the operation
        /// </summary>
        bool _isNetworkOpSuccessful;

        public bool IsNetworkOpSuccessful
        {
            get => _isNetworkOpSuccessful;
            set
            {
                _isNetworkOpSuccessful = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Construction

        public MessagePage(string _messageId, string _articleId)
        {
            InitializeComponent();

            BindingContext = this;
            messageId = _messageId;
            articleId = _articleId;   

            // The page starts in the loading state before the fetch begins, so progress shows at
            // once.
            IsNetworkOpInProgress = true;
            IsNetworkOpFailed = false;
            IsNetworkOpSuccessful = false;

            // The fetch runs on a thread-pool thread and is not awaited, so the constructor
            // returns at once. For that reason, later UI changes go through
            // Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                await TryGetArticleContentAsync();
                
            });
        }

        private async Task TryGetArticleContentAsync()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await GetArticleContentAsync();
            }
            else
            {
                // With no connection, the error view with its retry is shown and an alert is
                // displayed.
                DisplayErrorUI();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(
                        AppStrings.General.NotConnectedAlertTitle,
                        AppStrings.General.NotConnectedAlertText,
                        AppStrings.General.NotConnectedAlertButtonText);
                });
            }
        }

        private async Task GetArticleContentAsync()
        {
            // This flag is set off the main thread, unlike the final state changes.
            IsNetworkOpInProgress = true;

            var response = await App.servicesClient.GetArticleContentAsync(messageId, articleId);
            // A null response counts as a total failure and shows the error view with no alert.
            if (response != null)
            {
                // Only a 200 OK reply is parsed. BadRequest and every other status lead to the
                // same error view without an alert.
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        // A malformed body throws JsonException, which shows the error view and
                        // the general alert instead of rendering anything.
                        var output = JsonConvert.DeserializeObject<ArticleDetailResponse>(response.Content);

                        pageHtmlContent = output.FullText;
                        articleTitle = output.Title;

                        QuitNetworkOpAndRefreshUi();
                    }
                    catch (JsonException)
                    {
                        QuitNetworkOpAndDisplayGeneralErrorMessage();
                    }
                }
                else if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                {
                    DisplayErrorUI();
                }
                // Fail
                else
                {
                    DisplayErrorUI();
                }
            }
            // Full Fail
            else
            {
                DisplayErrorUI();
            }
        }

        private void QuitNetworkOpAndRefreshUi()
        {
            // The flags switch to success before PopulateData runs. If image inlining then throws,
            // the page moves on to the failed state and shows the general alert.
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsNetworkOpInProgress = false;
                IsNetworkOpFailed = false;
                IsNetworkOpSuccessful = true;

                // An exception while the images are inlined switches the page to the error view.
                try
                {
                    await PopulateData();
                }
                catch (Exception)
                {
                    QuitNetworkOpAndDisplayGeneralErrorMessage();
                }
            });
        }

        /// <summary>
        /// Sets the failed state without an alert. It is used for HTTP failures and for the offline
        /// case, where the caller shows its own alert.
        /// </summary>
        private void DisplayErrorUI()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsNetworkOpInProgress = false;
                IsNetworkOpFailed = true;
                IsNetworkOpSuccessful = false;
            });
        }

        private void QuitNetworkOpAndDisplayGeneralErrorMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsNetworkOpInProgress = false;
                IsNetworkOpFailed = true;
                IsNetworkOpSuccessful = false;

                await DisplayGeneralErrorMessageAsync();
            });
        }

        private async Task DisplayGeneralErrorMessageAsync()
        {
            await DisplayAlert(
                AppStrings.General.CatchAllAlertTitle,
                AppStrings.General.CatchAllAlertText,
                AppStrings.General.CatchAllAlertButtonText);
        }
        #endregion
        
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the name of the calling property, so each setter raises the
        /// event for its own property.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Events

        void ToolbarItem_Activated(object sender, System.EventArgs e)
        {
            ToolbarItem toolbarItem = (ToolbarItem)sender;
            // Only the item whose CommandParameter is "LanguageTranslationToolbar" reacts. It
            // passes the ids to langDialog as "messageId,articleId" and then shows the dialog.
            if (toolbarItem.CommandParameter != null && toolbarItem.CommandParameter.Equals("LanguageTranslationToolbar"))
            {
                langDialog.Parameter = messageId + "," + articleId;
                langDialog.IsVisible = true;
            }
        }
        #endregion

        /// <summary>
        /// Counts non-overlapping matches by restarting the search just past each hit. For example,
        /// "&lt;img a&gt;&lt;img b&gt;" with "&lt;img" gives 2.
        /// </summary>
        public static int CheckOccurrences(string str1, string pattern)
        {
            int count = 0;
            int index = 0;
            while ((index = str1.IndexOf(pattern, index)) != -1)
            {
                index += pattern.Length;
                count++;
            }
            return count;
        }

        private async Task PopulateData()
        {
            Title = articleTitle;

            List<string> modifiedImageTags = new List<string>();
            string articleHtmlTemplate = "<html><body>{0}</body></html>";

            // The Contains("img") check is broad; the real count below uses "<img".
            if (pageHtmlContent.Contains("img"))
            {
                string imageTagStart = "<img";
                int imageCount = CheckOccurrences(pageHtmlContent, imageTagStart);

                // The loop runs once for each "<img" counted up front. Each pass handles the first
                // tag still left, because every earlier tag has already been replaced by a
                // placeholder. A tag runs from "<img" through the end marker, including the
                // closing </p>. If a marker or the source attribute is missing, the loop stops
                // early and the remaining tags stay as they are.
                for (int i = 1; i <= imageCount; i++)
                {
                    int start = pageHtmlContent.IndexOf(imageTagStart);
                    string imageTagEnd = "http-src-type=\"view\" /></p>";
                    int end = pageHtmlContent.IndexOf(imageTagEnd);
                    if (start < 0 || end < start)
                        break;
                    string imageTag = pageHtmlContent.Substring(start, end + imageTagEnd.Length - start);

                    // The first remaining "http-src=" is used. "http-src-type=" does not match it.
                    int sourceAttr = pageHtmlContent.IndexOf("http-src=");
                    if (sourceAttr < 0 || sourceAttr + "http-src=".Length >= pageHtmlContent.Length)
                        break;
                    // The +1 skips the opening quote. For http-src="a/b.jpg", the path is a/b.jpg,
                    // read up to the next quote.
                    int sourceStart = sourceAttr + "http-src=".Length + 1;
                    int sourceEnd = pageHtmlContent.IndexOf("\"", sourceStart);
                    if (sourceEnd < 0)
                        break;
                    string imagePath = pageHtmlContent.Substring(sourceStart, sourceEnd - sourceStart);

                    // The whole stream is read into bytes and embedded with a jpeg MIME type,
                    // whatever the file's real format.
                    var fileResponse = await App.servicesClient.GetFileLibrary(imagePath);
                    Stream imageStream = fileResponse.fileArray;
                    byte[] imageBytes = new BinaryReader(imageStream).ReadBytes((int)imageStream.Length);
                    string base64Image = Convert.ToBase64String(imageBytes, 0, imageBytes.Length);
                    modifiedImageTags.Add("<img src=\"data:image/jpeg;base64," + base64Image + "\"/>");

                    // Replace swaps every identical copy of this tag for "Imagetoreplace{i}#". The
                    // trailing # keeps "Imagetoreplace1#" from matching the start of
                    // "Imagetoreplace10#".
                    pageHtmlContent = pageHtmlContent.Replace(imageTag, "Imagetoreplace" + i.ToString() + "#");
                }

                if (modifiedImageTags.Count > 0)
                {
                    // Placeholders are numbered from 1 in loop order, so the nth entry in the list
                    // fills placeholder n.
                    int index = 1;
                    foreach (string imageHtml in modifiedImageTags)
                    {
                        pageHtmlContent = pageHtmlContent.Replace("Imagetoreplace" + index.ToString() + "#", imageHtml);
                        index++;
                    }
                }
            }

            // The content is passed as a format argument, not as the format string, so braces
            // inside the article are kept as written.
            string HTMLtemplate = string.Format(articleHtmlTemplate, pageHtmlContent);
            HtmlWebViewSource webSource = new HtmlWebViewSource();
            webSource.Html = HTMLtemplate;

            ArticleWebView.Source = "";
            ArticleWebView.Source = webSource;
        }
    }
}
