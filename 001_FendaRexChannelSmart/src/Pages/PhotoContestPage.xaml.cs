/*
 * Builds the contest photo page entirely in code: a title bar with a label and round logo, a
 * header image, an info panel whose contest name comes from the "ContestName" binding, four photo
 * slots and a submit button shown through the "btnVisibility" binding. InitializeComponent
 * assembles the layout and stores the controls in fields, and CreatePhotoBox builds each of the
 * four identical slots. All bindings resolve against whatever BindingContext the page is given.
 */
using System;
using FendaRex.Elnovia.DependencyServices;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class PhotoContestPage : ContentPage,IShare
    {
        public PhotoContestPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills fields such as imgContestImage, lblNoOfImage and the box, picker and image fields,
        /// so the constructor must run it before any handler reads them.
        /// </summary>
        private void InitializeComponent()
        {
            Color primaryColor = (Color)Application.Current.Resources["primaryColor"];

            var titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            titleLayout.Children.Add(new Label
            {
                Text = "Contests",
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.White
            });
            circlProfile = new CircleImage
            {
                Margin = new Thickness(5),
                Source = "Logo_home.png",
                HeightRequest = 45,
                Aspect = Aspect.AspectFill,
                WidthRequest = 45,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            titleLayout.Children.Add(circlProfile);
            NavigationPage.SetTitleView(this, titleLayout);

            var mainLayout = new StackLayout { BackgroundColor = primaryColor };

            var header = new RelativeLayout { HeightRequest = 150, BackgroundColor = primaryColor };
            imgContestImage = new Image { Aspect = Aspect.AspectFit };
            header.Children.Add(imgContestImage,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            header.Children.Add(new Grid(),
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            mainLayout.Children.Add(header);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = primaryColor
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var infoLayout = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#0052A3")
            };
            var contestNameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start
            };
            contestNameLabel.SetBinding(Label.TextProperty, "ContestName");
            infoLayout.Children.Add(contestNameLabel);
            lblNoOfImage = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.FillAndExpand };
            infoLayout.Children.Add(lblNoOfImage);
            lblUserInformation = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.FillAndExpand };
            infoLayout.Children.Add(lblUserInformation);
            infoLayout.Children.Add(new Label
            {
                TextColor = Color.White,
                Text = "You can click on the photo to delete photo",
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            Grid.SetRow(infoLayout, 1);
            contentGrid.Children.Add(infoLayout);

            var photosLayout = new StackLayout { Margin = new Thickness(10), BackgroundColor = Color.White };
            Grid.SetRow(photosLayout, 2);
            var photosFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BorderColor = primaryColor
            };
            GrdImage = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            box1 = CreatePhotoBox(Color.LightGray, FirstImageTap_Tapped, drp1_SelectedIndexChanged, "Drp1SelectedItem", primaryColor,
                out lblImg1Text, out imgFirstImage, out imgFirstImageShare, out lblpic1Text, out drp1);
            GrdImage.Children.Add(box1);
            box2 = CreatePhotoBox(Color.White, SecondImageTap_Tapped, drp2_SelectedIndexChanged, "Drp2SelectedItem", primaryColor,
                out lblImg2Text, out imgSecondImage, out imgSecondImageShare, out lblpic2Text, out drp2);
            GrdImage.Children.Add(box2);
            box3 = CreatePhotoBox(Color.LightGray, ThirdImageTap_Tapped, drp3_SelectedIndexChanged, "Drp3SelectedItem", primaryColor,
                out lblImg3Text, out imgThirdImage, out imgThirdImageShare, out lblpic3Text, out drp3);
            GrdImage.Children.Add(box3);
            box4 = CreatePhotoBox(Color.White, ForthImageTap_Tapped, drp4_SelectedIndexChanged, "Drp4SelectedItem", primaryColor,
                out lblImg4Text, out imgForthImage, out imgForthImageShare, out lblpic4Text, out drp4);
            GrdImage.Children.Add(box4);

            photosFrame.Content = GrdImage;
            photosLayout.Children.Add(photosFrame);
            contentGrid.Children.Add(photosLayout);

            var submitButton = new Button
            {
                HeightRequest = 50,
                Margin = new Thickness(10),
                CornerRadius = 5,
                BackgroundColor = Color.Orange,
                TextColor = Color.White,
                Text = "Submit Photos"
            };
            Grid.SetRow(submitButton, 3);
            submitButton.SetBinding(VisualElement.IsVisibleProperty, "btnVisibility");
            submitButton.Clicked += Button_Clicked;
            contentGrid.Children.Add(submitButton);

            mainLayout.Children.Add(contentGrid);
            Content = new ScrollView { Content = mainLayout };
        }

        /// <summary>
        /// Returns the slot's layout and passes its labels, images and picker back through out
        /// parameters, so the caller can keep each slot's controls in separate fields.
        /// </summary>
        private StackLayout CreatePhotoBox(Color background, EventHandler imageTapped, EventHandler pickerChanged, string selectedItemPath, Color primaryColor,
            out Label imageText, out Image image, out Image shareImage, out Label picText, out CustomPicker picker)
        {
            var box = new StackLayout
            {
                Spacing = 10,
                BackgroundColor = background,
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            imageText = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            box.Children.Add(imageText);

            var imageGrid = new Grid { RowSpacing = 0 };
            imageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // The upload image takes the caller's tap handler, which is how each slot gets its own
            // image-tap behaviour.
            image = new Image
            {
                ClassId = "1",
                Source = "upload.png",
                HeightRequest = 70,
                WidthRequest = 70,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(image, 0);
            var imageTap = new TapGestureRecognizer();
            imageTap.Tapped += imageTapped;
            image.GestureRecognizers.Add(imageTap);
            imageGrid.Children.Add(image);

            // The share icon starts hidden and sits in the same grid row as the upload image, so
            // when shown it overlays the photo's top-right corner.
            shareImage = new Image
            {
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 30,
                WidthRequest = 30,
                Source = "share.png"
            };
            Grid.SetRow(shareImage, 0);
            var shareTap = new TapGestureRecognizer();
            // Every slot's share icon raises the same handler, so that handler cannot tell slots
            // apart from its wiring alone.
            shareTap.Tapped += ShareTapGestureRecognizer_Tapped;
            shareImage.GestureRecognizers.Add(shareTap);
            imageGrid.Children.Add(shareImage);
            box.Children.Add(imageGrid);

            picText = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            box.Children.Add(picText);

            var pickerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15
            };

            picker = new CustomPicker
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 250,
                FontSize = 14
            };
            // The binding path is relative to the inherited BindingContext, for example
            // "Drp2SelectedItem" for the second slot.
            picker.SetBinding(Picker.SelectedItemProperty, selectedItemPath);
            picker.SelectedIndexChanged += pickerChanged;
            picker.SetValue(CustomPicker.ImageProperty, "arrowdownsmall.png");

            var pickerFrame = new Frame
            {
                CornerRadius = 25,
                BorderColor = primaryColor,
                Content = picker
            };
            // Binding the frame's visibility to the picker's IsVisible hides the rounded border
            // whenever the picker itself is hidden.
            pickerFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", source: picker));

            pickerLayout.Children.Add(pickerFrame);
            box.Children.Add(pickerLayout);
            return box;
        }
    }
}
