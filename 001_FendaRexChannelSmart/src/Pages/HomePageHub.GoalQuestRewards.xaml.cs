/*
 * Builds the hub's goal quest card in code and handles taps on it. CreateGoalQuestHubCell
 * assembles a ViewCell whose parts bind to the page's binding context (ListViewStatus,
 * RewardsData.Rewards, InfoGraphicStatus, GoalPercentage). It routes a tap anywhere on the list
 * area to MyAwardsListComponentTapped and a row selection to GoalQuestList_ItemSelected. Both
 * handlers cast BindingContext to HomePageHubModel and return early while ProcessingInProgress is
 * set; otherwise they show a notification popup or move on to rewards or goal participation.
 * Styles and colors come through GetHubResource.
 */
using System;
using System.ComponentModel;
using FendaRex.Elnovia.Helpers;
using Acr.UserDialogs;
using FreshMvvm;
using FendaRex.Elnovia.DTOs.Head;
using FendaRex.Elnovia.Models;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using FendaRex.Elnovia.PopupPages;
using Plugin.Multilingual;
using FendaRex.Elnovia.Globalization;
using Rg.Plugins.Popup.Enums;

using Xamarin.Essentials;
using FendaRex.Elnovia.Models.Responses;
using FendaRex.Elnovia.Helpers.CacheManager;
using Newtonsoft.Json;

using Xamarin.Forms;

using Microcharts.Forms;
using Microcharts;
using SkiaSharp;

