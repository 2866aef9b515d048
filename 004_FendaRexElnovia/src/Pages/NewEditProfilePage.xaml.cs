/*
 * Lets the user view and edit their profile details and change or remove their profile picture.
 * The constructor wires the picture tap, takes the bearer token from Data.userBearerToken or
 * requests one through GetBearrerTokenAsync, and starts LoadAsync, which fills the labels and
 * entries from Global.userdata and fetches the picture from the server. UpdateButton_Clicked
 * validates the entries with AreInputsValid, asks the server whether the email and mobile are
 * unique, sends the update with the bearerToken field, then replaces Global.userdata and pops the
 * page. AddProfilePicButton_Tapped checks permissions, lets the user take, pick or remove a photo,
 * and sends either the photo bytes or a null to the server. ShowHideActivityIndicator toggles the
 * shared loading overlay around these network calls.
 */
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.Util;
using FendaRex.Elnovia.Constants;
using FreshMvvm;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using FendaRex.Elnovia.Helpers;
using ImageCircle.Forms.Plugin.Abstractions;

namespace FendaRex.Elnovia.Pages
{
	/// <summary>
	/// Page for editing the user profile
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewEditProfilePage : ContentPage
	{
		#region Variable

		/// <summary>
		/// Cleared at the start of each picture tap and set when a photo is obtained or removal is
		/// chosen; together with the photo it decides whether the handler uploads bytes or sends a
		/// removal.
		/// </summary>
		bool isProfilePictureUpdated;
		/// <summary>
		/// image byte data to upload
		/// </summary>
		byte[] imgByteData;
		/// <summary>
		/// servicesClient variable
		/// </summary>
		ServicesClient servicesClient = new ServicesClient();

		/// <summary>
		/// participant model object
		/// </summary>
		private Participant participant = new Participant();
		/// <summary>
		/// bearerToken variable
		/// </summary>
		private string bearerToken = string.Empty;
		#endregion
		#region Constructor

		/// <summary>
		/// When IsAllowOnlyProfilePicUpdate is true, stkUserDetails is hidden so only the picture
		/// area stays usable. GetBearrerTokenAsync and LoadAsync are started without being awaited,
		/// so the constructor returns while both are still running.
		/// </summary>
		public NewEditProfilePage(bool IsAllowOnlyProfilePicUpdate)
		{
			InitializeComponent();
			///Add Profile Pic Button Tap Gesture
			TapGestureRecognizer profilePicButtonTapGestureRecognizer = new TapGestureRecognizer();
			// Taps on AddProfilePicButton reach the page only through this recognizer, which
			// routes them to AddProfilePicButton_Tapped.
			profilePicButtonTapGestureRecognizer.Tapped += AddProfilePicButton_Tapped;
			AddProfilePicButton.GestureRecognizers.Add(profilePicButtonTapGestureRecognizer);
			//If User Hasn't Logged in Get Bearer Token and Load Profile
			if (string.IsNullOrEmpty(Data.userBearerToken))
			{
				// No stored user token, so one is requested; bearerToken stays empty until that
				// call completes and its token type matches.
				GetBearrerTokenAsync();
			}
			else
			{
				// Reuses the token already held in Data, so no token request is made.
				bearerToken = Data.userBearerToken;
			}
			LoadAsync();
			if (IsAllowOnlyProfilePicUpdate)
			{
				stkUserDetails.IsVisible = false;
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// Loads the asynchronous.
		/// </summary>
		/// <returns></returns>
		public async Task LoadAsync()
		{
			// Any exception in the load hides the loading overlay in the catch below, leaving
			// whatever fields were already filled.
			try
			{
				UserNameLable.Text = AppStrings.MyProfile.UserName;
				TelephoneLabel.Text = AppStrings.MyProfile.Telephone;
				LanguageLabel.Text = AppStrings.MyProfile.Language;
				FirstNameLabel.Text = AppStrings.MyProfile.FirstName;
				LastNameLabel.Text = AppStrings.MyProfile.LastName;
				JobRoleLabel.Text = AppStrings.MyProfile.JobRole;
				MobileNumberLabel.Text = AppStrings.MyProfile.PhoneNumber;
				EmailIdLabel.Text = AppStrings.MyProfile.EmailID;
				DateofBirthLabel.Text = AppStrings.MyProfile.DateOfBirth;
				CountryLabel.Text = AppStrings.MyProfile.SCountry;
				DistrictLabel.Text = AppStrings.MyProfile.SDistrict;
				PincodeLabel.Text = AppStrings.MyProfile.SPincode;
				FirmNameLabel.Text = AppStrings.MyProfile.FirmName;
				Address1Label.Text = AppStrings.MyProfile.SAddress1;
				Address2Label.Text = AppStrings.MyProfile.SAddress2;
				// The overlay stays visible across both server calls and is hidden once the load
				// finishes or fails.
				indicator.IsVisible = indicatorLayout.IsVisible = true;
				indicator.IsRunning = true;
				// Counts filled profile fields. Example: first name, last name and email set gives
				// 3 before the server call. After an OK response it is reset and recounted from
				// the picture and the organisation address fields.
				float profilecompleteness = 0;
				//Set the values that are static in all cases
				UserNameValueLabel.Text = Global.userdata.username;
				// Each entry is prefilled only when the stored value is non-empty; otherwise it
				// keeps whatever the XAML gives it.
				if (!string.IsNullOrEmpty(Global.userdata.firstName)) { profilecompleteness += 1; FirstNameEntry.Text = Global.userdata.firstName; }
				if (!string.IsNullOrEmpty(Global.userdata.lastName)) { profilecompleteness += 1; LastNameEntry.Text = Global.userdata.lastName; }
				if (!string.IsNullOrEmpty(Global.userdata.primaryJobRoleDescription)) { profilecompleteness += 1; JobRoleValueLabel.Text = Global.userdata.primaryJobRoleDescription; }
				if (Global.userdata.primaryOrganisation != null) { profilecompleteness += 1; FirmNameValueLabel.Text = Global.userdata.primaryOrganisation.name; }
				if (!string.IsNullOrEmpty(Global.userdata.mobileNumber)) { profilecompleteness += 1; MobileNumberEntry.Text = Global.userdata.mobileNumber; }
				if (!string.IsNullOrEmpty(Global.userdata.email)) { profilecompleteness += 1; EmailIdEntry.Text = Global.userdata.email; }
				// Only the status code of this response is read; the values shown below still come
				// from Global.userdata.
				var response = await servicesClient.GetUserDetailsByIDAsync();
				if (response != null)
				{
					if (response.StatusCode == HttpStatusCode.OK)
					{
						profilecompleteness = 0;
						// Call the API to get the Profile picture
						var responseImage = await servicesClient.GetProfilePictureAsync();
						if (responseImage != null)
						{
							if (responseImage.StatusCode == HttpStatusCode.OK)
							{
								try
								{
									// This inner try means a picture payload that fails to parse
									// or decode is caught here, so the organisation fields below
									// are still filled.
									ProfilePictureApiResponse profilePictureApiResponse = JsonConvert.DeserializeObject<ProfilePictureApiResponse>(responseImage.Content);
									if (profilePictureApiResponse != null)
									{
										// Counted once the response parses, even when it carries
										// no picture path.
										profilecompleteness += 1;
										string path = profilePictureApiResponse.ProfilePicturePath;
										if (!string.IsNullOrEmpty(profilePictureApiResponse.ProfilePicturePath))
										{
											// The path is a data URI, so the encoded data follows
											// the "base64," marker. Example: for
											// "data:image/jpeg;base64,<data>" IndexOf returns 16,
											// and 16 + 7 skips the 7-character marker to leave
											// only <data>.
											int charLocation = path.IndexOf("base64,");
											path = path.Substring(charLocation + 7);
											if (!string.IsNullOrEmpty(path))
											{
												byte[] Base64Stream = Convert.FromBase64String(path);
												// The factory builds a fresh MemoryStream over the
												// captured bytes each time the image is loaded, so
												// the source can be read more than once.
												ProfilePicImage.Source = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
											}
											else
											{
												// A marker with nothing after it falls back to the
												// bundled default picture.
												ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
											}
										}
										else
										{
											ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
										}

									}
								}
								catch (Exception e)
								{
									e.GetType();
								}
							}
						}
						TelephoneValueLabel.Text = Global.userdata.primaryOrganisation.phone;
						// The language is a fixed string and is not read from the user data.
						LanguageValueLabel.Text = "English (United Kingdom)";

						// The organisation's county is what the Country label shows.
						if (!string.IsNullOrEmpty(Global.userdata.primaryOrganisation.county)) { profilecompleteness += 1; CountryValueLabel.Text = Global.userdata.primaryOrganisation.county; }

						if (!string.IsNullOrEmpty(Global.userdata.primaryOrganisation.town)) { profilecompleteness += 1; DistrictValueLabel.Text = Global.userdata.primaryOrganisation.town; }

						if (!string.IsNullOrEmpty(Global.userdata.primaryOrganisation.postCode)) { profilecompleteness += 1; PincodeValueLabel.Text = Global.userdata.primaryOrganisation.postCode; }

						if (!string.IsNullOrEmpty(Global.userdata.primaryOrganisation.address1)) { profilecompleteness += 1; Address1ValueLabel.Text = Global.userdata.primaryOrganisation.address1; }

						if (!string.IsNullOrEmpty(Global.userdata.primaryOrganisation.address2)) { profilecompleteness += 1; Address2ValueLabel.Text = Global.userdata.primaryOrganisation.address2; }

						// address3 adds to the count but has no label on this page.
						if (!string.IsNullOrEmpty(Global.userdata.primaryOrganisation.address3)) { profilecompleteness += 1; }
					}
				}
				indicator.IsVisible = indicatorLayout.IsVisible = false;
				indicator.IsRunning = false;
			}
			catch (Exception ex)
			{
				ex.GetType();
				indicator.IsVisible = indicatorLayout.IsVisible = false;
				indicator.IsRunning = false;
			}

		}

		/// <summary>
		/// To handle onback button when pressed on the phone
		/// </summary>
		/// <returns></returns>
		protected override bool OnBackButtonPressed()
		{
			// Returning true tells Xamarin.Forms the back press is handled, so only this PopAsync
			// closes the page.
			Navigation.PopAsync();
			return true;
		}

		/// <summary>
		/// To check whether inputs are valid
		/// </summary>
		/// <returns></returns>
		private bool AreInputsValid()
		{
			bool IsValid = false;
			// Passes only when first and last name are non-empty, the mobile number passes
			// IsValidMobileNumber and the email passes IsValidEmailID.
			if (!string.IsNullOrEmpty(FirstNameEntry.Text) && !string.IsNullOrEmpty(LastNameEntry.Text) && StringUtil.IsValidEmailID(EmailIdEntry.Text) && !string.IsNullOrEmpty(MobileNumberEntry.Text) && StringUtil.IsValidMobileNumber(MobileNumberEntry.Text) && !string.IsNullOrEmpty(EmailIdEntry.Text) && StringUtil.IsValidEmailID(EmailIdEntry.Text))
			{
				IsValid = true;
			}
			if (!IsValid)
			{
				// Messages are refreshed only on failure; a passing form leaves any earlier
				// messages as they were.
				ShowOrHideValidityMessages();
			}
			return IsValid;
		}

		/// <summary>
		/// To show validation message when user click continue or hide the validation messages when valid on cell unfocus
		/// </summary>
		private void ShowOrHideValidityMessages()
		{
			try
			{
				// Every label is either set to its message or cleared, so running this again after
				// corrections removes stale messages.
				FirstNameValidityLabel.Text = string.IsNullOrWhiteSpace(FirstNameEntry.Text) ? AppStrings.MyProfile.FirstNameValidityMessage : string.Empty;
				LastNameValidityLabel.Text = string.IsNullOrWhiteSpace(LastNameEntry.Text) ? AppStrings.MyProfile.LastNameValidityMessage : string.Empty;
				EmailIdValidityLabel.Text = string.IsNullOrWhiteSpace(EmailIdEntry.Text) ? AppStrings.MyProfile.EmailIDValidityMessage : string.Empty;
				MobileNumberValidityLabel.Text = string.IsNullOrWhiteSpace(MobileNumberEntry.Text) ? AppStrings.MyProfile.MobileNumberRequiredValidityMessage : string.Empty;
				// A non-empty but malformed email replaces the cleared label with the same email
				// message used for a missing one.
				if (!string.IsNullOrWhiteSpace(EmailIdEntry.Text) && !StringUtil.IsValidEmailID(EmailIdEntry.Text))
				{
					EmailIdValidityLabel.Text = AppStrings.MyProfile.EmailIDValidityMessage;
				}
				if (!string.IsNullOrWhiteSpace(MobileNumberEntry.Text))
				{
					// A malformed mobile number gets its own message, replacing the required-field
					// message set above.
					if (!StringUtil.IsValidMobileNumber(MobileNumberEntry.Text))
					{
						MobileNumberValidityLabel.Text = AppStrings.MyProfile.MobileNumberValidityMessage;
					}
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// UpdateButton_Clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void UpdateButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Every server call in this handler runs only after local validation passes.
				if (AreInputsValid())
				{
					ShowHideActivityIndicator(true);
					// The page-level participant is refilled from the entries on every click, with
					// the id of the signed-in user.
					participant.FirstName = FirstNameEntry.Text;
					participant.LastName = LastNameEntry.Text;
					participant.UserMobileNo = MobileNumberEntry.Text;
					participant.Email = EmailIdEntry.Text;
					participant.UserId = Global.userdata.id;
					// The server checks that the email and mobile are not taken before any update
					// is sent.
					ServiceResponse response = await servicesClient.CheckUniqueDataEditProfileAsync(participant.Email, participant.UserMobileNo);
					if (response != null)
					{
						// A BadRequest means one of the values clashes. The first non-null
						// ModelState list wins, checked as user, mobile, PAN, then email, and its
						// first message is shown. Example: if both the mobile and email lists are
						// present, only the mobile message appears.
						if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
						{
							try
							{
								ValidateErrorResponse errorResponse = JsonConvert.DeserializeObject<ValidateErrorResponse>(response.Content);
								string strErrorMessage;
								if (errorResponse.ModelState.participantRegistrationFormErrorUserExist != null)
								{
									strErrorMessage = errorResponse.ModelState.participantRegistrationFormErrorUserExist[0];
								}
								else if (errorResponse.ModelState.participantRegistrationFormErrorMobileExist != null)
								{
									strErrorMessage = errorResponse.ModelState.participantRegistrationFormErrorMobileExist[0];
								}
								else if (errorResponse.ModelState.participantRegistrationFormErrorPanExist != null)
								{
									strErrorMessage = errorResponse.ModelState.participantRegistrationFormErrorPanExist[0];
								}
								else if (errorResponse.ModelState.participantRegistrationFormErrorEmailExist != null)
								{
									strErrorMessage = errorResponse.ModelState.participantRegistrationFormErrorEmailExist[0];
								}
								else
								{
									strErrorMessage = "Invalid Data";
								}
								await App.Current.MainPage.DisplayAlert("Error", strErrorMessage, "OK");
							}
							catch (JsonException jsonException)
							{
								jsonException.GetType();
								await App.Current.MainPage.DisplayAlert("Error", "Invalid Data", "Ok");
							}
							// The overlay is hidden here because the return skips the update and
							// the hide call at the end.
							ShowHideActivityIndicator(false);
							return;
						}
					}
					if (response == null)
					{
						UserDialogs.Instance.Toast("Something went wrong, please check all fields and try again..", TimeSpan.FromSeconds(3));
					}
					// The update is sent with the bearerToken field, and it counts as successful
					// only on Accepted (202), not OK.
					var result = await servicesClient.UpdateProfile(participant, bearerToken);
					if (result != null)
					{
						if (result.StatusCode.Equals(HttpStatusCode.Accepted))
						{
							// The profile is fetched again and Global.userdata is replaced with it
							// before the page closes, so later readers see the saved values.
							var LoadResult = await servicesClient.FetchProfileInfoAsync(bearerToken);
							Global.userdata = JsonConvert.DeserializeObject<UserData>(LoadResult.Content);
							await Navigation.PopAsync();
						}
						else
						{
							UserDialogs.Instance.Toast("Something went wrong, please check all fields and try again..", TimeSpan.FromSeconds(3));

						}
					}
					else
					{
						UserDialogs.Instance.Toast("Something went wrong, please check all fields and try again..", TimeSpan.FromSeconds(3));
					}

					// Reached after either outcome of the update, so the overlay does not stay up
					// after a failed update toast.
					ShowHideActivityIndicator(false);
				}
				else
				{
					// Shown after AreInputsValid has already filled the per-field messages.
					await DisplayAlert("Alert", "Please Enter Valid Details", "OK");
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// AddProfilePicButton_Tapped
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void AddProfilePicButton_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Reset so a cancelled or empty selection later in this tap sends nothing to the
				// server.
				isProfilePictureUpdated = false;

				// Camera permission is requested only when not already granted, and a refusal ends
				// the tap before any choice is offered.
				var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
				if (status != PermissionStatus.Granted)
				{
					var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });

					if (results[Permission.Camera] != PermissionStatus.Granted)
					{
						await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
						return;
					}
				}

				// Storage permission is handled the same way as the camera, with its own denial
				// message.
				var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
				if (storageStatus != PermissionStatus.Granted)
				{
					CrossPermissions.Current.OpenAppSettings();
					var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });

					if (results[Permission.Storage] != PermissionStatus.Granted)
					{
						await DisplayAlert("Permissions Denied", "Unable to store photos.", "OK");
						return;
					}
				}

				// All three capabilities are required, so a device without a camera cannot use the
				// library option either.
				if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported)
				{
					await DisplayAlert("No Camera", "No camera avaialble.", "OK");
					return;
				}

				// The result is the chosen button's text; Cancel or dismissing the sheet matches
				// no branch, so photo stays null, the flag stays false and nothing is sent.
				string selection = await DisplayActionSheet("Add/Update Profile Picture", "Cancel", null, "Take Photo", "Choose from Library", "Remove Profile Picture");
				MediaFile photo = null;
				if (selection == "Take Photo")
				{
					// Both photo sources use PhotoSize.Small and compression quality 75, which
					// limits the size of the bytes sent to the server.
					var options = new StoreCameraMediaOptions
					{
						PhotoSize = PhotoSize.Small,
						CompressionQuality = 75
					};
					photo = await CrossMedia.Current.TakePhotoAsync(options);
				}

				else if (selection == "Choose from Library")
				{
					var options = new PickMediaOptions
					{
						PhotoSize = PhotoSize.Small,
						CompressionQuality = 75
					};
					photo = await CrossMedia.Current.PickPhotoAsync(options);
				}
				else if (selection == "Remove Profile Picture")
				{
					// Removal leaves photo null but sets the flag, which sends the handler into
					// the null upload branch below.
					photo = null;
					isProfilePictureUpdated = true;
				}
				if (photo != null)
				{
					// The stream factory runs lazily when the image is rendered, so the updated
					// flag is set here for the upload just below.
					isProfilePictureUpdated = true;
					ProfilePicImage.Source = ImageSource.FromStream(() => new MemoryStream(imgByteData));
					ProfilePicImage.Aspect = Aspect.AspectFill;
					if (isProfilePictureUpdated)
					{
						try
						{
							ShowHideActivityIndicator(true);
							MemoryStream s = new MemoryStream();
							// The photo is copied to the bytes that the upload and the image
							// control both read, so the file can be disposed after the copy.
							photo.GetStream().CopyTo(s);
							imgByteData = s.ToArray();
							photo.Dispose();
							// Uses the shared App.servicesClient, not this page's own client, and
							// sends the copied bytes with the user id and token.
							var response = await App.servicesClient.UpdateProfilePictureAsync(Global.userdata.id, imgByteData, bearerToken);
							ShowHideActivityIndicator(false);
							// Only an OK status counts as success; a null response or any other
							// status shows the failure alert.
							if (response != null && response.StatusCode.Equals(HttpStatusCode.OK))
							{
								await DisplayAlert("Success", "Profile Picture Updated successfully", "OK");
							}
							else
							{
								await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
							}
						}
						catch (Exception)
						{
							ShowHideActivityIndicator(false);
							await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
						}
					}
				}
				else if (photo == null && isProfilePictureUpdated)
				{
					ShowHideActivityIndicator(true);
					// A null byte array is sent to remove the picture; the default image is shown
					// only after an OK reply, so on failure the old picture stays visible.
					var response = await App.servicesClient.UpdateProfilePictureAsync(Global.userdata.id, null, bearerToken);
					ShowHideActivityIndicator(false);
					if (response != null && response.StatusCode.Equals(HttpStatusCode.OK))
					{
						ProfilePicImage.Source = ImageSource.FromFile("default_profile.png");
						await DisplayAlert("Success", "Profile Picture Updated successfully", "OK");
					}
					else
					{
						await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
					}
				}
			}
			catch (Exception)
			{
				// Any exception in permissions, media or upload ends here with the overlay hidden
				// and a failure alert.
				ShowHideActivityIndicator(false);
				await DisplayAlert("Failure", "Profile Picture updation failed", "OK");
			}
		}

