/*
 * Handles the home page's tap, chart and paging events and exposes a few bindable flags. Tap
 * handlers read the tapped view's BindingContext and open the matching page, and chart handlers
 * copy a prepared Chart from the binding context onto the ChartView. The league, claim forms and
 * my awards lists each page through a global list using a start offset, a page size and a current
 * page number kept on the page. Each page change replaces the bound item collection in place and
 * then asks a visibility helper which Previous and Next labels to show. The property setters raise
 * PropertyChanged so XAML bindings refresh.
 */
using FendaRex.Elnovia.Models;
using Microcharts.Forms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
	public partial class HomePage : ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the awards page for the tapped item. Views without a MyAwardsListDisplayModel
        /// context are ignored, and any exception from building or pushing the page is swallowed so
        /// a tap cannot crash the page.
        /// </summary>
        private void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
            try
            {
                var componenet = sender as View;
                if (componenet != null)
                {
                    var data = componenet.BindingContext as MyAwardsListDisplayModel;
                    if (data != null)
                    {
                        Navigation.PushAsync(new MyAwardsPage(string.Empty, data));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Launches the claim form through the shared left drawer page, passing only the form's Id
        /// rather than the whole model.
        /// </summary>
        private void ClaimFormsComponentTapped(object sender, EventArgs e)
        {
            var componenet = sender as View;
            if (componenet != null)
            {
                ClaimFormDisplayModel data = componenet.BindingContext as ClaimFormDisplayModel;
                if (data != null)
                    LeftDrawerPage.Current.LaunchClaimFormPage(data.Id);
            }
        }

        /// <summary>
        /// The three BindingContextChanged handlers differ only in the display model type they
        /// accept. Each fires when a templated ChartView gets its item and assigns that item's
        /// prebuilt Chart to the view. A context of any other type leaves the current chart
        /// unchanged.
        /// </summary>
        private void ChartView_BindingContextChanged_0(object sender, EventArgs e)
        {
            ChartView chartView = sender as ChartView;
            if (chartView != null)
            {
                MyPerformancePieChartDisplayModel data = chartView.BindingContext as MyPerformancePieChartDisplayModel;
                if (data != null)
                {
                    chartView.Chart = data.Chart;
                }
            }
        }

        private void ChartView_BindingContextChanged_1(object sender, EventArgs e)
        {
            ChartView chartView = sender as ChartView;
            if (chartView != null)
            {
                GoalQuestDisplayModel data = chartView.BindingContext as GoalQuestDisplayModel;
                if (data != null)
                {
                    chartView.Chart = data.Chart;
                }
            }
        }

        private void ChartView_BindingContextChanged_2(object sender, EventArgs e)
        {
            ChartView chartView = sender as ChartView;
            if (chartView != null)
            {
                MyPerformanceInfographicDisplayModel data = chartView.BindingContext as MyPerformanceInfographicDisplayModel;
                if (data != null)
                {
                    chartView.Chart = data.Chart;
                }
            }
        }

        /// <summary>
        /// Opens a message page from the article's page id and article id.
        /// </summary>
        private void MessageArticle_Tapped(object sender, EventArgs e)
        {
            MessageArticle articleModel = ((View)sender).BindingContext as MessageArticle;
            if (articleModel != null)
            {
                var messageId = articleModel.MessagePageId;
                var articleId = articleModel.ArticleId;

                Navigation.PushAsync(new MessagePage(messageId, articleId));
            }
        }

        /// <summary>
        /// Steps the league list back one page. Start is moved first and checked afterwards: with
        /// 10 records per page, Start 10 becomes 0 and items 0 to 9 load. Start 0 becomes -10,
        /// which is reset to 0, and the method returns without reloading or changing the page
        /// number.
        /// </summary>
        private void LeaguePrevious_Clicked(object sender, EventArgs e)
        {
            LeagueStart -= LeagueRecordsPerPage;
            // Despite the name, LeagueEnd is passed to Take as a count, so it always equals the
            // page size and is not an end index.
            LeagueEnd = (LeagueRecordsPerPage );
            if (LeagueStart < 0)
            {
                LeagueStart = 0;
                LeagueEnd = LeagueRecordsPerPage;
            }
            else
            {
                ObservableCollection<LeagueItem> treeView = new ObservableCollection<LeagueItem>(Global.leagueDisplayModel.Skip(LeagueStart).Take(LeagueEnd));
                // Clearing and refilling the existing Items collection keeps the same instance the
                // list is bound to, which then receives the remove and add notifications.
                model.Data.Items.Clear();
                foreach (var item in treeView)
                {
                    model.Data.Items.Add(item);
                }
                LeagueCurrentPageNumber--;
                // Visibility must be recomputed after the page number changes, because the label
                // updates below read the model flags that this call sets.
                IsLeagueVisibleStatus();
                // The sender is the Previous label. Its parent Grid must hold the Next label at
                // child index 2, so reordering the pager's children in XAML would toggle the wrong
                // control.
                var componenet = sender as Label;
                ((componenet.Parent as Grid).Children[2] as Label).IsVisible = model.IsLeagueNextVisible;
                componenet.IsVisible = model.IsLeaguePreviousVisible;
            }
        }

        /// <summary>
        /// Advances only while pages remain. With 3 total pages and current page 2, Start goes from
        /// 10 to 20 and Take returns items 20 to 29, or fewer on a short last page. The page number
        /// then becomes 3, and further clicks do nothing.
        /// </summary>
        private void LeagueNext_Clicked(object sender, EventArgs e)
        {
            if (LeagueTotalPageNumber > LeagueCurrentPageNumber)
            {
                LeagueStart += LeagueRecordsPerPage;
                LeagueEnd = (LeagueRecordsPerPage);
                ObservableCollection<LeagueItem> treeView = new ObservableCollection<LeagueItem>(Global.leagueDisplayModel.Skip(LeagueStart).Take(LeagueEnd));
                model.Data.Items.Clear();
                foreach (var item in treeView)
                {
                    model.Data.Items.Add(item);
                }
                LeagueCurrentPageNumber++;
                IsLeagueVisibleStatus();
                var componenet = sender as Label;
                // Here the sender is the Next label, and the Previous label is expected at child
                // index 1 of the same Grid.
                var previousLabel = (componenet.Parent as Grid).Children[1] as Label;
                componenet.IsVisible = model.IsLeagueNextVisible;
                previousLabel.IsVisible = model.IsLeaguePreviousVisible;
            }
        }

        /// <summary>
        /// Follows the same paging steps as the league handler, applied to the claim forms list and
        /// ClaimModel. A start that would go below 0 is clamped to 0 without reloading.
        /// </summary>
        private void ClaimFormsPrevious_Clicked(object sender, EventArgs e)
        {
            ClaimFormsStart -= ClaimFormsRecordsPerPage;
            ClaimFormsEnd = (ClaimFormsRecordsPerPage);
            if (ClaimFormsStart < 0)
            {
                ClaimFormsStart = 0;
                ClaimFormsEnd = ClaimFormsRecordsPerPage;
            }
            else
            {
                ObservableCollection<Sale> sales = new ObservableCollection<Sale>(Global.claimFormsDisplayModel.Skip(ClaimFormsStart).Take(ClaimFormsEnd));
                ClaimModel.Data.Items.Clear();
                foreach (var item in sales)
                {
                    ClaimModel.Data.Items.Add(item);
                }
                ClaimFormsCurrentPageNumber--;
                IsClaimFormsVisibleStatus();
                var componenet = sender as Label;
                ((componenet.Parent as Grid).Children[2] as Label).IsVisible = ClaimModel.IsClaimFormsNextVisible;
                componenet.IsVisible = ClaimModel.IsClaimFormsPreviousVisible;
            }
        }

        /// <summary>
        /// Mirrors LeagueNext_Clicked for claim forms, guarded by the claim forms total page count.
        /// </summary>
        private void ClaimFormsNext_Clicked(object sender, EventArgs e)
        {
            if (ClaimFormsTotalPageNumber > ClaimFormsCurrentPageNumber)
            {
                ClaimFormsStart += ClaimFormsRecordsPerPage;
                ClaimFormsEnd = (ClaimFormsRecordsPerPage);
                ObservableCollection<Sale> sales = new ObservableCollection<Sale>(Global.claimFormsDisplayModel.Skip(ClaimFormsStart).Take(ClaimFormsEnd));
                ClaimModel.Data.Items.Clear();
                foreach (var item in sales)
                {
                    ClaimModel.Data.Items.Add(item);
                }
                ClaimFormsCurrentPageNumber++;
                IsClaimFormsVisibleStatus();
                var componenet = sender as Label;
                var previousLabel = (componenet.Parent as Grid).Children[1] as Label;
                componenet.IsVisible = ClaimModel.IsClaimFormsNextVisible;
                previousLabel.IsVisible = ClaimModel.IsClaimFormsPreviousVisible;
            }
        }

        /// <summary>
        /// My awards paging fills MyAwardsModel.ListData rather than a Data property, but otherwise
        /// follows the same start, clamp and reload rules.
        /// </summary>
        private void MyAwardsPrevious_Clicked(object sender, EventArgs e)
        {
            MyAwardsStart -= MyAwardsRecordsPerPage;
            MyAwardsEnd = (MyAwardsRecordsPerPage);
            if (MyAwardsStart < 0)
            {
                MyAwardsStart = 0;
                MyAwardsEnd = MyAwardsRecordsPerPage;
            }
            else
            {
                ObservableCollection<MyAwardsSale> sales = new ObservableCollection<MyAwardsSale>(Global.myAwardsDisplayModel.Skip(MyAwardsStart).Take(MyAwardsEnd));
                MyAwardsModel.ListData.Items.Clear();
                foreach (var item in sales)
                {
                    MyAwardsModel.ListData.Items.Add(item);
                }
                MyAwardsCurrentPageNumber--;
                IsMyAwardsVisibleStatus();
                var componenet = sender as Label;
                ((componenet.Parent as Grid).Children[2] as Label).IsVisible = MyAwardsModel.IsMyAwardsNextVisible;
                componenet.IsVisible = MyAwardsModel.IsMyAwardsPreviousVisible;
            }
        }

        /// <summary>
        /// Moves my awards forward one page when MyAwardsTotalPageNumber exceeds the current page,
        /// then updates both pager labels from the model flags.
        /// </summary>
        private void MyAwardsNext_Clicked(object sender, EventArgs e)
        {
            if (MyAwardsTotalPageNumber > MyAwardsCurrentPageNumber)
            {
                MyAwardsStart += MyAwardsRecordsPerPage;
                MyAwardsEnd = MyAwardsRecordsPerPage;
                ObservableCollection<MyAwardsSale> sales = new ObservableCollection<MyAwardsSale>(Global.myAwardsDisplayModel.Skip(MyAwardsStart).Take(MyAwardsEnd));
                MyAwardsModel.ListData.Items.Clear();
                foreach (var item in sales)
                {
                    MyAwardsModel.ListData.Items.Add(item);
                }
                MyAwardsCurrentPageNumber++;
                IsMyAwardsVisibleStatus();
                var componenet = sender as Label;
                var previousLabel = (componenet.Parent as Grid).Children[1] as Label;
                componenet.IsVisible = MyAwardsModel.IsMyAwardsNextVisible;
                previousLabel.IsVisible = MyAwardsModel.IsMyAwardsPreviousVisible;
            }
        }

        #region PropertiesForReferences
        /// <summary>
        /// Private auto-property used as the backing store for Pointsavlbl.
        /// </summary>
        private string _pointsAvlbl { get; set; }
        /// <summary>
        /// Each setter here stores the value and raises PropertyChanged with a string name that
        /// must match the property exactly, or bindings will not refresh. No equality check is
        /// made, so assigning an unchanged value still raises a notification.
        /// </summary>
        public string Pointsavlbl
        {
            get
            {
                return this._pointsAvlbl;
            }
            set
            {
                this._pointsAvlbl = value;
                this.RaisePropertyChanged("Pointsavlbl");
            }
        }

        /// <summary>
        /// Flag for data that is not ready yet, exposed to bindings through the notification in its
        /// setter.
        /// </summary>
        public bool IsDataNotReady
        {
            get
            {
                return this._isDataNotReady;
            }
            set
            {
                this._isDataNotReady = value;
                this.RaisePropertyChanged("IsDataNotReady");
            }
        }

        /// <summary>
        /// Web view visibility flag; bindings are notified on every assignment.
        /// </summary>
        public bool IsWebViewVisible
        {
            get
            {
                return this._isWebViewVisible;
            }
            set
            {
                this._isWebViewVisible = value;
                this.RaisePropertyChanged("IsWebViewVisible");
            }
        }
        #endregion
        /// <summary>
        /// The three Show...Points flags each pair a private auto-property backing store with a
        /// notifying public property, one flag per points figure that can be shown or hidden.
        /// </summary>
        private bool _showAvailablePoints { get; set; }
        public bool ShowAvailablePoints
        {
            get
            {
                return this._showAvailablePoints;
            }
            set
            {
                this._showAvailablePoints = value;
                this.RaisePropertyChanged("ShowAvailablePoints");
            }
        }

        private bool _showEarnedPoints { get; set; }
        public bool ShowEarnedPoints
        {
            get
            {
                return this._showEarnedPoints;
            }
            set
            {
                this._showEarnedPoints = value;
                this.RaisePropertyChanged("ShowEarnedPoints");
            }
        }

        private bool _showRedeemedPoints { get; set; }
        public bool ShowRedeemedPoints
        {
            get
            {
                return this._showRedeemedPoints;
            }
            set
            {
                this._showRedeemedPoints = value;
                this.RaisePropertyChanged("ShowRedeemedPoints");
            }
        }
    }
}
