/*
 * Declares the asynchronous contract that the app's screens use to reach its back-end services,
 * grouped by feature: login and activation, points and statements, registration and location
 * lookups, profile, content, claims, invoices and promotions. Every member returns a Task, so
 * callers await each call. Most yield a ServiceResponse wrapper; the file library call, the file
 * download and the about-us text return their own types, and the redirect call returns no value.
 * Some calls take a bearer token as an argument and others take none, so where the latter get
 * credentials is up to the implementing class.
 */
using FendaRex.Elnovia.Models;
using System.Threading.Tasks;
using System;

namespace FendaRex.Elnovia.Networking
{
    //Interface for Services 
    public interface IServicesClient
    {
        //Methods for Login
        Task<ServiceResponse> AuthenticateAsync(string username, string password);

        /// <summary>
        /// Takes no arguments, so the user it acts for must come from state held by the
        /// implementing object rather than from the caller.
        /// </summary>
        Task<ServiceResponse> GetUserBearerTokenAsync();

        Task<ServiceResponse> GetUserAccountDetails(string LoginID, string LoginType);

        Task<ServiceResponse> SendOTPAsync();

        Task<ServiceResponse> GetWebActivationUrl();

        Task<ServiceResponse> GetWebActivationHtml();

        Task<ServiceResponse> validateActivateOTP(string username, string otp);

        Task<ServiceResponse> IaMechanicApprovedByRPM(string username, string Type);

        /// <summary>
        /// Returns FileWebResponse instead of the ServiceResponse wrapper, so callers read its
        /// result through that type.
        /// </summary>
        Task<FileWebResponse> GetFileLibrary(string token);


        //Methods for Home
        Task<ServiceResponse> GetUserCurrentPointsSummary(string bearerToken);

        /// <summary>
        /// The user culture and the platform culture are separate strings, so a caller can request
        /// a summary whose two cultures differ.
        /// </summary>
        Task<ServiceResponse> GetUserPointsSummary(string bearerToken, string guid, string userCulture, string platformCulture);

        /// <summary>
        /// Dates and point bounds are passed as strings, so their format is agreed with the
        /// implementation, not checked here; itemsPerPage is 10 when omitted, and C# fixes that
        /// default at each call site from this declaration.
        /// </summary>
        Task<ServiceResponse> GetPointsStatementList(string dtFrom, string dtTo,string promotion, string pointsFrom, string pointsTo, string remarks,string fetchType, int itemsPerPage = 10);

        /// <summary>
        /// Takes the same fetchType string as GetPointsStatementList, so a sort request names the
        /// same kind of list.
        /// </summary>
        Task<ServiceResponse> SortPointsStatement(bool sortAscending, string sortField, string fetchType);

        Task<ServiceResponse> GetPromotionsList();


        //Method for Organisation lookups

        Task<ServiceResponse> GetInstanceInfoAsync(string bearerToken,string orgCode);


        //Methods for Registration

        Task<ServiceResponse> ValidateAsync(string username, string actcode);

        /// <summary>
        /// Every field is a separate positional argument, and adjacent strings such as password and
        /// confirmPassword, or commandIssuedByUserId and impersonatedUserId, share a type, so the
        /// compiler cannot catch a swapped pair.
        /// </summary>
        Task<ServiceResponse> ActivateAsync(string username, string actcode, string email, string firstName, string lastName, string mobileNumnber, string securityQuestion, string securityAnswer, string password, string confirmPassword, bool termsAccepted, string commandIssuedByUserId, string impersonatedUserId);

        /// <summary>
        /// A plain Task with no result: callers can only await completion, and any URL obtained is
        /// not returned through this signature.
        /// </summary>
        Task GetRedirectUrl();

        //Method for password reset
        Task<ServiceResponse> InitiatePasswordResetAsync(string username);


        //Methods for Account Info
        Task<ServiceResponse> UpdateProfile(Participant participant, string bearerToken);

        /// <summary>
        /// Returns the raw string, not a ServiceResponse.
        /// </summary>
        Task<string> GetAboutUs();

        Task<ServiceResponse> GetMenus(string bearerToken);

        Task<ServiceResponse> FetchProfileInfoAsync(string bearerToken);

        //Methods for Content(CMS) Information
        Task<ServiceResponse> GetLanguagesAsync();
        Task<ServiceResponse> GetContentPage();

        //Methods for Sales Claims Information
        Task<ServiceResponse> GetClaimConfigAsync(string claimConfigId);

