/*
 * Builds a league table page from a Component's data items, turning each item into a
 * LeagueDisplayItem holding rank, full name and result. The page is its own binding context and
 * raises PropertyChanged, so XAML bindings refresh when LeagueItems or Temp is replaced. A toolbar
 * handler shows the language dialog when the tapped item carries the matching parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using Component = FendaRex.Elnovia.Models.Component;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaguePage : ContentPage, INotifyPropertyChanged {
        Component league;
        ObservableCollection<LeagueDisplayItem> _leagueItems;

        string _temp;

        public LeaguePage(Component _league) {
            InitializeComponent();
            league = _league;
            Title = AppStrings.League.PageTitle;
            // Each later assignment to LeagueItems raises PropertyChanged, so bindings made here
            // still see the filled collection.
            BindingContext = this;
            if (league != null) {
                // A null Component skips both branches, so LeagueItems keeps its default null, as
                // it does for empty data.
                if (league.Data != null && league.Data.Items != null && league.Data.Items.Count() > 0) {

                    LeagueItems = new ObservableCollection<LeagueDisplayItem>();
                    foreach (var l in league.Data.Items) {
                        // A missing Rank or Result becomes the type's default. string.Format turns
                        // null names into empty text, so "A" and null give "A ".
                        var m = new LeagueDisplayItem {
                            Rank = l.Rank.HasValue ? l.Rank.Value : default,
                            FullName = string.Format("{0} {1}", l.FirstName, l.LastName),
                            Result = l.Result.HasValue ? l.Result.Value : default
                        };

                        // Items are added in the source order, so the table is not sorted here.
                        LeagueItems.Add(m);
                    }
                }
                else {
                    LeagueItems = null;
                }
            }
        }

        private void LeaguePage_BindingContextChanged(object sender, EventArgs e) {
        }

        public ObservableCollection<LeagueDisplayItem> LeagueItems {
            get {
                return _leagueItems;
            }
            set {
                _leagueItems = value;
                RaisePropertyChanged("LeagueItems");
            }
        }

        public string Temp {
            get {
                return _temp;
            }
            set {
                _temp = value;
                RaisePropertyChanged("Temp");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged([CallerMemberName]String propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ToolbarItem_Activated(object sender, EventArgs e) {
            var toolbar = (ToolbarItem)sender;
            // A null CommandParameter yields null, which drops to the default case and does
            // nothing.
            var params_ = toolbar.CommandParameter?.ToString();
            switch (params_) {
                case "LanguageTranslationToolbar":
                    langDialog.IsVisible = true;
                    break;
                default:
                    break;
            }
        }
    }
}
