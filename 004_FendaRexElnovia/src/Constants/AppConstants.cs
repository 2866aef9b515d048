/*
 * Holds the app's shared configuration and session state as public static members grouped in
 * nested classes. The members are relative service paths and templates whose numbered placeholders
 * ({0}, {1} and so on) are filled with String.Format or by appending a value; fixed string codes
 * for roles, menu and component types, authentication errors and messages; a few colors; and
 * mutable fields that pages read and write across screens. No field here is readonly or const, so
 * any value can be reassigned at run time, and every reader in the process sees the change.
 * Templates need their arguments in the order of the placeholder numbers, which is not always the
 * order in which the placeholders appear. The invoice claim filter is a set of static properties
 * that clearInvoiceFilter returns to a default state.
 */
using System;
using FendaRex.Elnovia.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Collections.Generic;

namespace FendaRex.Elnovia.Constants
{
    /// <summary>
    /// The class is not static but holds only static members and nested types, so every value is
    /// reached through the type name and an instance would carry no state of its own.
    /// </summary>
    public class AppConstants
    {
        /// <summary>
        /// AppVersion is internal, so only this assembly can read or reassign it. Because it is a
        /// static field rather than a const, a reassignment changes what every later reader gets.
        /// </summary>
        internal static string AppVersion = "1.0.92";

        /// <summary>
        /// Settings mixes two kinds of member: name strings whose values equal their own names, and
        /// session values that start at the defaults shown here and stay shared by all readers
        /// until code assigns them.
        /// </summary>
        public static class Settings
        {
	        /// <summary>
	        /// Until it is assigned, datePointsLoaded holds default(DateTime), which is
	        /// DateTime.MinValue. Any elapsed-time calculation against that value gives a span of
	        /// thousands of years.
	        /// </summary>
	        public static DateTime datePointsLoaded;
            /// <summary>
            /// One filter instance is created when Settings is first used and is shared by
            /// reference. A change to its properties is visible through every holder of that
            /// reference. If the field is replaced, references taken earlier still point to the old
            /// object.
            /// </summary>
            public static CouponClaimHistoryFilterSettings _searchFilter = new CouponClaimHistoryFilterSettings();
            /// <summary>
            /// Because cachedHub is an ObservableCollection, adding or removing items raises
            /// CollectionChanged for anything bound to it. Assigning a new collection to the field
            /// does not notify views still bound to the old one.
            /// </summary>
            public static ObservableCollection<HubComponentDisplayModel> cachedHub = new ObservableCollection<HubComponentDisplayModel>();
            public static bool isExperienceMarketPlace = false;

            /// <summary>
            /// Each string from Username through EarnHistoryFilters holds its own name. For
            /// example, Settings.Username yields the text "Username", not a person's user name.
            /// </summary>
            public static string Username = "Username";
            public static string Password = "Password";
            public static string Orgcode = "Orgcode";
            public static string ServicesRoot = "ServicesRoot";
            public static string InstanceUrl = "InstanceUrl";
            public static string OrgcodeForInstanceUrl = "OrgcodeForInstanceUrl";
            public static string Email = "Email";
            public static string Name = "Name";
            public static string MobileNumber = "MobileNumber";
            public static string InstanceInfo = "InstanceInfo";
            public static string UserInfo = "UserInfo";
            public static string ClaimFormFilters = "ClaimFormFilters";
            public static string MyAwardsFilters = "MyAwardsFilters";
            public static string EarnHistoryFilters = "EarnHistoryFilters";
            /// <summary>
            /// LeadSource is the fixed text "Mobileapp". Ordinal string comparisons against it are
            /// case-sensitive.
            /// </summary>
            public static string LeadSource = "Mobileapp";
            /// <summary>
            /// ProfileProgress starts at 0f, and nothing here limits the range of values it can
            /// take.
            /// </summary>
            public static float ProfileProgress = 0f;
            public static string referenceID = "";
            /// <summary>
            /// On a fresh start, LoginType is "username", loginMode is "Activation", both OTP flags
            /// are false, and referenceID, activateRefID and ActivateType are empty.
            /// </summary>
            public static string LoginType = "username";
            public static bool isOTPLogin = false;
            public static bool isOTPActivate = false;
            public static string loginMode = "Activation";
            public static string activateRefID = string.Empty;
            public static string ActivateType = string.Empty;
            /// <summary>
            /// Filters written by the ChannelSmart filter popups for the earn history and points
            /// pages to read; empty means no filter. TransType is "W" (redeemed) or "D" (earned).
            /// </summary>
            public static string EarnFromDate = string.Empty;
            /// <summary>
            /// EarnToDate pairs with EarnFromDate and EarnRange. PointsFromDate and PointsToDate
            /// form a separate pair, so resetting one set leaves the other as it was.
            /// </summary>
            public static string EarnToDate = string.Empty;
            public static string EarnRange = string.Empty;
            public static string PointsFromDate = string.Empty;
            public static string PointsToDate = string.Empty;
            public static string TransType = string.Empty;
            /// <summary>
            /// As a plain static field, isTnCAccepted is false again in every new process. Nothing
            /// here stores it anywhere else.
            /// </summary>
            public static bool isTnCAccepted = false;
        }