        Task<ServiceResponse> MakeSaleClaimAsync(string claimId, string saleId, string ChallengeReason);

        /// <summary>
        /// itemsPerPage is a string here, unlike the int on the points statement call.
        /// </summary>
        Task<ServiceResponse> GetFilteredMyAwardsDataAsync(string myAwardsId, string userId, MyAwardsFilterSettings prefs, string itemsPerPage);

        Task<ServiceResponse> GetFilteredClaimFormDataAsync(string claimId, string userId, ClaimFormFilterSettings prefs, string itemsPerPage);

        //Methods for getting Info by pagetId
        Task<ServiceResponse> GetArticleContentAsync(string messagePageId, string articleId);

        Task<ServiceResponse> GetPageContentAsync(string pageGuid);

        Task<ServiceResponse> GetMenuArticlePageAsync(string messagePageId);

        //Methods for Goal Quest Information
        Task<ServiceResponse> SelectedGoalAsync(string goalQuestPageId, string targetLevel, bool forceSelection, string commandIssuedByUserId, string impersonatedUserId);

        /// <summary>
        /// Takes no arguments, so which user's performance is fetched depends on the implementing
        /// object's state.
        /// </summary>
        Task<ServiceResponse> PerformanceAsync();

        //Methods for new Home screen
        Task<ServiceResponse> SendDeviceID(string userID,string DeviceID);

        //Methods for Mechanic Extention
        Task<ServiceResponse> MyProfileExtentionAsync(string Username);

        //Method for job roles
        Task<ServiceResponse> GetAllJobRolesAsync();
        Task<ServiceResponse> GetJobRolesForRegister();

        //Methods for Countries/Cities/States
        Task<ServiceResponse> GetAllCountryDialCodes();

        Task<ServiceResponse> GetCountriesAsync();
        
        /// <summary>
        /// StateGroupType is passed alongside the country, so one country can yield different state
        /// groupings.
        /// </summary>
        Task<ServiceResponse> GetAllStatesByCountryOrRegion(string CountryID, string StateGroupType);

        Task<ServiceResponse> GetAllDistrictByState(string StateID);

        Task<ServiceResponse> GetAllCitiesByDistrict(string DistrictID);

        //Method for Organizations
        Task<ServiceResponse> GetOnlineOrganizations();

        //Method to get regions By Country Id
        Task<ServiceResponse> GetRegionsByCountry(string CountryID);

        //Methods for RPM earn
        Task<ServiceResponse> GetMSRRPMEarn();

        //Methods for RPM earn
        Task<ServiceResponse> GetAllRPMList();

        Task<ServiceResponse> GetAllRegionbyRpmIdEarn(string RPMID);

        /// <summary>
        /// Takes the RPM and region together with a state string, narrowing distributors by all
        /// three.
        /// </summary>
        Task<ServiceResponse> GetDistributerDetailsByRegionIdEarn(string RPMID,string RegionId, string State);

        Task<ServiceResponse> GetSubdistributerDetailsByDistributorCode(string DistributorID);

        Task<ServiceResponse> GetDistributorRPMEarn();

        Task<ServiceResponse> GetSubDistributorRPMEarn();

        Task<ServiceResponse> GetMSRDetailsBySubdistributorCode(string SubDistributorID);

        //Methods for unique email-ID and Unique Username
        Task<ServiceResponse> CheckUniqueDataAsync(string EmailID, string Username,string OrgID,string PANNo);

        /// <summary>
        /// Checks email and mobile number only, whereas the registration check also takes username,
        /// organisation and PANNo.
        /// </summary>
        Task<ServiceResponse> CheckUniqueDataEditProfileAsync(string EmailID, string MobileNumber);

        Task<ServiceResponse> CheckUniqueMobileNumberAsync(string MobileNumber);

        //Methods for Register Account
        Task<ServiceResponse> RegisterAsync(Participant participant);

        //methods for Earn module
        Task<ServiceResponse> GetAccountSummaryAsync(string bearerToken, AccountSummaryFilterSettings filterSettings);

        Task<ServiceResponse> GetEarnHistoryAsync(string bearerToken, EarnHistoryFilterSettings filterSettings);

        Task<ServiceResponse> GetUserDetailsByIDAsync();

        //Methods for profile picture upload/get
        Task<ServiceResponse> GetProfilePictureAsync();

        /// <summary>
        /// The whole image travels as a byte array, so the full file is held in memory for the
        /// call.
        /// </summary>
        Task<ServiceResponse> UpdateProfilePictureAsync(string userId, byte[] fileData, string bearerToken);

