using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#if FOREIGN // MemberVM profile code of another app: out of the build
using FendaRex.Elnovia.Common;
#endif
using System.Threading.Tasks;
using FreshMvvm;
using FendaRex.Elnovia.PageModels;
using System.ComponentModel;
using FendaRex.Elnovia.Helpers;
using System.Net.Http;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using ImageCircle.Forms.Plugin.Abstractions;

namespace FendaRex.Elnovia.Pages
{
    public partial class NewEditProfilePage : ContentPage
    {
#if FOREIGN // MemberVM profile code of another app: out of the build
        #region MemberDeclarations

        /// <summary>
        /// Custom profile values read on load and sent back on update. The user never sees or edits
        /// them on this page.
        /// </summary>
        string OutstandingAchivements;
        string OutstandingAchivementNotes;
        string OutstandingAchivementImages;
        string OutstandingAchivementImageNotes;
        string Reference1;
        string Reference2;
        string Reference1Directors;
        string Reference1DateOfEmployment;
        string Reference2Directors;
        string Reference2DateOfEmployment;
        string MothersMaidenName;
        string NISupportingDocuments;
        string NISupportingDocumentsNotes;
        string NationalId;
        string Ethnicity;
        string GreenCard;
        string WorkVisa;
        string Sponsorship;
        string ImmigrationStatus;
        string Community;
        string CommunityOccupation;
        string Title;
        string HomeTown;
        string CareerTrack;
        string Employer;
        string OtherMedicalPractice;
        string RaAno;
        string BarCouncilId;
        string SchemePayId;
        string GMCROSnumber;
        string UDINNumber;
        string NMCpin;
        string GMCROSComputerStatusFileNoAT;
        string InsuranceExpDate;
        string InsuranceProvider;
        string Age;
        string AboutMe;
        string Degree;
        string Major;
        string Post;
        string Country;
        string Domain;
        string Bio;
        #endregion
        #region pagemodel
        /// <summary>
        /// The page model is assigned before its events are hooked and before it becomes the
        /// binding context.
        /// </summary>
        MemberVM _pageModel;
        #endregion
#endif

        #region Controls
        Grid ProfileDetailsGrid;
        CircleImage ProfilePicImage;
        Icon AddProfilePicButton;
        StackLayout stkUserDetails;
        Label UserNameLable;
        Label UserNameValueLabel;
        Span FirstNameLabel;
        Entry FirstNameEntry;
        Label FirstNameValidityLabel;
        Span LastNameLabel;
        Entry LastNameEntry;
        Label LastNameValidityLabel;
        Span EmailIdLabel;
        Entry EmailIdEntry;
        Label EmailIdValidityLabel;
        Span MobileNumberLabel;
        Entry MobileNumberEntry;
        Label MobileNumberValidityLabel;
        Label LanguageLabel;
        Label LanguageValueLabel;
        Label JobRoleLabel;
        Label JobRoleValueLabel;
        Label FirmNameLabel;
        Label FirmNameValueLabel;
        StackLayout UnusedStack;
        Label DateofBirthLabel;
        Label DateofBirthValueLabel;
        Label Address1Label;
        Label Address1ValueLabel;
        Label Address2Label;
        Label Address2ValueLabel;
        Label CountryLabel;
        Label CountryValueLabel;
        Label DistrictLabel;
        Label DistrictValueLabel;
        Label PincodeLabel;
        Label PincodeValueLabel;
        Label TelephoneLabel;
        Label TelephoneValueLabel;
        CustomGradientButton UpdateButton;
        Grid indicatorLayout;
        ActivityIndicator indicator;
        #endregion

#if FOREIGN // MemberVM profile code of another app: out of the build
        #region Constructor

        public NewEditProfilePage(MemberVM pagemodel)
        {
            InitializeComponent();
            _pageModel = pagemodel;

            //On page load get fresh user details from API and bind it to UI
            FreshEventHandler e2 = new FreshEventHandler(async delegate (object sender, FreshEventArgs args)
            {
             await GetMemberDetailsFromAPIAndBindUI();
            });


            // The button starts disabled and is enabled once the member details have loaded, and
            // again on the paths in the click and update handlers.
            UpdateButton.IsEnabled = false;
            _pageModel.PropertyChanged += PageModel_PropertyChanged;
            // The member details load when the page model raises INIT, not in the constructor. The
            // controls and the page model must therefore exist before that event fires.
            _pageModel.RegisterEvent(FreshMvvm.Constants.INIT, e2);

            ReadOnlyCollection<LocalesVM> locales = Localize.AvilableLocales;

            BindingContext = _pageModel;

            // The theme styles replace the defaults set in InitializeComponent. They must run
            // after it, because they restyle controls that it creates. Any theme value other than
            // dark or colour keeps the defaults.
            if (Preferences.Get(Constants.DESIGN_THEME, Constants.DEFAULT_THEME) == Constants.COLOR_THEME_DARK)
            {
                DarkThemeSetting();
            }
            else if (Preferences.Get(Constants.DESIGN_THEME, Constants.DEFAULT_THEME) == Constants.COLOR_THEME_COLOR)
            {
                ColorThemeSetting();
            }
        }
        #endregion
#endif

        #region Layout
        /// <summary>
        /// Builds the page in code instead of from XAML. Every control named here is also
        /// registered in the page's name scope at the end.
        /// </summary>
        void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = (Color)Application.Current.Resources["sectionDivider"];
            base.Title = "Edit Profile";

            ProfilePicImage = new CircleImage
            {
                HeightRequest = 250,
                WidthRequest = 250,
                Aspect = Aspect.AspectFill,
                FillColor = new Color(0.6, 0.6, 0.6)
            };
            AbsoluteLayout.SetLayoutBounds(ProfilePicImage, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ProfilePicImage, AbsoluteLayoutFlags.All);