namespace FendaRex.Elnovia.Pages
{
    /// <summary>
    /// Class that represents a home page hub.
    /// </summary>
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Handles a tap on the list area. The checks run in order: ListViewStatus must be ok, then
        /// I18ListViewStatus must be ok, then the MyRewardsEnabled flag decides between opening the
        /// rewards tab and showing the unavailable popup.
        /// </summary>
        private void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
            try
            {
                if (ListViewStatus == Constants.LOY_Status_Ok)
                {
                    // A context that is not a HomePageHubModel throws here and ends in the catch
                    // block, which shows the unavailable message.
                    var vm = (HomePageHubModel)BindingContext ?? null;
                    if (vm.ProcessingInProgress) return;

                    if (I18ListViewStatus != Constants.LOY_Status_Ok)
                    {
                        var badge = new ActionSheetPopupPage(Constants.PopupDialogType.SIMPLE_NOTIFICATION, FailedRewardsNotificationMessage);
                        // The push is not awaited, so the handler returns while the popup is still
                        // being shown.
                        PopupNavigation.Instance.PushAsync(badge);
                    }
                    else if (vm.CompanyInfo.FirebaseFlags.MyRewardsEnabled)
                    {
                        MyAwardsTab();
                    }
                    else
                    {
                        var badge = new ActionSheetPopupPage(Constants.PopupDialogType.SIMPLE_NOTIFICATION, RewardsUnavailableText);
                        PopupNavigation.Instance.PushAsync(badge);
                    }

                }
                else
                {
                    var badge = new ActionSheetPopupPage(Constants.PopupDialogType.SIMPLE_NOTIFICATION, FailedRewardsNotificationMessage);
                    PopupNavigation.Instance.PushAsync(badge);
                }
            }
            catch (Exception ex)
            {
                // Every exception in this handler is tracked under one tag and answered with the
                // same unavailable popup.
                ServiceHelpers.TrackError("MyAwardsList_Click", ex);
                var badge = new ActionSheetPopupPage(Constants.PopupDialogType.SIMPLE_NOTIFICATION, UnavailableRewardsNotificationMessage);
                PopupNavigation.Instance.PushAsync(badge);
            }
        }
        
        /// <summary>
        /// Maps the selected row's CertificationStatus to an outcome. A null item or 3 gives the
        /// unavailable popup, 2 the exceeded-limit popup, and 4 the fulfilled popup. Any other
        /// value, for example 0 or 1, runs OnTapGoalParticipation with the goal tab index. Unlike
        /// the tap handler, exceptions here are only tracked and no popup is shown.
        /// </summary>
        private void GoalQuestList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            try
            {
                var vm = (HomePageHubModel)BindingContext ?? null;
                if (vm.ProcessingInProgress) return;

                var item = e.SelectedItem as CertificationDTO;
                // A cleared selection also arrives with a null SelectedItem and takes this branch.
                if (item == null || item.CertificationStatus == 3)
                {
                    var notification = new ActionSheetPopupPage(Constants.PopupDialogType.SIMPLE_NOTIFICATION, UnavailableRewardsNotificationMessage);
                    PopupNavigation.Instance.PushAsync(notification);
                }
                else if (item.CertificationStatus == 2)
                {
                    var notification = new ActionSheetPopupPage(Constants.PopupDialogType.SIMPLE_NOTIFICATION, GoalExceedLimitNotification);
                    PopupNavigation.Instance.PushAsync(notification);
                }
                else if (item.CertificationStatus == 4)
                {
                    var notification = new ActionSheetPopupPage(Constants.PopupDialogType.SIMPLE_NOTIFICATION, RewardFulfilledText);
                    PopupNavigation.Instance.PushAsync(notification);
                }
                else
                {
                    vm.OnTapGoalParticipation.Execute(Constants.GOAL_TABINDEX);
                }
            }
            catch (Exception ex)
            {
                ServiceHelpers.TrackError("GoalQuestList_ItemSelected", ex);
            }
        }

        /// <summary>
        /// Builds the hub card that shows the goal list or the goal percentage.
        /// </summary>
        private ViewCell CreateGoalQuestHubCell()
        {
            // The title sits in row 0 of goalQuestGrid, above the column headers and the list.
            var titleLabel = new Label
            {
                Style = (Style)GetHubResource("hubComponentTitleLabelStyle"),
                Text = "Goal Quest"
            };
            Grid.SetRow(titleLabel, 0);

            var headerGrid = new Grid
            {
                BackgroundColor = (Color)GetHubResource("primaryColor"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            // The header and the list share this binding, so they show and hide together with the
            // info graphic's opposite state.
            headerGrid.SetBinding(VisualElement.IsVisibleProperty, "ListViewStatus");
            Grid.SetRow(headerGrid, 1);
            // Children.Add(view, column, row) places each label. With star widths of 1:2:1 and a
            // 300-unit-wide grid, the columns get 75, 150 and 75 units.
            headerGrid.Children.Add(CreateListHeaderLabel("Target Level"), 0, 0);
            headerGrid.Children.Add(CreateListHeaderLabel("Target"), 1, 0);
            headerGrid.Children.Add(CreateListHeaderLabel("Points"), 2, 0);

            // RecycleElement reuses row cells as they scroll, and CreateGoalQuestItemCell is
            // called as the factory for each template instance; RowHeight stays fixed at 50.
            var goalQuestList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateGoalQuestItemCell)
            };
            // The items are expected to be CertificationDTO objects, because
            // GoalQuestList_ItemSelected casts SelectedItem to that type.
            goalQuestList.SetBinding(ListView.ItemsSourceProperty, "RewardsData.Rewards");
            goalQuestList.ItemSelected += GoalQuestList_ItemSelected;
            goalQuestList.SetBinding(VisualElement.IsVisibleProperty, "ListViewStatus");
            Grid.SetRow(goalQuestList, 2);

            // Auto rows size to the title and the header, and the star row gives the list whatever
            // height is left.
            var goalQuestGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // Column 1 is the star column of layoutGrid, between two fixed 20-unit gutters.
            Grid.SetColumn(goalQuestGrid, 1);
            // The recognizer sits on the whole grid, so taps on the title and the header also
            // reach MyAwardsListComponentTapped.
            var componentTap = new TapGestureRecognizer();
            componentTap.Tapped += MyAwardsListComponentTapped;
            goalQuestGrid.GestureRecognizers.Add(componentTap);
            goalQuestGrid.Children.Add(titleLabel);
            goalQuestGrid.Children.Add(headerGrid);
            goalQuestGrid.Children.Add(goalQuestList);

            var layoutGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(20) }
                }
            };
            layoutGrid.Children.Add(goalQuestGrid);

            var percentageLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            // The format string comes from the resource "formatPercent" and is applied to
            // GoalPercentage as the binding's StringFormat.
            percentageLabel.SetBinding(Label.TextProperty, new Binding("GoalPercentage", stringFormat: (string)GetHubResource("formatPercent")));

            var percentageGrid = new Grid();
            percentageGrid.Children.Add(percentageLabel);

            var infoGraphicLayout = new StackLayout();
            // The info graphic layout is shown or hidden by InfoGraphicStatus, independently of
            // the list's ListViewStatus binding.
            infoGraphicLayout.SetBinding(VisualElement.IsVisibleProperty, "InfoGraphicStatus");
            infoGraphicLayout.Children.Add(new Label
            {
                Style = (Style)GetHubResource("hubComponentTitleLabelStyle"),
                Text = "Goal Quest"
            });
            infoGraphicLayout.Children.Add(percentageGrid);

            // Both children go into the single default cell of cardGrid, so they overlap, and
            // their visibility bindings decide which one is seen.
            var cardGrid = new Grid();
            cardGrid.Children.Add(layoutGrid);
            cardGrid.Children.Add(infoGraphicLayout);

            // The card is a shadowed Frame inside a ContentView with 2 units of padding on each
            // side.
            return new ViewCell
            {
                View = new ContentView
                {
                    Padding = new Thickness(2),
                    Content = new Frame
                    {
                        HasShadow = true,
                        Content = cardGrid
                    }
                }
            };
        }

        /// <summary>
        /// Builds a centered column header label that uses the listHeaderLabelStyle resource.
        /// </summary>
        private Label CreateListHeaderLabel(string text)
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)GetHubResource("listHeaderLabelStyle"),
                Text = text
            };
        }

        private object GetHubResource(string key)
        {
            // Looks in the page's own Resources first and falls back to the application's
            // dictionary. If the key is in neither, the application indexer throws
            // KeyNotFoundException.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
