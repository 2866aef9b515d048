/*
 * Shows a member's reward history: the constructor resolves PointsHistoryPageModel from the
 * FreshMvvm container, makes it the binding context, builds the XAML, starts LoadPointsAsync and
 * listens for the model's "NOITEMFOUND" notice to show the empty-list label. Each appearance calls
 * loadPointEarnHistory again. CreatePointsHistoryCell builds one row in code, bound to the row's
 * MemberName, TotalPoints, MemberRole and StateIcon, with taps sent to
 * TapGestureRecognizer_Tapped. FindResource serves the row's styles and colours, checking page
 * resources before application resources.
 */
using System;
using System.Threading.Tasks;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.PageModels;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class PointsHistoryPage : ContentPage
    {
        public PointsHistoryPageModel ViewModel { get; set; }
        public PointsHistoryPage()
        {
            // The model is resolved before InitializeComponent so XAML bindings already find their
            // context, and ViewModel and BindingContext hold the same instance.
            BindingContext = ViewModel = FreshIOC.Container.Resolve<PointsHistoryPageModel>();

            InitializeComponent();
            this.Title = "Reward History";
            // The call is not awaited, so the constructor returns and the subscription below is
            // made before loading has finished.
            LoadPointsAsync();

            // Only a "NOITEMFOUND" message sent by a PointsHistoryPageModel reaches this handler.
            // Whatever the notice's state was before, it is visible when the handler ends.
            MessagingCenter.Subscribe<PointsHistoryPageModel>(this, "NOITEMFOUND", obj =>
            {
                norecordid.IsVisible = false;
                norecordid.IsVisible = true;
            });
        }

        /// <summary>
        /// Loads the earn history on each appearance, so a return from the filter page shows the
        /// saved filter.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            loadPointEarnHistory();
        }

        public async Task Init()
        {
            // With no resolved model nothing happens; otherwise the model gets null as its init
            // data. No await follows, so the returned task is already complete.
            if (ViewModel != null)
            {
                (ViewModel as PointsHistoryPageModel).Init(null);
            }
        }

        private ViewCell CreatePointsHistoryCell()
        {
            var itemLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 5, 0, 5),
                Padding = new Thickness(10)
            };
            // A dynamic resource, so the row's background follows later changes to that resource
            // key.
            itemLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "SellanexLightBlueBackground");

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TapGestureRecognizer_Tapped;
            // Binding to "." makes the row's whole bound item the command parameter the tap
            // handler receives.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            itemLayout.GestureRecognizers.Add(tapGesture);

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var memberNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("promptLabelStyle"),
                TextColor = (Color)FindResource("sectionContent"),
                FontSize = 14
            };
            memberNameLabel.SetBinding(Label.TextProperty, "MemberName");
            headerLayout.Children.Add(memberNameLabel);

            var totalPointsLabel = new Label
            {
                TextColor = (Color)FindResource("sectionContent"),
                FontSize = 14,
                Style = (Style)FindResource("promptLabelStyle"),
                HorizontalOptions = LayoutOptions.End
            };
            // The "0" custom format drops decimals by rounding, e.g. 12.6 shows as "13 Points".
            totalPointsLabel.SetBinding(Label.TextProperty, "TotalPoints", stringFormat: "{0:0} Points");
            headerLayout.Children.Add(totalPointsLabel);

            itemLayout.Children.Add(headerLayout);

            var detailLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var memberRoleLabel = new Label
            {
                TextColor = (Color)FindResource("sectionContent"),
                Style = (Style)FindResource("promptLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12
            };
            memberRoleLabel.SetBinding(Label.TextProperty, "MemberRole");
            detailLayout.Children.Add(memberRoleLabel);

            var stateImage = new Image
            {
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stateImage, 0);
            Grid.SetColumn(stateImage, 3);
            stateImage.SetBinding(Image.SourceProperty, "StateIcon");
            detailLayout.Children.Add(stateImage);

            itemLayout.Children.Add(detailLayout);

            // Every call builds a new tree with its own gesture recognizer, so no views are shared
            // between rows.
            return new ViewCell
            {
                View = itemLayout
            };
        }

        private object FindResource(string key)
        {
            object value;
            // Page resources are checked first, so a page-level key hides an application-level one
            // of the same name.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // The lookup's success is ignored: a missing key leaves value null, which is what the
            // method returns.
            Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }
    }
}
