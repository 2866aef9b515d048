/*
 * Sends each request the app makes to its back-end services and hands back each reply as a status
 * code plus body text (ServiceResponse), or as bytes or a stream for files. Most URLs are
 * servicesRoot, set in the constructor from App properties or a test default, joined with a path
 * constant from AppConstants.Urls; invoice, sale-claim and product calls use
 * Data.InstanceInfo.ApiInstanceUrl instead. Bearer tokens are read from Data.userBearerToken and
 * Data.bearerToken, and RefreshUserBearerToken is the only method here that writes them. Most
 * methods share one HttpClient whose default headers, Authorization included, persist between
 * calls, so what a request carries depends on the previous call unless CreateGetRequest or
 * CreatePostRequest resets them.
 */
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Util;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using static FendaRex.Elnovia.Constants.AppStrings;
using System.Linq;

namespace FendaRex.Elnovia.Networking
{
    /// <summary>
    /// A non-success HTTP status never throws here, because each method wraps whatever status and
    /// body came back, so callers must test ServiceResponse.StatusCode. Methods with a try block
    /// turn any exception, such as a timeout, a malformed URL or a null global, into a null result.
    /// GetContentPage and GetInvoiceClaimFields return BadRequest with an empty body instead, and
    /// GetProductMasterDetails rethrows. Methods without a try block let the exception reach the
    /// caller, so callers need to handle null and exceptions depending on the method.
    /// </summary>
    public class ServicesClient : IServicesClient
    {
        /// <summary>
        /// Shared by most methods. Its DefaultRequestHeaders act as state across calls: an
        /// Authorization value set by one method is still sent by the next method that uses client
        /// without setting its own. GetFileLibrary and SubmiInvoiceFileUpload assign a new
        /// HttpClient to this field, and that instance no longer has the buffer limit and
        /// two-minute timeout set in the constructor.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// Static, so every instance shares one root and each newly built instance overwrites it
        /// from settings. It is internal, so other types in the assembly can read or change it.
        /// URLs are built from its value at the moment each call runs, not when the instance was
        /// created.
        /// </summary>
        internal static string servicesRoot;
        /// <summary>
        /// Sent as the Nexus-Environment-Key header. The constructor, CreateGetRequest,
        /// CreatePostRequest, RefreshUserBearerToken, GetInvoiceClaimFields and the per-call
        /// clients that add the header all read this one field.
        /// </summary>
        private string nexusEnvironmentKey = "YOUR_NEXUS_ENVIRONMENT_KEY";
        /// <summary>
        /// Filled from Models.Global.userdata.userBank.userId at the start of every
        /// GetFilteredClaimFormDataAsync call, then used as that request's user placeholder.
        /// </summary>
        private string hardcodedUserIdForClaimForm;
        private string hardcodedUserId2ForClaimForm = "dcf99959-4697-4462-819a-a84800a82afa";
        /// <summary>
        /// Builds the shared client once per instance, with the environment key, a response size
        /// limit and a timeout, then fixes the static root that every URL below starts from.
        /// </summary>
        public ServicesClient()
        {
            client = new HttpClient();
            // 1048576 bytes is 1 MiB. Responses on this client are buffered in full, so a body
            // larger than this makes the call throw, and the try-wrapped methods turn that into
            // null.
            client.MaxResponseContentBufferSize = 1048576;
            // DefaultRequestHeaders.Clear in CreateGetRequest, CreatePostRequest,
            // RefreshUserBearerToken and GetInvoiceClaimFields later removes this header, and each
            // of them adds it back straight after.
            client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);
            // Two minutes instead of the HttpClient default of 100 seconds; a slower reply cancels
            // the request with a TaskCanceledException.
            client.Timeout = TimeSpan.FromMinutes(2);
            // The saved ServicesRoot setting wins. Without it the test root is used. The methods
            // below build their URLs from this root.
            if (App.Current.Properties.ContainsKey(AppConstants.Settings.ServicesRoot))
            {
                // The 'as string' cast yields null when the stored value is not a string, and
                // later URLs then consist of the path constant alone.
                servicesRoot = App.Current.Properties[AppConstants.Settings.ServicesRoot] as string;
            }
            else
            {
                servicesRoot = AppConstants.Urls.TestServicesRoot;
            }
        }


