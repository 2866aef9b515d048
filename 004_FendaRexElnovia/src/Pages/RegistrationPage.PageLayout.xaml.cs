/*
 * Builds the registration form in code rather than from markup. It creates a vertical stack of
 * field groups, each made of a prompt, an input and a validity label, inside a scroll view, and
 * layers a busy overlay over it in a root grid. It then binds each value and message to the
 * binding context by property name and attaches the event handlers. Every control is created
 * before any wiring runs, because the wiring reads the fields those constructors assign.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Helpers;
using CarouselView.FormsPlugin.Abstractions;
using ImageCircle.Forms.Plugin.Abstractions;
using Microcharts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Multilingual;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;

namespace FendaRex.Elnovia.Pages
{
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// Each control is created once in InitializeComponent and kept so the page's handlers can
        /// reach it; most inputs pair with a label that shows the matching *ValidityMessage
        /// property.
        /// </summary>
        private CircleImage ProfilePicImage;
        private Label ProfileImageValidityMessage;
        private Span FirstNamePromptLabel;
        private Entry FirstNameEntry;
        private Label FirstNameValidityLabel;
        private Span LastNamePromptLabel;
        private Entry LastNameEntry;
        private Label LastNameValidityMessage;
        private Span MobileNumberPromptLabel;
        private Entry MobileNumberEntry;
        private Label MobileNumberValidityLabel;
        private Span FirmNamePromptLabel;
        private Entry entryFirmname;
        private Label FirmNameValidityLabel;
        private Label FirmNameInfo;
        private Span RolePromptLabel;
        private Picker JobRolePicker;
        private Label RoleValidityLabel;
        private Span DOBPromptLabel;
        private DatePicker DOBEntry;
        private Label DOBValidityLabel;
        private Label MaritalStatusPromptLabel;
        private Picker MaritalStatusPicker;
        /// <summary>
        /// Created hidden; it holds the anniversary prompt, date picker and message, so one
        /// IsVisible change shows or hides all three together.
        /// </summary>
        private StackLayout DOALayout;
        private Label DOAPromptLabel;
        private DatePicker DOAEntry;
        private Label DOAValidityLabel;
        private Label GenderPromptLabel;
        private Picker GenderPicker;
        private Span EmailIDPromptLabel;
        private Entry EmailIDEntry;
        private Label EmailIDValidityLabel;
        private Span IdentityTypePromtLabel;
        private Picker IdentityTypePicker;
        private Label IdentityTypeValidityLabel;
        /// <summary>
        /// Groups the identity number entry, its example text and the proof-file row so they sit in
        /// one container.
        /// </summary>
        private StackLayout stkAttachmentProof;
        private Span PANCardPromptLabel;
        private Entry PANCardEntry;
        private Label lblIdentityTypeExample;
        private Label PANCardValidityLabel;
        private Label PANProofPromptLabel;
        private Entry PANCardProofEntry;
        private Image PANProofIcon;
        private Label PANProofCriteriaLabel;
        private Label PANProofValidityLabel;
        private Label lblUserDetailsPromptLabel;
        private Span Address1PromptLabel;
        private Entry Address1Entry;
        private Label Address1CriteriaLabel;
        private Label Address1ValidityLabel;
        private Span Address2PromptLabel;
        private Entry Address2Entry;
        private Label Address2CriteriaLabel;
        private Label Address2ValidityLabel;
        private Label Address3PromptLabel;
        private Entry Address3Entry;
        private Label Address3CriteriaLabel;
        private Span CountryPromptLabel;
        private Picker CountryPicker;
        private Label CountryValidityLabel;
        private Span StatePromptLabel;
        private Picker StatesPicker;
        private Label StateValidityLabel;
        private Span DistrictPromptLabel;
        private Picker DistrictPicker;
        private Label DistrictValidityLabel;
        private Span CityPromptLabel;
        private Entry City;
        private Label CityValidityLabel;
        private Span PinCodePromptLabel;
        private Entry PincodeEntry;
        private Label PincodeValidityLabel;
        private Label lblOrganisationDetailsPromptLabel;
        /// <summary>
        /// Starts with "unchecked.png"; taps go to the checkbox handler, and only the message text
        /// is bound.
        /// </summary>
        private Image imgCheckBox;
        private Label ChkValidityLabel;
        private Span ShopNamePromptLabel;
        private Label ShopNamevalueLabel;
        private Label ShopNameValidityLabel;
        /// <summary>
        /// The S-prefixed controls mirror the personal address block and bind to S-prefixed model
        /// properties such as SAddress1 and SCountry.
        /// </summary>
        private Span SAddress1PromptLabel;
        private Entry SAddress1Entry;
        private Label SAddress1CriteriaLabel;
        private Label SAddress1ValidityLabel;
        private Span SAddress2PromptLabel;
        private Entry SAddress2Entry;
        private Label SAddress2CriteriaLabel;
        private Label SAddress2ValidityLabel;
        private Label SAddress3PromptLabel;
        private Entry SAddress3Entry;
        private Label SAddress3CriteriaLabel;
        private Span SCountryPromptLabel;
        private Picker SCountryPicker;
        private Label SCountryValidityLabel;
        private Span SStatePromptLabel;
        private Picker SStatesPicker;
        private Label SStateValidityLabel;
        private Span SDistrictPromptLabel;
        private Picker SDistrictPicker;
        private Label SDistrictValidityLabel;
        private Span SCityPromptLabel;
        private Entry SCity;
        private Label SCityValidityLabel;
        private Span SPinCodePromptLabel;
        private Entry SPincodeEntry;
        private Label SPincodeValidityLabel;
        private Span SMobileNumberPromptLabel;
        private Entry SMobile;
        private Label SMobileValidityLabel;
        private Span SEmailIDPromptLabel;
        private Entry SEmailIDEntry;
        private Label SEmailIDValidityLabel;
        private Label CaptchaTitleLabel;
        private Entry CaptchaEntry;
        private CustomGradientButton RegisterButton;
        /// <summary>
        /// Added to the root grid after the scroll view, so it draws on top of the form; both its
        /// visibility and the spinner follow IsRegistrationInProgress.
        /// </summary>
        private Grid indicatorLayout;
        private ActivityIndicator indicator;

        /// <summary>
        /// Bindings set up here by property name do nothing until a BindingContext is assigned;
        /// they resolve at that point.
        /// </summary>
        public RegistrationPage ()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Wraps the span in a one-span FormattedString, so later code can change the kept Span
        /// field's text while the label stays in the tree.
        /// </summary>
        private static Label PromptLabel(Span span, EventHandler tapped = null)
        {
            var label = new Label { FormattedText = new FormattedString { Spans = { span } } };
            // A null handler leaves the prompt without a recognizer, as with the name and mobile
            // prompts.
            if (tapped != null)
                label.GestureRecognizers.Add(Tap(tapped));
            return label;
        }

        /// <summary>
        /// The parameter becomes CommandParameter, which reaches the handler through
        /// TappedEventArgs.Parameter; for example, "PAN" is delivered to UploadPANCardProof_Tapped.
        /// </summary>
        private static TapGestureRecognizer Tap(EventHandler tapped, object parameter = null)
        {
            var tap = new TapGestureRecognizer { CommandParameter = parameter };
            tap.Tapped += tapped;
            return tap;
        }

        /// <summary>
        /// Appearing loads job roles and then countries in sequence, since each load is awaited.
        /// IdentityTypePicker binds OneWayToSource, so the model receives its index but cannot set
        /// it, unlike the other pickers, which bind SelectedIndex both ways.
        /// </summary>
        private void InitializeComponent()
        {
            var form = new StackLayout();

            form.Children.Add(ProfilePicImage = new CircleImage());
            form.Children.Add(ProfileImageValidityMessage = new Label());

            form.Children.Add(PromptLabel(FirstNamePromptLabel = new Span { Text = AppStrings.Registration.FirstnamePrompt }));
            form.Children.Add(FirstNameEntry = new Entry());
            form.Children.Add(FirstNameValidityLabel = new Label());

            form.Children.Add(PromptLabel(LastNamePromptLabel = new Span { Text = AppStrings.Registration.LastnamePrompt }));
            form.Children.Add(LastNameEntry = new Entry());
            form.Children.Add(LastNameValidityMessage = new Label());

            form.Children.Add(PromptLabel(MobileNumberPromptLabel = new Span { Text = AppStrings.Registration.MobileNumber }));
            form.Children.Add(MobileNumberEntry = new Entry());
            form.Children.Add(MobileNumberValidityLabel = new Label());

            form.Children.Add(PromptLabel(FirmNamePromptLabel = new Span { Text = AppStrings.Registration.FirmNamePrompt }, FirmnamePickerTapGestureRecognizer_Tapped));
            form.Children.Add(entryFirmname = new Entry());
            form.Children.Add(FirmNameValidityLabel = new Label());
            form.Children.Add(FirmNameInfo = new Label());

            form.Children.Add(PromptLabel(RolePromptLabel = new Span { Text = AppStrings.Registration.RolePrompt }, JobRoleTapGestureRecognizer_Tapped));
            form.Children.Add(JobRolePicker = new Picker());
            form.Children.Add(RoleValidityLabel = new Label());

            form.Children.Add(PromptLabel(DOBPromptLabel = new Span { Text = AppStrings.Registration.DOBPrompt }));
            form.Children.Add(DOBEntry = new DatePicker());
            form.Children.Add(DOBValidityLabel = new Label());

            form.Children.Add(MaritalStatusPromptLabel = new Label { Text = AppStrings.Registration.MaritalStatusPrompt });
            form.Children.Add(MaritalStatusPicker = new Picker());

            DOALayout = new StackLayout { IsVisible = false };
            DOALayout.Children.Add(DOAPromptLabel = new Label { Text = AppStrings.Registration.DOAPrompt });
            DOALayout.Children.Add(DOAEntry = new DatePicker());
            DOALayout.Children.Add(DOAValidityLabel = new Label());
            form.Children.Add(DOALayout);

            form.Children.Add(GenderPromptLabel = new Label { Text = AppStrings.Registration.GenderPrompt });
            form.Children.Add(GenderPicker = new Picker());

            form.Children.Add(PromptLabel(EmailIDPromptLabel = new Span { Text = AppStrings.Registration.EmailIDPrompt }));
            form.Children.Add(EmailIDEntry = new Entry());
            form.Children.Add(EmailIDValidityLabel = new Label());

            form.Children.Add(PromptLabel(IdentityTypePromtLabel = new Span { Text = AppStrings.Registration.IdentityTypePromt }, IdentityTypePickerTapGestureRecognizer_Tapped));
            form.Children.Add(IdentityTypePicker = new Picker());
            form.Children.Add(IdentityTypeValidityLabel = new Label());

            stkAttachmentProof = new StackLayout();
            stkAttachmentProof.Children.Add(PromptLabel(PANCardPromptLabel = new Span { Text = AppStrings.Registration.PANCardPrompt }));
            stkAttachmentProof.Children.Add(PANCardEntry = new Entry());
            stkAttachmentProof.Children.Add(lblIdentityTypeExample = new Label());
            stkAttachmentProof.Children.Add(PANCardValidityLabel = new Label());
            stkAttachmentProof.Children.Add(PANProofPromptLabel = new Label { Text = AppStrings.Registration.PANCardProof });
            var proofRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            proofRow.Children.Add(PANCardProofEntry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand });
            proofRow.Children.Add(PANProofIcon = new Image());
            stkAttachmentProof.Children.Add(proofRow);
            stkAttachmentProof.Children.Add(PANProofCriteriaLabel = new Label());
            stkAttachmentProof.Children.Add(PANProofValidityLabel = new Label());
            form.Children.Add(stkAttachmentProof);

            form.Children.Add(lblUserDetailsPromptLabel = new Label());

            form.Children.Add(PromptLabel(Address1PromptLabel = new Span { Text = AppStrings.Registration.Address1Prompt }));
            form.Children.Add(Address1Entry = new Entry());
            form.Children.Add(Address1CriteriaLabel = new Label());
            form.Children.Add(Address1ValidityLabel = new Label());

            form.Children.Add(PromptLabel(Address2PromptLabel = new Span { Text = AppStrings.Registration.Address2Prompt }));
            form.Children.Add(Address2Entry = new Entry());
            form.Children.Add(Address2CriteriaLabel = new Label());
            form.Children.Add(Address2ValidityLabel = new Label());

            form.Children.Add(Address3PromptLabel = new Label { Text = AppStrings.Registration.Address3Prompt });
            form.Children.Add(Address3Entry = new Entry());
            form.Children.Add(Address3CriteriaLabel = new Label());

            form.Children.Add(PromptLabel(CountryPromptLabel = new Span { Text = AppStrings.Registration.CountryPrompt }, CountryPickerTapGestureRecognizer_Tapped));
            form.Children.Add(CountryPicker = new Picker());
            form.Children.Add(CountryValidityLabel = new Label());

            form.Children.Add(PromptLabel(StatePromptLabel = new Span { Text = AppStrings.Registration.StatePrompt }, StatesPickerTapGestureRecognizer_Tapped));
            form.Children.Add(StatesPicker = new Picker());
            form.Children.Add(StateValidityLabel = new Label());

            form.Children.Add(PromptLabel(DistrictPromptLabel = new Span { Text = AppStrings.Registration.DistrictPrompt }, DistrictPickerTapGestureRecognizer_Tapped));
            form.Children.Add(DistrictPicker = new Picker());
            form.Children.Add(DistrictValidityLabel = new Label());

            form.Children.Add(PromptLabel(CityPromptLabel = new Span { Text = AppStrings.Registration.CityPrompt }, CityPickerTapGestureRecognizer_Tapped));
            form.Children.Add(City = new Entry());
            form.Children.Add(CityValidityLabel = new Label());

            form.Children.Add(PromptLabel(PinCodePromptLabel = new Span { Text = AppStrings.Registration.PincodePrompt }));
            form.Children.Add(PincodeEntry = new Entry());
            form.Children.Add(PincodeValidityLabel = new Label());

            form.Children.Add(lblOrganisationDetailsPromptLabel = new Label());
            form.Children.Add(imgCheckBox = new Image());
            form.Children.Add(ChkValidityLabel = new Label());

            form.Children.Add(PromptLabel(ShopNamePromptLabel = new Span()));
            form.Children.Add(ShopNamevalueLabel = new Label());
            form.Children.Add(ShopNameValidityLabel = new Label());

            form.Children.Add(PromptLabel(SAddress1PromptLabel = new Span { Text = AppStrings.Registration.SAddress1Prompt }));
            form.Children.Add(SAddress1Entry = new Entry());
            form.Children.Add(SAddress1CriteriaLabel = new Label());
            form.Children.Add(SAddress1ValidityLabel = new Label());

            form.Children.Add(PromptLabel(SAddress2PromptLabel = new Span { Text = AppStrings.Registration.SAddress2Prompt }));
            form.Children.Add(SAddress2Entry = new Entry());
            form.Children.Add(SAddress2CriteriaLabel = new Label());
            form.Children.Add(SAddress2ValidityLabel = new Label());

            form.Children.Add(SAddress3PromptLabel = new Label { Text = AppStrings.Registration.SAddress3Prompt });
            form.Children.Add(SAddress3Entry = new Entry());
            form.Children.Add(SAddress3CriteriaLabel = new Label());

            form.Children.Add(PromptLabel(SCountryPromptLabel = new Span { Text = AppStrings.Registration.SCountryPrompt }, SCountryPickerTapGestureRecognizer_Tapped));
            form.Children.Add(SCountryPicker = new Picker());
            form.Children.Add(SCountryValidityLabel = new Label());

            form.Children.Add(PromptLabel(SStatePromptLabel = new Span { Text = AppStrings.Registration.SStatePrompt }, SStatesPickerTapGestureRecognizer_Tapped));
            form.Children.Add(SStatesPicker = new Picker());
            form.Children.Add(SStateValidityLabel = new Label());

            form.Children.Add(PromptLabel(SDistrictPromptLabel = new Span { Text = AppStrings.Registration.SDistrictPrompt }, SDistrictPickerTapGestureRecognizer_Tapped));
            form.Children.Add(SDistrictPicker = new Picker());
            form.Children.Add(SDistrictValidityLabel = new Label());

            form.Children.Add(PromptLabel(SCityPromptLabel = new Span { Text = AppStrings.Registration.SCityPrompt }, SCityPickerTapGestureRecognizer_Tapped));
            form.Children.Add(SCity = new Entry());
            form.Children.Add(SCityValidityLabel = new Label());

            form.Children.Add(PromptLabel(SPinCodePromptLabel = new Span { Text = AppStrings.Registration.SPincodePrompt }));
            form.Children.Add(SPincodeEntry = new Entry());
            form.Children.Add(SPincodeValidityLabel = new Label());

            form.Children.Add(PromptLabel(SMobileNumberPromptLabel = new Span { Text = AppStrings.Registration.SMobile }));
            form.Children.Add(SMobile = new Entry());
            form.Children.Add(SMobileValidityLabel = new Label());

            form.Children.Add(PromptLabel(SEmailIDPromptLabel = new Span { Text = AppStrings.Registration.SEmailIDPrompt }));
            form.Children.Add(SEmailIDEntry = new Entry());
            form.Children.Add(SEmailIDValidityLabel = new Label());

            form.Children.Add(CaptchaTitleLabel = new Label { Text = AppStrings.Registration.CaptchaTitle });
            form.Children.Add(CaptchaEntry = new Entry());

            form.Children.Add(RegisterButton = new CustomGradientButton { Text = AppStrings.Registration.RegisterButtonText });

            var root = new Grid();
            root.Children.Add(new ScrollView { Content = form });
            indicatorLayout = new Grid();
            indicatorLayout.Children.Add(indicator = new ActivityIndicator());
            root.Children.Add(indicatorLayout);

            Content = root;

            // Wiring: values and messages bind to the page model (FreshMvvm sets it as the
            // BindingContext), events go to the handlers in RegistrationPage.xaml.cs and RegistrationPage.ShopAddressProofs.xaml.cs.
            var rulesItem = new ToolbarItem { Text = "Rules" };
            rulesItem.Activated += search_Activated;
            ToolbarItems.Add(rulesItem);
            Appearing += async (sender, e) => { await LoadJobRolesAsync(); await LoadCountriesAsync(); };
            this.SetBinding(TitleProperty, "PageTitle");

            ProfilePicImage.GestureRecognizers.Add(Tap(UploadProfileProof_Tapped));
            ProfileImageValidityMessage.SetBinding(Label.TextProperty, "ProfileImageValidityMessage");
            FirstNameEntry.SetBinding(Entry.TextProperty, "FirstName");
            FirstNameEntry.TextChanged += FirstNameEntry_TextChanged;
            FirstNameValidityLabel.SetBinding(Label.TextProperty, "FirstNameValidityMessage");
            LastNameEntry.SetBinding(Entry.TextProperty, "LastName");
            LastNameEntry.TextChanged += LastNameEntry_TextChanged;
            LastNameValidityMessage.SetBinding(Label.TextProperty, "LastNameValidityMessage");
            MobileNumberEntry.SetBinding(Entry.TextProperty, "MobileNumber");
            MobileNumberEntry.TextChanged += MobileNumberEntry_TextChanged;
            MobileNumberValidityLabel.SetBinding(Label.TextProperty, "MobileNumberValidityMessage");
            entryFirmname.SetBinding(Entry.TextProperty, "FirmName");
            entryFirmname.TextChanged += EntryFirmname_TextChanged;
            FirmNameValidityLabel.SetBinding(Label.TextProperty, "FirmNameValidityMessage");
            JobRolePicker.ItemDisplayBinding = new Binding("Description");
            JobRolePicker.SetBinding(Picker.SelectedIndexProperty, "Role");
            JobRolePicker.SelectedIndexChanged += JobRolePicker_SelectedIndexChanged;
            RoleValidityLabel.SetBinding(Label.TextProperty, "RoleValidityMessage");
            DOBEntry.SetBinding(DatePicker.DateProperty, "DateofBirth");
            DOBValidityLabel.SetBinding(Label.TextProperty, "DOBValidityMessage");
            MaritalStatusPromptLabel.GestureRecognizers.Add(Tap(MaritalStatusTapGestureRecognizer_Tapped));
            MaritalStatusPicker.ItemsSource = AppStrings.General.MaritalStatus;
            MaritalStatusPicker.SetBinding(Picker.SelectedIndexProperty, "MaritalStatus");
            MaritalStatusPicker.SelectedIndexChanged += MaritalStatusPicker_SelectedIndexChanged;
            DOAEntry.SetBinding(DatePicker.DateProperty, "DateofAnniversary");
            DOAValidityLabel.SetBinding(Label.TextProperty, "DOAValidityMessage");
            GenderPromptLabel.GestureRecognizers.Add(Tap(GenderPickerTapGestureRecognizer_Tapped));
            GenderPicker.ItemsSource = AppStrings.General.Gender;
            GenderPicker.SetBinding(Picker.SelectedIndexProperty, "Gender");
            EmailIDEntry.SetBinding(Entry.TextProperty, "EmailID");
            EmailIDEntry.TextChanged += EmailIDEntry_TextChanged;
            EmailIDEntry.Unfocused += Email_Unfocused;
            EmailIDValidityLabel.SetBinding(Label.TextProperty, "EmailIDValidityMessage");
            IdentityTypePicker.ItemsSource = AppStrings.General.IdentityType;
            IdentityTypePicker.SetBinding(Picker.SelectedIndexProperty, "IdentityType", BindingMode.OneWayToSource);
            IdentityTypePicker.SelectedIndexChanged += IdentityTypePicker_SelectedIndexChanged;
            IdentityTypeValidityLabel.SetBinding(Label.TextProperty, "IdentityTypeValidityMessage");
            PANCardEntry.SetBinding(Entry.TextProperty, "PANCard");
            PANCardEntry.TextChanged += PANCardEntry_TextChanged;
            PANCardValidityLabel.SetBinding(Label.TextProperty, "PANCardValidityMessage");
            PANProofIcon.GestureRecognizers.Add(Tap(UploadPANCardProof_Tapped, "PAN"));
            PANProofValidityLabel.SetBinding(Label.TextProperty, "PANProofValidityMessage");
            Address1Entry.SetBinding(Entry.TextProperty, "Address1");
            Address1Entry.TextChanged += Address1Entry_TextChanged;
            Address1ValidityLabel.SetBinding(Label.TextProperty, "Address1ValidityMessage");
            Address2Entry.SetBinding(Entry.TextProperty, "Address2");
            Address2Entry.TextChanged += Address2Entry_TextChanged;
            Address2ValidityLabel.SetBinding(Label.TextProperty, "Address2ValidityMessage");
            Address3Entry.SetBinding(Entry.TextProperty, "Address3");
            CountryPicker.ItemDisplayBinding = new Binding("FullName");
            CountryPicker.SetBinding(Picker.SelectedIndexProperty, "Country");
            CountryPicker.SelectedIndexChanged += CountryPicker_SelectedIndexChanged;
            CountryValidityLabel.SetBinding(Label.TextProperty, "CountryValidityMessage");
            StatesPicker.ItemDisplayBinding = new Binding("StateName");
            StatesPicker.SetBinding(Picker.SelectedIndexProperty, "State");
            StatesPicker.SelectedIndexChanged += StatesPicker_SelectedIndexChanged;
            StateValidityLabel.SetBinding(Label.TextProperty, "StateValidityMessage");
            DistrictPicker.ItemDisplayBinding = new Binding("DistrictName");
            DistrictPicker.SetBinding(Picker.SelectedIndexProperty, "District");
            DistrictPicker.SelectedIndexChanged += DistrictPicker_SelectedIndexChanged;
            DistrictValidityLabel.SetBinding(Label.TextProperty, "DistrictValidityMessage");
            City.SetBinding(Entry.TextProperty, "City");
            City.TextChanged += City_TextChanged;
            CityValidityLabel.SetBinding(Label.TextProperty, "CityValidityMessage");
            PincodeEntry.SetBinding(Entry.TextProperty, "Pincode");
            PincodeEntry.TextChanged += PincodeEntry_TextChanged;
            PincodeValidityLabel.SetBinding(Label.TextProperty, "PincodeValidityMessage");
            imgCheckBox.Source = "unchecked.png";
            imgCheckBox.GestureRecognizers.Add(Tap(CheckBoxTapGestureRecognizer_Tapped));
            ChkValidityLabel.SetBinding(Label.TextProperty, "ChkValidityValidityMessage");
            SAddress1Entry.SetBinding(Entry.TextProperty, "SAddress1");
            SAddress1Entry.TextChanged += SAddress1Entry_TextChanged;
            SAddress1ValidityLabel.SetBinding(Label.TextProperty, "SAddress1ValidityMessage");
            SAddress2Entry.SetBinding(Entry.TextProperty, "SAddress2");
            SAddress2Entry.TextChanged += SAddress2Entry_TextChanged;
            SAddress2ValidityLabel.SetBinding(Label.TextProperty, "SAddress2ValidityMessage");
            SAddress3Entry.SetBinding(Entry.TextProperty, "SAddress3");
            SCountryPicker.ItemDisplayBinding = new Binding("FullName");
            SCountryPicker.SetBinding(Picker.SelectedIndexProperty, "SCountry");
            SCountryPicker.SelectedIndexChanged += SCountryPicker_SelectedIndexChanged;
            SCountryValidityLabel.SetBinding(Label.TextProperty, "SCountryValidityMessage");
            SStatesPicker.ItemDisplayBinding = new Binding("StateName");
            SStatesPicker.SetBinding(Picker.SelectedIndexProperty, "SState");
            SStatesPicker.SelectedIndexChanged += SStatesPicker_SelectedIndexChanged;
            SStateValidityLabel.SetBinding(Label.TextProperty, "SStateValidityMessage");
            SDistrictPicker.ItemDisplayBinding = new Binding("DistrictName");
            SDistrictPicker.SetBinding(Picker.SelectedIndexProperty, "SDistrict");
            SDistrictPicker.SelectedIndexChanged += SDistrictPicker_SelectedIndexChanged;
            SDistrictValidityLabel.SetBinding(Label.TextProperty, "SDistrictValidityMessage");
            SCity.SetBinding(Entry.TextProperty, "SCity");
            SCity.TextChanged += SCity_TextChanged;
            SCityValidityLabel.SetBinding(Label.TextProperty, "SCityValidityMessage");
            SPincodeEntry.SetBinding(Entry.TextProperty, "SPincode");
            SPincodeEntry.TextChanged += SPincodeEntry_TextChanged;
            SPincodeValidityLabel.SetBinding(Label.TextProperty, "SPincodeValidityMessage");
            SMobile.SetBinding(Entry.TextProperty, "SMobile");
            SMobile.TextChanged += SMobileNumberEntry_TextChanged;
            SMobileValidityLabel.SetBinding(Label.TextProperty, "SMobileNumberValidityMessage");
            SEmailIDEntry.SetBinding(Entry.TextProperty, "SEmailID");
            SEmailIDEntry.TextChanged += SEmailIDEntry_TextChanged;
            SEmailIDEntry.Unfocused += SEmail_Unfocused;
            SEmailIDValidityLabel.SetBinding(Label.TextProperty, "SEmailIDValidityMessage");
            RegisterButton.SetBinding(Button.CommandProperty, "RegisterCommand");
            indicatorLayout.SetBinding(IsVisibleProperty, "IsRegistrationInProgress");
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsRegistrationInProgress");
        }
    }
}