        /// <summary>
        /// The single member of urlQuavivia is built from Urls.DomainUrl. Reading it first runs the
        /// Urls type initializer, so DomainUrl is already set and the result is that domain
        /// followed by one slash.
        /// </summary>
        public class urlQuavivia
        {
            public static string platformSiteUrl = Urls.DomainUrl + "/";
        }

        /// <summary>
        /// Most members are relative paths starting with "/v1.0/" and are meant to be joined onto a
        /// services root, but a few absolute addresses are mixed in. Paths that end in "=" or "/"
        /// take their value by concatenation rather than through a placeholder.
        /// </summary>
        public class Urls
        {
            /// <summary>
            /// The identifier is fixed inside the path, so this template takes no arguments and
            /// always requests the same claim configuration.
            /// </summary>
            public static string InvoiceBasedClaimGetFields = "/v1.0/claims/getInvoiceClaimFields/0cf33a16-1e39-4641-84be-ac780097c110";
            public static string InvoiceBasedClaimSubmission = "/v1.0/claims/invoiceSubmission";
            public static string ApproveInvoiceClaim = "/v1.0/claims/UpdateInvoiceStatus";
            /// <summary>
            /// The template has five placeholders, {0} to {4}. String.Format inserts arguments
            /// unchanged, so a file name or path containing spaces, '&amp;' or '?' must be
            /// URL-escaped before formatting or it will split the query.
            /// </summary>
            public static string DownloadFile = "/v1.0/claims/downLoadInvoiceFile?fileLocation={0}&fileName={1}&filePath={2}&fileType={3}&invoiceId={4}";
            /// <summary>
            /// The five values are the claim configuration id, invoice number, page size, SKU and
            /// selling user, as {0} to {4}. Page 1 and a descending invoiceNumber sort are fixed,
            /// so only the first page is requested.
            /// </summary>
            public static string InvoiceClaimApprovalListWithFilter = "/v1.0/claims/InvoiceResolvingAudience?claimConfigurationId={0}&invoiceNumber={1}&itemsPerPage={2}&pageNumber=1&sku={3}&sortAscending=false&sortField=invoiceNumber&sellingUser={4}";
            public static string downloadFiles = "/v1.0/claims/invoiceClaimUloadedFiles/{0}";

