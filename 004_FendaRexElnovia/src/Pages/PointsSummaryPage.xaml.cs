/*
 * Shows the signed-in user's points balances alongside labels and visibility flags supplied by the
 * server. The constructor makes the page its own binding context, hides the content block and
 * starts fetchPointsSummary without awaiting it. That method first requests the current balances,
 * then requests the display settings for the given page ID. It copies the results into properties
 * whose setters raise PropertyChanged, so the XAML refreshes. The content block becomes visible
 * only when the second request returns OK, and the loader is hidden once both requests finish. The
 * statement-link tap and the back button delegate to LeftDrawerPage.Current and App.Current.
 */
using System;
using System.Threading.Tasks;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Util;
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsSummaryPage : ContentPage
    {
        public PointsSummaryPage(string pageID)
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this page's own properties, so each setter
            // below must raise PropertyChanged for a change to appear on screen.
            BindingContext = this;
            // Kept hidden until the display settings arrive, so sections whose visibility is not
            // yet known are not shown.
            contentBlock.IsVisible = false;

            // Not awaited: the constructor returns at once, and the page appears with the loader
            // while both requests run.
            fetchPointsSummary(pageID);
        }

        /// <summary>
        /// The three Show flags come only from the display-settings response and default to false,
        /// so each section stays hidden unless the server enables it.
        /// </summary>
        bool _showAvailablePoints { get; set; }
        public bool ShowAvailablePoints
        {
            get { return _showAvailablePoints; }
            set
            {
                _showAvailablePoints = value;
                OnPropertyChanged("ShowAvailablePoints");
            }
        }

        bool _showEarnedPoints { get; set; }
        public bool ShowEarnedPoints
        {
            get { return _showEarnedPoints; }
            set
            {
                _showEarnedPoints = value;
                OnPropertyChanged("ShowEarnedPoints");
            }
        }

        bool _showRedeemedPoints { get; set; }

        public bool ShowRedeemedPoints
        {
            get { return _showRedeemedPoints; }
            set
            {
                _showRedeemedPoints = value;
                OnPropertyChanged("ShowRedeemedPoints");
            }
        }

        public string _displayName { get; set; }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
        
        public string _AvaliableBalanceLable { get; set; }
        public string AvaliableBalanceLable
        {
            get
            {
                return _AvaliableBalanceLable;
            }
            set
            {
                _AvaliableBalanceLable = value;
                OnPropertyChanged("AvaliableBalanceLable");
            }
        }

        public string _RedeemedPointsLable { get; set; }
        public string RedeemedPointsLable
        {
            get
            {
                return _RedeemedPointsLable;
            }
            set
            {
                _RedeemedPointsLable = value;
                OnPropertyChanged("RedeemedPointsLable");
            }
        }

        public string _availablePoints { get; set; }
        public string AvailablePoints
        {
            get
            {
                return _availablePoints;
            }
            set
            {
                _availablePoints = value;
                OnPropertyChanged("AvailablePoints");
            }
        }

        public string _RedeemedPoints { get; set; }
        public string RedeemedPoints
        {
            get
            {
                return _RedeemedPoints;
            }
            set
            {
                _RedeemedPoints = value;
                OnPropertyChanged("RedeemedPoints");
            }
        }

        public string _EarnedPoints { get; set; }
        public string EarnedPoints
        {
            get
            {
                return _EarnedPoints;
            }
            set
            {
                _EarnedPoints = value;
                OnPropertyChanged("EarnedPoints");
            }
        }

        public string _EarnedPointLable { get; set; }
        public string EarnedPointLable
        {
            get
            {
                return _EarnedPointLable;
            }
            set
            {
                _EarnedPointLable = value;
                OnPropertyChanged("EarnedPointLable");
            }
        }


        public string _TempliateContent { get; set; }
        public string TempliateContent
        {
            get
            {
                return _TempliateContent;
            }
            set
            {
                _TempliateContent = value;
                OnPropertyChanged("TempliateContent");
            }
        }

        /// <summary>
        /// These are plain auto-properties without notifying setters, so fetchPointsSummary raises
        /// PropertyChanged for them by hand after assigning them.
        /// </summary>
        public string pointsStatementLink { get; set; }
        public bool pointsStatement { get; set; }

        /// <summary>
        /// Runs two requests in sequence, each with the user's bearer token. A non-OK status on the
        /// first leaves the point values unset. A non-OK status on the second leaves the labels
        /// unset and the content block hidden.
        /// </summary>
        public async Task fetchPointsSummary(string pageID)
        {
            Loader.IsVisible = true;
            // Replaced by the deserialized response on success; otherwise it is not read again.
            PointsSummary pointsSummary = new PointsSummary();
            var serviceResponse = await App.servicesClient.GetUserCurrentPointsSummary(Data.userBearerToken);
            if (serviceResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                pointsSummary = JsonConvert.DeserializeObject<PointsSummary>(serviceResponse.Content);
                // Balances are stored as strings for binding, and the ending balance is what the
                // page presents as available points.
                AvailablePoints = pointsSummary.endingBalance.ToString();
                RedeemedPoints = pointsSummary.totalRedeemed.ToString();
                EarnedPoints = pointsSummary.totalEarned.ToString();
            }
            // Alongside the token, the second request carries the page ID, the user's culture and
            // the default platform language.
            var serviceResponse2 = await App.servicesClient.GetUserPointsSummary(Data.userBearerToken.ToString(),
                pageID,
                Models.Global.userdata.culture, Models.Global.defaultPlatformLanguage);
            if (serviceResponse2.StatusCode == System.Net.HttpStatusCode.OK)
            {
                PointsSummaryDisplayModel datapointsSummary = JsonConvert.DeserializeObject<PointsSummaryDisplayModel>(serviceResponse2.Content);
                ShowAvailablePoints = datapointsSummary.IsToDisplayAvaliableBalance;
                ShowRedeemedPoints = datapointsSummary.IsToDisplayRedemeedPoints;
                ShowEarnedPoints = datapointsSummary.IsToDisplayEarnedPoints;
                AvaliableBalanceLable = datapointsSummary.AvaliableBalanceLable == null
                    ? ""
                    : datapointsSummary.AvaliableBalanceLable;

                RedeemedPointsLable = datapointsSummary.RedeemedPointsLable == null
                    ? ""
                    : datapointsSummary.RedeemedPointsLable.ToString();

                EarnedPointLable = datapointsSummary.EarnedPointLable == null
                    ? ""
                    : datapointsSummary.EarnedPointLable.ToString();

                // Like the three labels above, DisplayName and TempliateContent fall back to an
                // empty string when the response omits them.
                DisplayName = datapointsSummary.DisplayName == null
                    ? ""
                    : datapointsSummary.DisplayName.ToString();
                // When template content is present, it is passed through StringUtil.StripHTML
                // before it is bound.
                TempliateContent = datapointsSummary.TempliateContent == null
                    ? ""
                    : StringUtil.StripHTML(datapointsSummary.TempliateContent.ToString());
                // DisplayName has already fallen back to an empty string here, so the title is
                // empty rather than null when the server omits it.
                this.Title = DisplayName;
                pointsStatementLink = datapointsSummary.pointsStatementLink;
                pointsStatement = datapointsSummary.pointsStatement;
                // These calls are needed because the two properties lack notifying setters;
                // without them, bindings would keep their initial values.
                OnPropertyChanged(nameof(pointsStatementLink));
                OnPropertyChanged(nameof(pointsStatement));
                // The block is revealed only on this path. If the first request fails, the
                // sections still appear with empty point values, but if the second request fails,
                // everything stays hidden.
                contentBlock.IsVisible = true;
            }

            // Reached after both requests whatever their status codes, so the loader is cleared on
            // success and on a non-OK response alike.
            Loader.IsVisible = false;
        }

        /// <summary>
        /// Declared async void because it is a UI event handler; launching the statement is
        /// delegated to LeftDrawerPage.Current.
        /// </summary>
        private async void PointStatementLink_Tapped(object sender, EventArgs e)
        {
            await LeftDrawerPage.Current.LaunchPointstatement();
        }

        /// <summary>
        /// Returning true consumes the back press, so the default back navigation does not happen
        /// and App.Current.HomePage() runs instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            App.Current.HomePage();
            return true;
        }
    }
}
