/*
 * Builds the home page in code, wiring each hub template into the list's component selector.
 */
using FendaRex.Elnovia.Helpers;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages {
    public partial class HomePage : ContentPage {
        private void InitializeComponent() {
            #region resources
            Resources = new ResourceDictionary{
                {"booleanInverter", new Converters.BooleanToInverseBooleanConverter ()},
                {"ValueToVisibilityConverter", new Converters.ValueToVisibilityConverter()},
                {"widthConverter", new Converters.ValueToWidthConverterCC() },
                {"ValueToWidthConverterCC", new Converters.ValueToWidthConverterCC()},
                {"isWinnerToBgColorConverter", new Converters.IsWinnerToBgColorConverter()},
                {"formatPercent", "{0:0%}" }
            };
            Resources.Add("CmsPageTemplate", new DataTemplate(LoadCmsPageTemplate));
            Resources.Add("MessagePageTemplate", new DataTemplate(LoadMessagePageTemplate));
            Resources.Add("LeagueTemplate", new DataTemplate(LoadLeagueTemplate));
            Resources.Add("MyPerformanceInfographicTemplate", new DataTemplate(LoadMyPerformanceInfographicTemplate));
            Resources.Add("MyPerformancePieChartTemplate", new DataTemplate(LoadMyPerformancePieChartTemplate));
            Resources.Add("GoalQuestTemplate", new DataTemplate(LoadGoalQuestTemplate));
            Resources.Add("MyAwardsInfographicTemplate", new DataTemplate(LoadMyAwardsInfographicTemplate));
            Resources.Add("MyAwardsListTemplate", new DataTemplate(LoadMyAwardsListTemplate));
            Resources.Add("ClaimFormTemplate", new DataTemplate(LoadClaimFormTemplate));
            Resources.Add("LinksTemplate", new DataTemplate(LoadLinksTemplate));
            Resources.Add("componentTemplateSelector", new DataTemplateSelectors.HubComponentTemplateSelector
            {
                CmsPageTemplate = (DataTemplate)Resources["CmsPageTemplate"],
                MessagePageTemplate = (DataTemplate)Resources["MessagePageTemplate"],
                LeagueTemplate = (DataTemplate)Resources["LeagueTemplate"],
                MyPerformanceInfographicTemplate = (DataTemplate)Resources["MyPerformanceInfographicTemplate"],
                MyPerformancePieChartTemplate = (DataTemplate)Resources["MyPerformancePieChartTemplate"],
                GoalQuestTemplate = (DataTemplate)Resources["GoalQuestTemplate"],
                MyAwardsInfographicTemplate = (DataTemplate)Resources["MyAwardsInfographicTemplate"],
                MyAwardsListTemplate = (DataTemplate)Resources["MyAwardsListTemplate"],
                ClaimFormTemplate = (DataTemplate)Resources["ClaimFormTemplate"],
                LinksTemplate = (DataTemplate)Resources["LinksTemplate"]
            });
            #endregion

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            #region Profile
            var divCircleProfile = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            var tapGesturePicRecognizer = new TapGestureRecognizer();
            tapGesturePicRecognizer.Tapped += ProfileTap_Tapped;
            circlProfile = new CircleImage {
                Margin = 3,
                Source = "Logo_home.png",
                HeightRequest = 45,
                Aspect = Aspect.AspectFill,
                WidthRequest = 45,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            circlProfile.GestureRecognizers.Add(tapGesturePicRecognizer);
            divCircleProfile.Children.Add(circlProfile);
            NavigationPage.SetTitleView(this, divCircleProfile);
            #endregion

            #region content
            Layout = new StackLayout();

            crslHomeBanner = new global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl {
                Margin = new Thickness(0, 20, 0, 0),
                ShowIndicators = true,
                CurrentPageIndicatorTintColor = Color.Red,
                ItemTemplate = new DataTemplate(LoadHomeBannerItem)
            };
            Layout.Children.Add(crslHomeBanner);

            IndicatorView = new Xamarin.Forms.IndicatorView {
                IndicatorSize = 7,
                IndicatorsShape = IndicatorShape.Circle,
                IndicatorColor = Color.Black,
                SelectedIndicatorColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 20)
            };
            Layout.Children.Add(IndicatorView);

            newsLabelPromo1 = new Label {
                IsVisible = true,
                FontFamily = "Arial",
                Text = "Your Points Summary",
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromRgb(73, 156, 208)
            };
            Layout.Children.Add(newsLabelPromo1);

            var pointsContainer = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 10, 0)
            };

            pointsEarnedBox = new Frame {
                BackgroundColor = Color.LightGray,
                CornerRadius = 7,
                HasShadow = true,
                Margin = new Thickness(0, 0, 0, 0),
                HeightRequest = 75,
                WidthRequest = 150
            };
            var pointsEarnedContent = new StackLayout { Spacing = 10 };
            lblearned = new Label {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black
            };
            pointsEarnedContent.Children.Add(lblearned);
            lblTotalPointsEarnedValue = new Label {
                TextColor = Color.Black,
                Margin = new Thickness(0, 25, 0, 0),
                FontSize = 16,
                VerticalOptions = LayoutOptions.End
            };
            pointsEarnedContent.Children.Add(lblTotalPointsEarnedValue);
            pointsEarnedContent.Children.Add(new Image {
                Source = "Pointsearned.png",
                Margin = new Thickness(10, -70, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50
            });
            pointsEarnedBox.Content = pointsEarnedContent;
            pointsContainer.Children.Add(pointsEarnedBox);

            pointsRedeemedBox = new Frame {
                BackgroundColor = Color.LightGray,
                CornerRadius = 7,
                Margin = new Thickness(0, 0, 0, 0),
                HasShadow = true,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 75,
                WidthRequest = 150
            };
            var pointsRedeemedContent = new StackLayout {
                Spacing = 10,
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            lblRedeemed = new Label {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.Black
            };
            pointsRedeemedContent.Children.Add(lblRedeemed);
            lblTotalPointsRedeemedValue = new Label {
                TextColor = Color.Black,
                Margin = new Thickness(0, 25, 0, 0),
                FontSize = 16,
                VerticalOptions = LayoutOptions.End
            };
            pointsRedeemedContent.Children.Add(lblTotalPointsRedeemedValue);
            pointsRedeemedContent.Children.Add(new Image {
                Source = "Pointsredeemed.png",
                Margin = new Thickness(10, -60, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50
            });
            pointsRedeemedBox.Content = pointsRedeemedContent;
            pointsContainer.Children.Add(pointsRedeemedBox);
            Layout.Children.Add(pointsContainer);

            var pointsBalanceBox = new Frame {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 10, 10, 0),
                Padding = new Thickness(0, 5, 5, 0),
                HeightRequest = 100,
                BackgroundColor = Color.FromRgb(73, 156, 208),
                CornerRadius = 10
            };
            var pointsBalanceContent = new StackLayout {
                Spacing = 5,
                Orientation = StackOrientation.Vertical
            };
            pointsBalanceContent.Children.Add(new Label {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(20, 10, 10, 10),
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                Text = "BALANCE"
            });
            lblTotalPointsBalance = new Label {
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(20, 10, 10, 10),
                FontSize = 16,
                TextColor = Color.White
            };
            pointsBalanceContent.Children.Add(lblTotalPointsBalance);
            imgPointBalance = new Image {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(-20, -85, 0, 0),
                HeightRequest = 60,
                WidthRequest = 60,
                Source = "Pointsbalance.png"
            };
            pointsBalanceContent.Children.Add(imgPointBalance);
            pointsBalanceBox.Content = pointsBalanceContent;
            Layout.Children.Add(pointsBalanceBox);

            var promotionContainer = new StackLayout {
                IsVisible = false,
                BackgroundColor = Color.FromRgb(73, 156, 208),
                Padding = 10
            };
            newsLabelPromo = new Label {
                FontFamily = "Arial",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.White
            };
            promotionContainer.Children.Add(newsLabelPromo);
            promotionContainer.Children.Add(new Image { HorizontalOptions = LayoutOptions.Start });
            PromotionText = new Label { TextColor = Color.White };
            promotionContainer.Children.Add(PromotionText);
            viewAllLabel = new Label {
                TextColor = Color.White,
                FontSize = 12
            };
            var viewAllTapGesture = new TapGestureRecognizer();
            viewAllTapGesture.Tapped += TapGestureRecognizer_Tapped_3;
            viewAllLabel.GestureRecognizers.Add(viewAllTapGesture);
            promotionContainer.Children.Add(viewAllLabel);
            Layout.Children.Add(promotionContainer);

            var divCont = new Frame {
                BackgroundColor = Color.White,
                HasShadow = false,
                Margin = 5,
                Padding = 0
            };
            Grid.SetRow(divCont, 1);
            ComponentListView = new ListView(ListViewCachingStrategy.RecycleElement) {
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                RowHeight = -1,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SeparatorVisibility = SeparatorVisibility.None
            };
            ComponentListView.SetBinding(ListView.ItemsSourceProperty, new Binding("HubItems"));
            ComponentListView.ItemTemplate = (DataTemplate)Resources["componentTemplateSelector"];
            divCont.Content = ComponentListView;
            Layout.Children.Add(divCont);

            var rewardsContainer = new StackLayout {
                BackgroundColor = Color.White,
                Padding = 10
            };
            var rewardsTapGesture = new TapGestureRecognizer();
            rewardsTapGesture.Tapped += TapGestureRecognizer_Tapped_2;
            rewardsContainer.GestureRecognizers.Add(rewardsTapGesture);
            newsLabelRewards = new Label {
                FontFamily = "Arial",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.FromRgb(73, 156, 208),
                FontAttributes = FontAttributes.Bold,
                Text = "REWARDS"
            };
            rewardsContainer.Children.Add(newsLabelRewards);
            rewardsContainer.Children.Add(new Image {
                HorizontalOptions = LayoutOptions.Start,
                Source = "banner2.jpg"
            });
            Layout.Children.Add(rewardsContainer);
            #endregion

            #region languageDialog
            LanguageDialouge = new AbsoluteLayout {
                IsVisible = false,
                BackgroundColor = new Color(0, 0, 0, 0.3137255)
            };
            var divInner = new StackLayout {
                Spacing = 0,
                Padding = 16,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(divInner, new Rectangle(0.5, 0.5, 0.8, 0.3));
            AbsoluteLayout.SetLayoutFlags(divInner, AbsoluteLayoutFlags.All);

            divInner.Children.Add(new Label {
                Text = ((IMarkupExtension)new TranslateExtension { Text = "LanguageSelection" }).ProvideValue(null) as string,
                FontAttributes = FontAttributes.Bold
            });

            LanguageSelectionList = new ListView {
                BackgroundColor = Color.White,
                HeightRequest = 100,
                Footer = ""
            };
            LanguageSelectionList.ItemSelected += LanguageSelectionList_ItemSelected;
            divInner.Children.Add(LanguageSelectionList);

            var divButtons = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            var cancelContainer = new StackLayout { Padding = 10 };
            var cancelContainerTap = new TapGestureRecognizer();
            cancelContainerTap.Tapped += Cancel_Tapped;
            cancelContainer.GestureRecognizers.Add(cancelContainerTap);
            var lblLanguageSelectionCancel = new Label {
                Text = ((IMarkupExtension)new TranslateExtension { Text = "Cancel" }).ProvideValue(null) as string,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0, 0, 10, 0)
            };
            var cancelLabelTap = new TapGestureRecognizer();
            cancelLabelTap.Tapped += Cancel_Tapped;
            lblLanguageSelectionCancel.GestureRecognizers.Add(cancelLabelTap);
            cancelContainer.Children.Add(lblLanguageSelectionCancel);
            divButtons.Children.Add(cancelContainer);

            var okContainer = new StackLayout { Padding = 10 };
            var tapLanguageSelectionGesture = new TapGestureRecognizer();
            tapLanguageSelectionGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tapLanguageSelectionGesture.Tapped += TapGestureRecognizer_Tapped_4;
            okContainer.GestureRecognizers.Add(tapLanguageSelectionGesture);
            okContainer.Children.Add(new Label {
                Text = ((IMarkupExtension)new TranslateExtension { Text = "OK" }).ProvideValue(null) as string,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold
            });
            divButtons.Children.Add(okContainer);

            divInner.Children.Add(divButtons);
            LanguageDialouge.Children.Add(divInner);
            #endregion

            var rootGrid = new Grid();
            rootGrid.Children.Add(new ScrollView { Content = Layout });
            rootGrid.Children.Add(LanguageDialouge);
            Content = rootGrid;
        }
    }
}
