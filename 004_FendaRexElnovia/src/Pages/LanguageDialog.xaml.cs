/*
 * Shows a language picker that fetches the platform languages from the services client and marks
 * the one matching the current resource culture. On confirmation it switches the app culture and
 * reloads the current drawer page. Loading starts from the constructor, and SetCurrentLanguage
 * builds the list and publishes it to Global and the list view. Tapping an item only records
 * SelectedLanguage, and nothing changes until the OK handler runs. UpdateSelected then rebuilds
 * the list from _tempData to move the selection mark.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageDialog : ContentView, INotifyPropertyChanged
    {
        private LanguageResponse languageResponse;
        /// <summary>
        /// Holds the list that UpdateSelected iterates. After SetCurrentLanguage it is the same
        /// list object as PlatformLanguages and Global.AppLanguages.
        /// </summary>
        private List<Platformlanguage> _tempData;
        private List<Platformlanguage> _platformlanguages;
        private string selectedLanguage = string.Empty;
        private bool isSelected;
        private Platformlanguage selectLang;

        /// <summary>
        /// Target and Parameter are passed to ReloadCurrentPage, with null turned into an empty
        /// string.
        /// </summary>
        public string Target { get; set; } = string.Empty;
        public string Parameter { get; set; } = string.Empty;



        public LanguageDialog()
        {
            InitializeComponent();
            // The call is not awaited, so the list is filled later, when the response arrives.
            LoadLanguageAsync();
        }

        public async Task LoadLanguageAsync()
        {
            // This throws if the "IsLoggedIn" property was never stored.
            var IsLoggedIn = Application.Current.Properties["IsLoggedIn"].ToString();
            // Because && binds tighter than ||, the fetch always runs while _tempData is null. The
            // login flag is checked only when the list exists but is empty.
            if (_tempData == null || _tempData.Count == 0 && IsLoggedIn == "true")
            {
                var result = await App.servicesClient.GetLanguagesAsync();

                if (result != null && result.StatusCode == HttpStatusCode.OK)
                {
                    PlatformLanguages = new List<Platformlanguage>();
                    _tempData = new List<Platformlanguage>();
                    languageResponse = JsonConvert.DeserializeObject<LanguageResponse>(result.Content);
                    SetCurrentLanguage();
                }
            }
        }

        private void SetCurrentLanguage()
        {
            PlatformLanguages.Clear();
            foreach (Platformlanguage platformLanguage in languageResponse.platformLanguages)
            {
                // Only a culture name that equals AppResources.Culture.Name exactly is marked. For
                // example, "en-US" does not match "en".
                if (AppResources.Culture.Name == platformLanguage.languageCulture)
                {
                    platformLanguage.IsSelected = true;
                    SelectedLanguage = platformLanguage;
                }
                else
                {
                    platformLanguage.IsSelected = false;
                }
                PlatformLanguages.Add(platformLanguage);
            }
            _tempData = PlatformLanguages;
            Global.AppLanguages = PlatformLanguages;
            Global.defaultPlatformLanguage = languageResponse.defaultPlatformLanguage;
            LanguageSelectionList.ItemsSource = PlatformLanguages;
            // The binding context here is the list, while UpdateSelected sets it to the dialog
            // itself.
            this.BindingContext = PlatformLanguages;
        }

        private async Task GetCurrentCulture()
        {
            // The list is rebuilt only when there is no user id.
            if (String.IsNullOrEmpty(Global.userdata.id))
            {
                SetCurrentLanguage();
            }
        }

        private async void Ok_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The view is hidden before the culture check, so it closes even when no language
                // was chosen.
                IsVisible = false;
                if (SelectedLanguage != null && !string.IsNullOrEmpty(SelectedLanguage.languageCulture))
                {
                    UpdateSelected(SelectedLanguage);
                    // The culture must be set before ReloadCurrentPage so that the reloaded page
                    // reads its strings in the new language.
                    CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(SelectedLanguage.languageCulture);
                    AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
                    var target = string.IsNullOrEmpty(Target) ? "" : Target;
                    var param = string.IsNullOrEmpty(Parameter) ? "" : Parameter;
                    await LeftDrawerPage.Current.ReloadCurrentPage(target, param);
                }
                else
                {
                    return;
                }
                // Clearing SelectedItem does not clear SelectedLanguage, because ItemSelected
                // returns on null and the setter ignores null.
                LanguageSelectionList.SelectedItem = null;
                selectedLanguage = "";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancel leaves SelectedLanguage at its last value.
        /// </summary>
        private void Cancel_Tapped(object sender, EventArgs e)
        {
            IsVisible = false;
            LanguageSelectionList.SelectedItem = null;
        }

        private void LanguageSelectionList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            SelectedLanguage = e.SelectedItem as Platformlanguage;
        }






        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every caller passes the property name explicitly, so the CallerMemberName default is not
        /// relied on.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }



        public List<Platformlanguage> PlatformLanguages
        {
            get
            {
                return _platformlanguages;
            }
            set
            {
                _platformlanguages = value;
                RaisePropertyChanged("PlatformLanguages");
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public Platformlanguage SelectedLanguage
        {
            get { return selectLang; }
            set
            {
                // A null value is ignored, so once a language is chosen, this property cannot be
                // cleared.
                if (value != null)
                {
                    selectLang = value;
                    RaisePropertyChanged("SelectedLanguage");
                }
            }
        }

        public void UpdateSelected(Platformlanguage selectedplatformlang)
        {
            // A new list replaces the published one, while _tempData still refers to the earlier
            // list, which is the one the loop reads.
            PlatformLanguages = new List<Platformlanguage>();
            SelectedLanguage = selectedplatformlang;
            foreach (var p in _tempData)
            {
                // Items are compared with ==, so exactly the matching entry is marked and all
                // others are unmarked.
                p.IsSelected = selectedplatformlang == p;
                PlatformLanguages.Add(p);
            }

            LanguageSelectionList.ItemsSource = PlatformLanguages;
            this.BindingContext = this;
        }
    }
}
