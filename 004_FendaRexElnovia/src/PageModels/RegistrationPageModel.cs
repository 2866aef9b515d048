/*
 * Backs the registration form. It holds bindable fields for personal details, a residential
 * address, a second address sent as the organisation's, an identity document number and upload
 * flags. It validates these fields, builds a Participant and submits it. RegisterCommand runs
 * RegisterCommand_Execute. That method may fill in FirmName, then calls AreInputsValid, which
 * starts ShowOrHideValidityMessagesAsync in the background to refresh the on-screen messages. If
 * the inputs are valid, it builds the Participant, adds a geolocation, runs a server uniqueness
 * check and calls the register endpoint. On an OK response it may upload the document and profile
 * picture, clears the form and goes to the home page. The int selectors hold positions in the list
 * properties, with -1 meaning nothing is chosen; this class reads those lists but never fills
 * them.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.Pages;
using FendaRex.Elnovia.Util;
using FreshMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FendaRex.Elnovia.PageModels
{
    /// <summary>
    /// FreshMvvm page model whose property setters raise PropertyChanged so the bound page updates.
    /// The validity-message properties are the texts shown under each field; an empty string means
    /// no error is shown.
    /// </summary>
    public class RegistrationPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Replaced with a new instance on each submission that passes validation, so no values
        /// carry over from an earlier attempt.
        /// </summary>
        private Participant participant;
        /// <summary>
        /// Used for the uniqueness checks and the register call. The uploads after a successful
        /// registration go through App.servicesClient instead.
        /// </summary>
        private readonly ServicesClient servicesClient = new ServicesClient();
        private string _pageTitle;
        private string _firstName;
        private string _firstnameValidityMessage;
        private string _lastname;
        private string _lastnameValidityMessage;
        private string _profileImageValidityMessage;
        /// <summary>
        /// -1 means no role is chosen. Any other value is used directly as an index into
        /// JobRolesList when the Participant is built.
        /// </summary>
        private int _role = -1;
        private string _roleValidityMessage;
        /// <summary>
        /// Starts at the current time rather than DateTime.MinValue, so the MinValue checks in
        /// validation do not flag an untouched date picker.
        /// </summary>
        private DateTime _dob = DateTime.Now;
        private string _dobValidityMessage;
        private string _mobilenumber = string.Empty;
        private string _mobilenumberValidityMessage;
        private string _sMobileNumberValidityMessage;
        /// <summary>
        /// Country, state and district selectors all start at -1, the "not chosen" marker that
        /// validation tests for. A chosen value is an index into the matching list property.
        /// </summary>
        private int _country = -1;
        private int _Scountry = -1;
        private string _countryValidityMessage;
        private string _sCountryValidityMessage;
        private int _state = -1;
        private int _sState = -1;
        private string _stateValidityMessage;
        private string _sstateValidityMessage;
        private int _district = -1;
        private int _Sdistrict = -1;
        private string _districtValidityMessage;
        private string _sDistrictValidityMessage;
        private string _pincode;
        private string _sPincode;
        private string _pincodeValidityMessage;
        private string _sPincodeValidityMessage;
        private string _chkValidityValidityMessage;
        private string _city = "";
        private string _sCity = "";
        private string _cityValidityMessage;
        private string _sCityValidityMessage;
        private string _firmName;
        private string _firmnameValidityMessage;
        private string _address1;
        private string _address1ValidityMessage;
        private string _sMobile;
        private string _orgEmail;
        private string _sAddress1;
        private string _sAddress1ValidityMessage;
        private string _sAddress2;
        private string _sAddress2ValidityMessage;
        private string _sAddress3;
        private string _sAddress3ValidityMessage;
        private string _address2;
        private string _address2ValidityMessage;
        private string _address3;
        private int _gender = -1;
        private int _maritalstatus = -1;
        private DateTime _doa = DateTime.Now;
        private string _doaValidityMessage;
        private string _identityTypeValidityMessage;
        /// <summary>
        /// Defaults to 0, unlike the other selectors, but clearAllControls sets it to -1.
        /// Validation does not read it; it reads IdentityTypeSelected and the AadharNo/DrivingNo
        /// markers instead.
        /// </summary>
        private int _identityType;
        private bool _identityTypeSelected;
        private string _emailid = string.Empty;
        private string _sEmailid;
        private string _emailidValidityMessage;
        private string _sEmailidValidityMessage;
        private string _pancard;
        private string _DrivingNo;
        private string _aadharNo;
        private string _uploadProofFileName;
        private string _pancardValidityMessage;
        private string _pANProofValidityMessage;
        private string _registerButtonText;
        private bool _isRegistrationInProgress;
        private bool _isSameAsUserDetails;

        /// <summary>
        /// base.Init must run first so FreshMvvm has set up the page model. The cast requires
        /// CurrentPage to be a RegistrationPage; any other page type throws InvalidCastException.
        /// Passing this to the page's pageModel field lets the page call back into this model
        /// directly.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            PageTitle = AppStrings.Registration.PageTitle;
            HideValidityMessages();
            ((RegistrationPage)CurrentPage).pageModel = this;
        }

        #region Properties

        public string PageTitle
        {
            get => this._pageTitle;
            set
            {
                this._pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        public string FirstName
        {
            get => this._firstName;

            set
            {
                this._firstName = value;
                RaisePropertyChanged("FirstName");
            }
        }

        public string FirstNameValidityMessage
        {
            get => this._firstnameValidityMessage;

            set
            {
                this._firstnameValidityMessage = value;
                RaisePropertyChanged("FirstNameValidityMessage");
            }
        }

        public string LastName
        {
            get => this._lastname;

            set
            {
                this._lastname = value;
                RaisePropertyChanged("LastName");
            }
        }

        public string LastNameValidityMessage
        {
            get => this._lastnameValidityMessage;

            set
            {
                this._lastnameValidityMessage = value;
                RaisePropertyChanged("LastNameValidityMessage");
            }
        }

        public string ProfileImageValidityMessage
        {
            get => this._profileImageValidityMessage;

            set
            {
                this._profileImageValidityMessage = value;
                RaisePropertyChanged("ProfileImageValidityMessage");
            }
        }

        /// <summary>
        /// The setter accepts any int without a range check. A value outside JobRolesList only
        /// fails later, when JobRolesList[Role] throws inside RegisterCommand_Execute and the outer
        /// catch clears the busy flag.
        /// </summary>
        public int Role
        {
            get => this._role;

            set
            {
                this._role = value;
                RaisePropertyChanged("Role");
            }
        }

        public string RoleValidityMessage
        {
            get => this._roleValidityMessage;

            set
            {
                this._roleValidityMessage = value;
                RaisePropertyChanged("RoleValidityMessage");
            }
        }

        public DateTime DateofBirth
        {
            get => this._dob;

            set
            {
                this._dob = value;
                RaisePropertyChanged("DateofBirth");
            }
        }

        public string DOBValidityMessage
        {
            get => this._dobValidityMessage;

            set
            {
                this._dobValidityMessage = value;
                RaisePropertyChanged("DOBValidityMessage");
            }
        }

        /// <summary>
        /// Checked twice: StringUtil.IsValidMobileNumber decides validity, and a well-formed number
        /// is also sent to CheckUniqueMobileNumberAsync when messages are refreshed.
        /// </summary>
        public string MobileNumber
        {
            get => this._mobilenumber;

            set
            {
                this._mobilenumber = value;
                RaisePropertyChanged("MobileNumber");
            }
        }

        public string MobileNumberValidityMessage
        {
            get => this._mobilenumberValidityMessage;

            set
            {
                this._mobilenumberValidityMessage = value;
                RaisePropertyChanged("MobileNumberValidityMessage");
            }
        }

        public string SMobileNumberValidityMessage
        {
            get => this._sMobileNumberValidityMessage;

            set
            {
                this._sMobileNumberValidityMessage = value;
                RaisePropertyChanged("SMobileNumberValidityMessage");
            }
        }

        /// <summary>
        /// Unlike State and District, this setter (and SCountry's) raises PropertyChanged only when
        /// the value actually changes, so setting the same index again does not notify bindings.
        /// </summary>
        public int Country
        {
            get => this._country;

            set
            {
                if (this._country != value)
                {
                    this._country = value;
                    RaisePropertyChanged("Country");
                }
            }
        }

        public int SCountry
        {
            get => this._Scountry;

            set
            {
                if (this._Scountry != value)
                {
                    this._Scountry = value;
                    RaisePropertyChanged("SCountry");
                }
            }
        }

        public string CountryValidityMessage
        {
            get => this._countryValidityMessage;

            set
            {
                this._countryValidityMessage = value;
                RaisePropertyChanged("CountryValidityMessage");
            }
        }

        public string SCountryValidityMessage
        {
            get => this._sCountryValidityMessage;

            set
            {
                this._sCountryValidityMessage = value;
                RaisePropertyChanged("SCountryValidityMessage");
            }
        }

        public int State
        {
            get => this._state;

            set
            {
                this._state = value;
                RaisePropertyChanged("State");
            }
        }

        public int SState
        {
            get => this._sState;

            set
            {
                this._sState = value;
                RaisePropertyChanged("SState");
            }
        }

        public string StateValidityMessage
        {
            get => this._stateValidityMessage;

            set
            {
                this._stateValidityMessage = value;
                RaisePropertyChanged("StateValidityMessage");
            }
        }

        public string SStateValidityMessage
        {
            get => this._sstateValidityMessage;

            set
            {
                this._sstateValidityMessage = value;
                RaisePropertyChanged("SStateValidityMessage");
            }
        }

        public int District
        {
            get => this._district;

            set
            {
                this._district = value;
                RaisePropertyChanged("District");
            }
        }

        public int SDistrict
        {
            get => this._Sdistrict;

            set
            {
                this._Sdistrict = value;
                RaisePropertyChanged("SDistrict");
            }
        }

        public string DistrictValidityMessage
        {
            get => this._districtValidityMessage;

            set
            {
                this._districtValidityMessage = value;
                RaisePropertyChanged("DistrictValidityMessage");
            }
        }

        public string SDistrictValidityMessage
        {
            get => this._sDistrictValidityMessage;

            set
            {
                this._sDistrictValidityMessage = value;
                RaisePropertyChanged("SDistrictValidityMessage");
            }
        }

        /// <summary>
        /// AreInputsValid requires exactly 6 characters here and in SPincode. For example, "56001"
        /// (5 characters) fails even though it is not empty.
        /// </summary>
        public string Pincode
        {
            get => this._pincode;

            set
            {
                this._pincode = value;
                RaisePropertyChanged("Pincode");
            }
        }

        public string SPincode
        {
            get => this._sPincode;

            set
            {
                this._sPincode = value;
                RaisePropertyChanged("SPincode");
            }
        }

        public string PincodeValidityMessage
        {
            get => this._pincodeValidityMessage;

            set
            {
                this._pincodeValidityMessage = value;
                RaisePropertyChanged("PincodeValidityMessage");
            }
        }

        public string SPincodeValidityMessage
        {
            get => this._sPincodeValidityMessage;

            set
            {
                this._sPincodeValidityMessage = value;
                RaisePropertyChanged("SPincodeValidityMessage");
            }
        }

        public string ChkValidityValidityMessage
        {
            get => this._chkValidityValidityMessage;

            set
            {
                this._chkValidityValidityMessage = value;
                RaisePropertyChanged("ChkValidityValidityMessage");
            }
        }

        /// <summary>
        /// A free-text value rather than a list index. It is copied into both ResidentialCity and
        /// City on the Participant.
        /// </summary>
        public string City
        {
            get => this._city;

            set
            {
                this._city = value;
                RaisePropertyChanged("City");
            }
        }

        /// <summary>
        /// Also free text, but it is sent to the server as OrgCityId.
        /// </summary>
        public string SCity
        {
            get => this._sCity;
            set
            {
                this._sCity = value;
                RaisePropertyChanged("SCity");
            }
        }

        public string CityValidityMessage
        {
            get => this._cityValidityMessage;
            set
            {
                this._cityValidityMessage = value;
                RaisePropertyChanged("CityValidityMessage");
            }
        }

        public string SCityValidityMessage
        {
            get => this._sCityValidityMessage;
            set
            {
                this._sCityValidityMessage = value;
                RaisePropertyChanged("SCityValidityMessage");
            }
        }

        public string FirmName
        {
            get => this._firmName;

            set
            {
                this._firmName = value;
                RaisePropertyChanged("FirmName");
            }
        }

        public string FirmNameValidityMessage
        {
            get => this._firmnameValidityMessage;

            set
            {
                this._firmnameValidityMessage = value;
                RaisePropertyChanged("FirmNameValidityMessage");
            }
        }

        public string Address1
        {
            get => this._address1;
            set
            {
                this._address1 = value;
                RaisePropertyChanged("Address1");
            }
        }

        public string Address1ValidityMessage
        {
            get => this._address1ValidityMessage;
            set
            {
                this._address1ValidityMessage = value;
                RaisePropertyChanged("Address1ValidityMessage");
            }
        }

        /// <summary>
        /// Optional. Validation checks its format only when it is non-empty, and it is sent as
        /// OrgMobile.
        /// </summary>
        public string SMobile
        {
            get => this._sMobile;

            set
            {
                this._sMobile = value;
                RaisePropertyChanged("SMobile");
            }
        }

        /// <summary>
        /// The setter trims its value, so assigning null throws NullReferenceException. The same
        /// holds for EmailID, SEmailID and PANCard. RegisterCommand_Execute sends SEmailID, not
        /// this property, as participant.OrgEmail.
        /// </summary>
        public string OrgEmail
        {
            get => this._orgEmail;

            set
            {
                this._orgEmail = value.Trim();
                RaisePropertyChanged("OrgEmail");
            }
        }

        public string SAddress1
        {
            get => this._sAddress1;
            set
            {
                this._sAddress1 = value;
                RaisePropertyChanged("SAddress1");
            }
        }

        public string SAddress1ValidityMessage
        {
            get => this._sAddress1ValidityMessage;
            set
            {
                this._sAddress1ValidityMessage = value;
                RaisePropertyChanged("SAddress1ValidityMessage");
            }
        }

        public string SAddress2
        {
            get => this._sAddress2;
            set
            {
                this._sAddress2 = value;
                RaisePropertyChanged("SAddress2");
            }
        }

        public string SAddress2ValidityMessage
        {
            get => this._sAddress2ValidityMessage;
            set
            {
                this._sAddress2ValidityMessage = value;
                RaisePropertyChanged("SAddress2ValidityMessage");
            }
        }

        public string SAddress3
        {
            get => this._sAddress3;
            set
            {
                this._sAddress3 = value;
                RaisePropertyChanged("SAddress3");
            }
        }

        public string SAddress3ValidityMessage
        {
            get => this._sAddress3ValidityMessage;
            set
            {
                this._sAddress3ValidityMessage = value;
                RaisePropertyChanged("SAddress3ValidityMessage");
            }
        }

        public string Address2
        {
            get => this._address2;
            set
            {
                this._address2 = value;
                RaisePropertyChanged("Address2");
            }
        }

        public string Address2ValidityMessage
        {
            get => this._address2ValidityMessage;
            set
            {
                this._address2ValidityMessage = value;
                RaisePropertyChanged("Address2ValidityMessage");
            }
        }

        public string Address3
        {
            get => this._address3;
            set
            {
                this._address3 = value;
                RaisePropertyChanged("Address3");
            }
        }

        public int Gender
        {
            get => this._gender;
            set
            {
                this._gender = value;
                RaisePropertyChanged("Gender");
            }
        }

        public int MaritalStatus
        {
            get => this._maritalstatus;
            set
            {
                this._maritalstatus = value;
                RaisePropertyChanged("MaritalStatus");
            }
        }

        public DateTime DateofAnniversary
        {
            get => this._doa;
            set
            {
                this._doa = value;
                RaisePropertyChanged("DateofAnniversary");
            }
        }

        public string DOAValidityMessage
        {
            get => this._doaValidityMessage;

            set
            {
                this._doaValidityMessage = value;
                RaisePropertyChanged("DOAValidityMessage");
            }
        }

        public string IdentityTypeValidityMessage
        {
            get => this._identityTypeValidityMessage;

            set
            {
                this._identityTypeValidityMessage = value;
                RaisePropertyChanged("IdentityTypeValidityMessage");
            }
        }

        public int IdentityType
        {
            get => this._identityType;

            set
            {
                this._identityType = value;
                RaisePropertyChanged("IdentityType");
            }
        }

        /// <summary>
        /// When false, ShowOrHideValidityMessagesAsync shows the identity-proof message. This class
        /// never sets it to true; only outside callers do.
        /// </summary>
        public bool IdentityTypeSelected
        {
            get => this._identityTypeSelected;

            set
            {
                this._identityTypeSelected = value;
                RaisePropertyChanged("IdentityTypeSelected");
            }
        }

        /// <summary>
        /// Must pass StringUtil.IsValidEmailID for the form to be valid. An empty string fails that
        /// check, so the email is required.
        /// </summary>
        public string EmailID
        {
            get => this._emailid;
            set
            {
                this._emailid = value.Trim();
                RaisePropertyChanged("EmailID");
            }
        }

        public string SEmailID
        {
            get => this._sEmailid;
            set
            {
                this._sEmailid = value.Trim();
                RaisePropertyChanged("SEmailID");
            }
        }

        public string EmailIDValidityMessage
        {
            get => this._emailidValidityMessage;

            set
            {
                this._emailidValidityMessage = value;
                RaisePropertyChanged("EmailIDValidityMessage");
            }
        }

        public string SEmailIDValidityMessage
        {
            get => this._sEmailidValidityMessage;

            set
            {
                this._sEmailidValidityMessage = value;
                RaisePropertyChanged("SEmailIDValidityMessage");
            }
        }

        /// <summary>
        /// Holds the number for whichever identity document is selected, not only a PAN.
        /// RegisterCommand_Execute copies it into AadharNo, DrivingNo or PanNo on the Participant
        /// depending on the marker properties below.
        /// </summary>
        public string PANCard
        {
            get => this._pancard;
            set
            {
                this._pancard = value.Trim();
                RaisePropertyChanged("PANCard");
            }
        }

        /// <summary>
        /// Used as a marker: when it equals the literal "Driving License" (and AadharNo is not
        /// "Aadhar Card"), PANCard is treated as a driving licence number.
        /// </summary>
        public string DrivingNo
        {
            get => this._DrivingNo;
            set
            {
                this._DrivingNo = value;
                RaisePropertyChanged("DrivingNo");
            }
        }

        /// <summary>
        /// Used as a marker: when it equals the literal "Aadhar Card", PANCard is treated as an
        /// Aadhar number. This check is made before the driving licence check, so it wins if both
        /// markers are set.
        /// </summary>
        public string AadharNo
        {
            get => this._aadharNo;
            set
            {
                this._aadharNo = value;
                RaisePropertyChanged("AadharNo");
            }
        }

        public string UploadProofFileName
        {
            get => this._uploadProofFileName;
            set
            {
                this._uploadProofFileName = value;
                RaisePropertyChanged("UploadProofFileName");
            }
        }

        public string PANCardValidityMessage
        {
            get => this._pancardValidityMessage;

            set
            {
                this._pancardValidityMessage = value;
                RaisePropertyChanged("PANCardValidityMessage");
            }
        }

        public string PANProofValidityMessage
        {
            get => this._pANProofValidityMessage;

            set
            {
                this._pANProofValidityMessage = value;
                RaisePropertyChanged("PANProofValidityMessage");
            }
        }

        public string RegisterButtonText
        {
            get => this._registerButtonText;

            set
            {
                this._registerButtonText = value;
                RaisePropertyChanged("RegisterButtonText");
            }
        }

        /// <summary>
        /// Set to true once validation passes and the request starts. The error branches, the
        /// success path and the outer catch each set it back to false.
        /// </summary>
        public bool IsRegistrationInProgress
        {
            get => this._isRegistrationInProgress;

            set
            {
                this._isRegistrationInProgress = value;
                RaisePropertyChanged("IsRegistrationInProgress");
            }
        }

        public bool IsSameAsUserDetails
        {
            get => this._isSameAsUserDetails;

            set
            {
                this._isSameAsUserDetails = value;
                RaisePropertyChanged("IsSameAsUserDetails");
            }
        }

        /// <summary>
        /// Must be true for AreInputsValid to succeed. It also gates the document and
        /// profile-picture uploads after registration.
        /// </summary>
        public bool IsPANProofUploaded { get; set; }

        public bool IsProfilePicUploaded { get; set; }

        /// <summary>
        /// Raw bytes of the identity document, uploaded under the label "PAN" after a successful
        /// registration.
        /// </summary>
        public byte[] PANByteData { get; set; }

        public byte[] imgByteData { get; set; }

        /// <summary>
        /// Indexed by Role. Together with the lists below, it must be filled, in the same order as
        /// the picker items, before a submission reaches the Participant-building step.
        /// </summary>
        public List<JobRole> JobRolesList { get; set; }

        public List<AllCountryDialCode> DialCodeList { get; set; }

        public List<Country> CountryList { get; set; }

        public List<State> StatesList { get; set; }

        public List<District> DistrictList { get; set; }

        public List<City> CityList { get; set; }

        /// <summary>
        /// The second-address lists are indexed by SCountry, SState and SDistrict. The residential
        /// lists above are indexed by Country, State and District.
        /// </summary>
        public List<Country> SCountryList { get; set; }

        public List<State> SStatesList { get; set; }

        public List<District> SDistrictList { get; set; }

        public List<City> SCityList { get; set; }

        public List<Organisation> FirmnameList { get; set; }
        #endregion

        #region Commands

        /// <summary>
        /// Each read creates a new Command. Its delegate starts the async void method without
        /// awaiting it, so failures must be handled inside RegisterCommand_Execute, whose outer
        /// catch does this.
        /// </summary>
        public Command RegisterCommand
        {
            get
            {
                return new Command(() =>
                {
                    RegisterCommand_Execute();
                });
            }
        }
        #endregion

        #region Command Implementation

        /// <summary>
        /// Validates the form, submits the registration and handles the outcome. It goes through
        /// two server calls in order, a uniqueness check and then the registration, and a
        /// BadRequest from either stops the flow with an alert. The final alert and navigation
        /// happen only on an OK from the registration call.
        /// </summary>
        private async void RegisterCommand_Execute()
        {
            try
            {
                // When no firm name is given but a first name and mobile number are, a firm name
                // is built from them before validation. For example, FirstName " A ", LastName "B"
                // and MobileNumber "9876543210" give "AB9876543210". A null LastName adds nothing,
                // because string concatenation treats null as empty.
                if (string.IsNullOrEmpty(FirmName) && !string.IsNullOrEmpty(FirstName)
                    && !string.IsNullOrEmpty(MobileNumber))
                {
                    FirmName = Convert.ToString(FirstName.Trim()) + Convert.ToString(LastName) + Convert.ToString(MobileNumber.Trim());
                }
                // AreInputsValid returns at once. The message refresh it starts runs on its own,
                // so the field messages may change after this branch has been chosen.
                if (AreInputsValid() == true)
                {
                    IsRegistrationInProgress = true;
                    this.participant = new Participant();
                    this.participant.FirstName = FirstName;
                    this.participant.LastName = LastName;
                    // The culture is fixed at en-GB, matching the culture used below to format the
                    // dates.
                    this.participant.Culture = "en-GB";
                    // Each indexer below trusts that the selector is a valid position in its list.
                    // Validation has already ruled out -1, but an index past the end throws, and
                    // the outer catch handles it.
                    this.participant.UserRole = JobRolesList[Role].Id;
                    // en-GB with "dd/MM/yyyy" gives day first. For example, 5 March 1990 becomes
                    // "05/03/1990" whatever the device culture is.
                    this.participant.DateofBirth = DateofBirth.ToString("dd/MM/yyyy", new CultureInfo("en-GB"));
                    this.participant.UserMobileNo = MobileNumber;
                    this.participant.ResidentialCountry = CountryList[Country].IsoCode;
                    this.participant.ResidentialState = StatesList[State].StateName;
                    this.participant.StateId = StatesList[State].StateID;
                    this.participant.ResidentialDistrict = DistrictList[District].DistrictName;
                    this.participant.DistrictId = DistrictList[District].DistrictID;
                    // The residential city is written to two Participant fields. The second
                    // address's city text goes to OrgCityId.
                    this.participant.ResidentialCity = City;
                    this.participant.City = City;
                    this.participant.OrgCityId = SCity;
                    this.participant.ResidentialPostalCode = Pincode;
                    this.participant.ResidentialAddress1 = Address1;
                    this.participant.ResidentialAddress2 = Address2;
                    this.participant.ResidentialAddress3 = Address3;
                    this.participant.OrgAddress1 = SAddress1;
                    this.participant.OrgAddress2 = SAddress2;
                    this.participant.OrgAddress3 = SAddress3;
                    // Only the second address's country ISO code is sent. Its state and district
                    // are sent as IDs further down.
                    this.participant.OrgCountry = SCountryList[SCountry].IsoCode;
                    this.participant.OrgMobile = SMobile;
                    this.participant.OrgEmail = SEmailID;
                    // -1 means no choice, so Gender stays unset on the Participant. Any other
                    // value indexes AppStrings.General.Gender; MaritalStatus below is handled the
                    // same way.
                    if (Gender != -1)
                    {
                        this.participant.Gender = Convert.ToString(AppStrings.General.Gender[Gender]);
                    }
                    if (MaritalStatus != -1)
                    {
                        this.participant.MaritalStatus = AppStrings.General.MaritalStatus[MaritalStatus].ToString();
                    }
                    // Sent whether or not the person is married. An untouched picker sends the
                    // date the page model was created or last cleared.
                    this.participant.DateofAnniversary = DateofAnniversary.ToString("dd/MM/yyyy", new CultureInfo("en-GB"));
                    this.participant.Email = EmailID.Trim();
                    // Only one Participant field gets the document number. For example, AadharNo
                    // "Aadhar Card" puts PANCard into participant.AadharNo and leaves PanNo unset
                    // by this method.
                    if (AadharNo == "Aadhar Card")
                    {
                        this.participant.AadharNo = PANCard;
                    }
                    else if (DrivingNo == "Driving License")
                    {
                        participant.DrivingNo = PANCard;
                    }
                    else
                    {
                        this.participant.PanNo = PANCard;
                    }
                    // The firm name, typed or built above, fills both organisation name fields.
                    this.participant.OrgName = FirmName;
                    this.participant.PrimaryOrganisationName = FirmName;
                    this.participant.OrgDistrictId = SDistrictList[SDistrict].DistrictID;
                    this.participant.OrgPincode = SPincode;
                    this.participant.OrgStateId = SStatesList[SState].StateID;
                    // Adds latitude and longitude to the Participant when a location is available.
                    // Failures are swallowed there, so registration goes ahead without
                    // coordinates.
                    await GetGeoLocations(this.participant);
                    // Passes participant.PanNo, which this method sets only in the PAN branch, and
                    // PrimaryOrganisationId, which this method never sets. A null response or any
                    // status other than BadRequest lets the flow continue to registration.
                    var response = await this.servicesClient.CheckUniqueDataAsync(this.participant.Email, this.participant.UserMobileNo, this.participant.PrimaryOrganisationId, this.participant.PanNo);
                    if (response != null)
                    {
                        if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                        {
                            try
                            {
                                // The error body is expected to have a ModelState object with one
                                // string array per kind of conflict. The first non-null array,
                                // checked in the order user, mobile, PAN, email, gives the message
                                // shown, and only its first entry is used.
                                var registrationErrorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(response.Content);
                                string registrationError;
                                if (registrationErrorResponse.ModelState.participantRegistrationFormErrorUserExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorUserExist[0];
                                }
                                else if (registrationErrorResponse.ModelState.participantRegistrationFormErrorMobileExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorMobileExist[0];
                                }
                                else if (registrationErrorResponse.ModelState.participantRegistrationFormErrorPanExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorPanExist[0];
                                }
                                else if (registrationErrorResponse.ModelState.participantRegistrationFormErrorEmailExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorEmailExist[0];
                                }
                                else
                                {
                                    // Fallback when the body parses but none of the known error
                                    // arrays is present.
                                    registrationError = "Invalid Data";
                                }
                                IsRegistrationInProgress = false;
                                await CoreMethods.DisplayAlert("Error", registrationError, "OK");
                            }
                            catch (JsonException)
                            {
                                // A BadRequest body that is not valid JSON for
                                // ValidateErrorResponse is shown as the generic "user already
                                // exists" message.
                                IsRegistrationInProgress = false;
                                await CoreMethods.DisplayAlert("Error", AppStrings.Registration.UserAlreadyExistsValidityMessage, "Ok");
                            }
                            // Returning here skips registration, so a conflict reported by the
                            // check means no account is created.
                            return;
                        }
                    }
                    // The same response variable is reused, so the status checks below apply only
                    // to the registration call.
                    response = await this.servicesClient.RegisterAsync(this.participant);
                    if (response != null)
                    {
                        if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                        {
                            try
                            {
                                var registrationErrorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(response.Content);
                                string registrationError;
                                if (registrationErrorResponse.ModelState.participantRegistrationFormErrorUserExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorUserExist[0];
                                }
                                else if (registrationErrorResponse.ModelState.participantRegistrationFormErrorMobileExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorMobileExist[0];
                                }
                                else if (registrationErrorResponse.ModelState.participantRegistrationFormErrorPanExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorPanExist[0];
                                }
                                else if (registrationErrorResponse.ModelState.participantRegistrationFormErrorEmailExist != null)
                                {
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorEmailExist[0];
                                }
                                else if (registrationErrorResponse.ModelState.participantRegistrationFormErrorSubDistrubutorNotExist != null)
                                {
                                    // Only the registration call can report this error; the
                                    // uniqueness check above does not look for it.
                                    registrationError = registrationErrorResponse.ModelState.participantRegistrationFormErrorSubDistrubutorNotExist[0];
                                }
                                else
                                {
                                    registrationError = "Invalid Data";
                                }
                                IsRegistrationInProgress = false;
                                await CoreMethods.DisplayAlert("Error", registrationError, "OK");
                            }
                            catch (JsonException)
                            {
                                IsRegistrationInProgress = false;
                                await CoreMethods.DisplayAlert("Error", AppStrings.Registration.UserAlreadyExistsValidityMessage, "Ok");
                            }
                            return;
                        }
                    }
                    // Only an OK status shows success and goes to the home page. Any other status
                    // that is not BadRequest clears the busy flag and shows an error.
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        // Clears every value the app holds in Xamarin.Essentials SecureStorage,
                        // not only values from this form, before any uploads run.
                        SecureStorage.RemoveAll(); //removing secure storage
                        // Clears the bound fields before the uploads. Those uploads use
                        // PANByteData, imgByteData and UploadProofFileName, which clearAllControls
                        // leaves unchanged.
                        clearAllControls();
                        // The response body is read as UserData so that its id can identify the
                        // new user in the upload calls.
                        UserData RegisteredUserdata = JsonConvert.DeserializeObject<UserData>(response.Content);
                        // Validation already required this flag, so this branch normally runs. It
                        // wraps both uploads, so the profile picture is sent only when this flag
                        // is true.
                        if (IsPANProofUploaded == true)
                        {
                            try
                            {
                                // The document type is always sent as "PAN", even when the number
                                // was an Aadhar or driving licence number.
                                response = await App.servicesClient.UpdateUserDocProofAsync(RegisteredUserdata.id, PANByteData, this.UploadProofFileName, "PAN");
                                if (response != null)
                                {
                                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                                    {
                                        // Reads "fileName" from the JSON reply. If the key is
                                        // absent, the indexer returns null, ToString throws, and
                                        // the empty catch below skips the rest of this block.
                                        dynamic resultObj = JsonConvert.DeserializeObject<object>(response.Content);
                                        string fileName = ((JObject)resultObj)["fileName"].ToString();
                                        // The server's stored file name is linked to the user with
                                        // UpdatePanName only when it is non-empty. The first half
                                        // of this test repeats part of the second.
                                        if (fileName != "" && !string.IsNullOrEmpty(fileName))
                                        {
                                            response = await App.servicesClient.UpdatePanName(RegisteredUserdata.id, fileName);
                                        }
                                    }
                                }
                                // Runs even when the document upload returned a status other than
                                // OK. It sends the bearer token held in DataLayer.Data; nothing in
                                // this method fills that token.
                                response = await App.servicesClient.UpdateProfilePictureAsync(RegisteredUserdata.id, imgByteData, DataLayer.Data.userBearerToken);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Upload failures were swallowed above, so the user sees this success
                        // message even if neither upload completed.
                        IsRegistrationInProgress = false;
                        await CoreMethods.DisplayAlert("Success", "User Registered Successfully. Please follow the instructions sent to your registered email/SMS to complete your registration.", "Ok");
                        // Leaves the form by starting the home page from the drawer page instead
                        // of popping this page model.
                        LeftDrawerPage.Current.LaunchHomePage();
                    }
                    else
                    {
                        IsRegistrationInProgress = false;
                        await CoreMethods.DisplayAlert("Error", "Registration failed. Please try again.", "Ok");
                    }
                }
                else
                {
                    // The field messages come from the background refresh started in
                    // AreInputsValid, which may finish before or after this alert.
                    await CoreMethods.DisplayAlert("Error", "Please check the entered data.", "Ok");
                    IsRegistrationInProgress = false;
                }
            }
            catch (Exception)
            {
                IsRegistrationInProgress = false;
            }
        }

        //method to clear all the controls
        private void clearAllControls()
        {
            // Resets the bound form fields to their "empty" values: -1 for selectors and empty
            // strings for text. Country, SCountry, the upload flags, the byte arrays,
            // UploadProofFileName and the AadharNo/DrivingNo markers are not reset. The validity
            // messages are left as they were.
            FirstName = string.Empty;
            LastName = string.Empty;
            MobileNumber = string.Empty;
            FirmName = string.Empty;
            Role = -1;
            MaritalStatus = -1;
            Gender = -1;
            EmailID = string.Empty;
            // Sets -1 here, although the field's starting value is 0.
            IdentityType = -1;
            PANCard = string.Empty;
            Address1 = string.Empty;
            Address2 = string.Empty;
            Address3 = string.Empty;
            Pincode = string.Empty;
            State = -1;
            District = -1;
            City = "";
            SAddress1 = string.Empty;
            SAddress2 = string.Empty;
            SAddress3 = string.Empty;
            SState = -1;
            SDistrict = -1;
            SCity = "";
            SPincode = string.Empty;
            SMobile = string.Empty;
            SEmailID = string.Empty;
            // Both dates go back to the current time, not MinValue, which keeps the date-picker
            // defaults consistent with a fresh page.
            DateofBirth = DateTime.Now;
            DateofAnniversary = DateTime.Now;
        }
        /// <summary>
        /// Pops this page model from the FreshMvvm navigation stack as a non-modal page, with
        /// animation. It is public so the page can call it.
        /// </summary>
        public void GotoLaunchPage()
        {
            CoreMethods.PopPageModel(false, true);
        }

        /// <summary>
        /// Writes the device position onto the given Participant, or leaves it unchanged if the
        /// location cannot be read.
        /// </summary>
        private async Task GetGeoLocations(Participant participant)
        {
            try
            {
                // Medium accuracy. This call can throw when location is unsupported, turned off or
                // not permitted; each case is caught below and registration goes ahead without
                // coordinates.
                var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                if (location != null)
                {
                    // ToString uses the current culture, so the decimal separator in these strings
                    // depends on the device settings.
                    participant.Latitude = location.Latitude.ToString();
                    participant.Logitude = location.Longitude.ToString();
                }
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (FeatureNotEnabledException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// A lighter check that covers only the residential address. It returns true only when
        /// country, state and district are chosen and pincode, city, Address1 and Address2 are
        /// non-empty. Unlike AreInputsValid, it does not check the pincode length. It is public for
        /// use outside this class.
        /// </summary>
        public bool ValidateUserdetails()
        {
            try
            {
                bool returnvalue = false;
                if (Country != -1
                    && State != -1 && District != -1 && !string.IsNullOrEmpty(Pincode) && !string.IsNullOrEmpty(City) && !string.IsNullOrEmpty(Address1) && !string.IsNullOrEmpty(Address2))
                {
                    returnvalue = true;
                }
                return returnvalue;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Decides synchronously whether the form can be submitted. The checks are nested, so the
        /// first failing group leaves isValid false. Only when every earlier group passes do the
        /// marital-date check and the identity-number check run. The identity check has the final
        /// say on isValid.
        /// </summary>
        private bool AreInputsValid()
        {
            try
            {
                // Started on the thread pool and not awaited. The message properties are therefore
                // updated from a background thread, possibly after this method returns, and any
                // failure there is swallowed inside that method.
                System.Threading.Tasks.Task.Run(async () =>
                {
                    await ShowOrHideValidityMessagesAsync();
                });
                bool isValid = false;
                // The first group needs both names, both uploads and a role. FirmName is not
                // checked here, although the message refresh reports when it is empty.
                if (!string.IsNullOrEmpty(FirstName)
                        && !string.IsNullOrEmpty(LastName) && (IsPANProofUploaded == true) && (IsProfilePicUploaded == true)
                         && Role != -1)
                {
                    if (
                        !string.IsNullOrEmpty(DateofBirth.ToString()) && (DateofBirth != DateTime.MinValue) &&
                        (Country != -1)
                            && (State != -1) && (District != -1) && !string.IsNullOrEmpty(Pincode) && !string.IsNullOrEmpty(SPincode) && !string.IsNullOrEmpty(City)
                        && !string.IsNullOrEmpty(Address1) && !string.IsNullOrEmpty(Address2) && !string.IsNullOrEmpty(SAddress1) && !string.IsNullOrEmpty(SAddress2)
                        && StringUtil.IsValidEmailID(EmailID)
                        && !string.IsNullOrEmpty(PANCard)
                         && !string.IsNullOrEmpty(MobileNumber)
                         && StringUtil.IsValidMobileNumber(MobileNumber))
                    {
                        // The second mobile number and second email are optional. Each passes when
                        // it is empty or well-formed.
                        if (string.IsNullOrEmpty(SMobile) || StringUtil.IsValidMobileNumber(SMobile))
                        {
                            if (string.IsNullOrEmpty(SEmailID) || StringUtil.IsValidEmailID(SEmailID))
                            {
                                // Both pincodes must be exactly 6 characters. Pincode and SPincode
                                // are known to be non-empty here, so Length cannot be taken on
                                // null.
                                if ((SCountry != -1) && (SState != -1) && (SDistrict != -1) && !string.IsNullOrEmpty(SCity) && Pincode.Length == 6 && SPincode.Length == 6)
                                {
                                    isValid = true;
                                    // Compares the display text at index MaritalStatus with
                                    // "Married". Only that text triggers the anniversary checks.
                                    if (MaritalStatus != -1)
                                    {
                                        if (AppStrings.General.MaritalStatus[MaritalStatus].ToString() == "Married")
                                        {
                                            if (string.IsNullOrEmpty(DateofAnniversary.ToString()) && DateofAnniversary != DateTime.MinValue)
                                            {
                                                isValid = false;
                                            }
                                        }
                                        // A married person's birth date must be strictly earlier
                                        // than the anniversary. For example, birth 1990-01-01 with
                                        // anniversary 1985-06-01 makes this method return false at
                                        // once, whatever the identity checks would say.
                                        if (AppStrings.General.MaritalStatus[MaritalStatus].ToString() == "Married" && DateofBirth >= DateofAnniversary)
                                        {
                                            return false;
                                        }
                                    }
                                    // The identity checks below can overwrite isValid with true.
                                    // A failed anniversary check has already returned false, so
                                    // it still decides the result.
                                    if (AadharNo == "Aadhar Card")
                                    {
                                        // The document type is picked from the marker properties,
                                        // just as in RegisterCommand_Execute. A valid number for
                                        // that type sets isValid to true, and a missing or
                                        // malformed one sets it to false and fills
                                        // PANCardValidityMessage.
                                        PANProofValidityMessage = !IsPANProofUploaded ? "Please upload Aadhar" : string.Empty;
                                        if (!string.IsNullOrWhiteSpace(PANCard))
                                        {
                                            if (!StringUtil.IsValidAdharNumber(PANCard))
                                            {
                                                isValid = false;
                                                PANCardValidityMessage = "Please enter a valid Aadhar number";
                                            }
                                            else
                                            {
                                                isValid = true;
                                                PANCardValidityMessage = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            isValid = false;
                                            PANCardValidityMessage = "Please enter a valid Aadhar number";
                                        }
                                    }
                                    else if (DrivingNo == "Driving License")
                                    {
                                        // This branch does not update PANProofValidityMessage; the
                                        // Aadhar and PAN branches do.
                                        if (!string.IsNullOrWhiteSpace(PANCard))
                                        {
                                            if (!StringUtil.IsValidDrivingLicenseNumber(PANCard))
                                            {
                                                isValid = false;
                                                PANCardValidityMessage = "Please enter a valid Driving License";

                                            }
                                            else
                                            {
                                                PANCardValidityMessage = string.Empty;
                                                isValid = true;
                                            }
                                        }

                                        else
                                        {
                                            PANCardValidityMessage = "Please enter a valid Driving License";
                                            isValid = false;
                                        }
                                    }
                                    else
                                    {
                                        // Used when neither marker matches: the number must pass
                                        // StringUtil.IsValidPANCardNumber.
                                        PANProofValidityMessage = !IsPANProofUploaded ? AppStrings.Registration.PANProofValidityMessage : string.Empty;
                                        if (!string.IsNullOrWhiteSpace(PANCard))
                                        {
                                            if (!StringUtil.IsValidPANCardNumber(PANCard))
                                            {
                                                PANCardValidityMessage = "Please enter a valid Pan Card Number";
                                                isValid = false;
                                            }
                                            else
                                            {
                                                PANCardValidityMessage = string.Empty;
                                                isValid = true;
                                            }

                                        }
                                        else
                                        {
                                            PANCardValidityMessage = "Please enter a valid Pan Card Number";
                                            isValid = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Any exception during these checks makes the method return false, so the caller
                // shows "Please check the entered data."
                return isValid;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void HideValidityMessages()
        {
            try
            {
                ProfileImageValidityMessage = string.Empty;
                FirstNameValidityMessage = string.Empty;
                LastNameValidityMessage = string.Empty;
                RoleValidityMessage = string.Empty;
                DOBValidityMessage = string.Empty;
                CountryValidityMessage = string.Empty;
                StateValidityMessage = string.Empty;
                DistrictValidityMessage = string.Empty;
                SDistrictValidityMessage = string.Empty;
                PincodeValidityMessage = string.Empty;
                SPincodeValidityMessage = string.Empty;
                CityValidityMessage = string.Empty;
                SCityValidityMessage = string.Empty;
                FirmNameValidityMessage = string.Empty;
                Address1ValidityMessage = string.Empty;
                Address2ValidityMessage = string.Empty;
                SAddress1ValidityMessage = string.Empty;
                SAddress2ValidityMessage = string.Empty;
                EmailIDValidityMessage = string.Empty;
                SEmailIDValidityMessage = string.Empty;
                PANCardValidityMessage = string.Empty;
                DOAValidityMessage = string.Empty;
                IdentityTypeValidityMessage = string.Empty;
                DOBValidityMessage = string.Empty;
                PANProofValidityMessage = string.Empty;
                MobileNumberValidityMessage = string.Empty;
                SCountryValidityMessage = string.Empty;
                SStateValidityMessage = string.Empty;
                ChkValidityValidityMessage = string.Empty;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Recomputes the on-screen messages from the current field values; it does not decide
        /// validity. The required-field lines at the top set each message outright, to an error
        /// text or to empty. The conditional blocks after them only set error texts and never clear
        /// them. It can await a server call, and any exception ends the refresh quietly.
        /// </summary>
        private async Task ShowOrHideValidityMessagesAsync()
        {
            try
            {
                // Whitespace-only names count as missing here, while AreInputsValid rejects only
                // null or empty names. So "  " shows a message but can still pass validation.
                FirstNameValidityMessage = string.IsNullOrWhiteSpace(FirstName) ? AppStrings.Registration.FirstNameValidityMessage : string.Empty;
                LastNameValidityMessage = string.IsNullOrWhiteSpace(LastName) ? AppStrings.Registration.LastNameValidityMessage : string.Empty;
                RoleValidityMessage = Role == -1 ? AppStrings.Registration.JobRoleValidityMessage : string.Empty;
                DOBValidityMessage = (string.IsNullOrWhiteSpace(DateofBirth.ToString()) || DateofBirth == DateTime.MinValue) ? AppStrings.Registration.DateofBirthValidityMessage : string.Empty;
                CountryValidityMessage = Country == -1 ? AppStrings.Registration.CountryValidityMessage : string.Empty;
                StateValidityMessage = State == -1 ? AppStrings.Registration.StateValidityMessage : string.Empty;
                DistrictValidityMessage = District == -1 ? AppStrings.Registration.DistrictValidityMessage : string.Empty;
                SDistrictValidityMessage = SDistrict == -1 ? AppStrings.Registration.DistrictValidityMessage : string.Empty;
                PincodeValidityMessage = string.IsNullOrWhiteSpace(Pincode) ? AppStrings.Registration.PincodeValidityMessage : string.Empty;
                SPincodeValidityMessage = string.IsNullOrWhiteSpace(SPincode) ? AppStrings.Registration.PincodeValidityMessage : string.Empty;
                CityValidityMessage = string.IsNullOrEmpty(City) ? AppStrings.Registration.CityValidityMessage : string.Empty;
                SCityValidityMessage = string.IsNullOrEmpty(SCity) ? AppStrings.Registration.CityValidityMessage : string.Empty;
                FirmNameValidityMessage = string.IsNullOrWhiteSpace(FirmName) ? AppStrings.Registration.FirmNameValidityMessage : string.Empty;
                Address1ValidityMessage = string.IsNullOrWhiteSpace(Address1) ? AppStrings.Registration.Address1ValidityMessage : string.Empty;
                Address2ValidityMessage = string.IsNullOrWhiteSpace(Address2) ? AppStrings.Registration.Address2ValidityMessage : string.Empty;
                SAddress1ValidityMessage = string.IsNullOrWhiteSpace(SAddress1) ? AppStrings.Registration.SAddress1ValidityMessage : string.Empty;
                SAddress2ValidityMessage = string.IsNullOrWhiteSpace(SAddress2) ? AppStrings.Registration.SAddress2ValidityMessage : string.Empty;
                PANCardValidityMessage = string.IsNullOrWhiteSpace(PANCard) ? AppStrings.Registration.PANCardValidityMessage : string.Empty;
                MobileNumberValidityMessage = string.IsNullOrWhiteSpace(MobileNumber) ? AppStrings.Registration.MobileNumberRequiredValidityMessage : string.Empty;
                // The profile-picture requirement has a fixed English message rather than an
                // AppStrings entry.
                ProfileImageValidityMessage = !IsProfilePicUploaded ? "Please upload profile picture" : string.Empty;
                SCountryValidityMessage = SCountry == -1 ? AppStrings.Registration.CountryValidityMessage : string.Empty;
                SStateValidityMessage = SState == -1 ? AppStrings.Registration.StateValidityMessage : string.Empty;
                // An empty email gets the "required" message and a malformed one gets the format
                // message. A valid email leaves whatever message was already there.
                if (!string.IsNullOrWhiteSpace(EmailID))
                {
                    if (!StringUtil.IsValidEmailID(EmailID))
                    {
                        EmailIDValidityMessage = AppStrings.Registration.EmailIDValidityMessage;
                    }
                }
                else
                {
                    EmailIDValidityMessage = AppStrings.Registration.EmailIDRequiredValidityMessage;
                }
                // This test is repeated further down. Either copy sets the same message for a
                // non-empty, malformed second email.
                if (!StringUtil.IsValidEmailID(SEmailID) && !string.IsNullOrEmpty(SEmailID))
                {
                    SEmailIDValidityMessage = AppStrings.Registration.EmailIDValidityMessage;
                }
                // Uses the same marker priority as validation: Aadhar first, then driving licence,
                // then PAN. The proof-upload message text names the matching document.
                if (AadharNo == "Aadhar Card")
                {
                    PANProofValidityMessage = !IsPANProofUploaded ? "Please upload Aadhar" : string.Empty;
                    if (!string.IsNullOrWhiteSpace(PANCard))
                    {
                        if (!StringUtil.IsValidAdharNumber(PANCard))
                        {
                            PANCardValidityMessage = AppStrings.Registration.AadharCardValidityMessage;
                        }
                    }
                    else
                    {
                        PANCardValidityMessage = AppStrings.Registration.AadharCardRequiredValidityMessage;
                    }
                }
                else if (DrivingNo == "Driving License")
                {
                    PANProofValidityMessage = !IsPANProofUploaded ? "Please upload Driving License" : string.Empty;
                    if (!string.IsNullOrWhiteSpace(PANCard))
                    {
                        if (!StringUtil.IsValidDrivingLicenseNumber(PANCard))
                        {
                            PANCardValidityMessage = AppStrings.Registration.DrivingValidityMessage;
                        }
                    }
                    else
                    {
                        PANCardValidityMessage = AppStrings.Registration.DrivingLicenseRequiredValidityMessage;
                    }
                }
                else
                {
                    PANProofValidityMessage = !IsPANProofUploaded ? AppStrings.Registration.PANProofValidityMessage : string.Empty;
                    if (!string.IsNullOrWhiteSpace(PANCard))
                    {
                        if (!StringUtil.IsValidPANCardNumber(PANCard))
                        {
                            PANCardValidityMessage = AppStrings.Registration.PANCardValidityMessage;
                        }
                    }
                    else
                    {
                        PANCardValidityMessage = AppStrings.Registration.PANCardRequiredValidityMessage;
                    }
                }
                // Only a well-formed number is sent to the server. A BadRequest from
                // CheckUniqueMobileNumberAsync means the number is already registered. Any other
                // status leaves the message set earlier in this method.
                if (StringUtil.IsValidMobileNumber(MobileNumber))
                {
                    if ((await servicesClient.CheckUniqueMobileNumberAsync(MobileNumber)).StatusCode == HttpStatusCode.BadRequest)
                    {
                        MobileNumberValidityMessage = "Mobile number is already exists.";
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(MobileNumber))
                    {
                        MobileNumberValidityMessage = AppStrings.Registration.MobileNumberRequiredValidityMessage;
                    }
                    else
                    {
                        MobileNumberValidityMessage = AppStrings.Registration.MobileNumberValidityMessage;
                    }
                }
                // Checked only when a second mobile number was entered. The message is never
                // cleared here, so it stays after the number is corrected until
                // HideValidityMessages runs.
                if (!string.IsNullOrEmpty(SMobile) && !StringUtil.IsValidMobileNumber(SMobile))
                {
                    SMobileNumberValidityMessage = AppStrings.Registration.MobileNumberValidityMessage;
                }
                if (!string.IsNullOrEmpty(SEmailID) && !StringUtil.IsValidEmailID(SEmailID))
                {
                    SEmailIDValidityMessage = AppStrings.Registration.EmailIDValidityMessage;
                }
                if (MaritalStatus != -1)
                {
                    // && binds tighter than ||, so this reads as (married && empty text) ||
                    // anniversary == MinValue. A MinValue anniversary therefore shows the message
                    // for any chosen marital status.
                    if (AppStrings.General.MaritalStatus[MaritalStatus].ToString() == "Married" && string.IsNullOrEmpty(DateofAnniversary.ToString()) || DateofAnniversary == DateTime.MinValue)
                    {
                        DOAValidityMessage = AppStrings.Registration.DateofAnnivarsaryValidityMessage;
                    }
                    // This repeats the strictly-earlier rule from AreInputsValid. For example,
                    // equal birth and anniversary dates also show the message.
                    if (AppStrings.General.MaritalStatus[MaritalStatus].ToString() == "Married" && DateofBirth >= DateofAnniversary)
                    {
                        DOAValidityMessage = AppStrings.Registration.DateofAnnivarsaryValidityMessage;
                    }
                }
                // The message is set whenever the flag is false and is never cleared here.
                if (IdentityTypeSelected == false)
                {
                    IdentityTypeValidityMessage = AppStrings.Registration.IdentityProofValidityMessage;
                }
                // Only a non-empty pincode is checked for length; an empty one already has the
                // required message from above. For example, "5600" becomes "Pincode is Invalid".
                if (!String.IsNullOrWhiteSpace(Pincode) && Pincode.Length != 6)
                {
                    PincodeValidityMessage = "Pincode is Invalid";
                }
                if (!String.IsNullOrWhiteSpace(SPincode) && SPincode.Length != 6)
                {
                    SPincodeValidityMessage = "Pincode is Invalid";
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
