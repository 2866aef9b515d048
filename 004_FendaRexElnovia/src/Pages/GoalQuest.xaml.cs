/*
 * Shows one goal quest, looked up by its id, as either a results gauge or a list of rewards the
 * user can pick from. The constructor starts the fetch through App.servicesClient, and
 * CallGoalQuestPage deserializes the response. It then chooses between the gauge and the list by
 * comparing the current time with the promotion's goal selection end date. Picking a list row
 * posts the selection and, on HTTP 200, reruns the same fetch so the page redraws. The page is its
 * own binding context, and its properties raise change notifications through the base
 * OnPropertyChanged.
 */
using FendaRex.Elnovia.Models;
using Microcharts;
using Microcharts.Forms;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Rg.Plugins.Popup.Services.PopupNavigation;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoalQuest : ContentPage
    {
        private System.String _dynamicHtmlContent;
        private bool _listViewStatus;
        private bool _infoGraphicStatus;
        private GoalQuestDisplayModel _goalQuestModel = new GoalQuestDisplayModel();
        private string _GoalQuestID;
        /// <summary>
        /// The setter raises a change for "GoalQuestModel" through the caller name, so bindings to
        /// the model refresh when it is replaced.
        /// </summary>
        public GoalQuestDisplayModel GoalQuestModel { get { return _goalQuestModel; } set { _goalQuestModel = value; RaisePropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifications go through the inherited BindableObject.OnPropertyChanged, not through the
        /// PropertyChanged event declared above.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] String propertyName = null)
        {
            this.OnPropertyChanged(propertyName);
        }
        public string DynamicHtmlContent
        {
            get => this._dynamicHtmlContent;
            set
            {
                this._dynamicHtmlContent = value;
                this.OnPropertyChanged(nameof(this.DynamicHtmlContent));
            }
        }

        public bool ListViewStatus
        {
            get
            {
                return _listViewStatus;
            }
            set
            {
                _listViewStatus = value;
                RaisePropertyChanged();
            }
        }

        public bool InfoGraphicStatus
        {
            get
            {
                return _infoGraphicStatus;
            }
            set
            {
                _infoGraphicStatus = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The id is kept so SetSelectedReward can reload the same quest. InitializeComponent must
        /// run before CallGoalQuestPage, because that method sets named controls such as
        /// stkCharview and GoalQuestList. The load is async void, so the constructor returns before
        /// any data arrives.
        /// </summary>
        public GoalQuest(string GoalQuestId)
        {
            this._GoalQuestID = GoalQuestId;
            Title = "Goal Quest";

            InitializeComponent();

            BindingContext = this;
            CallGoalQuestPage(GoalQuestId);
        }

        /// <summary>
        /// Returning true cancels the default back navigation and opens the home page instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LeftDrawerPage.Current.LaunchHomePage();
            return true;
        }


        private void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
            try
            {
                var frame = sender as View;
                if (frame != null)
                {
                    var selectedItem = frame.BindingContext as MyAwardsListDisplayModel;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each chart view takes its chart from its own GoalQuestDisplayModel whenever its binding
        /// context changes.
        /// </summary>
        private void ChartView_BindingContextChanged_1(object sender, EventArgs e)
        {
            var chartView = sender as ChartView;
            if (chartView != null)
            {
                var viewModel = chartView.BindingContext as GoalQuestDisplayModel;
                if (viewModel != null)
                {
                    chartView.Chart = viewModel.Chart;
                }
            }

        }

        /// <summary>
        /// Returns without changing the page when the response is null, its content is empty, or
        /// the promotion is missing.
        /// </summary>
        private async void CallGoalQuestPage(string GoalQuestId)
        {
            var response = await App.servicesClient.GetGoalQuest(GoalQuestId);
            if (response == null || string.IsNullOrEmpty(response.Content))
            {
                return;
            }
            var goalQuestDetailsResponse = JsonConvert.DeserializeObject<GoalQuestPageResponse>(response.Content);
            if (goalQuestDetailsResponse?.GoalQuestPromotion == null)
            {
                return;
            }
            Title = goalQuestDetailsResponse.GoalQuestPromotion.DisplayName;

            var nowDate = DateTime.Now;
            var expiryDate = goalQuestDetailsResponse.GoalQuestPromotion.GoalSelectionStartDate;
            DateTime EndDateObj = goalQuestDetailsResponse.GoalQuestPromotion.GoalSelectionEndDate;

            GoalQuestData goalQuestData = new GoalQuestData()
            {
                GoalSelectionStartDate = goalQuestDetailsResponse.GoalQuestPromotion.GoalSelectionStartDate.ToString(),
                GoalSelectionEndDate = goalQuestDetailsResponse.GoalQuestPromotion.GoalSelectionEndDate.ToString(),
                Achievement = (long)goalQuestDetailsResponse.GoalQuestPromotion.Achievement
            };

            // Once the goal selection window has closed, the gauge shows progress on the chosen
            // reward. Before that, the list lets the user choose one.
            if (nowDate > EndDateObj)
            {
                stkCharview.IsVisible = true;
                GoalQuestList.IsVisible = false;
                grdListViewStatus.IsVisible = false;

                // If no reward is marked Selected, this two-slot array is what the gauge receives.
                ChartEntry[] entries = new ChartEntry[2];

                // Rewards are sorted by ascending Target. If several are marked Selected, each one
                // overwrites the labels and entries, so the one with the highest target is shown.
                goalQuestDetailsResponse.GoalQuestPromotion.Rewards = goalQuestDetailsResponse.GoalQuestPromotion.Rewards?.OrderBy(R => R.Target).ToArray();

                if (goalQuestDetailsResponse.GoalQuestPromotion.Rewards != null && goalQuestDetailsResponse.GoalQuestPromotion.Rewards.Count() > 0)
                {
                    foreach (var item in goalQuestDetailsResponse.GoalQuestPromotion.Rewards)
                    {
                        if (item.Selected)
                        { 
                        // The gauge compares the reward's Points with the achievement.
                        entries = new[]
                        {
                        new ChartEntry(item.Points)
                        {
                            Color = SKColor.Parse("#FFFFFF")
                        },
                           new ChartEntry((float)goalQuestDetailsResponse.GoalQuestPromotion.Achievement)
                        {
                            Color = SKColor.Parse("#87ceeb")
                        }
                    };

                        if (item.Points != 0)
                        {
                            // Example: achievement 50 and points 60 give 50 / 60 * 100 = 83.33,
                            // which the int cast truncates to "83%".
                            lblPercentage.Text = (int)((float)goalQuestDetailsResponse.GoalQuestPromotion.Achievement / item.Points * 100) + "%";
                        }
                        else
                        {
                            // With zero points there is no ratio to compute, so the raw
                            // achievement is shown with a percent sign.
                            lblPercentage.Text = goalQuestDetailsResponse.GoalQuestPromotion.Achievement + "%";
                        }

                        lblTarget.Text = "Target : " + item.Target;
                        lblPoints.Text = "Points : " + item.Points;
                    }
                }

                    var chart = new RadialGaugeChart()
                {
                    Entries = entries
                };
                    ChartGoal.Chart = chart;
                }

            }
            else
            {
                // The result is "NC" when MinimumQualifier is null and "NA" otherwise.
                // ModelConverter receives it with an empty Reward to build the list rows.
                var goalQuest = new Reward();
                object result = 0;
                if (goalQuestDetailsResponse.MinimumQualifier == null)
                {
                    result = "NC";

                }
                else if (goalQuestDetailsResponse.MinimumQualifier != null)
                {
                    result = "NA";
                }

                goalQuestData.Rewards = ModelConverter.GetGoalQuestRewards(goalQuestDetailsResponse.GoalQuestPromotion.Rewards, goalQuest, result);

                // Id comes from the first reward in server order, because only the gauge branch
                // sorts. It is the default value when there are no rewards.
                GoalQuestModel = new GoalQuestDisplayModel
                {
                    Id = goalQuestDetailsResponse.GoalQuestPromotion.Rewards?.Any() == true ? goalQuestDetailsResponse.GoalQuestPromotion.Rewards[0].Id : default,
                    GroupId = 1,
                    RewardsData = goalQuestData
                };

                GoalQuestList.ItemsSource = GoalQuestModel.RewardsData.Rewards;
                ListViewStatus = true;
                GoalQuestList.IsVisible = true;
                grdListViewStatus.IsVisible = true;
                GoalQuestModel.InfoGraphicStatus = false;
                stkCharview.IsVisible = false;
            }
        }

        /// <summary>
        /// The non-greedy pattern removes each tag separately, so "&lt;b&gt;Hi&lt;/b&gt;" becomes
        /// "Hi" and the text between tags is kept.
        /// </summary>
        string StripHTML(string input)
        {
            return Regex.Replace(input, "<.*?>", String.Empty);
        }

        private void GoalQuestList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null item, as when the selection is cleared, is ignored. A selected item of any
            // other type makes this cast throw.
            var item = (GoalQuestItem)e.SelectedItem;
            if (item != null)
            {
                // The returned task is not awaited, so the handler returns before the request
                // completes.
                SetSelectedReward(item);

            }
        }


        /// <summary>
        /// Only an HTTP 200 response shows the confirmation and reloads the quest. A null response
        /// or any other status leaves the page as it is.
        /// </summary>
        private async Task SetSelectedReward(GoalQuestItem selectedReward)
        {
            var response = await App.servicesClient.SetSelectedReward(selectedReward, DataLayer.Data.userBearerToken);
            if (response != null)
            {
                if (response.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                {
                    DisplayAlert("Goal Quest", "Your selected Goal has been updated successfully", "Ok");
                    CallGoalQuestPage(this._GoalQuestID);
                }
            }
        }
    }
}