            public static string ClaimStatusServicePath = "/v1.0/claimconfiguration/statuses";
            /// <summary>
            /// InvoiceClaimSubmission holds the same path as InvoiceBasedClaimSubmission, but the
            /// two are separate fields, so editing one does not change the other.
            /// </summary>
            public static string InvoiceClaimSubmission = "/v1.0/claims/invoiceSubmission";
            public static string GetProductMasterDetail = "/v1.0/claims/getProducts/{0}";
            public static string InvoiceClaimFileUpload = "/v1.0/claims/invoiceSubmissionFilesUpload/{0}";
            /// <summary>
            /// The six placeholders are claimedDate, couponCode, itemsPerPage, pageNumber,
            /// productId and status. Passing fewer than six arguments makes String.Format throw
            /// FormatException.
            /// </summary>
            public static string CouponClaimHistory = "/v1.0/couponClaim/GetCouponClaimHistory?claimedDate={0}&couponCode={1}&itemsPerPage={2}&pageNumber={3}&productId={4}&sortAscending=false&sortField=couponCode&status={5}";
            public static string SendDeviceIdServicePath = "/v1.0/UserDevice/Create";
            public static string updatePlayerID = "/v1.0/UserDevice/Update";
            public static string checkPlayerID = "/v1.0/UserDevice/{0}";
            /// <summary>
            /// GetFileLibrary takes the token through {0}. MenuArticleImageServiceTemplate is the
            /// same path ending in "token=" for appending, so both give the same URL for the same
            /// token.
            /// </summary>
            public static string GetFileLibrary = "/v1.0/filelibrary/platform/view?token={0}";
            /// <summary>
            /// The placeholders are {0} login id, {1} login type and {2} mode, in that order.
            /// </summary>
            public static string GetAccountDetails = "/v1.0/accounts/getuseraccount?loginId={0}&loginType={1}&mode={2}";
            public static string SendOTP = "/v1.0/otpservice/createotp";
            public static string validateActivateOTP = "/v1.0/accounts/activate/validateotp";
            public static string getActivationWeburl = "/v1.0/accounts/Register/config";
            /// <summary>
            /// This is an absolute address, unlike the relative paths around it. Joining it onto a
            /// services root would produce a malformed URL. The same applies to BricksUrl.
            /// </summary>
            public static string PowerBiReportURL = "https://qa.channel-platform.example/embeddedReportPage/view/1f31b4b2-7097-4c49-ad9f-ac0d00da597f";
            public static string UpdateSelectedRewardServicePath = "/v1.0/goalquestpages/selectreward";
            public static string UserCurrentPointSummary = "/v1.0/accounts/users/current/points/summary";
            /// <summary>
            /// Three path segments are filled by position, so String.Format needs at least three
            /// arguments.
            /// </summary>
            public static string UserPointSummary = "/v1.0/PointsSummary/{0}/{1}/{2}";
            /// <summary>
            /// This path fixes page 1 and a descending sort but sets no page size. In contrast,
            /// redeemedStatementList asks for up to 10000 rows in a single page.
            /// </summary>
            public static string PointsStatementList = "/v1.0/PointsStatement?pageNumber=1&sortAscending=false";
            public static string redeemedStatementList = "/v1.0/PointsStatement/Redeemed/Points?itemsPerPage=10000&pageNumber=1";
            public static string PromotionsList = "/v1.0/PointsStatement/promotion/list";
            public static string BricksUrl = "https://qa.channel-platform.example/quizandquestionnaire/index/8c738da9-bf8a-497f-a43c-ab5900d1807a";
            /// <summary>
            /// urlRedeem starts empty, so joining or formatting it before any assignment yields
            /// only the root or an empty string.
            /// </summary>
            public static string urlRedeem = string.Empty;

            public static string TestServicesRoot = "https://api.loyalty-program.example";

            /// <summary>
            /// This value is built from TestServicesRoot during type initialization. Static field
            /// initializers run in textual order, so TestServicesRoot must stay declared above this
            /// line. If it were moved below, it would still be null here and this field would hold
            /// only "/oauth/token".
            /// </summary>
            public static string PlatformBearerTokenService = TestServicesRoot + "/oauth/token";
            public static string DomainUrl = "https://loyalty-program.example";
            /// <summary>
            /// {0} is filled with an instance code.
            /// </summary>
            public static string InstanceInfoServiceTemplate = "/v1.0/appinstance/code/{0}";
            /// <summary>
            /// This participant endpoint is different from the UserDevice paths held in
            /// SendDeviceIdServicePath and updatePlayerID, so the names are not aliases of one
            /// another.
            /// </summary>
            public static string SendDeviceIDSendDeviceIdServicePath = "/v1.0/participant/updatedevice";
            public static string HomeServicePath = "/v1.0/home/hub";
            /// <summary>
            /// {0} is the hub page and {1} is the culture.
            /// </summary>
            public static string HubDataServicePath = "/v1.0/hubpages/{0}/culture/{1}";
            /// <summary>
            /// Only {0} is filled. The culture is fixed at en-GB in both segments, so the formatted
            /// URL does not vary with the user's language.
            /// </summary>
            public static string GoalquestpagesServicePath = "/v1.0/goalquestpages/{0}/culture/en-GB/en-GB";