		/// <summary>
		/// To show or hide the activity indicator
		/// </summary>
		/// <param name="IsActivityIndicatorVisible"></param>
		private void ShowHideActivityIndicator(bool IsActivityIndicatorVisible)
		{
			try
			{
				indicatorLayout.IsVisible = IsActivityIndicatorVisible;
				indicator.IsVisible = IsActivityIndicatorVisible;
				indicator.IsRunning = IsActivityIndicatorVisible;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// To get bearer token to make api calls
		/// </summary>
		/// <returns></returns>
		public async Task GetBearrerTokenAsync()
		{
			// Uses the shared App.servicesClient rather than the page's servicesClient field.
			ServiceResponse serviceResponse = await App.servicesClient.GetUserBearerTokenAsync();
			if (serviceResponse != null)
			{
				if (serviceResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
				{
					try
					{
						BearerTokenResponse bearerTokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(serviceResponse.Content);
						// The token is kept only when its type matches the bearer constant,
						// compared case-insensitively; otherwise bearerToken keeps its previous
						// value.
						if (bearerTokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
						{
							bearerToken = bearerTokenResponse.AccessToken;
							// Stored both in the field used by this page's calls and in Data for
							// other code that reads it.
							Data.bearerToken = bearerTokenResponse;
						}
					}
					catch (JsonException jsonException)
					{
						// A body that fails to parse leaves both bearerToken and Data.bearerToken
						// unchanged.
						jsonException.GetType();
					}
				}
			}
		}
		/// <summary>
		/// Clears the last-name message as soon as the user types, without rechecking the value.
		/// </summary>
		private void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			LastNameValidityLabel.Text = string.Empty;
		}



		#endregion
	}

}