        //Method to get cms based feeds on home page
        Task<ServiceResponse> GetHomePageAsync(string bearerToken, string culture);

        //Method for Hub page dynamic images
        Task<ServiceResponse> GetHubDataAsync(string bearerToken, string menuId, string culture);

        //Method to get Goal Page
        Task<ServiceResponse> GetGoalQuest(string GoalQuestId);

        //Method to save selected reward
        Task<ServiceResponse> SetSelectedReward(GoalQuestItem selectedReward, string bearerToken);

        //Methods for Invoice Submission
        Task<ServiceResponse> UpdateUserDocProofAsync(string userId, byte[] fileData, string fileName, string Doctype);

        /// <summary>
        /// Takes a file name without file data, so the bytes must be sent separately, for example
        /// through UpdateUserDocProofAsync.
        /// </summary>
        Task<ServiceResponse> UpdatePanName(string userId, string fileName);

        Task<ServiceResponse> UpdateOrgGSTName(string orgId, string GSTNumber, string fileName);

        Task<ServiceResponse> SubmitClaim(string couponslist);

        Task<ServiceResponse> GetUserCurrentPoints(string bearerToken);

        /// <summary>
        /// Overloaded further down; a call passing only a token binds to this one-parameter form.
        /// </summary>
        Task<ServiceResponse> SSOCatalogueRedirect(string bearerToken);

        Task<ServiceResponse> GetInvoiceClaimFields(string GUID);

        /// <summary>
        /// Status and message travel as plain strings, so valid values are not constrained by the
        /// signature.
        /// </summary>
        Task<ServiceResponse> ApproveInvoiceClaim(string InvoiceID, string lineItemID, string Statu, string message);

        //Method for Player IDs
        Task<ServiceResponse> CreatePlayerID(string userID, string DeviceID);

        /// <summary>
        /// Returns FileResponse rather than ServiceResponse; the five strings identify the file and
        /// the invoice it belongs to.
        /// </summary>
        Task<FileResponse> DownloadFile(string fileLocation,string fileName, string filePath, string fileType, string invoiceId);

        /// <summary>
        /// recordsToFetch sets how many approvals come back, and isSearch flags whether the call is
        /// a search.
        /// </summary>
        Task<ServiceResponse> GetClaimApprovalList(string ClaimConfigID, int recordsToFetch, bool isSearch);

        Task<ServiceResponse> GetFileInfo(string InvoiceID);

        Task<ServiceResponse> GetClaimStatusLookup();

        /// <summary>
        /// Takes a single request object instead of positional fields, unlike most submission calls
        /// here.
        /// </summary>
        Task<ServiceResponse> SubmitInvoiceClaims(InvoiceSubmissionRequest _request);

        Task<ServiceResponse> GetProductMasterDetails(string ProductMasterID);

        /// <summary>
        /// Uploads raw bytes with a file name against one invoice, so the InvoiceID must already
        /// exist.
        /// </summary>
        Task<ServiceResponse> SubmiInvoiceFileUpload(string InvoiceID, byte[] fileData, string fileName);

        Task<ServiceResponse> GetCouponClaimHistory(CouponClaimHistoryFilterSettings _filterSettings);

        /// <summary>
        /// The extra bool selects the experience marketplace target; the one-argument overload
        /// above is a separate member.
        /// </summary>
        Task<ServiceResponse> SSOCatalogueRedirect(string bearerToken, bool isExperienceMarketPlace);

        Task<ServiceResponse> GetRedeemHoldUser();

        Task<ServiceResponse> GetAllPromotionByPromotionType();

        /// <summary>
        /// Takes a whole PromotionList object rather than an id, so the caller passes the promotion
        /// it already holds.
        /// </summary>
        Task<ServiceResponse> GetImageContestPromotionDetails(PromotionList promotion);

        Task<ServiceResponse> UploadPromotionPicture(PromotionPictureModel picture);

        Task<ServiceResponse> SaveImageContestPromotionData(ImageContestPromotionDataModel item);

        /// <summary>
        /// Filtered by AppConstants.Settings.EarnRange, EarnFromDate and EarnToDate.
        /// </summary>
        Task<ServiceResponse> EarnhistoryReport();

        /// <summary>
        /// Takes no arguments, so the user whose terms status is updated comes from the
        /// implementation's own state.
        /// </summary>
        Task<ServiceResponse> updateTncStatus();
    }
}