            AddProfilePicButton = new Icon
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 60,
                WidthRequest = 60,
                BackgroundColor = Color.Black,
                Margin = new Thickness(0)
            };
            AddProfilePicButton.SetValue(Helpers.Icon.ResourceIdProperty, "FendaRex.Elnovia.Images.icon_camera.svg");
            AddProfilePicButton.SetValue(Frame.CornerRadiusProperty, 25f);
            AddProfilePicButton.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(8));
            AbsoluteLayout.SetLayoutBounds(AddProfilePicButton, new Rectangle(0.7, 1, 45, 45));
            AbsoluteLayout.SetLayoutFlags(AddProfilePicButton, AbsoluteLayoutFlags.PositionProportional);

            var profilePicLayout = new AbsoluteLayout();
            profilePicLayout.Children.Add(ProfilePicImage);
            profilePicLayout.Children.Add(AddProfilePicButton);

            var profilePicStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = (Color)Application.Current.Resources["sectionDivider"],
                Margin = new Thickness(0),
                Padding = new Thickness(20),
                HorizontalOptions = LayoutOptions.Fill
            };
            profilePicStack.Children.Add(profilePicLayout);
            Grid.SetRow(profilePicStack, 0);

            var detailsStack = new StackLayout
            {
                Margin = new Thickness(10, 20, 10, 20),
                Spacing = 5
            };

            UserNameLable = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(UserNameLable);
            UserNameValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(UserNameValueLabel);
            detailsStack.Children.Add(CreateDivider());

            FirstNameLabel = new Span { Style = (Style)Application.Current.Resources["promptLabelStyle"] };
            detailsStack.Children.Add(CreateRequiredLabel(FirstNameLabel));
            FirstNameEntry = CreateEntry("FirstName", null);
            detailsStack.Children.Add(FirstNameEntry);
            FirstNameValidityLabel = CreateValidityLabel("FirstNameValidityMessage");
            detailsStack.Children.Add(FirstNameValidityLabel);

            LastNameLabel = new Span { Style = (Style)Application.Current.Resources["promptLabelStyle"] };
            detailsStack.Children.Add(CreateRequiredLabel(LastNameLabel));
            LastNameEntry = CreateEntry("LastName", LastNameEntry_TextChanged);
            detailsStack.Children.Add(LastNameEntry);
            LastNameValidityLabel = CreateValidityLabel("LastNameValidityMessage");
            detailsStack.Children.Add(LastNameValidityLabel);

            EmailIdLabel = new Span { Style = (Style)Application.Current.Resources["promptLabelStyle"] };
            detailsStack.Children.Add(CreateRequiredLabel(EmailIdLabel));
            EmailIdEntry = CreateEntry("EmailID", null);
            detailsStack.Children.Add(EmailIdEntry);
            EmailIdValidityLabel = CreateValidityLabel("EmailIDValidityMessage");
            detailsStack.Children.Add(EmailIdValidityLabel);

            MobileNumberLabel = new Span { Style = (Style)Application.Current.Resources["promptLabelStyle"] };
            detailsStack.Children.Add(CreateRequiredLabel(MobileNumberLabel));
            MobileNumberEntry = CreateEntry("MobileNumber", null);
            MobileNumberEntry.IsEnabled = false;
            detailsStack.Children.Add(MobileNumberEntry);
            MobileNumberValidityLabel = CreateValidityLabel("MobileNumberValidityMessage");
            detailsStack.Children.Add(MobileNumberValidityLabel);

            LanguageLabel = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(LanguageLabel);
            LanguageValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(LanguageValueLabel);
            detailsStack.Children.Add(CreateDivider());

            JobRoleLabel = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(JobRoleLabel);
            JobRoleValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(JobRoleValueLabel);
            detailsStack.Children.Add(CreateDivider());

            FirmNameLabel = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(FirmNameLabel);
            FirmNameValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(FirmNameValueLabel);
            detailsStack.Children.Add(CreateDivider());

            UnusedStack = new StackLayout { IsVisible = false };
            DateofBirthLabel = CreateLabel("promptLabelStyle");
            UnusedStack.Children.Add(DateofBirthLabel);
            DateofBirthValueLabel = CreateLabel("entryFontFamily");
            UnusedStack.Children.Add(DateofBirthValueLabel);
            UnusedStack.Children.Add(CreateDivider());
            detailsStack.Children.Add(UnusedStack);

            Address1Label = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(Address1Label);
            Address1ValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(Address1ValueLabel);
            detailsStack.Children.Add(CreateDivider());

            Address2Label = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(Address2Label);
            Address2ValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(Address2ValueLabel);
            detailsStack.Children.Add(CreateDivider());

            CountryLabel = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(CountryLabel);
            CountryValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(CountryValueLabel);
            detailsStack.Children.Add(CreateDivider());

            DistrictLabel = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(DistrictLabel);
            DistrictValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(DistrictValueLabel);
            detailsStack.Children.Add(CreateDivider());

            PincodeLabel = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(PincodeLabel);
            PincodeValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(PincodeValueLabel);
            detailsStack.Children.Add(CreateDivider());

            TelephoneLabel = CreateLabel("promptLabelStyle");
            detailsStack.Children.Add(TelephoneLabel);
            TelephoneValueLabel = CreateLabel("entryFontFamily");
            detailsStack.Children.Add(TelephoneValueLabel);
            detailsStack.Children.Add(CreateDivider());

            UpdateButton = new CustomGradientButton
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 30, 0, 20),
                WidthRequest = 150,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Update" }).ProvideValue(null),
                TextColor = Color.White
            };
            UpdateButton.Clicked += UpdateButton_Clicked;

            stkUserDetails = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5),
                Spacing = 0,
                BackgroundColor = (Color)Application.Current.Resources["sectionDivider"]
            };
            stkUserDetails.Children.Add(detailsStack);
            stkUserDetails.Children.Add(UpdateButton);
            Grid.SetRow(stkUserDetails, 1);

            ProfileDetailsGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            ProfileDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(250) });
            ProfileDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ProfileDetailsGrid.Children.Add(profilePicStack);
            ProfileDetailsGrid.Children.Add(stkUserDetails);

            var contentStack = new StackLayout();
            contentStack.Children.Add(ProfileDetailsGrid);

            indicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };

            indicatorLayout = new Grid
            {
                IsVisible = false,
                BackgroundColor = Color.Transparent
            };
            indicatorLayout.Children.Add(indicator);

            var scrollGrid = new Grid { ColumnSpacing = 0 };
            scrollGrid.Children.Add(contentStack);
            scrollGrid.Children.Add(indicatorLayout);

            var scrollView = new ScrollView { Content = scrollGrid };

            var rootGrid = new Grid();
            rootGrid.Children.Add(scrollView);

            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, "ProfileDetailsGrid", ProfileDetailsGrid);
            RegisterElementName(nameScope, "ProfilePicImage", ProfilePicImage);
            RegisterElementName(nameScope, "AddProfilePicButton", AddProfilePicButton);
            RegisterElementName(nameScope, "stkUserDetails", stkUserDetails);
            RegisterElementName(nameScope, "UserNameLable", UserNameLable);
            RegisterElementName(nameScope, "UserNameValueLabel", UserNameValueLabel);
            RegisterElementName(nameScope, "FirstNameLabel", FirstNameLabel);
            RegisterElementName(nameScope, "FirstNameEntry", FirstNameEntry);
            RegisterElementName(nameScope, "FirstNameValidityLabel", FirstNameValidityLabel);
            RegisterElementName(nameScope, "LastNameLabel", LastNameLabel);
            RegisterElementName(nameScope, "LastNameEntry", LastNameEntry);
            RegisterElementName(nameScope, "LastNameValidityLabel", LastNameValidityLabel);
            RegisterElementName(nameScope, "EmailIdLabel", EmailIdLabel);
            RegisterElementName(nameScope, "EmailIdEntry", EmailIdEntry);
            RegisterElementName(nameScope, "EmailIdValidityLabel", EmailIdValidityLabel);
            RegisterElementName(nameScope, "MobileNumberLabel", MobileNumberLabel);
            RegisterElementName(nameScope, "MobileNumberEntry", MobileNumberEntry);
            RegisterElementName(nameScope, "MobileNumberValidityLabel", MobileNumberValidityLabel);
            RegisterElementName(nameScope, "LanguageLabel", LanguageLabel);
            RegisterElementName(nameScope, "LanguageValueLabel", LanguageValueLabel);
            RegisterElementName(nameScope, "JobRoleLabel", JobRoleLabel);
            RegisterElementName(nameScope, "JobRoleValueLabel", JobRoleValueLabel);
            RegisterElementName(nameScope, "FirmNameLabel", FirmNameLabel);
            RegisterElementName(nameScope, "FirmNameValueLabel", FirmNameValueLabel);
            RegisterElementName(nameScope, "UnusedStack", UnusedStack);
            RegisterElementName(nameScope, "DateofBirthLabel", DateofBirthLabel);
            RegisterElementName(nameScope, "DateofBirthValueLabel", DateofBirthValueLabel);
            RegisterElementName(nameScope, "Address1Label", Address1Label);
            RegisterElementName(nameScope, "Address1ValueLabel", Address1ValueLabel);
            RegisterElementName(nameScope, "Address2Label", Address2Label);
            RegisterElementName(nameScope, "Address2ValueLabel", Address2ValueLabel);
            RegisterElementName(nameScope, "CountryLabel", CountryLabel);
            RegisterElementName(nameScope, "CountryValueLabel", CountryValueLabel);
            RegisterElementName(nameScope, "DistrictLabel", DistrictLabel);
            RegisterElementName(nameScope, "DistrictValueLabel", DistrictValueLabel);
            RegisterElementName(nameScope, "PincodeLabel", PincodeLabel);
            RegisterElementName(nameScope, "PincodeValueLabel", PincodeValueLabel);
            RegisterElementName(nameScope, "TelephoneLabel", TelephoneLabel);
            RegisterElementName(nameScope, "TelephoneValueLabel", TelephoneValueLabel);
            RegisterElementName(nameScope, "UpdateButton", UpdateButton);
            RegisterElementName(nameScope, "indicatorLayout", indicatorLayout);
            RegisterElementName(nameScope, "indicator", indicator);

            Content = rootGrid;
        }

        /// <summary>
        /// Registers a code-built control under its field name so FindByName can find it, as the
        /// update handlers do for the indicator. An existing StyleId is kept; only a missing one is
        /// set to the name.
        /// </summary>
        static void RegisterElementName(Xamarin.Forms.Internals.INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        static Label CreateLabel(string styleKey)
        {
            return new Label { Style = (Style)Application.Current.Resources[styleKey] };
        }

        static Label CreateValidityLabel(string bindingPath)
        {
            Label validityLabel = CreateLabel("validityErrorLabelStyle");
            validityLabel.SetBinding(Label.TextProperty, bindingPath);
            return validityLabel;
        }

        /// <summary>
        /// A prompt followed by a red "*" in the error style marks the field as required.
        /// </summary>
        static Label CreateRequiredLabel(Span promptSpan)
        {
            var formattedString = new FormattedString();
            formattedString.Spans.Add(promptSpan);
            formattedString.Spans.Add(new Span
            {
                Style = (Style)Application.Current.Resources["validityErrorLabelStyle"],
                Text = "*"
            });
            return new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = formattedString
            };
        }

        /// <summary>
        /// The entry is bound to the page model and also has a TextChanged handler. The handler
        /// validates input and writes to the page model only when the value passes.
        /// </summary>
        static Entry CreateEntry(string bindingPath, EventHandler<TextChangedEventArgs> textChanged)
        {
            var entry = new Entry { Style = (Style)Application.Current.Resources["entryFontFamily"] };
            entry.SetBinding(Entry.TextProperty, bindingPath);
            entry.TextChanged += textChanged;
            return entry;
        }

        /// <summary>
        /// A one-unit high grey rule. Its requested width of 1000 is limited by the parent's width.
        /// </summary>
        static BoxView CreateDivider()
        {
            return new BoxView
            {
                HeightRequest = 1,
                WidthRequest = 1000,
                Color = Color.Gray
            };
        }
        #endregion
