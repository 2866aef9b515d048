/*
 * Builds the left-drawer menu page and routes taps on its entries. The constructor shows a loading
 * label, binds an AccordionView to TreeViewModel's Sections, Title, ImageSource and SubMenus, and
 * starts GetBearerTokenAndMenuAsync without awaiting it. That method obtains a bearer token, loads
 * the profile when none is held, and turns the server menu list into sections mixed with fixed
 * ones chosen by role and country flags. It then swaps the loading label for a header and the
 * accordion. The static tap handlers pass a menu item to ProcessMenuTapAsync, which picks a
 * LeftDrawerPage launch method from the item's MenuType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.Pages;
using FendaRex.Elnovia.PageModels;
using static FendaRex.Elnovia.Pages.TreeView;
using Newtonsoft.Json;
using Plugin.Multilingual;
using FreshMvvm;
using Xamarin.Forms;
using System.Linq;

namespace FendaRex.Elnovia.PageModels
{
    public class TreeModelViewPage : ContentPage
    {
        /// <summary>
        /// Starts as an empty list. If the menu response cannot be deserialized, the catch keeps
        /// this empty list, and the build takes the no-menus branch.
        /// </summary>
        List<Models.MenuItem> menus = new List<Models.MenuItem>();
        /// <summary>
        /// Set only when a token is obtained. It gates the whole menu build, so without a token the
        /// loading label stays on screen.
        /// </summary>
        bool gotBearerToken = false;
        DataTemplate subMenuItemTemplate;
        AccordionView accordionView;
        /// <summary>
        /// This page's own client. Menus and the profile picture go through it, while the token,
        /// profile and languages go through App.servicesClient.
        /// </summary>
        ServicesClient servicesClient = new ServicesClient();
        string bearerToken = string.Empty;
        /// <summary>
        /// Binding context for the accordion. Its Sections are assigned only when the section build
        /// completes without an exception.
        /// </summary>
        TreeViewModel treeViewModel;

        public TreeModelViewPage()
        {
            Title = "Menu";
            Icon = "ic_menu_white.png";

            // Placeholder content that stays until GetBearerTokenAndMenuAsync reaches its end with
            // a token.
            Content = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "Loading. Please wait.",
            };

            //Define a subsection template
            subMenuItemTemplate = new DataTemplate(typeof(AccordionSubSectionView));

            // The accordion gets the subsection template and this page.
            accordionView = new AccordionView(subMenuItemTemplate, this);
            // Binding paths are plain strings and must match the property names on TreeViewModel
            // and Section, or the accordion shows nothing for them.
            accordionView.SetBinding(AccordionView.ItemsSourceProperty, "Sections");
            accordionView.MenuItemTemplate.SetBinding(AccordionSectionView.TitleProperty, "Title");
            accordionView.MenuItemTemplate.SetBinding(AccordionSectionView.IconSourceProperty, "ImageSource");
            accordionView.MenuItemTemplate.SetBinding(AccordionSectionView.ItemsSourceProperty, "SubMenus");

            treeViewModel = new TreeViewModel();

            // The returned Task is discarded, so the constructor finishes while the network
            // requests are still running, and the page is rebuilt later from that task's
            // continuation.
            GetBearerTokenAndMenuAsync();
        }

        /// <summary>
        /// Gets the bearer token, fetch profile and load menus asynchronously.
        /// </summary>
        /// <returns>The bearer token and menu async.</returns>
        public async Task GetBearerTokenAndMenuAsync()
        {
            // A token already held in Data.userBearerToken is reused without a request.
            if (string.IsNullOrEmpty(Data.userBearerToken))
            {
                // A null response or a non-OK status leaves gotBearerToken false, which skips
                // everything below.
                var response = await App.servicesClient.GetUserBearerTokenAsync();
                if (response != null)
                {
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        try
                        {
                            BearerTokenResponse bearerTokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);
                            // The token type is compared to the bearer constant
                            // case-insensitively; any other type leaves the flag false.
                            if (bearerTokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                            {
                                bearerToken = bearerTokenResponse.AccessToken;
                                gotBearerToken = true;
                            }
                        }
                        catch (JsonException e)
                        {
                        }
                    }
                }
            }
            else
            {
                bearerToken = Data.userBearerToken;
                gotBearerToken = true;
            }

            if (gotBearerToken)
            {
                ServiceResponse fetchUserResponse = null;
                // The profile is fetched only while Global.userdata has no id, so a profile loaded
                // earlier is reused.
                if (Global.userdata.id == null)
                {
                    fetchUserResponse = await App.servicesClient.FetchProfileInfoAsync(bearerToken);
                    if (fetchUserResponse != null && fetchUserResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // The deserialized profile replaces Global.userdata. Its culture name then
                        // sets both the multilingual plugin culture and AppResources.Culture, so
                        // later resource lookups use the user's language.
                        Global.userdata = JsonConvert.DeserializeObject<UserData>(fetchUserResponse.Content);

                        // Update application language based on user's preference
                        CrossMultilingual.Current.CurrentCultureInfo = new System.Globalization.CultureInfo(Global.userdata.culture);
                        AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                    }
                }

                ServiceResponse response = null;
                // The menus are requested with whichever token was found above.
                response = await servicesClient.GetMenus(bearerToken);

                try
                {
                    // Any failure here, including a null response, is swallowed, and menus keeps
                    // its earlier value.
                    menus = JsonConvert.DeserializeObject<List<Models.MenuItem>>(response.Content);
                }
                catch (Exception e)
                {

                }

                List<Section> sections = new List<Section>();

                try
                {
                    // The fixed sections carry a blank MenuItem rather than null. A tap on one
                    // therefore reaches ProcessMenuTapAsync with a non-null item.
                    Section profileSection = new Section();
                    profileSection.Title = "My Profile";
                    profileSection.MenuItem = new Models.MenuItem();
                    profileSection.ImageSource = "icon_profile.png";
                    profileSection.SubMenus = new List<SubMenu>();

                    Section redeemPointsSection = new Section();
                    redeemPointsSection.Title = "Redeem Rewards";
                    redeemPointsSection.MenuItem = new Models.MenuItem();
                    redeemPointsSection.ImageSource = "icon_reward.png";
                    redeemPointsSection.SubMenus = new List<SubMenu>();

                    // This section is added only when the user's country entry enables experience,
                    // further below.
                    Section ExperiencePointsSection = new Section();
                    ExperiencePointsSection.Title = "Experience";
                    ExperiencePointsSection.MenuItem = new Models.MenuItem();
                    ExperiencePointsSection.ImageSource = "experience.png";
                    ExperiencePointsSection.SubMenus = new List<SubMenu>();

                    Section RegisterAccountSection = new Section();
                    RegisterAccountSection.Title = "Register Account";
                    RegisterAccountSection.MenuItem = new Models.MenuItem();
                    RegisterAccountSection.ImageSource = "icon_securitysettings.png";
                    RegisterAccountSection.SubMenus = new List<SubMenu>();

                    Section secuirtySettingsSection = new Section();
                    secuirtySettingsSection.Title = "Security Settings";
                    secuirtySettingsSection.MenuItem = new Models.MenuItem();
                    secuirtySettingsSection.ImageSource = "icon_securitysettings.png";
                    secuirtySettingsSection.SubMenus = new List<SubMenu>();

                    Section logoutSection = new Section();
                    logoutSection.Title = "Logout";
                    logoutSection.MenuItem = new Models.MenuItem();
                    logoutSection.ImageSource = "icon_logout.png";
                    logoutSection.SubMenus = new List<SubMenu>();

                    // Each server menu item becomes one section, in server order, titled by
                    // GetMenuNameByLanguage.
                    foreach (Models.MenuItem menu in menus)
                    {
                        Section section = new Section();
                        section.Title = GetMenuNameByLanguage(menu);
                        section.MenuItem = menu;
                        section.SubMenus = new List<SubMenu>();

                        // The icon is chosen from the lowercased Name, not from the translated
                        // title. Most entries need an exact match, but "goal quest" is a substring
                        // test, so a Name of "Team Goal Quest" also gets GQ.jpg.
                        if (menu.Name.ToLower() == "home")
                        {
                            section.ImageSource = "icon_home.png";
                        }
                        else if (menu.Name.ToLower() == "about program")
                        {
                            section.ImageSource = "AboutProgramIcon.png";
                        }
                        else if (menu.Name.ToLower() == "claim points")
                        {
                            section.ImageSource = "icon_claim.png";
                        }
                        else if (menu.Name.ToLower() == "redeem rewards")
                        {
                            section.ImageSource = "icon_reward.png";
                        }
                        else if (menu.Name.ToLower().Contains("goal quest"))
                        {
                            section.ImageSource = "GQ.jpg";
                        }
                        else if (menu.Name.ToLower() == "faq")
                        {
                            section.ImageSource = "faq.png";
                        }
                        else if (menu.Name.ToLower() == "reports")
                        {
                            section.ImageSource = "report.png";
                        }
                        else
                        {
                            // Names that match none of the cases get an empty icon path.
                            section.ImageSource = "";
                        }

                        // Only Expand-type items get sub-entries, one per direct child, each
                        // translated the same way. The children's own children are not added.
                        if (menu.MenuType.Equals(AppConstants.MenuType.Expand))
                        {
                            foreach (var submenu in menu.Children)
                            {
                                var subMenu = new SubMenu();
                                subMenu.Name = GetMenuNameByLanguage(submenu);
                                subMenu.MenuItem = submenu;

                                section.SubMenus.Add(subMenu);
                            }
                        }

                        sections.Add(section);
                    }

                    // With no server menus, the list is My Profile, Register Account for MSR users
                    // only, Redeem Rewards and Security Settings.
                    if (menus.Count == 0)
                    {
                        sections.Add(profileSection);

                        // The role check is an exact, case-sensitive string comparison against the
                        // MSR constant.
                        if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.MSR)
                        {
                            sections.Add(RegisterAccountSection);
                        }
                        sections.Add(redeemPointsSection);
                        sections.Add(secuirtySettingsSection);
                    }
                    else
                    {
                        // Insert(1) places My Profile after the first server entry, so [Home, FAQ]
                        // becomes [Home, My Profile, FAQ]. With at least one menu the index is
                        // always valid.
                        sections.Insert(1, profileSection);

                        if (Global.userdata.primaryJobRoleDescription == AppConstants.UserRole.MSR)
                        {
                            sections.Add(RegisterAccountSection);
                        }
                        
                        sections.Add(secuirtySettingsSection);
                    }

                    // Find returns only the first section whose Title is null, so at most one such
                    // section is removed. When there is none, Remove(null) finds nothing and
                    // returns false.
                    sections.Remove(sections.Find(x => x.Title == null));

                    var GetLanguageResponse = await App.servicesClient.GetLanguagesAsync();
                    LanguageResponse languageResponse = new LanguageResponse();
                    // On a non-OK status, the freshly constructed LanguageResponse is used in
                    // place of the server data.
                    if (GetLanguageResponse.StatusCode == HttpStatusCode.OK)
                    {
                        languageResponse = JsonConvert.DeserializeObject<LanguageResponse>(GetLanguageResponse.Content);
                    }

                    // Every catalogue reference whose isoCode equals the user's organisation
                    // country code adds its enabled sections, so each matching entry adds its own
                    // copy.
                    for (int i = 0; i < languageResponse.catalogueReferences.Length; i++)
                    {
                        if (Global.userdata.primaryOrganisation.country.IsoCode == languageResponse.catalogueReferences[i].isoCode)
                        {
                            if (languageResponse.catalogueReferences[i].isEnableExperience)
                            {
                                sections.Add(ExperiencePointsSection);
                            }

                            if (languageResponse.catalogueReferences[i].isEnableMerchandise)
                            {
                                // Reward Shop Section
                                sections.Add(redeemPointsSection);
                            }
                        }
                    }

                    // Logout is added after all the conditional sections, so it ends the list
                    // whenever the build succeeds.
                    sections.Add(logoutSection);
                    treeViewModel.Sections = sections;
                }
                catch (Exception ex)
                {

                }

                // The binding context is set outside the try. The accordion is therefore shown
                // even when the build failed, using whatever Sections already held.
                accordionView.BindingContext = treeViewModel;

                var leftmenuStackLayout = new StackLayout() { Orientation = StackOrientation.Vertical, BackgroundColor = Color.FromHex("#FFFFFF") };

                //Logo menu
                var logoStackLayout = new StackLayout() { BackgroundColor = Color.FromHex("#292728"), Orientation = StackOrientation.Horizontal, Padding = 20 };

                // The profile picture is awaited before the header is built, so the page waits for
                // that request as well.
                var logoCircleImage = new ImageCircle.Forms.Plugin.Abstractions.CircleImage
                {
                    Source = await GetProfilePictureAsync(),
                    FillColor = Color.FromHex("#FFFFFF"),
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                logoStackLayout.Children.Add(logoCircleImage);

                // Name Label
                var lblNameRole = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
                // When Global.userdata is null, both spans get empty text instead of throwing.
                var span1 = new Span
                {
                    Text = Global.userdata != null ? Global.userdata.firstName + " " + Global.userdata.lastName : "",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    TextColor = Color.FromHex("#ffffff")
                };
                // The two leading newlines push the role onto its own line below the name, inside
                // the same label.
                var span2 = new Span
                {
                    Text = Global.userdata != null ? "\n\n" + Global.userdata.primaryJobRoleDescription : "",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12,
                    TextColor = Color.FromHex("#ffffff")
                };

                var fs = new FormattedString();
                fs.Spans.Add(span1);
                fs.Spans.Add(span2);

                leftmenuStackLayout.Children.Add(logoStackLayout);
                lblNameRole.FormattedText = fs;
                logoStackLayout.Children.Add(lblNameRole);

                var sourceList = new StackLayout();
                sourceList.Children.Add(accordionView);

                leftmenuStackLayout.Children.Add(sourceList);
                // The loading label is replaced here, and only on the path where a token was
                // obtained.
                Content = leftmenuStackLayout;
            }
        }

        /// <summary>
        /// Returns the default image unless the server returns an OK response with a non-empty
        /// ProfilePicturePath. In that case, everything up to and including "base64," is stripped
        /// and the rest is decoded into an in-memory image.
        /// </summary>
        private async Task<ImageSource> GetProfilePictureAsync()
        {
            try
            {
                var imgsrc =ImageSource.FromFile("default_profile.png");
                ServiceResponse serviceResponse = await servicesClient.GetProfilePictureAsync();

                if (serviceResponse != null && serviceResponse.StatusCode == HttpStatusCode.OK)
                {
                    //Right now here it is definite that we are fetching profile pic
                    try
                    {
                        ProfilePictureApiResponse profilePictureApiResponse = JsonConvert.DeserializeObject<ProfilePictureApiResponse>(serviceResponse.Content);
                        if (profilePictureApiResponse != null)
                        {
                            // The chained assignment also stores the raw path on
                            // Global.userdata.ProfilePicture, even when it is null or empty.
                            var pppath = Models.Global.userdata.ProfilePicture = profilePictureApiResponse.ProfilePicturePath;

                            if (!string.IsNullOrEmpty(profilePictureApiResponse.ProfilePicturePath))
                            {
                                // For "data:image/png;base64,XYZ", indx points at the "b" of
                                // "base64,", and Substring(indx + 7) leaves "XYZ". If the marker
                                // is absent, indx is -1 and the first six characters are dropped.
                                int indx = pppath.IndexOf("base64,");

                                pppath = pppath.Substring(indx + 7);

                                if (!string.IsNullOrEmpty(pppath))
                                {
                                    byte[] Base64Stream = Convert.FromBase64String(pppath);
                                    // The factory builds a new MemoryStream over the same byte
                                    // array each time the image source is loaded.
                                    imgsrc  = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Invalid base64 or a malformed response falls back to the default image.
                        imgsrc = ImageSource.FromFile("default_profile.png");
                    }
                }

                return imgsrc;
            }
            catch (Exception exception)
            {
                // Failures in the request itself also return the default image.
                return ImageSource.FromFile("default_profile.png");
            }
        }

        /// <summary>
        /// This handler is static, so it can be called without a page instance. The
        /// ProcessMenuTapAsync task is not awaited, so it returns before navigation completes.
        /// </summary>
        public static async Task MenuItemTappedAsync(Section section)
        {
            if (section != null)
            {
                ProcessMenuTapAsync(section.MenuItem);
            }
        }

        /// <summary>
        /// Same as MenuItemTappedAsync, but for a child entry's menu item.
        /// </summary>
        public static async Task SubMenuItemTapped(SubMenu subMenu)
        {
            if (subMenu != null)
            {
                ProcessMenuTapAsync(subMenu.MenuItem);
            }
        }

        /// <summary>
        /// The branches are tested in order and only the first match runs. Some compare MenuType
        /// case-sensitively, and others lowercase it first, so those constants must be lowercase to
        /// match.
        /// </summary>
        private static async Task ProcessMenuTapAsync(Models.MenuItem menu)
        {
            if (menu != null)
            {
                // Goal quest items need a non-empty Url. The GUID taken from it is passed on
                // as-is.
                if (!string.IsNullOrEmpty(menu.Url) && menu.MenuType.Equals("goalQuestPage"))
                {
                    string goalQuestId = Util.StringUtil.ExtractGuid(menu.Url);
                    await LeftDrawerPage.Current.LaunchGoalQuestPage(goalQuestId);
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.Hubpage))
                {
                    // If no GUID can be extracted from the Url, the result is blank and no page is
                    // launched.
                    string menuItem = Util.StringUtil.ExtractGuid(menu.Url);
                    if (!string.IsNullOrWhiteSpace(menuItem))
                    {
                        LeftDrawerPage.Current.LaunchHubPage(menuItem, menu);
                    }
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.MyAwards))
                {
                    string menuItem = Util.StringUtil.ExtractGuid(menu.Url);
                    if (!string.IsNullOrWhiteSpace(menuItem))
                    {
                        LeftDrawerPage.Current.LaunchMyAwardsPage(menuItem);
                    }
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.Quizpage))
                {
                    // The shared static BricksUrl is written before the launch call, so Url
                    // "quiz/a" becomes DomainUrl + "/quiz/a".
                    AppConstants.Urls.BricksUrl = AppConstants.Urls.DomainUrl + "/" + menu.Url;
                    LeftDrawerPage.Current.LaunchBricksPage(menu.Name);
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.PowerBIReportPage))
                {
                    // Same pattern as above, but it fills the static Power BI address.
                    AppConstants.Urls.PowerBiReportURL = AppConstants.Urls.DomainUrl + "/" + menu.Url;
                    LeftDrawerPage.Current.LaunchPowerBIReportPage(menu.Name);
                }
                else if (menu.MenuType.ToLower().Equals(AppConstants.MenuType.GameArcade))
                {
                    AppConstants.Urls.BricksUrl = AppConstants.Urls.DomainUrl + "/" + menu.Url;
                    LeftDrawerPage.Current.LaunchBricksPage(menu.Name + " -game");
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.ExternalLink))
                {
                    string link = menu.Url;
                    if (!string.IsNullOrWhiteSpace(link))
                    {
                        // The system browser is opened only when the link is non-blank and passes
                        // IsValidURL.
                        if (Util.StringUtil.IsValidURL(link))
                        {
                            Device.OpenUri(new Uri(link));
                        }
                    }
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.QuestionPage))
                {
                    string link = menu.Url;
                    if (!string.IsNullOrWhiteSpace(link))
                    {
                        // Question and message pages both open as article pages. Only the title
                        // string differs.
                        string ArticleID = Util.StringUtil.ExtractGuid(link);
                        if (!string.IsNullOrEmpty(ArticleID))
                        {
                            LeftDrawerPage.Current.LaunchArticlePage(ArticleID, "Question Page");
                        }
                    }
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.MessagePage))
                {
                    string link = menu.Url;
                    if (!string.IsNullOrWhiteSpace(link))
                    {
                        string ArticleID = Util.StringUtil.ExtractGuid(link);
                        if (!string.IsNullOrEmpty(ArticleID))
                        {
                            LeftDrawerPage.Current.LaunchArticlePage(ArticleID, "Message Page");
                        }
                    }
                }

                else if (menu.MenuType.ToLower().Equals(AppConstants.MenuType.PointsSummaryPage))
                {
                    string PointsSummary = Util.StringUtil.ExtractGuid(menu.Url);
                    if (!string.IsNullOrWhiteSpace(PointsSummary))
                    {
                        LeftDrawerPage.Current.LaunchPointsSummarySeparatePage(PointsSummary);
                    }
                }

                else if (menu.MenuType.ToLower().Equals("pointsstatement"))
                {
                    LeftDrawerPage.Current.LaunchPointstatement();
                }
                else if (menu.MenuType.ToLower().Equals(AppConstants.MenuType.InvoiceClaimForm))
                {
                    // Both claim form types need a non-blank GUID extracted from the Url.
                    string workflowTemplateId = Util.StringUtil.ExtractGuid(menu.Url);
                    if (!string.IsNullOrWhiteSpace(workflowTemplateId))
                    {
                        LeftDrawerPage.Current.LaunchInvoiceClaimPage(workflowTemplateId);
                    }
                }
                else if (menu.MenuType.Equals(AppConstants.MenuType.ClaimForm))
                {
                    string claimConfigId = Util.StringUtil.ExtractGuid(menu.Url);
                    if (!string.IsNullOrWhiteSpace(claimConfigId))
                    {
                        LeftDrawerPage.Current.LaunchClaimFormPage(claimConfigId);
                    }
                }
                else if (!string.IsNullOrEmpty(menu.Url) && menu.MenuType.Equals("contentManaged"))
                {
                    // Content-managed pages need a non-empty Url and pass the whole menu item
                    // along with the extracted id.
                    string ContentPageId = Util.StringUtil.ExtractGuid(menu.Url);
                    await LeftDrawerPage.Current.LaunchCMSPage(ContentPageId, menu);
                }
            }
        }

        /// <summary>
        /// Gets the menu name by language.
        /// </summary>
        /// <returns>The menu name by language.</returns>
        string GetMenuNameByLanguage(Models.MenuItem menuItem)
        {
            // Starts from Name and switches to the translation for the user's culture when that
            // entry is not the empty string. A null translation passes the check and becomes the
            // title, which is the case the null-title removal in the builder handles. Any
            // exception during the lookup returns Name.
            string MenuName = menuItem.Name;
            try
            {
                if (menuItem.Translations[Global.userdata.culture] != string.Empty)
                {
                    MenuName = menuItem.Translations[Global.userdata.culture];
                }
                return MenuName;
            }
            catch (Exception e)
            {
                return MenuName;
            }
        }

    }
}