        /// <summary>
        /// Sends a GET on the shared client after resetting its headers, so no Authorization left
        /// by an earlier method goes with it. A refresh is tried only when a token argument is
        /// given, a refresh token is stored, and the stored expiry is at or before now: expiry
        /// 10:00 with now 10:00 refreshes, now 09:59 does not. When a token is passed,
        /// Data.bearerToken must be non-null, because its RefreshToken is read.
        /// </summary>
        private async Task<HttpResponseMessage> CreateGetRequest(Uri uri, string bearerToken)
        {
            // Captured once, so the expiry test compares against a single instant.
            var dt = DateTime.UtcNow;
            if (!string.IsNullOrEmpty(bearerToken) && !string.IsNullOrEmpty(Data.bearerToken.RefreshToken))
            {
                if (Data.bearerToken.ExpiresUtc <= dt)
                {
                    // If the refresh fails, Data.userBearerToken keeps its old value, so the next
                    // line reassigns that same token and the request is sent with it.
                    await RefreshUserBearerToken();
                    bearerToken = Data.userBearerToken;
                }
            }
            // Clearing also drops the Authorization header, so a call with an empty token goes out
            // carrying only the environment key.
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);
            if (!string.IsNullOrEmpty(bearerToken))
            {
                // After a refresh above, the header carries the new token instead of the argument.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
            }
            return await client.GetAsync(uri);
        }

        /// <summary>
        /// Exchanges the stored refresh token for a new token set. Data.bearerToken and
        /// Data.userBearerToken are replaced only when the response parses and holds a non-empty
        /// AccessToken. On any error or exception the old token stays in place and nothing is
        /// reported.
        /// </summary>
        private async Task RefreshUserBearerToken()
        {
            try
            {
                // Same endpoint as the password and OTP grants; only the form fields differ.
                var fullPath = servicesRoot + AppConstants.Urls.AuthServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();
                // Fields of the OAuth 2.0 refresh_token grant, sent form-encoded: grant_type,
                // client_id and the stored refresh token.
                data.Add("grant_type", "refresh_token");
                data.Add("client_id", "nexusweb");
                data.Add("refresh_token", Data.bearerToken.RefreshToken);
                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                // Headers are reset so no expired Authorization goes with the refresh; the refresh
                // token travels in the body instead.
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);
                HttpResponseMessage response = await client.PostAsync(fullPath, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                // A JSON error body still deserializes into an object, with AccessToken null when
                // the key is absent, and the check below rejects it. Text that is not JSON throws
                // and is swallowed by the empty catch.
                var token = JsonConvert.DeserializeObject<BearerTokenResponse>(responseContent);
                if (token != null && !string.IsNullOrEmpty(token.AccessToken))
                {
                    // Both fields are replaced together, so the full token set, with its new
                    // ExpiresUtc and RefreshToken, and the raw access string stay in step.
                    Data.bearerToken = token;
                    Data.userBearerToken = token.AccessToken;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Posts a token request for the given credentials and returns the raw reply without
        /// storing any token. AppConstants.Settings.isOTPLogin picks the form, and for the OTP form
        /// AppConstants.Settings.referenceID must already hold the reference the server expects.
        /// </summary>
        public async Task<ServiceResponse> AuthenticateAsync(string username, string password)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.AuthServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                // OTP grant: the password argument carries the one-time code, which is sent
                // together with referenceID.
                if (AppConstants.Settings.isOTPLogin)
                {
                    data.Add("client_id", "nexusweb");
                    data.Add("grant_type", "otp");
                    data.Add("loginid", username);
                    data.Add("otp", password);
                    data.Add("referenceID", AppConstants.Settings.referenceID);
                    data.Add("type", AppConstants.Settings.LoginType);
                }
                else
                {
                    // Password grant. Both forms send AppConstants.Settings.LoginType as type.
                    data.Add("grant_type", "password");
                    data.Add("client_id", "nexusweb");
                    data.Add("username", username);
                    data.Add("type", AppConstants.Settings.LoginType);
                    data.Add("password", password);
                }

                // Stored before the request, so the value is kept even if login fails.
                // GetUserBearerTokenAsync later reads it back under the same key.
                App.Current.Properties["LoginType"] = AppConstants.Settings.LoginType;
                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                // Uses the shared client as it stands, so any Authorization header left by an
                // earlier call goes along too.
                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                // Null rather than a ServiceResponse on network errors, timeouts or a malformed
                // root URL.
                return null;
            }
        }

        /// <summary>
        /// Fetches the fixed AboutUsUrl, which does not use servicesRoot. It uses a fresh client
        /// carrying only the bearer token and no environment key, and returns the body whatever the
        /// status. There is no try block, so exceptions reach the caller.
        /// </summary>
        public async Task<string> GetAboutUs()
        {
            var forGetAboutUs = new HttpClient();
            forGetAboutUs.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
            var fullPath = AppConstants.Urls.AboutUsUrl;
            HttpResponseMessage response = await forGetAboutUs.GetAsync(fullPath);
            string responseContent = await response.Content.ReadAsStringAsync();
            return responseContent;
        }
        /// <summary>
        /// Requests the catalogue sign-on reply only when a token is held; with no token nothing is
        /// sent.
        /// </summary>
        public async Task GetRedirectUrl()
        {
            ServiceResponse response = null;
            if (!string.IsNullOrEmpty(Data.userBearerToken))
            {
                // Goes through App.servicesClient, so that instance's shared client and headers
                // are used. If that call failed it returns null, and reading StatusCode on the
                // next line throws.
                response = await App.servicesClient.SSOCatalogueRedirect(Data.userBearerToken);

                if (response.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                {

                    RewardsSSO data = JsonConvert.DeserializeObject<RewardsSSO>(response.Content);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                    });
                }
            }
        }
        /// <summary>
        /// Repeats the password grant from the credentials saved at login: the password in secure
        /// storage, the rest in App properties. If "Username" or "LoginType" is absent, the
        /// indexer throws and the method returns null.
        /// </summary>
        public async Task<ServiceResponse> GetUserBearerTokenAsync()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.AuthServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();
                data.Add("grant_type", "password");
                data.Add("client_id", "nexusWeb");
                data.Add("username", App.Current.Properties["Username"].ToString());
                // SecureStorage.GetAsync returns null when nothing is stored under the key.
                data.Add("password", await Xamarin.Essentials.SecureStorage.GetAsync("Password"));
                data.Add("type", App.Current.Properties["LoginType"].ToString());
                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the account for a login id without any token. It runs on a fresh client without
        /// the environment key and has no try block, so network errors reach the caller.
        /// </summary>
        public async Task<ServiceResponse> GetUserAccountDetails(string LoginID, string LoginType)
        {
            string responseContent = "";

            HttpClient ForGetUserAccountDetails = new HttpClient();

            var fullPath = servicesRoot + AppConstants.Urls.GetAccountDetails;
            // Only email ids are encoded. HttpUtility.UrlEncode turns '+' into %2b and '@' into
            // %40, so these characters survive the query string. Ids of other types are inserted
            // as given.
            if (LoginType == "email")
                LoginID = System.Web.HttpUtility.UrlEncode(LoginID);

            // Placeholders: {0} login id, {1} login type, {2} AppConstants.Settings.loginMode.
            fullPath = string.Format(fullPath, LoginID, LoginType, AppConstants.Settings.loginMode);

            HttpResponseMessage response = await ForGetUserAccountDetails.GetAsync(fullPath);
            responseContent = await response.Content.ReadAsStringAsync();


            return new ServiceResponse(response.StatusCode, responseContent);
        }

        /// <summary>
        /// Downloads a file identified by a token and returns its body as a stream, which is read
        /// after this method returns.
        /// </summary>
        public async Task<FileWebResponse> GetFileLibrary(string Token)
        {

            // Replaces the shared client, so every later method that uses client gets this
            // instance, which no longer has the 1 MiB limit and two-minute timeout.
            client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);

            // Double quotes are stripped, so a token passed as a JSON string literal, "abc" with
            // its quotes, becomes abc.
            var fullPath = servicesRoot + string.Format(AppConstants.Urls.GetFileLibrary, Token.Replace("\"", ""));
            client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);

            Uri uri = new Uri(fullPath);

            // ConfigureAwait(false) lets the rest of this method resume off the UI thread; callers
            // still await it as usual.
            HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false);

            // Read as a stream, so the body is not turned into a string. On an error status the
            // stream holds the error body.
            Stream TermsPdfBytes = await response.Content.ReadAsStreamAsync();
            return new FileWebResponse(response.StatusCode, TermsPdfBytes);
        }

        /// <summary>
        /// Gets an approval status on a fresh client with no token or environment key. {0} is the
        /// username and {1} the type, both inserted without encoding, and there is no try block.
        /// </summary>
        public async Task<ServiceResponse> IaMechanicApprovedByRPM(string username, string type)
        {
            string responseContent = "";

            HttpClient ForGetUserAccountDetails = new HttpClient();

            var fullPath = servicesRoot + AppConstants.Urls.GetMechanicsRPMApprovalStatusByUserName;

            fullPath = string.Format(fullPath, username, type);

            HttpResponseMessage response = await ForGetUserAccountDetails.GetAsync(fullPath);
            responseContent = await response.Content.ReadAsStringAsync();


            return new ServiceResponse(response.StatusCode, responseContent);
        }
        /// <summary>
        /// Posts the OTP together with the reference held in AppConstants.Settings.activateRefID.
        /// </summary>
        public async Task<ServiceResponse> validateActivateOTP(string username, string otp)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.validateActivateOTP;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                // When isOTPActivate is set, the username sent comes from Models.Global.userdata
                // instead of the argument, so that global must already be loaded.
                if (AppConstants.Settings.isOTPActivate)
                {
                    data.Add("username", Models.Global.userdata.username);
                }
                else
                {
                    data.Add("username", username);
                }
                data.Add("otp", otp);
                data.Add("referenceID", AppConstants.Settings.activateRefID);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Fetches the activation web address on a fresh client that carries only the environment
        /// key. There is no try block.
        /// </summary>
        public async Task<ServiceResponse> GetWebActivationUrl()
        {
            var fullPath = servicesRoot + AppConstants.Urls.getActivationWeburl;
            // Building the Uri validates the path, so a malformed root throws here before any
            // request is sent.
            Uri uri = new Uri(fullPath);

            var forLoginNew = new HttpClient();

            forLoginNew.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);

            HttpResponseMessage response = await forLoginNew.GetAsync(fullPath);
            string responseContent = await response.Content.ReadAsStringAsync();

            return new ServiceResponse(response.StatusCode, responseContent);
        }
        /// <summary>
        /// Loads the activation form markup from AppConstants.loadUrls.loaderContent.url rather
        /// than servicesRoot. The form is chosen through request headers instead of the query:
        /// company id, form id, registration id, an edit flag, and the signed-in person's id.
        /// </summary>
        public async Task<ServiceResponse> GetWebActivationHtml()
        {
            var fullPath = AppConstants.loadUrls.loaderContent.url;
            Uri uri = new Uri(fullPath);

            var forLoginNew = new HttpClient();
            // HTTP header names are case-insensitive, so this lower-case key is the same header
            // the other methods send.
            forLoginNew.DefaultRequestHeaders.Add("nexus-environment-key", nexusEnvironmentKey);
            forLoginNew.DefaultRequestHeaders.Add("companyId", AppConstants.loadUrls.loaderContent.companyId);
            forLoginNew.DefaultRequestHeaders.Add("editForm", "true");
            forLoginNew.DefaultRequestHeaders.Add("formId", AppConstants.loadUrls.loaderContent.activationFormId);
            forLoginNew.DefaultRequestHeaders.Add("regId", AppConstants.loadUrls.loaderContent.regId);
            // Needs Models.Global.userdata to be loaded. A null there throws, and with no try
            // block the exception reaches the caller.
            forLoginNew.DefaultRequestHeaders.Add("personId", Models.Global.userdata.id);

            HttpResponseMessage response = await forLoginNew.GetAsync(fullPath);
            string responseContent = await response.Content.ReadAsStringAsync();

            return new ServiceResponse(response.StatusCode, responseContent);
        }
        /// <summary>
        /// Asks the server to send an OTP to the user in Models.Global.userdata, whose id must
        /// already be loaded. There is no try block.
        /// </summary>
        public async Task<ServiceResponse> SendOTPAsync()
        {
            var fullPath = servicesRoot + AppConstants.Urls.SendOTP;
            // With no arguments, string.Format returns the text unchanged unless it contains a
            // placeholder or a stray brace, in which case it throws FormatException.
            fullPath = string.Format(fullPath);
            Uri uri = new Uri(fullPath);
            HttpClient forLogin = new HttpClient();
            var data = new Dictionary<string, string>();

            // A loginMode of "login" asks for a login OTP. Any other value, null included, asks
            // for an activation OTP.
            if (AppConstants.Settings.loginMode == "login")
            {
                data.Add("requestType", "CS_Login");

            }
            else
            {
                data.Add("requestType", "CS_Activation");

            }
            data.Add("userId", Models.Global.userdata.id);
            HttpContent content = new FormUrlEncodedContent(data);

            var contentText = await content.ReadAsStringAsync();

            // Posted on the shared client with whatever headers it currently holds.
            HttpResponseMessage response = await client.PostAsync(uri, content);
            string responseContent = await response.Content.ReadAsStringAsync();

            return new ServiceResponse(response.StatusCode, responseContent);
        }

        public async Task<ServiceResponse> GetPromotionsList()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.PromotionsList;

                Uri uri = new Uri(fullPath);
                // ToString on Data.userBearerToken throws when no token is held, and the catch
                // turns that into null. CreateGetRequest may refresh an expired token before
                // sending.
                HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken.ToString());
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the earned or redeemed points list in the chosen order. A bool formats as True
        /// or False, so true with "date" gives ...sortAscending=True&amp;sortField=date. It uses a
        /// fresh client with the token but no environment key, and has no try block.
        /// </summary>
        public async Task<ServiceResponse> SortPointsStatement(bool sortAscending, string sortField, string fetchType)
        {
            var fullPath = "";
            // "Earned" picks the earned list; any other fetchType, null included, picks the
            // redeemed list.
            if (fetchType == "Earned")
            {
                // The earned URL fixes itemsPerPage=100 and an empty promotion; the redeemed URL
                // carries no page size.
                fullPath = string.Format(servicesRoot + "/v1.0/PointsStatement?itemsPerPage=100&promotion=&sortAscending={0}&sortField={1}", sortAscending, sortField);
            }
            else
            {
                fullPath = string.Format(servicesRoot + "/v1.0/PointsStatement/Redeemed/Points?promotion=&sortAscending={0}&sortField={1}", sortAscending, sortField);
            }

            Uri uri = new Uri(fullPath);
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken.ToString());

            HttpResponseMessage response = await httpClient.GetAsync(uri);
            string responseContent = await response.Content.ReadAsStringAsync();

            return new ServiceResponse(response.StatusCode, responseContent);
        }


        /// <summary>
        /// Builds a filtered statement query by appending parameters to a path constant that must
        /// already contain '?', since every parameter starts with '&amp;'. Date, promotion and
        /// remarks parameters are always present, empty or not, while point bounds appear only when
        /// non-empty. No value is URL-encoded.
        /// </summary>
        public async Task<ServiceResponse> GetPointsStatementList(string dtFrom, string dtTo, string promotion, string pointsFrom, string pointsTo, string remarks, string fetchType, int itemsPerPage = 10)
        {
            // Only string.Empty skips parsing. A null date reaches DateTime.Parse and throws, and
            // there is no try block. Parsing follows the device's current culture.
            if (dtFrom != string.Empty)
            {
                DateTime dateTimeMin = DateTime.Parse(dtFrom);
                // The pattern writes a literal Z without converting to UTC, so a parsed local
                // 14:30 becomes ...T14:30:00.0000000Z.
                dtFrom = dateTimeMin.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'");
            }
            if (dtTo != string.Empty)
            {
                var dateTimefDT = DateTime.Parse(dtTo);
                dtTo = dateTimefDT.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'");
            }
            var fullPath = string.Empty;

            if (fetchType == "Earned")
            {
                fullPath = servicesRoot + AppConstants.Urls.PointsStatementList;
            }
            else
            {
                fullPath = servicesRoot + AppConstants.Urls.redeemedStatementList;
            }

            fullPath = fullPath + "&fromDate=" + dtFrom;
            fullPath = fullPath + "&toDate=" + dtTo;
            fullPath = fullPath + "&promotion=" + promotion;

            // Empty bounds are left out instead of being sent as empty values.
            if (pointsFrom != "")
            {
                fullPath = fullPath + "&pointsFrom=" + pointsFrom;
            }

            if (pointsTo != "")
            {
                fullPath = fullPath + "&pointsTo=" + pointsTo;
            }

            fullPath = fullPath + "&transactionRemarks=" + remarks;
            // Every request asks for up to 10000 items, sorted by date.
            fullPath = fullPath + "&sortField=date&itemsPerPage=10000";



            // Building the Uri validates the finished path, so a malformed one throws here before
            // any request is sent.
            Uri uri = new Uri(string.Format(fullPath));
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken.ToString());

            // The fresh client carries the token but no environment key, and no refresh is tried.
            HttpResponseMessage response = await httpClient.GetAsync(fullPath);
            string responseContent = await response.Content.ReadAsStringAsync();

            return new ServiceResponse(response.StatusCode, responseContent);
        }

        public async Task<ServiceResponse> GetUserPointsSummary(string bearerToken, string guid, string userCulture, string platformCulture)
        {
            // Placeholders: {0} guid, {1} user culture, {2} platform culture.
            var fullPath = string.Format(servicesRoot + AppConstants.Urls.UserPointSummary, guid, userCulture, platformCulture);

            Uri uri = new Uri(fullPath);
            // Sends Data.userBearerToken, which CreateGetRequest may refresh first. With no try
            // block, a missing token throws to the caller.
            HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken.ToString());
            string responseContent = await response.Content.ReadAsStringAsync();

            return new ServiceResponse(response.StatusCode, responseContent);
        }

        public async Task<ServiceResponse> GetUserCurrentPointsSummary(string bearerToken)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.UserCurrentPointSummary;

                Uri uri = new Uri(fullPath);
                // An empty token sends no Authorization and skips the refresh check in
                // CreateGetRequest.
                HttpResponseMessage response = await CreateGetRequest(uri, bearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The token set here stays on the shared client for later calls.
        /// </summary>
        public async Task<ServiceResponse> GetInstanceInfoAsync(string bearerToken, string orgCode)
        {
            try
            {
                // orgCode fills {0} of the template.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.InstanceInfoServiceTemplate, orgCode);

                Uri uri = new Uri(fullPath);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Posts an activation code for a username, together with the activation type from
        /// settings, on the shared client as it stands.
        /// </summary>
        public async Task<ServiceResponse> ValidateAsync(string username, string actcode)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.ValidateServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();
                data.Add("type", AppConstants.Settings.ActivateType);
                data.Add("username", username);
                data.Add("activationCode", actcode);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> FetchProfileInfoAsync(string bearerToken)
        {
            try
            {
                // Set on the shared client, so this token also goes with later calls that do not
                // set their own.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = servicesRoot + AppConstants.Urls.ProfileInfoServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Completes activation with profile details, a security question and a password in one
        /// form post on the shared client.
        /// </summary>
        public async Task<ServiceResponse> ActivateAsync(string username, string actcode,
                                     string email,
                                     string firstName,
                                     string lastName,
                                     string mobileNumnber,
                                     string securityQuestion,
                                     string securityAnswer,
                                     string password,
                                     string confirmPassword, bool termsAccepted,
                                     string commandIssuedByUserId,
                                     string impersonatedUserId)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.ActivateServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("type", AppConstants.Settings.ActivateType);
                // The username sent follows the activation type: "email" uses the email, "mobile"
                // the mobile number, and any other type keeps the argument. With type "mobile",
                // username and mobileNumber therefore carry the same value.
                if (AppConstants.Settings.ActivateType == "email")
                {
                    username = email;
                }
                else if (AppConstants.Settings.ActivateType == "mobile")
                {
                    username = mobileNumnber;
                }
                data.Add("username", username);
                data.Add("activationCode", actcode);
                // The id comes from Models.Global.userdata rather than the arguments, so that
                // global must be loaded.
                data.Add("userId", Models.Global.userdata.id);
                data.Add("email", email);
                data.Add("firstName", firstName);
                data.Add("lastName", lastName);
                data.Add("mobileNumber", mobileNumnber);
                data.Add("securityQuestion", securityQuestion);
                data.Add("securityAnswer", securityAnswer);
                data.Add("password", password);
                data.Add("confirmPassword", confirmPassword);
                // bool.ToString gives "True" or "False".
                data.Add("termsAccepted", termsAccepted.ToString());

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the same fixed AboutUsUrl as GetAboutUs but wraps the reply in a
        /// ServiceResponse. A failure returns BadRequest with an empty body, so this method never
        /// returns null.
        /// </summary>
        public async Task<ServiceResponse> GetContentPage()
        {
            try
            {
                var fullPath = AppConstants.Urls.AboutUsUrl;
                Uri uri = new Uri(fullPath);
                HttpClient GetContentPage = new HttpClient();
                GetContentPage.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);

                HttpResponseMessage response = await GetContentPage.GetAsync(fullPath);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(System.Net.HttpStatusCode.BadRequest, "");
            }
        }

        /// <summary>
        /// Posts only the username and sets no token itself.
        /// </summary>
        public async Task<ServiceResponse> InitiatePasswordResetAsync(string username)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.ResetPasswordServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();
                data.Add("username", username);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the old, new and confirmation passwords exactly as given; no matching check is
        /// made here.
        /// </summary>
        public async Task<ServiceResponse> ChangePasswordAsync(string username,
                                                               string oldpassword,
                                                               string newpassword,
                                                               string confirmpassword)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.ChangePasswordServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("username", username);
                data.Add("oldpassword", oldpassword);
                data.Add("newpassword", newpassword);
                data.Add("confirmpassword", confirmpassword);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> ChangeSecurityQuestionAsync(string SecurityQuestion,
                                                                       string SecurityAnswer,
                                                                       string bearerToken)
        {
            try
            {

                // Set on the shared client, so the token also stays for later calls.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = servicesRoot + AppConstants.Urls.ChangeSecurityQuestionServicePath;

                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("securityQuestion", SecurityQuestion);
                data.Add("securityAnswer", SecurityAnswer);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets no token and sends whatever Authorization the shared client still holds.
        /// </summary>
        public async Task<ServiceResponse> GetLanguagesAsync()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.LanguageServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends a PUT to the same path FetchProfileInfoAsync reads. The id comes from
        /// Models.Global.userdata, not from participant.
        /// </summary>
        public async Task<ServiceResponse> UpdateProfile(Participant participant, string bearerToken)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = servicesRoot + AppConstants.Urls.ProfileInfoServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();


                data.Add("id", Models.Global.userdata.id);
                data.Add("firstName", participant.FirstName);
                data.Add("lastName", participant.LastName);
                // UserMobileNo fills mobileNumber.
                data.Add("mobileNumber", participant.UserMobileNo);
                data.Add("email", participant.Email);


                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PutAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the given token on the shared client, where it stays for later calls.
        /// </summary>
        public async Task<ServiceResponse> GetMenus(string bearerToken)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = servicesRoot + AppConstants.Urls.MenuPlatformServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Placeholders run: claim id, items per page, user id, status, end date, start date, value
        /// filter. End date comes before start date.
        /// </summary>
        public async Task<ServiceResponse> GetFilteredClaimFormDataAsync(string claimId, string userId, ClaimFormFilterSettings claimFormPrefs, string itemsPerPage)
        {
            // This runs outside the try block, so a missing userdata or userBank throws to the
            // caller instead of returning null.
            hardcodedUserIdForClaimForm = Models.Global.userdata.userBank.userId;
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);

                // The display text for any status is sent as an empty value. The dates get a
                // literal T and Z with no UTC conversion, so local 14:30 becomes
                // ...T14:30:00.000Z.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.ClaimFormFilterServiceTemplate,
                    claimId,
                    itemsPerPage.ToString(),
                    hardcodedUserIdForClaimForm,
                    claimFormPrefs.ClaimStatus.Equals(AppStrings.ClaimForm.ClaimStatusAny_ForDisplay) ? string.Empty : claimFormPrefs.ClaimStatus,
                    claimFormPrefs.EndDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    claimFormPrefs.StartDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    claimFormPrefs.ValueFilter
                    );
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Placeholders run: id, claim end, claim start, sale end, sale start, value filter, items
        /// per page. The end date of each pair comes before its start date.
        /// </summary>
        public async Task<ServiceResponse> GetFilteredMyAwardsDataAsync(string myAwardsId, string userId, MyAwardsFilterSettings prefs, string itemsPerPage)
        {
            string id =  "2918e671-66a5-4d0d-85b1-a84800d1e44c";
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);

                // noClaimFilter blanks both claim dates and noSaleFilter both sale dates, so each
                // pair is either filled or empty together.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.MyAwardsFilterServiceTemplate,
                    id,
                    prefs.noClaimFilter ? string.Empty : prefs.ClaimEndDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    prefs.noClaimFilter ? string.Empty : prefs.ClaimStartDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    prefs.noSaleFilter ? string.Empty : prefs.SaleEndDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    prefs.noSaleFilter ? string.Empty : prefs.SaleStartDate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                    prefs.ValueFilter,
                    itemsPerPage
                    );
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        public async Task<ServiceResponse> GetClaimConfigAsync(string claimConfigId)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);

                // claimConfigId fills {0}.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.ClaimConfigServiceTemplate, claimConfigId);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Posts a sale claim to the instance API rather than servicesRoot, so Data.InstanceInfo
        /// must already be set.
        /// </summary>
        public async Task<ServiceResponse> MakeSaleClaimAsync(string claimId, string saleId, string ChallengeReason)
        {
            try
            {
                // {0} is the claim id and {1} the sale id; the form body repeats both.
                string relPath = string.Format(AppConstants.Urls.SaleClaimServiceTemplate, claimId, saleId);
                string path = Data.InstanceInfo.ApiInstanceUrl + relPath;
                Uri uri = new Uri(path);

                var data = new Dictionary<string, string>();

                data.Add("claimConfigurationId", claimId);
                data.Add("saleId", saleId);
                data.Add("detail", ChallengeReason);
                // The claim is issued as the signed-in user from userdata.userBank, with
                // impersonatedUserId left empty.
                data.Add("commandIssuedByUserId", Models.Global.userdata.userBank.userId);
                data.Add("impersonatedUserId", string.Empty);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                // CreatePostRequest clears the shared headers first, so only the environment key
                // and this token are sent. Both stay set on client afterwards.
                HttpResponseMessage response = await CreatePostRequest(uri, content, Data.userBearerToken);
                string result = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, result);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// POST counterpart of CreateGetRequest: it applies the same header reset but makes no
        /// expiry check and no refresh. bearerToken defaults to null, and with null or empty the
        /// request, and later calls on client, carry no Authorization until some method sets one.
        /// </summary>
        private async Task<HttpResponseMessage> CreatePostRequest(Uri uri, HttpContent data, string bearerToken = null)
        {
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);
            if (!string.IsNullOrEmpty(bearerToken))
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
            }
            return await client.PostAsync(uri, data);
        }


        public async Task<ServiceResponse> GetArticleContentAsync(string messagePageId, string articleId)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // Placeholders: {0} page id, {1} article id, {2} the culture of the signed-in
                // user.
                string culture = Models.Global.userdata.culture;
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.MessageArticleDetailServiceTemplate, messagePageId, articleId, culture);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetMenuArticlePageAsync(string messagePageId)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                string culture = Models.Global.userdata.culture;
                // Placeholders: {0} page id, {1} the signed-in user's culture.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.MenuMessageArticleDetailServiceTemplate, messagePageId, culture);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetPageContentAsync(string pageGuid)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                string culture = Models.Global.userdata.culture;
                // Placeholders: {0} page guid, {1} the signed-in user's culture.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.ContentPageServiceTemplate, pageGuid.ToString(), culture);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts a goal selection on the shared client with the current token, using the issuing
        /// and impersonated user ids supplied by the caller.
        /// </summary>
        public async Task<ServiceResponse> SelectedGoalAsync(string goalQuestPageId, string targetLevel, bool forceSelection,
         string commandIssuedByUserId, string impersonatedUserId)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                var fullPath = servicesRoot + AppConstants.Urls.SelectedRewardServiceTemplate;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("goalQuestPageId", goalQuestPageId);
                data.Add("targetLevel", targetLevel);
                data.Add("forceSelection", "true");
                data.Add("commandIssuedByUserId", commandIssuedByUserId);
                data.Add("impersonatedUserId", impersonatedUserId);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> PerformanceAsync()
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // The signed-in user's id fills {0}.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.PerformanceServicePath, Models.Global.userdata.id);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> MyProfileExtentionAsync(string Username)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // Username fills {0} without encoding.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.MyProfileExtention, Username);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts userId and deviceId to SendDeviceIDSendDeviceIdServicePath. CreatePlayerID posts
        /// to a different constant with the fields UserId and PlayerId.
        /// </summary>
        public async Task<ServiceResponse> SendDeviceID(string userID, string DeviceID)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.SendDeviceIDSendDeviceIdServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("userId", userID);
                data.Add("deviceId", DeviceID);
                HttpContent content = new FormUrlEncodedContent(data);

                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Lookup calls such as this one, the register job roles, dial codes and countries set no
        /// token of their own and use the shared client as the last call left it.
        /// </summary>
        public async Task<ServiceResponse> GetAllJobRolesAsync()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.JobRoleServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetJobRolesForRegister()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.JobRoleForRegisterServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetAllCountryDialCodes()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.CountryDialCode;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetCountriesAsync()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.CountriesServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// StateGroupType picks the lookup: "Country" returns states of a country, split further by
        /// role, and "Region" returns states of a region. Any other value leaves the path empty,
        /// new Uri throws, and the result is null.
        /// </summary>
        public async Task<ServiceResponse> GetAllStatesByCountryOrRegion(string CountryID, string StateGroupType)
        {
            try
            {
                string fullPath = string.Empty;
                if (StateGroupType == "Country")
                {
                    // MSR users get the current token set and their own id appended after &MsrId=.
                    // Other roles send no token of their own.
                    if(Models.Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.MSR)
                    {
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                        fullPath = servicesRoot + AppConstants.Urls.GetStateByMsrIdServicePath + CountryID + "&MsrId=" + Models.Global.userdata.id;
                    }
                    else
                    {
                        fullPath = servicesRoot + AppConstants.Urls.StatesByCountryServicePath + CountryID;
                    }
                    
                }
                else if (StateGroupType == "Region")
                {
                    // In this branch the CountryID argument is appended as the region key.
                    fullPath = servicesRoot + AppConstants.Urls.StatesByRegionServicePath + CountryID;
                }

                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<ServiceResponse> GetAllDistrictByState(string StateID)
        {
            try
            {
                // StateID fills {0}.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.DistrictByStateServicePath, StateID);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetAllCitiesByDistrict(string DistrictID)
        {
            try
            {
                // DistrictID fills {0}.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.CitiesByDistrictServicePath, DistrictID);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetDistributerDetailsByRegionIdEarn(string RpmId, string RegionId, string StateId)
        {
            try
            {
                // Placeholders: {0} RPM id, {1} region id, {2} state id, {3} the signed-in user's
                // id.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.GetDistributerDetailsByRegionIdEarn, RpmId, RegionId, StateId,Models.Global.userdata.id);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetAllRPMList()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.GetAllRPMListServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetMSRDetailsBySubdistributorCode(string SubDistributorId)
        {
            try
            {
                // The id is appended to the path constant without encoding.
                var fullPath = servicesRoot + AppConstants.Urls.GetMSRDetailsBySubdistributorCode + SubDistributorId;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetSubdistributerDetailsByDistributorCode(string DistributorId)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.GetSubdistributerDetailsByDistributorCode + DistributorId;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetSubDistributorRPMEarn()
        {
            try
            {
                // The signed-in user's id is appended straight after the path constant.
                var fullPath = servicesRoot + AppConstants.Urls.GetSubDistributorRPMEarn + Models.Global.userdata.id;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetDistributorRPMEarn()
        {
            try
            {
                // The signed-in user's id is appended straight after the path constant.
                var fullPath = servicesRoot + AppConstants.Urls.GetDistributorRPMEarn +
                   Models.Global.userdata.id;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        public async Task<ServiceResponse> GetAllRegionbyRpmIdEarn(string RPMId)
        {
            try
            {
                // RPMId is appended to the path constant without encoding.
                var fullPath = servicesRoot + AppConstants.Urls.GetAllRegionbyRpmIdEarn + RPMId;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetMSRRPMEarn()
        {
            try
            {
                // The signed-in user's id is appended straight after the path constant.
                var fullPath = servicesRoot + AppConstants.Urls.GetMSRRPMEarnServicePath
                    + Models.Global.userdata.id;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        public async Task<ServiceResponse> GetRegionsByCountry(string CountryID)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.RegionsByCountryservicePath + Models.Global.userdata.id;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The values are placed in the query without URL encoding, so an email containing '+'
        /// reaches the server as a space.
        /// </summary>
        public async Task<ServiceResponse> CheckUniqueDataAsync(string EmailID, string Username, string OrgID, string PANNo)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // Placeholders: {0} email, {1} username, {2} PAN number.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.CheckUniqueDataServicePath, EmailID, Username, PANNo);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        public async Task<ServiceResponse> CheckUniqueDataEditProfileAsync(string EmailID, string MobileNumber)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // Placeholders: {0} email, {1} mobile number, {2} the signed-in user's id.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.CheckUniqueDataEditProfileServicePath, EmailID, MobileNumber, Models.Global.userdata.id);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> CheckUniqueMobileNumberAsync(string MobileNumber)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // MobileNumber fills {0} without encoding.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.CheckUniqueMobileNumberServicePath, MobileNumber);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Registers a new participant from the sign-up form in a single form post; this method
        /// sets no token itself.
        /// </summary>
        public async Task<ServiceResponse> RegisterAsync(Participant participant)
        {
            try
            {
                 var fullPath = servicesRoot + AppConstants.Urls.RegistrationServicePath;

                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();
                var isMarried = "false";
                // Only the exact text "Married" counts. For any other value the anniversary is
                // cleared on the caller's own participant object too, because it is changed in
                // place.
                if (participant.MaritalStatus == "Married")
                {
                    isMarried = "true";
                }
                else
                {
                    isMarried = "false";
                    participant.DateofAnniversary = "";
                }

                data.Add("FirstName", participant.FirstName);
                data.Add("LastName", participant.LastName);
                data.Add("MobileNumber", participant.UserMobileNo);
                data.Add("JobRoleId", participant.UserRole);
                data.Add("Email", participant.Email);
                data.Add("Culture", participant.Culture);
                // The mobile number doubles as the username.
                data.Add("Username", participant.UserMobileNo);
                data.Add("PrimaryOrganisationId", "00000000-0000-0000-0000-000000000000");
                data.Add("Dateofbirth", participant.DateofBirth);
                data.Add("Gender", participant.Gender);
                data.Add("ResidentialAddress1", participant.ResidentialAddress1);
                data.Add("ResidentialAddress2", participant.ResidentialAddress2);
                data.Add("ResidentialAddress3", participant.ResidentialAddress3);
                data.Add("City", participant.City);
                data.Add("DistrictId", participant.DistrictId);
                data.Add("StateId", participant.StateId);
                data.Add("ResidentialPostalCode", participant.ResidentialPostalCode);
                data.Add("ResidentialCountry", participant.ResidentialCountry);
                data.Add("IsMarried", isMarried);
                data.Add("DateofAnniversary", participant.DateofAnniversary);
                data.Add("PanNo", participant.PanNo);
                data.Add("AadharNo", participant.AadharNo);
                data.Add("DrivingNo", participant.DrivingNo);
                data.Add("PrimaryOrganisationName", participant.PrimaryOrganisationName);
                data.Add("OrgName", participant.OrgName);
                data.Add("orgAddress1", participant.OrgAddress1);
                data.Add("orgAddress2", participant.OrgAddress2);
                data.Add("orgAddress3", participant.OrgAddress3);
                data.Add("orgCity", participant.OrgCityId);
                data.Add("orgCountry", participant.OrgCountry);
                data.Add("orgDistrictId", participant.OrgDistrictId);
                data.Add("orgEmail", participant.OrgEmail);
                data.Add("orgMobile", participant.OrgMobile);
                data.Add("orgPincode", participant.OrgPincode);
                data.Add("orgStateId", participant.OrgStateId);
                // The lead source comes from AppConstants.Settings, not from participant.
                data.Add("LeadSource", AppConstants.Settings.LeadSource);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetAccountSummaryAsync(string bearerToken, AccountSummaryFilterSettings filterSettings)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = "";
                // Retailers and mechanics get their own summary; every other role gets the
                // cumulative report. Both put filterSettings.userId in {0}.
                if (Models.Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.Retailer || Models.Global.userdata.primaryJobRoleDescription== AppConstants.UserRole.Mechanic)
                {
                    fullPath = servicesRoot + string.Format(AppConstants.Urls.AccountSummaryReportServicePath,filterSettings.userId);

                }
                else
                {
                    fullPath = servicesRoot + string.Format(AppConstants.Urls.CumulativeAccountSummaryReportServicePath, filterSettings.userId);
                }

                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetEarnHistoryAsync(string bearerToken, EarnHistoryFilterSettings filterSettings)
        {
            try
            {

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);

                // Thirteen placeholders, in order: country code IND, distributor, MSR, member
                // role, RPM, region, search-by field, search text, state, sub-distributor, end
                // date, start date, user id. Only the dates are encoded. They are formatted
                // dd/MM/yyyy, where '/' is the current culture's date separator, and then each '/'
                // becomes %2F.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.NewEarnHistoryReportServicePath,
                 "IND",
                 filterSettings.Distributor,
                 filterSettings.MSR,
                 filterSettings.MemberRole,
                 filterSettings.RPM,
                 filterSettings.Region,
                 filterSettings.SearchBy,
                 filterSettings.SearchByText,
                 filterSettings.State,
                 filterSettings.SubDistributor,
                 System.Net.WebUtility.UrlEncode(filterSettings.TransactionEndDate.ToString("dd/MM/yyyy")),
                 System.Net.WebUtility.UrlEncode(filterSettings.TransactionStartDate.ToString("dd/MM/yyyy")),
                 Models.Global.userdata.id);

                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetUserDetailsByIDAsync()
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // The signed-in user's id fills {0}.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.GetParticipantDetailsServicePath, Models.Global.userdata.id);

                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetProfilePictureAsync()
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // The signed-in user's id fills {0}.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.GetProfilePictureServicePath, Models.Global.userdata.id);

                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> UpdateProfilePictureAsync(string userId, byte[] fileData, string bearerToken)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.UpdateProfilePictureServicePath);

                Uri uri = new Uri(fullPath);
                // A null image is sent as an empty file part instead of failing.
                if (fileData == null)
                    fileData = new byte[0];

                var multiContent = new MultipartFormDataContent();
                var file1 = new ByteArrayContent(fileData);
                // The part name and file name are both file[0], and no content type is set on the
                // part.
                multiContent.Add(file1, "file[0]", "file[0]");
                multiContent.Add(new StringContent(userId), "userId");



                HttpResponseMessage response = await client.PostAsync(uri, multiContent);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetOnlineOrganizations()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.AllOrganisationsServicePath;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Works in two steps: it fetches the home page to learn its hub id, then fetches that
        /// hub's data in the given culture and returns the second reply. A non-success first reply
        /// yields null, as does any exception, including a body that fails to deserialize.
        /// </summary>
        public async Task<ServiceResponse> GetHomePageAsync(string bearerToken, string culture)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.HomeServicePath;
                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await CreateGetRequest(uri, bearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    HubPageData hub = JsonConvert.DeserializeObject<HubPageData>(responseContent);
                    fullPath = servicesRoot + string.Format(AppConstants.Urls.HubDataServicePath, hub.Id, culture);
                    uri = new Uri(fullPath);
                    // The same bearerToken argument goes to both calls. If the first call
                    // refreshed the stored token, this call still sends the argument.
                    response = await CreateGetRequest(uri, bearerToken);
                    responseContent = await response.Content.ReadAsStringAsync();
                    return new ServiceResponse(response.StatusCode, responseContent);

                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetHubDataAsync(string bearerToken, string menuId, string culture)
        {
            try
            {
                // Same request as the second step of GetHomePageAsync, with the menu id supplied
                // by the caller.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.HubDataServicePath, menuId, culture);
                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await CreateGetRequest(uri, bearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> SetSelectedReward(GoalQuestItem selectedReward, string bearerToken)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = servicesRoot + AppConstants.Urls.UpdateSelectedRewardServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("goalQuestPageId", selectedReward.Id);
                // TargetLevel is sent in its ToString form.
                data.Add("targetLevel", selectedReward.TargetLevel.ToString());

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetGoalQuest(string GoalQuestId)
        {
            try
            {
                // GoalQuestId fills {0}; the current stored token is sent.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.GoalquestpagesServicePath, GoalQuestId);
                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }



        public async Task<ServiceResponse> UpdateUserDocProofAsync(string userId, byte[] fileData, string fileName, string Doctype)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                string fullPath = string.Empty;

                // A Doctype of "PAN" or "GST" picks the upload path. Any other value leaves the
                // path empty, the Uri constructor throws, and null is returned.
                if (Doctype == "PAN")
                {
                    fullPath = servicesRoot + string.Format(AppConstants.Urls.UpdatePANProofServicePath);
                }
                else if (Doctype == "GST")
                {
                    fullPath = servicesRoot + string.Format(AppConstants.Urls.UpdateGSTProofServicePath);
                }

                Uri uri = new Uri(fullPath);
                var multiContent = new MultipartFormDataContent();
                // Unlike UpdateProfilePictureAsync, a null fileData is not replaced here, so
                // ByteArrayContent throws and the result is null.
                var file1 = new ByteArrayContent(fileData);
                multiContent.Add(file1, "file[0]", "file[0]");
                multiContent.Add(new StringContent(userId), "id");
                // The file part is named file[0], and the real file name travels separately in the
                // proof field.
                multiContent.Add(new StringContent(fileName), "proof");


                HttpResponseMessage response = await client.PostAsync(uri, multiContent);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> UpdatePanName(string userId, string fileName)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.UpdatePANNameServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("UserId", userId);
                data.Add("FileName", fileName);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                // PUT on the shared client, with no token set here.
                HttpResponseMessage response = await client.PutAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> UpdateOrgGSTName(string orgId, string GSTNumber, string fileName)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.UpdateOrgGSTServicePath;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("organisationID", orgId);
                data.Add("gstNo", GSTNumber);
                data.Add("fileName", fileName);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                // PUT on the shared client, with no token set here.
                HttpResponseMessage response = await client.PutAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Submits the coupon list with sender, message, process name, country code and source
        /// fields taken from the signed-in user's mobile number.
        /// </summary>
        public async Task<ServiceResponse> SubmitClaim(string couponslist)
        {
           
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                // The mobile number and coupon list also go into the URL, unencoded, and the third
                // placeholder is left empty.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.SubmitClaimCounpons, Models.Global.userdata.mobileNumber, couponslist, "");
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                // 91 is put in front of the stored number, so a ten-digit number N is sent as 91N.
                data.Add("from", "91" + Models.Global.userdata.mobileNumber);
                data.Add("message", couponslist);
                data.Add("smsprocess", "EarnPoints");
                data.Add("countrycode", "IND");
                data.Add("source", "MOBILEAPP");

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PostAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
            
               
        }
        public async Task<ServiceResponse> GetUserCurrentPoints(string bearerToken)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.UserCurrentPointsServicePath;

                Uri uri = new Uri(fullPath);
                // CreateGetRequest may refresh an expired token when one is passed.
                HttpResponseMessage response = await CreateGetRequest(uri, bearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }



        /// <summary>
        /// Returns the redeem catalogue sign-on reply. GetRedirectUrl calls this through
        /// App.servicesClient.
        /// </summary>
        public async Task<ServiceResponse> SSOCatalogueRedirect(string bearerToken)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                var fullPath = servicesRoot + AppConstants.Urls.RedeemPointsTemplate;
                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Registers or updates the push player id for a user. It first asks whether one exists,
        /// then creates or updates it accordingly.
        /// </summary>
        public async Task<ServiceResponse> CreatePlayerID(string userID, string DeviceID)
        {
            try
            {
                var CheckData = await CheckIfPlayerIDExists(userID);
                // Treated as not existing when the body is null or the JSON literal null. Any
                // other body, an error body included, leads to the update. If the check returned
                // null, reading Content throws and the catch returns null.
                if ((CheckData.Content == null) || (CheckData.Content == "null"))
                {
                    var fullPath = servicesRoot + AppConstants.Urls.SendDeviceIdServicePath;
                    Uri uri = new Uri(fullPath);

                    var data = new Dictionary<string, string>();

                    data.Add("UserId", userID);
                    data.Add("PlayerId", DeviceID);
                    HttpContent content = new FormUrlEncodedContent(data);

                    var contentText = await content.ReadAsStringAsync();

                    HttpResponseMessage response = await client.PostAsync(uri, content);
                    string responseContent = await response.Content.ReadAsStringAsync();

                    return new ServiceResponse(response.StatusCode, responseContent);
                }
                else
                {
                    var update = await updateDevicePlayerID(userID, DeviceID);
                    return update;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> updateDevicePlayerID(string userID, string DeviceID)
        {
            try
            {
                // Sends a PUT with the same fields that CreatePlayerID posts.
                var fullPath = servicesRoot + AppConstants.Urls.updatePlayerID;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("UserId", userID);
                data.Add("PlayerId", DeviceID);
                HttpContent content = new FormUrlEncodedContent(data);

                var contentText = await content.ReadAsStringAsync();

                HttpResponseMessage response = await client.PutAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> CheckIfPlayerIDExists(string userID)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.checkPlayerID;
                // userID fills {0}.
                fullPath = string.Format(fullPath, userID);
                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Three cases are set by ExpiresUtc. Within the last five minutes before expiry (for
        /// example, now 09:57 with expiry 10:00), the token is refreshed before the fields are
        /// fetched. After expiry, and before the five-minute window, the fields are fetched.
        /// Without a token, OK is returned with empty content.
        /// </summary>
        public async Task<ServiceResponse> GetInvoiceClaimFields(string GUID)
        {
            try
            {
                string responseContent = "";
                var dt = DateTime.UtcNow;
                if (!string.IsNullOrEmpty(Data.userBearerToken) && Data.bearerToken != null)
                {
                    var refreshIn = Data.bearerToken.ExpiresUtc.AddMinutes(-5);
                    if (dt >= refreshIn && dt <= Data.bearerToken.ExpiresUtc)
                    {
                        await RefreshUserBearerToken();
                    }
                    // A token in that window has not expired, refreshed or not, so the last
                    // branch below fetches the fields.
                    if (Data.bearerToken.ExpiresUtc < dt)
                    {
                        Uri uri = new Uri(Data.InstanceInfo.ApiInstanceUrl + string.Format(AppConstants.Urls.InvoiceBasedClaimGetFields));
                        HttpResponseMessage response1 = await CreateGetRequest(uri, Data.userBearerToken);
                        var responseContent1 = await response1.Content.ReadAsStringAsync();

                        return new ServiceResponse(response1.StatusCode, responseContent1);
                    }
                    else
                    {
                        Uri uri = new Uri(Data.InstanceInfo.ApiInstanceUrl + string.Format(AppConstants.Urls.InvoiceBasedClaimGetFields));
                        var response = await CreateGetRequest(uri, Data.userBearerToken);
                        responseContent = await response.Content.ReadAsStringAsync();
                        return new ServiceResponse(response.StatusCode, responseContent);
                    }
                }
                // Reached when no token string is held or Data.bearerToken is null. The headers
                // are reset, Authorization is added back only if a token string exists, and no
                // request is sent.
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);
                if (!string.IsNullOrEmpty(Data.userBearerToken))
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                }
                return new ServiceResponse(System.Net.HttpStatusCode.OK, responseContent);

            }
            catch (Exception ex)
            {
                // Any exception, such as a null Data.InstanceInfo, becomes BadRequest with an
                // empty body.
                return new ServiceResponse(System.Net.HttpStatusCode.BadRequest, "");
            }
        }

        /// <summary>
        /// Sets the status of one invoice line item with a PUT to the instance API.
        /// </summary>
        public async Task<ServiceResponse> ApproveInvoiceClaim(string InvoiceID, string lineItemID, string Status, string message)
        {
            try
            {


                var fullPath = Data.InstanceInfo.ApiInstanceUrl + AppConstants.Urls.ApproveInvoiceClaim;
                Uri uri = new Uri(fullPath);

                var data = new Dictionary<string, string>();

                data.Add("invoiceId", InvoiceID);
                data.Add("lineItemId", lineItemID);

                data.Add("status", Status);
                data.Add("message", message);

                HttpContent content = new FormUrlEncodedContent(data);
                var contentText = await content.ReadAsStringAsync();

                // The token is set after the body is built; any other headers on client stay as
                // they are.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                HttpResponseMessage response = await client.PutAsync(uri, content);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<FileResponse> DownloadFile(string fileLocation, string fileName, string filePath, string fileType, string invoiceId)
        {
            // Placeholders: {0} location, {1} name, {2} path, {3} type, {4} invoice id. There is
            // no try block.
            Uri uri = new Uri(string.Format(Data.InstanceInfo.ApiInstanceUrl + AppConstants.Urls.DownloadFile, fileLocation, fileName, filePath, fileType, invoiceId));

            HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken);

            // A missing content object hides the global loading indicator and returns BadRequest
            // with null bytes.
            if (response.Content == null)
            {
                UserDialogs.Instance.HideLoading();
                return new FileResponse(System.Net.HttpStatusCode.BadRequest, null);
            }
            else
            {
                // Read as bytes whatever the status, so an error reply comes back as its body
                // bytes with that status.
                var file = await response.Content.ReadAsByteArrayAsync();
                return new FileResponse(response.StatusCode, file);
            }
        }

        /// <summary>
        /// Builds the approval list query from the global filter in
        /// AppConstants.InvoiceClaimFilter. A parameter whose filter value is empty is dropped by
        /// deleting its '&amp;name=' text, since nothing follows the '='. Status is the exception:
        /// when empty it defaults to Submitted,Challenged.
        /// </summary>
        public async Task<ServiceResponse> GetClaimApprovalList(string ClaimConfigID, int RecordsToFetch, bool isSearch)
        {
            var fullPath = Data.InstanceInfo.ApiInstanceUrl + AppConstants.Urls.InvoiceClaimApprovalListWithFilter;

            // Placeholders: {0} claim config id, {1} invoice number, {2} records to fetch, {3}
            // SKU, {4} selling user, none of them encoded.
            fullPath = string.Format(fullPath, ClaimConfigID,
                            AppConstants.InvoiceClaimFilter.InvoiceNumber,
                            RecordsToFetch,
                            AppConstants.InvoiceClaimFilter.SKU,
                            AppConstants.InvoiceClaimFilter.SellingUser);
            fullPath = fullPath + "&status=" + AppConstants.InvoiceClaimFilter.Status + "&toClaimDate=" + AppConstants.InvoiceClaimFilter.ToClaimDate + "&fromClaimDate=" + AppConstants.InvoiceClaimFilter.FromClaimDate;
            fullPath = fullPath + "&fromSellingDate=" + AppConstants.InvoiceClaimFilter.FromSellingDate + "&toSellingDate=" + AppConstants.InvoiceClaimFilter.ToSellingDate + "&organisation=" + AppConstants.InvoiceClaimFilter.Organisation;

            // Trace with Status and ToClaimDate empty and FromClaimDate F:
            // ...&status=&toClaimDate=&fromClaimDate=F loses &toClaimDate=, then the status rule
            // gives ...&status=Submitted,Challenged&fromClaimDate=F. Replace removes every
            // occurrence of the text.
            if (string.IsNullOrEmpty(AppConstants.InvoiceClaimFilter.Organisation))
            {
                fullPath = fullPath.Replace("&organisation=", "");
            }
            if (string.IsNullOrEmpty(AppConstants.InvoiceClaimFilter.ToClaimDate))
            {
                fullPath = fullPath.Replace("&toClaimDate=", "");
            }
            if (string.IsNullOrEmpty(AppConstants.InvoiceClaimFilter.FromClaimDate))
            {
                fullPath = fullPath.Replace("&fromClaimDate=", "");
            }
            if (string.IsNullOrEmpty(AppConstants.InvoiceClaimFilter.FromSellingDate))
            {
                fullPath = fullPath.Replace("&fromSellingDate=", "");
            }
            if (string.IsNullOrEmpty(AppConstants.InvoiceClaimFilter.ToSellingDate))
            {
                fullPath = fullPath.Replace("&toSellingDate=", "");
            }
            if (string.IsNullOrEmpty(AppConstants.InvoiceClaimFilter.Status))
            {
                 fullPath = fullPath.Replace("&status=", "&status=Submitted,Challenged");
            }
            if (string.IsNullOrEmpty(AppConstants.InvoiceClaimFilter.SellingUser))
            {
                fullPath = fullPath.Replace("&sellingUser=", "");
            }

            Uri uri = new Uri(fullPath);
            var response = await CreateGetRequest(uri, Data.userBearerToken);

            if (response.Content == null)
            {
                UserDialogs.Instance.HideLoading();
                return new ServiceResponse(System.Net.HttpStatusCode.BadRequest, "");
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
        }

        public async Task<ServiceResponse> GetFileInfo(string InvoiceID)
        {
            // InvoiceID fills {0}; the request is sent through CreateGetRequest with the stored
            // token.
            Uri uri = new Uri(string.Format(Data.InstanceInfo.ApiInstanceUrl + AppConstants.Urls.downloadFiles, InvoiceID));
            var response = await CreateGetRequest(uri, Data.userBearerToken);

            if (response.Content == null)
            {
                UserDialogs.Instance.HideLoading();
                return new ServiceResponse(System.Net.HttpStatusCode.BadRequest, "");
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
        }

        public async Task<ServiceResponse> GetClaimStatusLookup()
        {
            try
            {
                var fullPath = Data.InstanceInfo.ApiInstanceUrl + AppConstants.Urls.ClaimStatusServicePath;

                Uri uri = new Uri(fullPath);
                // Set on the shared client, so the token also stays for later calls.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> SubmitInvoiceClaims(InvoiceSubmissionRequest _request)
        {
            Uri uri = new Uri(Data.InstanceInfo.ApiInstanceUrl + string.Format(AppConstants.Urls.InvoiceClaimSubmission));
            var content = JsonConvert.SerializeObject(_request);
            // This local client shadows the field, so the shared client's headers are left
            // untouched.
            var client = new HttpClient();
            // The request is serialized to JSON and sent as UTF-8 application/json, unlike the
            // form posts elsewhere.
            var forSSO = new StringContent(content, Encoding.UTF8, "application/json");
            client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);
            if (!string.IsNullOrEmpty(Data.userBearerToken))
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
            }
            HttpResponseMessage response = await client.PostAsync(uri, forSSO);

            if (response == null || response.Content == null)
            {
                UserDialogs.Instance.HideLoading();
                return new ServiceResponse(System.Net.HttpStatusCode.BadRequest, "");
            }
            else
            {
                var reponseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, reponseContent);
            }
        }

        public async Task<ServiceResponse> GetProductMasterDetails(string ProductMasterID)
        {
            try
            {
                var culture = AppResources.Culture.Name;
                var fullPath = Data.InstanceInfo.ApiInstanceUrl + string.Format(AppConstants.Urls.GetProductMasterDetail, ProductMasterID);
                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                // Rethrows, so unlike most methods here the caller sees the exception instead of
                // null.
                throw;
            }
        }

        public async Task<ServiceResponse> SubmiInvoiceFileUpload(string InvoiceID, byte[] fileData, string fileName)
        {
            try
            {

                // Replaces the shared client, as GetFileLibrary does, so later methods lose the
                // constructor's size limit and timeout.
                client = new HttpClient();

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                client.DefaultRequestHeaders.Add("Nexus-Environment-Key", nexusEnvironmentKey);
                var fullPath = Data.InstanceInfo.ApiInstanceUrl + string.Format(AppConstants.Urls.InvoiceClaimFileUpload, InvoiceID);
                Uri uri = new Uri(fullPath);
                if (fileData == null)
                    fileData = new byte[0];

                var multiContent = new MultipartFormDataContent();
                var file1 = new ByteArrayContent(fileData);
                // The part is named file[0] and carries the caller's file name.
                multiContent.Add(file1, "file[0]", fileName);

                HttpResponseMessage response = await client.PostAsync(uri, multiContent);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetCouponClaimHistory(CouponClaimHistoryFilterSettings _filterSettings)
        {
           
            // Placeholders, in order: claimed date, coupon code, items per page, page number,
            // product id, status, all unencoded. There is no try block.
            Uri uri = new Uri(Data.InstanceInfo.ApiInstanceUrl + string.Format(AppConstants.Urls.CouponClaimHistory,
                _filterSettings.claimedDate, _filterSettings.couponCode, _filterSettings.itemsPerPage,
                _filterSettings.pageNumber, _filterSettings.productId, _filterSettings.status));


            
            var response = await CreateGetRequest(uri, Data.userBearerToken);

            if (response.Content == null)
            {
                UserDialogs.Instance.HideLoading();
                return new ServiceResponse(System.Net.HttpStatusCode.BadRequest, "");
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }

           
        }

        public async Task<ServiceResponse> SSOCatalogueRedirect(string bearerToken, bool isExperienceMarketPlace)
        {
            try
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, bearerToken);
                string fullPath = string.Empty;
                // False gives the same redeem catalogue path as the one-argument overload; true
                // gives the experience catalogue.
                if (!isExperienceMarketPlace)
                {
                    fullPath = servicesRoot + AppConstants.Urls.RedeemPointsTemplate;

                }
                else
                {
                    fullPath = servicesRoot + AppConstants.Urls.experienceCatalogueSSO;
                }
                Uri uri = new Uri(fullPath);

                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetRedeemHoldUser()
        {
            try
            {
                // The signed-in user's id fills {0}, and no token is set here.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.RedeemHoldUser, Models.Global.userdata.id);

                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await client.GetAsync(uri);
                string responseContent = await response.Content.ReadAsStringAsync();

                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetAllPromotionByPromotionType()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.AllPromotionByPromotionType;
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> GetImageContestPromotionDetails(PromotionList promotion)
        {
            try
            {
                // Placeholders: {0} promotion id, {1} the signed-in user's id.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.ImageContestPromotionDetails, promotion.Id, Models.Global.userdata.id);
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> UploadPromotionPicture(PromotionPictureModel picture)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.UploadPromotionPicture;
                Uri uri = new Uri(fullPath);
                var multiContent = new MultipartFormDataContent();
                // StreamContent reads picture.file from its current position during the post, so
                // the stream must be at its start and stay open until the call completes.
                multiContent.Add(new StreamContent(picture.file), "file[0]", picture.fileName);
                multiContent.Add(new StringContent(picture.promotionId.ToString()), "promotionId");
                multiContent.Add(new StringContent(picture.promotionCode), "promotionCode");
                multiContent.Add(new StringContent(picture.imageBoxOrder), "imageBoxOrder");
                HttpResponseMessage response = await CreatePostRequest(uri, multiContent, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> SaveImageContestPromotionData(ImageContestPromotionDataModel item)
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.SaveImageContestPromotionData;
                Uri uri = new Uri(fullPath);
                var data = new Dictionary<string, string>();
                data.Add("promotionId", item.promotionId);
                data.Add("promotionCode", item.promotionCode);
                data.Add("itemType", item.itemType);
                // itemOrder is converted with ToString; the other values are sent as they are.
                data.Add("itemOrder", item.itemOrder.ToString());
                data.Add("itemValue", item.itemValue);
                HttpContent content = new FormUrlEncodedContent(data);
                HttpResponseMessage response = await CreatePostRequest(uri, content, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> EarnhistoryReport()
        {
            try
            {
                // Settings values are escaped with Uri.EscapeDataString, and null becomes empty,
                // so "a b" goes as a%20b and '/' as %2F. Placeholders: user id, range, from date,
                // to date.
                var fullPath = servicesRoot + string.Format(AppConstants.Urls.EarnHistoryReport, Models.Global.userdata.id,
                    Uri.EscapeDataString(AppConstants.Settings.EarnRange ?? ""), Uri.EscapeDataString(AppConstants.Settings.EarnFromDate ?? ""), Uri.EscapeDataString(AppConstants.Settings.EarnToDate ?? ""));
                Uri uri = new Uri(fullPath);
                HttpResponseMessage response = await CreateGetRequest(uri, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<ServiceResponse> updateTncStatus()
        {
            try
            {
                var fullPath = servicesRoot + AppConstants.Urls.UpdateTncStatus;
                Uri uri = new Uri(fullPath);
                var data = new Dictionary<string, string>();
                // Posts only the signed-in user's id, with a fresh header set and the current
                // token.
                data.Add("userId", Models.Global.userdata.id);
                HttpContent content = new FormUrlEncodedContent(data);
                HttpResponseMessage response = await CreatePostRequest(uri, content, Data.userBearerToken);
                string responseContent = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