            /// <summary>
            /// AuthServicePath is the relative form of the token path that
            /// PlatformBearerTokenService builds as a full address.
            /// </summary>
            public static string AuthServicePath = "/oauth/token";
            /// <summary>
            /// The placeholders appear out of order. The arguments go username first and activation
            /// type second, even though activationtype comes first in the query.
            /// </summary>
            public static string GetMechanicsRPMApprovalStatusByUserName = "/v1.0/participant/IsUserRegistrationApprovedByRPM?activationtype={1}&username={0}";
            public static string ValidateServicePath = "/v1.0/accounts/activate/validate";
            public static string ActivateServicePath = "/v1.0/accounts/activate";
            public static string ResetPasswordServicePath = "/v1.0/accounts/emaillink";
            public static string ProfileInfoServicePath = "/v1.0/accounts/users/current";
            public static string ChangePasswordServicePath = "/v1.0/accounts/users/current/changepassword";
            public static string ChangeSecurityQuestionServicePath = "/v1.0/accounts/users/current/changesecurityquestion";
            public static string LanguageServicePath = "/v1.0/SystemSettings/current";
            public static string UpdateProfileServicePath = "/v1.0/participant/updateParticipant";
            

            //Menu

            public static string MenuPlatformServicePath = "/v1.0/menu/platform";
            /// <summary>
            /// {0} is the user id, placed in the UserId query parameter.
            /// </summary>
            public static string PerformanceServicePath = "/v1.0/partnertype/performance?UserId={0}";
            public static string MyProfileExtention = "/v1.0/participant/getUserDetails/{0}";
            public static string ClaimConfigServiceTemplate = "/v1.0/ClaimConfiguration/{0}"; // claimsConfigurationId
            public static string SaleClaimServiceTemplate = "/v1.0/claims/{0}/sales/{1}"; // claimsConfigurationId and userId
            /// <summary>
            /// The sortField value "Date+of+Sale" is SaleAttribute.DateOfSale with '+' in place of
            /// each space, as form-encoded queries expect.
            /// </summary>
            public static string ClaimFormFilterServiceTemplate = "/v1.0/claims/{0}/sales?itemsPerPage={1}&organisationsListUserId={2}&pageNumber=1&salesClaimStatus={3}&salesEndDate={4}&salesStartDate={5}&searchTerm={6}&sortAscending=false&sortField=Date+of+Sale"; // claimsConfigurationId, itemsPerPage, userId, salesClaimStatus, salesEndDateTime,salesStartDate, searchTerm
            /// <summary>
            /// itemsPerPage is {6} even though it appears before {3} in the string. Seven arguments
            /// are needed, with the page size last, or String.Format throws FormatException.
            /// </summary>
            public static string MyAwardsFilterServiceTemplate = "/v1.0/myawards/{0}?claimsEndDate={1}&claimsStartDate={2}&itemsPerPage={6}&pageNumber=1&salesEndDate={3}&salesStartDate={4}&searchTerm={5}&sortAscending=false&sortField=Date+of+Sale"; // taskid, claimsEndDate, claimsStartDate, salesEndDate, salesStartDate, searchTerm, itemsPerPage
            public static string SelectedRewardServiceTemplate = "/v1.0/goalquestpages/selectreward";

            public static string MessageArticleListServiceTemplate = "/v1.0/messagepage/view/{0}"; // messagePageId
            public static string MessageArticleDetailServiceTemplate = "/v1.0/messagepages/{0}/articles/{1}/{2}"; // messagepageId, articleid, article status
            public static string MenuMessageArticleDetailServiceTemplate = "/v1.0/messagePages/{0}/articles/current/{1}"; // messagepageId, articleid

            public static string MenuArticleImageServiceTemplate = "/v1.0/filelibrary/platform/view?token=";
            public static string ContentPageServiceTemplate = "/v1.0/contentpage/view/{0}/{1}"; // contentpageid, category(AboutUs/TermsAndConditions/PrivacyPolicy/ContactUs)
            /// <summary>
            /// This address and the three below are full absolute addresses, not relative paths to
            /// join onto a root.
            /// </summary>
            public static string TermsAndConditionsUrl = "https://loyalty-program.example/Contacts/TC";
            public static string PrivacyPolicyUrl = "http://loyalty-program.example/Contacts/FAQ";
            public static string ContactUsUrl = "http://loyalty-program.example/Contacts/ContactUs";
            public static string AboutUsUrl = "http://loyalty-program.example/Contacts/AboutProgram";

