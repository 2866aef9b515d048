/*
 * Builds, in code, the list cell for the hub page's league card. The card is a shadowed frame
 * holding a title, two bound text labels, a Rank/Participant/Result header and a participant list,
 * with previous and next arrow labels on either side. Style and colour resources are looked up in
 * the page first and then in the application. Texts, list items and arrow visibility all come from
 * bindings on the cell's binding context. Taps on the card body and on each arrow go to separate
 * page handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;
using FendaRex.Elnovia.PageModels;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// Casts the sender to ListView, so it only suits ListView selection events; any other
        /// sender throws InvalidCastException. Setting SelectedItem to null raises ItemSelected
        /// again with a null item, so no row stays highlighted.
        /// </summary>
        void ClearParticipantListSelection(Object sendier, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            var list = (ListView)sendier;
            list.SelectedItem = null;
        }

        /// <summary>
        /// Page-level resources win over application-level ones with the same key. Returns null
        /// when neither dictionary exists or neither holds the key, so callers test the result with
        /// is or as rather than casting directly.
        /// </summary>
        object LookupResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        ViewCell CreateLeagueCell()
        {
            var headerGrid = new Grid();
            // Row 2 of contentGrid puts the column header between the "above" text and the
            // participant list.
            headerGrid.SetValue(Grid.RowProperty, 2);
            var primaryColor = LookupResource("primaryColor");
            // The background is only set when the resource really is a Color; a missing or
            // mistyped resource leaves the default background.
            if (primaryColor is Color)
                headerGrid.BackgroundColor = (Color)primaryColor;
            // Star weights .2, .6 and .2 split the width 20% / 60% / 20%; on a 300-unit-wide
            // header the columns are 60, 180 and 60.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.6, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
            headerGrid.Children.Add(CreateListHeaderLabel("Rank", 0));
            headerGrid.Children.Add(CreateListHeaderLabel("Participant", 1));
            headerGrid.Children.Add(CreateListHeaderLabel("Result", 2));

            var titleLabel = new Label
            {
                Style = LookupResource("hubComponentTitleLabelStyle") as Style,
                Text = "League"
            };
            titleLabel.SetValue(Grid.RowProperty, 0);

            var aboveLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            aboveLabel.SetValue(Grid.RowProperty, 1);
            // The "Data.*" paths resolve against the cell's BindingContext, which is the item the
            // outer list assigns to this cell.
            aboveLabel.SetBinding(Label.TextProperty, "Data.TextForAboveLeague");

            // With RecycleElement, participant cells are reused for other items, so
            // CreateParticipantCell's content must get per-item values through bindings.
            var participantList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ParticipantList",
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateParticipantCell)
            };
            participantList.SetValue(Grid.RowProperty, 3);
            participantList.SetBinding(ListView.ItemsSourceProperty, "Data.Items");
            participantList.ItemSelected += ClearListItemSelection;

            var belowLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            belowLabel.SetValue(Grid.RowProperty, 4);
            belowLabel.SetBinding(Label.TextProperty, "Data.TextForBelowLeague");

            var contentGrid = new Grid();
            contentGrid.SetValue(Grid.RowProperty, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Rows 0–4 hold the title, the above text, the header, the list and the below text;
            // only the list row is Star, so it takes whatever height the Auto rows leave.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.Children.Add(titleLabel);
            contentGrid.Children.Add(aboveLabel);
            contentGrid.Children.Add(headerGrid);
            contentGrid.Children.Add(participantList);
            contentGrid.Children.Add(belowLabel);
            var leagueTap = new TapGestureRecognizer();
            leagueTap.Tapped += LeagueComponentTapped;
            // The recognizer sits on contentGrid only, so taps on the arrows, which are in
            // cardGrid's outer columns, do not reach LeagueComponentTapped.
            contentGrid.GestureRecognizers.Add(leagueTap);

            var centerGrid = new Grid();
            centerGrid.SetValue(Grid.ColumnProperty, 1);
            centerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            centerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            centerGrid.Children.Add(contentGrid);

            var previousLabel = CreateLeagueArrowLabel("<", 0, LayoutOptions.Start, "IsLeaguePreviousVisible");
            var previousTap = new TapGestureRecognizer();
            previousTap.Tapped += LeaguePrevious_Clicked;
            previousLabel.GestureRecognizers.Add(previousTap);

            var nextLabel = CreateLeagueArrowLabel(">", 2, LayoutOptions.End, "IsLeagueNextVisible");
            var nextTap = new TapGestureRecognizer();
            nextTap.Tapped += LeagueNext_Clicked;
            nextLabel.GestureRecognizers.Add(nextTap);

            // The two 20-unit outer columns match the arrow labels' WidthRequest; the Star middle
            // column gets the rest for centerGrid.
            var cardGrid = new Grid { ColumnSpacing = 1 };
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            cardGrid.Children.Add(centerGrid);
            cardGrid.Children.Add(previousLabel);
            cardGrid.Children.Add(nextLabel);

            var frame = new Frame
            {
                HasShadow = true,
                Content = cardGrid
            };

            var container = new ContentView
            {
                Padding = new Thickness(2),
                Content = frame
            };

            return new ViewCell { View = container };
        }

        Label CreateListHeaderLabel(string text, int column)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = LookupResource("listHeaderLabelStyle") as Style,
                Text = text
            };
            label.SetValue(Grid.ColumnProperty, column);
            return label;
        }

        /// <summary>
        /// visibilityPath is bound to IsVisible, so each arrow shows or hides from a flag on the
        /// binding context, here IsLeaguePreviousVisible or IsLeagueNextVisible.
        /// </summary>
        Label CreateLeagueArrowLabel(string text, int column, LayoutOptions horizontalOptions, string visibilityPath)
        {
            var label = new Label
            {
                Text = text,
                FontFamily = "Segoe MDL2 Assets",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                BackgroundColor = Color.FromRgba(0, 0, 0, 128),
                WidthRequest = 20,
                HeightRequest = 40,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            label.SetValue(Grid.ColumnProperty, column);
            return label;
        }
    }
}
