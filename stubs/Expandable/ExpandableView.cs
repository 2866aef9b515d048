// Stand-in for the Expandable package (ExpandableView), written from the program's callers.
using System;
using Xamarin.Forms;

namespace Expandable
{
    /// <summary>
    /// Only Expanding and Collapsing exist in this stub, while the Expandable package's
    /// ExpandStatus also has Expanded and Collapsed, so handlers here never see a finished state.
    /// </summary>
    public enum ExpandStatus
    {
        Expanding,
        Collapsing
    }

    public class ExpandStatusChangedEventArgs : EventArgs
    {
        public ExpandStatusChangedEventArgs(ExpandStatus status) => Status = status;

        public ExpandStatus Status { get; }
    }

    /// <summary>
    /// A stack of PrimaryView and, while expanded, the SecondaryView, which is made from
    /// SecondaryViewTemplate on the first expand and hidden again on collapse.
    /// </summary>
    public class ExpandableView : StackLayout
    {
        readonly TapGestureRecognizer tap = new TapGestureRecognizer();
        bool isTouchToExpandEnabled;
        bool isExpanded;
        View primaryView;
        double secondaryViewHeightRequest = -1;

        public ExpandableView()
        {
            tap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
        }

        public event EventHandler<ExpandStatusChangedEventArgs> StatusChanged;

        public DataTemplate SecondaryViewTemplate { get; set; }

        public View SecondaryView { get; private set; }

        public bool IsTouchToExpandEnabled
        {
            get => isTouchToExpandEnabled;
            set
            {
                isTouchToExpandEnabled = value;
                AttachTap();
            }
        }

        public View PrimaryView
        {
            get => primaryView;
            set
            {
                if (primaryView != null)
                {
                    primaryView.GestureRecognizers.Remove(tap);
                    Children.Remove(primaryView);
                }
                primaryView = value;
                if (value != null)
                {
                    Children.Insert(0, value);
                }
                AttachTap();
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                {
                    return;
                }
                isExpanded = value;
                // The event fires once per change, before the secondary view is built or shown.
                // The change then takes effect at once, while the Expandable package animates the
                // secondary view's height and reports again when the animation ends.
                StatusChanged?.Invoke(this, new ExpandStatusChangedEventArgs(value ? ExpandStatus.Expanding : ExpandStatus.Collapsing));
                if (value && SecondaryView == null && SecondaryViewTemplate != null)
                {
                    SecondaryView = (View)SecondaryViewTemplate.CreateContent();
                    if (secondaryViewHeightRequest >= 0)
                    {
                        SecondaryView.HeightRequest = secondaryViewHeightRequest;
                    }
                    Children.Add(SecondaryView);
                }
                if (SecondaryView != null)
                {
                    SecondaryView.IsVisible = value;
                }
            }
        }

        public double SecondaryViewHeightRequest
        {
            get => secondaryViewHeightRequest;
            set
            {
                secondaryViewHeightRequest = value;
                if (SecondaryView != null)
                {
                    SecondaryView.HeightRequest = value;
                }
            }
        }

        void AttachTap()
        {
            if (primaryView == null)
            {
                return;
            }
            primaryView.GestureRecognizers.Remove(tap);
            // A primary view that already handles its own taps (a TouchView whose Command flips
            // IsExpanded) keeps that job alone, so one tap toggles once and not twice.
            if (isTouchToExpandEnabled && primaryView.GestureRecognizers.Count == 0)
            {
                primaryView.GestureRecognizers.Add(tap);
            }
        }
    }
}