            // personal details
            public static string JobRoleServicePath = "/v1.0/participant/GetAllJobRoles";

            // member details
            public static string JobRoleForRegisterServicePath = "/v1.0/participant/GetJobRolesForRegister";
            public static string CountryDialCode = "/v1.0/participant/getAllCountryDialCodes";

            // address details
            public static string CountriesServicePath = "/v1.0/participant/GetAllCountries";
            /// <summary>
            /// This path and GetStateByMsrIdServicePath end in "=", so the code is appended by
            /// concatenation and there is no placeholder.
            /// </summary>
            public static string StatesByCountryServicePath = "/v1.0/participant/GetStatesByCountryId?isoCode=";
            public static string GetStateByMsrIdServicePath = "/v1.0/participant/GetStateByMsrId?IsoCode=";
            /// <summary>
            /// The id goes into the path through {0}. The same holds for
            /// CitiesByDistrictServicePath.
            /// </summary>
            public static string DistrictByStateServicePath = "/v1.0/participant/GetDistrictsByStateId/{0}";
            public static string CitiesByDistrictServicePath = "/v1.0/participant/GetCitiesByDistrictId/{0}";

            // organization details
            public static string AllOrganisationsServicePath = "/v1.0/participant/GetAllOrganisations";
            public static string GetAllOrganisationCountriesservicePath = "/v1.0/participant/getAllOrganisationCountries";
            /// <summary>
            /// This path and StatesByRegionServicePath end in "/" and take the id by appending.
            /// </summary>
            public static string RegionsByCountryservicePath = "/v1.0/participant/getRegionsByCountryId/";
            public static string StatesByRegionServicePath = "/v1.0/participant/getStatesByRegionId/";

            // account mapping
            public static string GetAllRPMListServicePath = "/v1.0/participant/GetAllRpmList";
            /// <summary>
            /// The earn lookups ending in "userId=" take the user id by appending it.
            /// </summary>
            public static string GetMSRRPMEarnServicePath = "/v1.0/participant/GetMSRRPMEarn?userId=";
            public static string GetSubDistributorRPMEarn = "/v1.0/participant/GetSubDistributorRPMEarn?userId=";
            /// <summary>
            /// Country is fixed to IND, and the RPM value is appended to the end.
            /// </summary>
            public static string GetAllRegionbyRpmIdEarn = "/v1.0/participant/GetAllRegionbyRpmIdEarn?Country=IND&RPM=";
            /// <summary>
            /// The four placeholders are RPM, region, state and user id. The country is fixed to
            /// IND.
            /// </summary>
            public static string GetDistributerDetailsByRegionIdEarn = "/v1.0/participant/GetDistributerDetailsByRegionIdEarn?Country=IND&RPM={0}&Region={1}&State={2}&userId={3}";
            public static string GetSubdistributerDetailsByDistributorCode = "/v1.0/participant/GetSubdistributerDetailsByDistributorCode/";
            public static string GetDistributorRPMEarn = "/v1.0/participant/GetDistributorRPMEarn?userId=";
            public static string GetMSRDetailsBySubdistributorCode = "/v1.0/participant/GetMSRDetailsBySubdistributorCode/";

            // registration
            public static string RegistrationServicePath = "/v1.0/participant/registration";
            /// <summary>
            /// The three CheckUniqueData templates call one endpoint with different query sets:
            /// email, mobile and PAN here; email, mobile and user id in the edit-profile form; and
            /// mobile alone in the last one.
            /// </summary>
            public static string CheckUniqueDataServicePath = "/v1.0/participant/CheckUniqueData?EMailId={0}&MobileNumber={1}&PanNumber={2}";
            public static string CheckUniqueDataEditProfileServicePath = "/v1.0/participant/CheckUniqueData?EMailId={0}&MobileNumber={1}&UserId={2}";
            public static string CheckUniqueMobileNumberServicePath = "/v1.0/participant/CheckUniqueData?MobileNumber={0}";

