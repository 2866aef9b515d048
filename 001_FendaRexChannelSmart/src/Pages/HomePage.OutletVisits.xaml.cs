/*
 * Handles the home page's outlet-visit actions: starting a live note, switching the plan between
 * this week and next week, and opening the feedback and visit-details pages. The navigation
 * handlers share the `_navigatingAway` flag. Each sets it before pushing a page and clears it once
 * the push completes, so repeated taps in between are ignored. `GetOutletVisit` creates a fresh
 * visit on the shared `_context` when the note handler finds no usable one. `SetPlan` keeps the
 * button text, the icon, `SelectedSegment` and both list sources in step with `IsNextWeekView`.
 */
using System;
using System.ComponentModel;
using FendaRex.Elnovia.Services;
using ChannelSmart.Models;
using FreshMvvm;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        public bool IsNextWeekView { get; set; } = false;
        /// <summary>
        /// Static, so the flag is shared by every `HomePage` instance, not just this one.
        /// </summary>
        static bool _navigatingAway = false;

        bool _deletingVisit = false;
        /// <summary>
        /// Returns null without creating anything when `_context` is null. Otherwise the new visit
        /// becomes `_context.Visit`, is appended to `Visits`, is saved through `VisitManager`, and
        /// a "Visits" change is raised so bound lists refresh.
        /// </summary>
        OutletVisitModel GetOutletVisit()
        {
            if (_context != null)
            {
                _context.Visit = new OutletVisitModel
                {
                    Outlet = _context.Outlet,
                    DateCreated = DateTime.UtcNow
                };
                var visit = _context.Visit;

                _context.Visits.Add(visit);
                _context.VisitManager.Save();
                _context.OnPropertyChanged("Visits");

                return _context.Visit;
            }
            return null;
        }

        public async void OnAddNoteLiveBtnClicked(object sender, System.EventArgs args)
        {
            if (_navigatingAway) return;
            if (DataSource.Instance.IsSending) return;
            // This check comes before the flag is set, so a non-planned visit leaves navigation
            // unblocked.
            if (_context.Visit is NonPlannedVisitModel) return;

            _navigatingAway = true;

            // A new visit is started when there is none, the current one has ended or been
            // abandoned, or a delete is in progress.
            if (_context.Visit == null || _context.Visit.HasEnded || _context.Visit.IsAbandoned || _deletingVisit)
            {
                var v = GetOutletVisit();
                if (v == null) return;
            }

            if (_context.Visit == null) return;

            // The latest note is reused. Otherwise the new note is tied to the current visit.
            if (_context.LatestNote != null)
            {
                _context.Note = _context.LatestNote;
            } else
            {
                var visit = _context.Visit;
                _context.Note = new OutletVisitNoteModel
                {
                    Visit = visit
                };
            }
            // The resolved page model name is turned into a type by reflection, instantiated and
            // pushed onto the context's navigation stack.
            string pageModel = FreshPageModelResolver.ResolvePageModel<AddNoteLivePageModel>();
            await _context.Navigation.PushAsync((Page)Activator.CreateInstance(Type.GetType(pageModel)));
            // Cleared only after the push finishes, so the next tap is accepted again.
            _navigatingAway = false;
        }

        bool? showNextWeek;
        void SetPlan(){
            // A null value lets the call toggle. After each toggle this is true on next week and
            // null on this week, so every call toggles.
            if (showNextWeek == false) return;

            IsNextWeekView = !IsNextWeekView;

            // The label names the week the next tap will show, so in the next-week view it reads
            // "This week".
            string text = IsNextWeekView ? "This week" : "Next week";
            string icon = IsNextWeekView ? "btn_back_navigation.png" : "btn_forward_navigation.png";

            PlanButtonLabel.Text = text;
            PlanButtonImage.Source = icon;

            showNextWeek = IsNextWeekView ? (bool?)true : (bool?)null;

            OnPropertyChanged();

            if (IsNextWeekView)
            {
                dataCListView.ItemsSource = _context.NextWeekTodo;
                // Segment 1 goes with the next-week lists and segment 0 with this week's, matching
                // the sources set beside them.
                _context.SelectedSegment = 1;
                customerListview.ItemsSource = _context.NextWeekVisits;
            }
            else
            {
                dataCListView.ItemsSource = _context.Todo;
                _context.SelectedSegment = 0;
                customerListview.ItemsSource = _context.Visits;
            }
        }

        public void OnPlandBtnClicked(object sender, EventArgs args)
        {
            SetPlan();
        }

        public async void OnBtnFeedbackClicked(object sender, EventArgs args)
        {
            if (_navigatingAway) return;

            _navigatingAway = true;

            string pageModel = FreshPageModelResolver.ResolvePageModel<FeedbackCategoryPageModel>();
            await _context.Navigation.PushAsync((Page)Activator.CreateInstance(Type.GetType(pageModel)));
            _navigatingAway = false;
        }

        public async void LiveExitVisitBtn_OnClicked(object sender, System.EventArgs args)
        {
            if (_navigatingAway) return;
            if (DataSource.Instance.IsSending) return;

            // Details open only for a visit that is not active and a note whose `DateCreated` is
            // no longer `default(DateTime)`.
            if (_context.Visit.IsActive || this._context.Note.DateCreated == default(DateTime)) return;
            _navigatingAway = true;
            string pageModel = FreshPageModelResolver.ResolvePageModel<OutletVisitDetailsPageModel>();
            await _context.Navigation.PushAsync((Page)Activator.CreateInstance(Type.GetType(pageModel)));
            _navigatingAway = false;
        }
    }
}