#if FOREIGN // MemberVM profile code of another app: out of the build

        #region CustomMethods
        public async Task GetMemberDetailsFromAPIAndBindUI()
        {
            try
            {
                string UserId = await SecureStorage.GetAsync(Constants.USER_ID);

                // Int32.Parse throws if no user id is stored or it is not numeric. The catch below
                // then logs it and the page stays empty.
                string URLMemberDetails = ElnoviaServices.Services.Host.GetMemberById + "?UserId=" + Int32.Parse(UserId);

                var clientMemberDetails = new HttpClient();
                var response = await clientMemberDetails.GetAsync(URLMemberDetails);
                var result = await response.Content.ReadAsStringAsync();
                // The service returns a list of rows. Core profile fields come from the first row,
                // and custom fields are found by matching SelectedCustomDataFieldId in any row.
                List<UserVM> elnoviaUserData = JsonConvert.DeserializeObject<List<UserVM>>(result);

                // Each custom field takes the first row whose id matches and falls back to "" when
                // none does. These values are held only so UpdateMember can send them back
                // unchanged, since this page never shows or edits them.
                var referenceDetails =elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.REFERENCE1));
                Reference1 = referenceDetails != null ? referenceDetails.SelectedValue : "";
               
                var reference2Details = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.REFERENCE2));
                Reference2 = reference2Details != null ? reference2Details.SelectedValue : "";

                
                var reference1DirectorsDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.REFERENCE1DIRECTORS));
                Reference1Directors = reference1DirectorsDetails != null ? reference1DirectorsDetails.SelectedValue : "";

                var reference2DirectorsDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.REFERENCE2DIRECTORS));
                Reference2Directors = reference2DirectorsDetails != null ? reference2DirectorsDetails.SelectedValue : "";

                
                var reference1DateOfEmploymentDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.REFERENCE1DATEOFEMPLOYMENT));
                Reference1DateOfEmployment = reference1DateOfEmploymentDetails != null ? reference1DateOfEmploymentDetails.SelectedValue : "";

               var reference2DateOfEmploymentDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.REFERENCE2DATEOFEMPLOYMENT));
                Reference2DateOfEmployment = reference2DateOfEmploymentDetails != null ? reference2DateOfEmploymentDetails.SelectedValue : "";

                
                var nisupportingDocumentsDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.NISUPPORTINGDOCUMENTS));
                NISupportingDocuments = nisupportingDocumentsDetails != null ? nisupportingDocumentsDetails.SelectedValue : "";

                
                var nisupportingDocumentsNotesDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.NISUPPORTINGDOCUMENTSNOTES));
                NISupportingDocumentsNotes = nisupportingDocumentsNotesDetails != null ? nisupportingDocumentsNotesDetails.SelectedValue : "";

                
                var communityDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.COMMUNITY));
                Community = communityDetails != null ? communityDetails.SelectedValue : "";

                
                var communityOccupationDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.COMMUNITYOCCUPATION));
                CommunityOccupation = communityOccupationDetails != null ? communityOccupationDetails.SelectedValue : "";
                
                var titleDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.TITLE));
                Title = titleDetails != null ? titleDetails.SelectedValue : "";

               var hometowndetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.HOMETOWN));
                HomeTown = hometowndetails != null ? hometowndetails.SelectedValue : "";

                
                var careerTrackDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.CAREERTRACK));
                CareerTrack = careerTrackDetails != null ? careerTrackDetails.SelectedValue : "";

                
                var employerDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.EMPLOYER));
                Employer = employerDetails != null ? employerDetails.SelectedValue : "";

                
                var otherMedicalPracticeDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.OTHERMEDICALPRACTICE));
                OtherMedicalPractice = otherMedicalPracticeDetails != null ? otherMedicalPracticeDetails.SelectedValue : "";


                
                var raAnoDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.RAANO));
                RaAno = raAnoDetails != null ? raAnoDetails.SelectedValue : "";

                
                var barCouncilIdDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.BARCOUNCILID));
                BarCouncilId = barCouncilIdDetails != null ? barCouncilIdDetails.SelectedValue : "";

                var schemePayIdDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.SCHEMEPAYID));
                SchemePayId = schemePayIdDetails != null ? schemePayIdDetails.SelectedValue : "";

                
                var gmcrOSnumberDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.GMCROSNUMBER));
                GMCROSnumber = gmcrOSnumberDetails != null ? gmcrOSnumberDetails.SelectedValue : "";

                var udinNumberDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.UDINNUMBER));
                UDINNumber = udinNumberDetails != null ? udinNumberDetails.SelectedValue : "";

                var nmCpinDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.NMCPIN));
                NMCpin = nmCpinDetails != null ? nmCpinDetails.SelectedValue : "";

                
                var gmcrOSnumberComputerStatusFileNoATDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.GMCROSNUMBERCOMPUTERSTATUSFILENOAT));
                GMCROSComputerStatusFileNoAT = gmcrOSnumberComputerStatusFileNoATDetails != null ? gmcrOSnumberComputerStatusFileNoATDetails.SelectedValue : "";

                
                var insuranceExpDateDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.INSURANCEEXPDATE));
                InsuranceExpDate = insuranceExpDateDetails != null ? insuranceExpDateDetails.SelectedValue : "";

                var insuranceProviderDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.INSURANCEPROVIDER));
                InsuranceProvider = insuranceProviderDetails != null ? insuranceProviderDetails.SelectedValue : "";

                
                var mothermaidennameDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.MOTHERMAIDENNAME));
                MothersMaidenName = mothermaidennameDetails != null ? mothermaidennameDetails.SelectedValue : "";

                var nationalIdDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.NATIONALID));
                NationalId = nationalIdDetails != null ? nationalIdDetails.SelectedValue : "";

                var ethnicityDetails = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.ETHNICITY));
                Ethnicity = ethnicityDetails != null ? ethnicityDetails.SelectedValue : "";

                // Same "" fallback as above, written with the null-conditional operator. A missing
                // row and a null SelectedValue both end as "".
                GreenCard = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.GREENCARD))?.SelectedValue;
                if (GreenCard == null)
                {
                    GreenCard = "";
                }
                WorkVisa = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.WORKVISA))?.SelectedValue;
                if (WorkVisa == null)
                {
                    WorkVisa = "";
                }
                Sponsorship = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.SPONSORSHIP))?.SelectedValue;
                if (Sponsorship == null)
                {
                    Sponsorship = "";
                }

                ImmigrationStatus = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.IMMIGRATIONSTATUS))?.SelectedValue;
                if (ImmigrationStatus == null)
                {
                    ImmigrationStatus = "";
                }
                OutstandingAchivementImageNotes = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.OUTSTANDINGACHIEVEMENTIMAGENOTES))?.SelectedValue;
                if (OutstandingAchivementImageNotes == null)
                {
                    OutstandingAchivementImageNotes = "";
                }
                OutstandingAchivementImages = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.OUTSTANDINGACHIEVEMENTIMAGES))?.SelectedValue;
                if (OutstandingAchivementImages == null)
                {
                    OutstandingAchivementImages = "";
                }
                OutstandingAchivements = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.OUTSTANDINGACHIEVEMENTS))?.SelectedValue;
                if (OutstandingAchivements == null)
                {
                    OutstandingAchivements = "";
                }
                OutstandingAchivementNotes = elnoviaUserData.Find((item => item.SelectedCustomDataFieldId == Constants.OUTSTANDINGACHIEVEMENTNOTES))?.SelectedValue;
                if (OutstandingAchivementNotes == null)
                {
                    OutstandingAchivementNotes = "";
                }

            


                // Indexing the first row throws when the service returns an empty list. The catch
                // logs it and none of the controls below get filled.
                Age = elnoviaUserData[0].Age.ToString();
                AboutMe = elnoviaUserData[0].AboutMe;
                Degree = elnoviaUserData[0].Qualification;
                Major = elnoviaUserData[0].Major;
                Post = elnoviaUserData[0].Post;
                Country = elnoviaUserData[0].Country;
                Domain = elnoviaUserData[0].Domain;
                Bio = elnoviaUserData[0].Bio;

                // The back button is hidden, so leaving the page after a successful update goes
                // through the PopPage call in UpdateMember.
                NavigationPage.SetBackButtonTitle(this, "");
                base.Title = elnoviaUserData[0].ProfileName;
                NavigationPage.SetHasBackButton(this, false);
                // The details grid is disabled while the entries are filled and enabled again once
                // the page model is seeded. This keeps the user from typing while the values are
                // still being replaced.
                ProfileDetailsGrid.IsEnabled = false;

                // Prefixing "" turns a null value into an empty string before it reaches the
                // control. Setting an entry's Text also fires its TextChanged handler, which
                // validates the loaded value and copies it to the page model when it passes.
                string FirstNameText = "" + elnoviaUserData[0].FirstName;
                FirstNameEntry.Text = FirstNameText;

                string LastNameText = "" + elnoviaUserData[0].LastName;
                LastNameEntry.Text = LastNameText;

                string UserNameValueLabelText = "" + elnoviaUserData[0].ProfileName;
                UserNameValueLabel.Text = UserNameValueLabelText;

                string EmailIdEntryText = "" + elnoviaUserData[0].EmailID;
                EmailIdEntry.Text = EmailIdEntryText;

                string MobileNumberEntryText = "" + elnoviaUserData[0].MobileNumber;
                MobileNumberEntry.Text = MobileNumberEntryText;

                string LanguageValueLabelText = "" + elnoviaUserData[0].Language;
                LanguageValueLabel.Text = LanguageValueLabelText;

                string JobRoleValueLabelText = "" + elnoviaUserData[0].Occupation;
                JobRoleValueLabel.Text = JobRoleValueLabelText;

                string FirmNameValueLabelText = "" + elnoviaUserData[0].Company;
                FirmNameValueLabel.Text = FirmNameValueLabelText;

                if (elnoviaUserData[0].DateOfBirth.HasValue)
                {
                    // Shown as day-month-year, for example 5 March 1990 becomes "05-03-1990".
                    string DateofBirthLabelText = "" + elnoviaUserData[0].DateOfBirth.Value.ToString("dd-MM-yyyy");
                    DateofBirthValueLabel.Text = DateofBirthLabelText;
                }
                else
                {
                    // With no date of birth, both labels and their container are hidden.
                    DateofBirthLabel.IsVisible = false;
                    DateofBirthValueLabel.IsVisible = false;
                    UnusedStack.IsVisible = false;
                }

                string Address1ValueLabelText = "" + elnoviaUserData[0].AddressLine1;
                Address1ValueLabel.Text = Address1ValueLabelText;

                string Address2ValueLabelText = "" + elnoviaUserData[0].AddressLine2;
                Address2ValueLabel.Text = Address2ValueLabelText;

                string CountryValueLabelText = "" + elnoviaUserData[0].CountryName;
                CountryValueLabel.Text = CountryValueLabelText;

                string DistrictValueLabelText = "" + elnoviaUserData[0].District;
                DistrictValueLabel.Text = DistrictValueLabelText;

                string PincodeValueLabelText = "" + elnoviaUserData[0].ZipCode;
                PincodeValueLabel.Text = PincodeValueLabelText;

                string TelephoneValueLabelText = "" + elnoviaUserData[0].TelephoneNum;
                TelephoneValueLabel.Text = TelephoneValueLabelText;


                

               

                // Photo resolution: a silhouette path uses the bundled placeholder image. A value
                // already containing the media host is used as a full URI, and any other value is
                // treated as a file name under the media images path. The upper-casing makes these
                // matches case-insensitive. The same rules are repeated in ReloadMemberDataUI and
                // PageModel_PropertyChanged, so keep the three in step.
                if (String.IsNullOrEmpty(elnoviaUserData[0].ProfilePhoto) == false)
                {
                    string ProfilePhoto = "" + elnoviaUserData[0].ProfilePhoto;

                    if (ProfilePhoto.ToUpper().Contains("HTTPS://MEDIA.EXAMPLE/IMAGES/SILHOUETTE") || ProfilePhoto.ToUpper().Contains("../IMAGES/SILHOUETTE"))
                    {
                        ProfilePicImage.Source = ImageSource.FromResource("FendaRex.Elnovia.Images.Silhouette.png");
                    }
                    else
                    {
                        if (ProfilePhoto.ToUpper().Contains("MEDIA.EXAMPLE"))
                        {
                            // A zero cache validity makes a cached copy count as expired, so a
                            // changed photo at the same URI is fetched again. new Uri throws on a
                            // malformed value, which ends in the catch.
                            ProfilePicImage.Source = new UriImageSource
                            {
                                CachingEnabled = true,
                                Uri = new Uri(ProfilePhoto),
                                CacheValidity = TimeSpan.Zero
                            };
                        }
                        else
                        {
                            ProfilePhoto = "https://media.example/images/" + ProfilePhoto;
                            ProfilePicImage.Source = new UriImageSource
                            {
                                CachingEnabled = true,
                                Uri = new Uri(ProfilePhoto),
                                CacheValidity = TimeSpan.Zero
                            };
                        }
                    }
                }

                // The page model is seeded so that fields the user does not touch are submitted
                // with their loaded values. Some of these are also set by the TextChanged handlers
                // when the entries are filled.
                _pageModel.FirstName = elnoviaUserData[0].FirstName;
                _pageModel.MiddleName = elnoviaUserData[0].MiddleName;
                _pageModel.LastName = elnoviaUserData[0].LastName;
                _pageModel.Country = elnoviaUserData[0].CountryName;
                _pageModel.Email = elnoviaUserData[0].EmailID;
                _pageModel.City = elnoviaUserData[0].District;
                _pageModel.ProfilePhoto = elnoviaUserData[0].ProfilePhoto;

                Task.Delay(500);

                ProfileDetailsGrid.IsEnabled = true;
                UpdateButton.IsEnabled = true;

            }
            catch (Exception ex)
            {
                AppCenter.LogError(ex);
            }
        }

        /// <summary>
        /// Applies the same photo rules as the initial load to a given photo value. A null or empty
        /// value leaves the current image in place.
        /// </summary>
        public void ReloadMemberDataUI(string photo)
        {

            if (String.IsNullOrEmpty(photo) == false)
            {
                string ProfilePhoto = "" + photo;

                if (ProfilePhoto.ToUpper().Contains("HTTPS://MEDIA.EXAMPLE/IMAGES/SILHOUETTE") || ProfilePhoto.ToUpper().Contains("../IMAGES/SILHOUETTE"))
                {
                    ProfilePicImage.Source = ImageSource.FromResource("FendaRex.Elnovia.Images.Silhouette.png");
                }
                else
                {
                    if (ProfilePhoto.ToUpper().Contains("MEDIA.EXAMPLE"))
                    {
                        ProfilePicImage.Source = new UriImageSource
                        {
                            CachingEnabled = true,
                            Uri = new Uri(ProfilePhoto),
                            CacheValidity = TimeSpan.Zero
                        };
                    }
                    else
                    {
                        ProfilePhoto = "https://media.example/images/" + ProfilePhoto;
                        ProfilePicImage.Source = new UriImageSource
                        {
                            CachingEnabled = true,
                            Uri = new Uri(ProfilePhoto),
                            CacheValidity = TimeSpan.Zero
                        };
                    }
                }
            }
        }

        /// <summary>
        /// True only for absolute URIs with an http, https or file scheme. Relative names such as
        /// "photo.jpg" return false.
        /// </summary>
        public bool IsUrlValid(string source)
        {
            Uri uri;
            return Uri.TryCreate(source, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFile);
        }
        #endregion

        #region Events
        private void UpdateButton_Clicked(object sender, EventArgs e)
        {
            // The button stays disabled until validation fails or the update response is handled,
            // so repeated taps cannot queue more submissions in that time.
            UpdateButton.IsEnabled = false;
            FreshEventHandler e2 = new FreshEventHandler(async delegate (object s, FreshEventArgs args)
            {
                string UserId = await SecureStorage.GetAsync(Constants.USER_ID);

                // Submission needs all four validity messages to be exactly the empty string. The
                // TextChanged handlers set "" whenever input is accepted, so a message left null
                // would block the update just as an error text would.
                if (_pageModel.FirstNameValidityMessage == "" && _pageModel.LastNameValidityMessage == "" && _pageModel.EmailIDValidityMessage == "" && _pageModel.MobileNumberValidityMessage == "")
                {
                    ActivityIndicator indicator = this.FindByName<ActivityIndicator>("indicator");
                    Grid indicatorLayout = this.FindByName<Grid>("indicatorLayout");
                    indicator.IsRunning = true;
                    indicatorLayout.IsVisible = true;
                    await UpdateMember();
                }
                else
                {
                    ActivityIndicator indicator = this.FindByName<ActivityIndicator>("indicator");
                    Grid indicatorLayout = this.FindByName<Grid>("indicatorLayout");
                    indicator.IsRunning = false;
                    indicatorLayout.IsVisible = false;
                    UpdateButton.IsEnabled = true;
                    this.DisplayToastAsync(Localize.GetResourceText("_ValidateFormErrorMessage"), 5000);
                }
            });

            // The check and the update sit in a handler that the click runs directly.
            FreshIOC.Container.RegisterInstance<IFreshNavigationService>(new FreshMvvm.FreshNavigationService("MainPage"));

            e2(this, null);
        }
        protected async Task UpdateMember()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // Int32.Parse below throws when no numeric user id is stored. The catch then
                    // logs it, hides the indicator and enables the button.
                    string UserId = await SecureStorage.GetAsync(Constants.USER_ID);


                    UserVM updatememberdetails = new UserVM();

                    updatememberdetails.UserId = Int32.Parse(UserId);
                    updatememberdetails.FirstName = _pageModel.FirstName;
                    updatememberdetails.LastName = _pageModel.LastName;
                    updatememberdetails.DOB = _pageModel.DOB;
                    updatememberdetails.EmailID = _pageModel.Email;
                    updatememberdetails.MobileNumber = _pageModel.MobileNumber;
                    updatememberdetails.AboutMe = _pageModel.AboutMe;
                    updatememberdetails.Address1 = _pageModel.Address1;
                    updatememberdetails.Address2 = _pageModel.Address2;
                    updatememberdetails.City = _pageModel.City;
                    updatememberdetails.CountryCode = _pageModel.CountryCode;
                    updatememberdetails.DistrictCode = _pageModel.DistrictCode;
                    updatememberdetails.ZipCode = _pageModel.ZipCode;
                    updatememberdetails.Language = _pageModel.Language;
                    updatememberdetails.MotherTongue = _pageModel.MotherTongue;
                    updatememberdetails.Weight = _pageModel.Weight;
                    updatememberdetails.Height = _pageModel.Height;
                    updatememberdetails.MaritalStatus = _pageModel.MaritalStatus;
                    updatememberdetails.Religion = _pageModel.Religion;
                    updatememberdetails.Gender = _pageModel.Gender;
                    updatememberdetails.Race = _pageModel.Race;
                    updatememberdetails.Position = _pageModel.Position;
                    updatememberdetails.CurrentStatus = _pageModel.CurrentStatus;
                    updatememberdetails.Profession = _pageModel.Profession;
                    updatememberdetails.SubProfession = _pageModel.SubProfession;
                    updatememberdetails.Domain = _pageModel.Domain;
                    updatememberdetails.Company = _pageModel.Company;
                    updatememberdetails.Qualification = _pageModel.Qualification;
                    updatememberdetails.Designation = _pageModel.Designation;
                    updatememberdetails.Major = _pageModel.Major;
                    updatememberdetails.FamilyWealthStatus = _pageModel.FamilyWealthStatus;
                    updatememberdetails.Occupation = _pageModel.Occupation;
                    updatememberdetails.MonthlyIncome = _pageModel.MonthlyIncome;
                    updatememberdetails.AnnualIncome = _pageModel.AnnualIncome;
                    updatememberdetails.IncomeCurrency = _pageModel.IncomeCurrency;
                    updatememberdetails.AnnualFamilyIncome = _pageModel.AnnualFamilyIncome;
                    updatememberdetails.FamilyIncomeCurrency = _pageModel.FamilyIncomeCurrency;
                    updatememberdetails.TelephoneNum = _pageModel.TelephoneNum;
                    updatememberdetails.IncomeFrequency = _pageModel.IncomeFrequency;
                    updatememberdetails.FamilyIncomeFrequency = _pageModel.FamilyIncomeFrequency;
                    updatememberdetails.AnnualHouseHoldIncome = _pageModel.AnnualHouseHoldIncome;
                    updatememberdetails.HouseHoldIncomeCurrency = _pageModel.HouseHoldIncomeCurrency;
                    updatememberdetails.HouseHoldIncomeFrequency = _pageModel.HouseHoldIncomeFrequency;
                    updatememberdetails.SourceIncomeGenerated = _pageModel.SourceIncomeGenerated;
                    updatememberdetails.WhereDoYouSeeYourselfIn5Yrs = _pageModel.WhereDoYouSeeYourselfIn5Yrs;
                    updatememberdetails.WhereDoYouSeeYourselfIn10Yrs = _pageModel.WhereDoYouSeeYourselfIn10Yrs;

                    updatememberdetails.AboutInMyFamily = _pageModel.AboutInMyFamily;
                    updatememberdetails.WhoDoIWantToChairMarriage = _pageModel.WhoDoIWantToChairMarriage;
                    updatememberdetails.WhoRelationshipIWantToChairMarriage = _pageModel.WhoRelationshipIWantToChairMarriage;
                    updatememberdetails.WhatPronounDoYouUse = _pageModel.WhatPronounDoYouUse;
                    updatememberdetails.EmergencyContact = _pageModel.EmergencyContact;
                    updatememberdetails.FacebookProfileLink = _pageModel.FacebookLink;
                    updatememberdetails.InstagramProfileLink = _pageModel.InstagramLink;
                    updatememberdetails.TwitterProfileLink = _pageModel.TwitterLink;
                    updatememberdetails.LinkedInProfileLink = _pageModel.LinkedInLink;
                    // Custom data values are sent back as loaded, with "" for any field the
                    // service did not return.
                    updatememberdetails.OutstandingAchivements = OutstandingAchivements;
                    updatememberdetails.OutstandingAchivementNotes = OutstandingAchivementNotes;
                    updatememberdetails.OutstandingAchivementImages = OutstandingAchivementImages;
                    updatememberdetails.OutstandingAchivementImageNotes = OutstandingAchivementImageNotes;
                    updatememberdetails.Reference1 = Reference1;
                    updatememberdetails.Reference2 = Reference2;
                    updatememberdetails.Reference1Directors = Reference1Directors;
                    updatememberdetails.Reference1DateOfEmployment = Reference1DateOfEmployment;
                    updatememberdetails.Reference2Directors = Reference2Directors;
                    updatememberdetails.Reference2DateOfEmployment = Reference2DateOfEmployment;
                    updatememberdetails.MothersMaidenName = MothersMaidenName;
                    updatememberdetails.NISupportingDocuments = NISupportingDocuments;
                    updatememberdetails.NISupportingDocumentsNotes = NISupportingDocumentsNotes;
                    updatememberdetails.NationalId = NationalId;
                    updatememberdetails.Ethnicity = Ethnicity;
                    updatememberdetails.GreenCard = GreenCard;
                    updatememberdetails.WorkVisa = WorkVisa;
                    updatememberdetails.Sponsorship = Sponsorship;
                    updatememberdetails.ImmigrationStatus = ImmigrationStatus;
                    updatememberdetails.Community = Community;
                    updatememberdetails.CommunityOccupation = CommunityOccupation;
                    updatememberdetails.Title = Title;
                    updatememberdetails.HomeTown = HomeTown;
                    updatememberdetails.CareerTrack = CareerTrack;
                    updatememberdetails.Employer = Employer;
                    updatememberdetails.OtherMedicalPractice = OtherMedicalPractice;
                    updatememberdetails.RaAno = RaAno;
                    updatememberdetails.BarCouncilId = BarCouncilId;
                    updatememberdetails.SchemePayId = SchemePayId;
                    updatememberdetails.GMCROSnumber = GMCROSnumber;
                    updatememberdetails.UDINNumber = UDINNumber;
                    updatememberdetails.NMCpin = NMCpin;
                    updatememberdetails.GMCROSComputerStatusFileNoAT = GMCROSComputerStatusFileNoAT;
                    updatememberdetails.InsuranceExpDate = InsuranceExpDate;
                    updatememberdetails.InsuranceProvider = InsuranceProvider;

                    // The whole profile is posted as UTF-8 JSON. The reply is read as a UserVM,
                    // and only a Status of exactly "Error" counts as failure.
                    string url = ElnoviaServices.Services.Host.UpdateMemberExtended;
                    string json = JsonConvert.SerializeObject(updatememberdetails);
                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(url, content);
                    var responsedatastring = await response.Content.ReadAsStringAsync();

                    // An empty or non-JSON reply yields null or throws. Either case ends in the
                    // catch.
                    UserVM datas = JsonConvert.DeserializeObject<UserVM>(responsedatastring);

                    if (datas.Status == "Error")
                    {
                        ActivityIndicator indicator = this.FindByName<ActivityIndicator>("indicator");
                        Grid indicatorLayout = this.FindByName<Grid>("indicatorLayout");
                        indicator.IsRunning = false;
                        indicatorLayout.IsVisible = false;
                        UpdateButton.IsEnabled = true;
                       this.DisplayToastAsync(Localize.GetResourceText("_UpdateMemberProfileFailedMessage"), 5000);
                    }
                    else
                    {
                        ActivityIndicator indicator = this.FindByName<ActivityIndicator>("indicator");
                        Grid indicatorLayout = this.FindByName<Grid>("indicatorLayout");
                        indicator.IsRunning = false;
                        indicatorLayout.IsVisible = false;
                        UpdateButton.IsEnabled = true;

                        AppSettings _appSettings = new AppSettings();

                        // The page is popped before the stored user name and preferences are
                        // refreshed, so screens shown after it read the new name only once
                        // LoadPreferences completes.
                        await NavigationService.PopPage();
                        // The stored display name is first and last name joined by one space, for
                        // example "Ann Lee".
                        await SecureStorage.SetAsync(Constants.USER_NAME, _pageModel.FirstName + " " + _pageModel.LastName);
                        await _appSettings.LoadPreferences();
                        UserDialogs.Instance.ShowSuccess(Localize.GetResourceText("_UpdateMemberProfileMessage"), 5000);
                        AppCenter.TrackEvent("_UpdateMemberProfileMessage");
                        UpdateButton.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                AppCenter.LogError(ex);
                this.FindByName<ActivityIndicator>("indicator").IsRunning = false;
                this.FindByName<Grid>("indicatorLayout").IsVisible = false;
                UpdateButton.IsEnabled = true;
                this.DisplayToastAsync(Localize.GetResourceText("_UpdateMemberProfileFailedMessage"), 5000);
            }
        }

        public void FirstNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or whitespace-only text counts as valid and is copied into the page model, so
            // clearing the field submits an empty first name. Rejected text is not copied. The
            // page model keeps the last accepted value, so typing "Ann1" after "Ann" leaves
            // FirstName as "Ann" while the error shows.
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.NewTextValue, @"^[a-zA-Z]+$") && !String.IsNullOrWhiteSpace(e.NewTextValue))
            {
                _pageModel.FirstNameValidityMessage = Localize.GetResourceText("_OnlyLetters");
            }
            else
            {
                _pageModel.FirstNameValidityMessage = "";
                _pageModel.FirstName = e.NewTextValue;
            }
        }

        public void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same rule as the first name: ASCII letters only, so spaces, hyphens and accented
            // letters are rejected. Empty or whitespace input clears the message and is stored.
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.NewTextValue, @"^[a-zA-Z]+$") && !String.IsNullOrWhiteSpace(e.NewTextValue))
            {
                _pageModel.LastNameValidityMessage = Localize.GetResourceText("_OnlyLetters");

            }
            else
            {
                _pageModel.LastNameValidityMessage = "";
                _pageModel.LastName = e.NewTextValue;
            }
        }

        public void EmailIdEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.NewTextValue, @"^([a-z0-9_\.-]+)@([\da-z\.-]+)\.([a-z\.]{2,6})$", System.Text.RegularExpressions.RegexOptions.IgnoreCase) && !String.IsNullOrWhiteSpace(e.NewTextValue))
            {
                _pageModel.EmailIDValidityMessage = Localize.GetResourceText("_EmailFormatMessage");
            }
            else
            {
                _pageModel.EmailIDValidityMessage = "";
                _pageModel.Email = e.NewTextValue;
            }
        }

        public void MobileNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Digits only, so a leading "+" or spaces fail ("+441234" is rejected, "441234"
            // passes). The entry is disabled in the layout, so this runs mainly when the loaded
            // number is written into it.
            if (!System.Text.RegularExpressions.Regex.IsMatch(e.NewTextValue, @"^\d+$") && !String.IsNullOrWhiteSpace(e.NewTextValue))
            {
                _pageModel.MobileNumberValidityMessage = Localize.GetResourceText("_MobileFormatMessage");
            }
            else
            {
                _pageModel.MobileNumberValidityMessage = "";
                _pageModel.MobileNumber = e.NewTextValue;
            }
        }

        #endregion

        #region PageModelChangesHandling
        /// <summary>
        /// Refreshes the picture whenever the page model's ProfilePhoto changes to a non-empty
        /// value, using the same photo rules as the initial load. This includes the assignment made
        /// during that load.
        /// </summary>
        void PageModel_PropertyChanged(object sender, PropertyChangedEventArgs e)

        {
            if (e.PropertyName == "ProfilePhoto" && !String.IsNullOrEmpty(_pageModel.ProfilePhoto))
            {
                string ProfilePhoto = _pageModel.ProfilePhoto;

                if (ProfilePhoto.ToUpper().Contains("HTTPS://MEDIA.EXAMPLE/IMAGES/SILHOUETTE") || ProfilePhoto.ToUpper().Contains("../IMAGES/SILHOUETTE"))
                {
                    ProfilePicImage.Source = ImageSource.FromResource("FendaRex.Elnovia.Images.Silhouette.png");
                }
                else
                {
                    if (ProfilePhoto.ToUpper().Contains("MEDIA.EXAMPLE"))
                    {
                        ProfilePicImage.Source = new UriImageSource
                        {
                            CachingEnabled = true,
                            Uri = new Uri(ProfilePhoto),
                            CacheValidity = TimeSpan.Zero
                        };
                    }
                    else
                    {
                        ProfilePhoto = "https://media.example/images/" + ProfilePhoto;
                        ProfilePicImage.Source = new UriImageSource
                        {
                            CachingEnabled = true,
                            Uri = new Uri(ProfilePhoto),
                            CacheValidity = TimeSpan.Zero
                        };
                    }
                }
            }
        }
        #endregion

        #region ColorThemeMethods
        /// <summary>
        /// Colour theme: restyles every visible label and entry with its "...Color" style variant.
        /// </summary>
        void ColorThemeSetting()
        {
            BackgroundColor = StaticResource.GetStyleResource<Color>("backgroundColorColor");

            stkUserDetails.BackgroundColor = StaticResource.GetStyleResource<Color>("backgroundColorColor");

            UserNameLable.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            UserNameValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            FirstNameLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            FirstNameEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");
            FirstNameValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleColor");

            LastNameLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            LastNameEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");
            LastNameValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleColor");

            EmailIdLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            EmailIdEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");
            EmailIdValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleColor");

            MobileNumberLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            MobileNumberEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");
            MobileNumberValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleColor");

            LanguageLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            LanguageValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            JobRoleLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            JobRoleValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            FirmNameLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            FirmNameValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            DateofBirthLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            DateofBirthValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            Address1Label.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            Address1ValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            Address2Label.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            Address2ValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            CountryLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            CountryValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            DistrictLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            DistrictValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            PincodeLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            PincodeValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");

            TelephoneLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleColor");
            TelephoneValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyColor");
        }
        #endregion

        #region DarkThemeMethods
        /// <summary>
        /// Dark theme: restyles every visible label and entry with its "...Dark" style variant.
        /// </summary>
        void DarkThemeSetting()
        {
            BackgroundColor = StaticResource.GetStyleResource<Color>("backgroundColorDark");


            stkUserDetails.BackgroundColor = StaticResource.GetStyleResource<Color>("backgroundColorDark");

            UserNameLable.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            UserNameValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            FirstNameLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            FirstNameEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");
            FirstNameValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleDark");

            LastNameLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            LastNameEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");
            LastNameValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleDark");

            EmailIdLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            EmailIdEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");
            EmailIdValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleDark");

            MobileNumberLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            MobileNumberEntry.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");
            MobileNumberValidityLabel.Style = StaticResource.GetStyleResource<Style>("validityErrorLabelStyleDark");

            LanguageLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            LanguageValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            JobRoleLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            JobRoleValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            FirmNameLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            FirmNameValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            DateofBirthLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            DateofBirthValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            Address1Label.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            Address1ValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            Address2Label.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            Address2ValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            CountryLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            CountryValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            DistrictLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            DistrictValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            PincodeLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            PincodeValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");

            TelephoneLabel.Style = StaticResource.GetStyleResource<Style>("promptLabelStyleDark");
            TelephoneValueLabel.Style = StaticResource.GetStyleResource<Style>("entryFontFamilyDark");
        }
        #endregion
#endif
    }
}