            // manage profile
            public static string GetParticipantDetailsServicePath = "/v1.0/participant/getParticipantDetailsById/{0}";
            public static string GetProfilePictureServicePath = "/v1.0/participant/getProfilePicture/{0}"; // {0} = Id of logged in user
            public static string UpdateProfilePictureServicePath = "/v1.0/participant/updateprofilepicture";
            public static string UpdatePANProofServicePath = "/v1.0/participant/UploadUsersProof";
            public static string UpdateGSTProofServicePath = "/v1.0/participant/UploadOrgGST";
            public static string UpdatePANNameServicePath = "/v1.0/participant/UpdatePanName";
            public static string UpdateOrgGSTServicePath = "/v1.0/participant/updateOrganisationGST";

            //reports
            public static string AccountSummaryReportServicePath = "/v1.0/Reports/GetMemberPointSummary?userId={0}";
            public static string CumulativeAccountSummaryReportServicePath = "/v1.0/Reports/GetAccountSummaryApi?userId={0}";
            public static string NewAllEarnHistoryReportServicePath = "/v1.0/Reports/GetWebEarnReport?userId={0}";
            /// <summary>
            /// The eleven placeholders {0} to {10} end with page number and page size. An ascending
            /// sort on memberCode is fixed.
            /// </summary>
            public static string EarnHistoryReportServicePath = "/v1.0/Reports/GetEarnReport?userId={0}&transactionStartDate={1}&transactionEndDate={2}&region={3}&state={4}&memberName={5}&memberRole={6}&shopName={7}&mobileNumber={8}&pageNumber={9}&itemsPerPage={10}&&sortField=memberCode&sortAscending=true";
            /// <summary>
            /// The thirteen placeholders follow alphabetical parameter order, so the end date is
            /// {10} and the start date is {11}. Passing them in start-then-end order swaps the
            /// range.
            /// </summary>
            public static string NewEarnHistoryReportServicePath = "/v1.0/Reports/GetWebEarnReport?Country={0}&Distributor={1}&MSR={2}&MemberRole={3}&RPM={4}&Region={5}&SearchBy={6}&SearchByText={7}&State={8}&SubDistributor={9}&TransactionEndDateTime={10}&TransactionStartDateTime={11}&userId={12}&sortField=memberCode&sortAscending=true";


            // claim coupans
            public static string SubmitClaimCounpons = "/v1.0/IncommingSms/ReceiveSmsApi?mobileNumber={0}&message={1}&type=EarnPoints&countrycode=IND&source=MOBILEAPP";

            //my choice rewards
            public static string UserCurrentPointsServicePath = "/v1.0/accounts/users/current/points";
            /// <summary>
            /// The two catalogue SSO paths take no arguments. Each one fixes its own catalogue
            /// segment.
            /// </summary>
            public static string RedeemPointsTemplate = "/v1.0/sso/catalogue/MERCH";
            public static string experienceCatalogueSSO = "/v1.0/sso/experienceCatalogue/EXPER";

            //redeem id hold
            public static string RedeemHoldUser = "/v1.0/participant/IsUserOnHold/{0}";

            // photo contests, earn history and terms of use
            public static string AllPromotionByPromotionType = "/v1.0/promotion/GetAllPromotionByPromotionType?promotionType=ImageContest";
            /// <summary>
            /// {0} is the promotion id and {1} is the user id.
            /// </summary>
            public static string ImageContestPromotionDetails = "/v1.0/promotion/GetImageContestPromotionDetails?promotionId={0}&userId={1}";
            public static string UploadPromotionPicture = "/v1.0/promotion/UploadPromotionPicture";
            public static string SaveImageContestPromotionData = "/v1.0/promotion/SaveImageContestPromotionData";
            /// <summary>
            /// The placeholders are {0} user id, {1} range, {2} from date and {3} to date.
            /// </summary>
            public static string EarnHistoryReport = "/v1.0/Reports/GetEarnHistoryReport?userId={0}&range={1}&fromDate={2}&toDate={3}";
            public static string UpdateTncStatus = "/v1.0/participant/updateTncStatus";
        }

        /// <summary>
        /// Both fields hold lowercase "bearer". They are separate fields, so changing one does not
        /// change the other.
        /// </summary>
        public class ApiConstants
        {
            public static string TokenTypeBearer = "bearer";
            public static string AuthenticationSchemeBearer = "bearer";
        }

        public class Colors
        {
            public static Xamarin.Forms.Color PasswordValidityInfoColor = Xamarin.Forms.Color.White;
            public static Xamarin.Forms.Color PasswordValidityErrorColor = Xamarin.Forms.Color.Red;
			/// <summary>
			/// This color is parsed with Color.FromHex from a string kept elsewhere when Colors is
			/// first used. The other three colors use built-in Color values.
			/// </summary>
			public static Xamarin.Forms.Color LeagueWinnerBackgroundColor = Xamarin.Forms.Color.FromHex(AppStrings.StaticColor.LeagueBGColor);
            public static Xamarin.Forms.Color LeagueParticipantBackgroundColor = Xamarin.Forms.Color.Transparent;
        }

        public class ApiErrorReason
        {
            /// <summary>
            /// These are full English sentences. An equality check against them must match every
            /// character, including the trailing period on Validation_UserAlreadyActive.
            /// </summary>
            public static string Validation_InvalidCredentials = "Username or activation code is invalid";
            public static string Validation_UserAlreadyActive = "User is already active.";
        }

        /// <summary>
        /// The values are lowercase phrases with spaces, and anything keyed on them must use
        /// exactly the same text.
        /// </summary>
        public class MessageType
        {
            public static string ActivationDone = "activation done";
            public static string ClaimFormFiltersUpdated = "claim form filters updated";
            public static string MyAwardsFiltersUpdated = "my awards filters updated";
            public static string ProfileLanguageUpdated = "profile language updated";
        }

        /// <summary>
        /// The values are lowercase words. MyPerformance holds "promotion" rather than a word
        /// matching its name.
        /// </summary>
        public class ComponentType
        {
            public static string CmsPage = "cms";
            public static string MessagePage = "message";
            public static string League = "league";
            public static string MyPerformance = "promotion";
            public static string GoalQuest = "goalquest";
            public static string MyAwards = "myawards";
            public static string ClaimForm = "claimform";
            public static string Links = "links";
        }

        /// <summary>
        /// Each value equals its field name.
        /// </summary>
        public class MessageDisplayType
        {
            public static string TeaserImage = "TeaserImage";
            public static string TeaserImageAndTitle = "TeaserImageAndTitle";
            public static string TeaserImageAndTitleAndTeaserCopy = "TeaserImageAndTitleAndTeaserCopy";
        }

        /// <summary>
        /// MyAwardsComponentSubtype also defines "Infographic" with the same text, so the subtype
        /// string alone does not tell which component it belongs to.
        /// </summary>
        public class MyPerformanceComponentSubtype
        {
            public static string Infographic = "Infographic";
            public static string PieChart = "PieChart";
        }

        public class MyAwardsComponentSubtype
        {
            public static string Infographic = "Infographic";
            public static string List = "List";
        }

        public class GroupId
        {
            /// <summary>
            /// -1 is kept as a long, so it compares with long group ids without conversion.
            /// </summary>
            public static long Invalid = -1;
        }

        public class SaleAttribute
        {
            /// <summary>
            /// Some labels contain spaces, such as "Date of Sale" and "Selling User". In the query
            /// templates above, the date label appears with '+' in place of each space.
            /// </summary>
            public static string Description = "Description";
            public static string Product = "Product";
            public static string Quantity = "Quantity";
            public static string Value = "Value";
            public static string DateOfSale = "Date of Sale";
            public static string SellingUser = "Selling User";
        }

        /// <summary>
        /// ClaimedStatus and ClaimedStatusForApi hold identical text, as do the two Unclaimed
        /// fields. They are separate fields, so a display value and an API value can change
        /// independently.
        /// </summary>
        public class SaleClaim
        {
            public static string ClaimedStatus = "Claimed";
            public static string UnclaimedStatus = "Unclaimed";
            public static string PlatformUser = "platform";
            public static string ClaimedStatusForApi = "Claimed";
            public static string UnclaimedStatusForApi = "Unclaimed";
        }

        /// <summary>
        /// The values use mixed casing: most are camelCase, but PointsSummaryPage and
        /// InvoiceClaimForm are all lowercase. An ordinal comparison with text cased differently
        /// will not match.
        /// </summary>
        public class MenuType
        {
            public static string ClaimForm = "claimForm";
            public static string ContentManaged = "contentManaged";
            public static string CustomBuiltPage = "customBuiltPage";
            public static string Expand = "expand";
            public static string GoalQuestPage = "goalQuestPage";
            public static string League = "league";
            public static string MessagePage = "messagePage";
            public static string MyAwards = "myAwards";
            public static string MyPerformancePage = "myPerformancePage";
            public static string QuestionPage = "questionPage";
            public static string Quizpage = "quizAndQuestionnairePage";
            public static string ExternalLink = "externalLink";
            public static string PointsSummaryPage = "pointssummarypage";
	        public static string Hubpage = "hubPage";
            /// <summary>
            /// The value differs from the name here, as it does for GameArcade, so code must match
            /// on "embeddedReportPage" and "gamepage" rather than on the field names.
            /// </summary>
            public static string PowerBIReportPage = "embeddedReportPage";
            public static string InvoiceClaimForm = "invoiceclaimsubmission";

            public static string GameArcade = "gamepage";

        }

       
        /// <summary>
        /// The values are dotted codes under "ParticipantLogin.". AccountDisabled holds
        /// "AccountOffline" and OTPInvalid holds "OtpInvalid", so matching must use the values, not
        /// the field names.
        /// </summary>
        public class AuthError
        {
            public static string AccountLockedOut = "ParticipantLogin.AccountLockedOut";
            public static string InvalidUserNameOrPassword = "ParticipantLogin.InvalidUsernameOrPassword";
            public static string AccountDisabled = "ParticipantLogin.AccountOffline";
            public static string PasswordExpired = "ParticipantLogin.PasswordExpired";
            public static string AccountNotActivated = "ParticipantLogin.AccountNotActivated";
            public static string OTPInvalid = "ParticipantLogin.OtpInvalid";
        }

        /// <summary>
        /// ClaimForm holds "Admin". Several roles contain spaces or a hyphen, such as "Program
        /// Controller - India", so comparisons need the exact text.
        /// </summary>
        public class UserRole
        {
            public static string ClaimForm = "Admin";
            public static string ProgramControllerGlobal = "ProgramControllerGlobal";
            public static string ASM = "ASM";
            public static string TSO = "TSO";
            public static string Retailer = "Authorised Retailer";
            public static string Mechanic = "Authorised Mechanic";
            public static string ProgramControllerIndia = "Program Controller - India";
            public static string RPM = "RPM";
            public static string Distributor = "Distributor";
            public static string SubDistributor = "Sub Distributor";
            public static string MSR = "MSR";
        }


        /// <summary>
        /// Neither property has an initializer, so both are null until some code assigns them.
        /// </summary>
        public static class loadUrls
        {
            public static ActivationWebResponse loaderContent { get; set; }
            public static string ActivationWebHtml { get; set; }
        }

        /// <summary>
        /// Resets all ten InvoiceClaimFilter properties. Eight strings become empty, Status becomes
        /// the two statuses "Challenged" and "Submitted" joined by a comma in one value, and
        /// isCancelledFilter becomes false.
        /// </summary>
        public static void clearInvoiceFilter()
        {
            AppConstants.InvoiceClaimFilter.FromClaimDate = string.Empty;
            AppConstants.InvoiceClaimFilter.ToClaimDate = string.Empty;
            AppConstants.InvoiceClaimFilter.SellingUser = string.Empty;
            AppConstants.InvoiceClaimFilter.Organisation = string.Empty;
            AppConstants.InvoiceClaimFilter.SKU = string.Empty;
            AppConstants.InvoiceClaimFilter.Status = "Challenged,Submitted";
            AppConstants.InvoiceClaimFilter.FromSellingDate = string.Empty;
            AppConstants.InvoiceClaimFilter.ToSellingDate = string.Empty;
            AppConstants.InvoiceClaimFilter.InvoiceNumber = string.Empty;
            AppConstants.InvoiceClaimFilter.isCancelledFilter = false;
        }

        


        /// <summary>
        /// The auto-properties have no initializers. Until clearInvoiceFilter or other code assigns
        /// them, the strings are null rather than empty and isCancelledFilter is false.
        /// </summary>
        public static class InvoiceClaimFilter
        {
            public static string InvoiceNumber { get; set; }
            public static string Organisation { get; set; }
            public static string SKU { get; set; }
            public static string Status { get; set; }
            public static string FromSellingDate { get; set; }
            public static string ToSellingDate { get; set; }

            public static string FromClaimDate { get; set; }
            public static string ToClaimDate { get; set; }
            public static string SellingUser { get; set; }
            public static bool isCancelledFilter { get; set; }

        }

    }
}
