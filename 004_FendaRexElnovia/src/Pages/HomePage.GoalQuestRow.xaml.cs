/*
 * Builds the row template for a list of target levels, where each row is a four-column Grid bound
 * to properties of its item. The row background follows IsSelected through a converter, and the
 * third column's width and label visibility follow isMinimumQualifier. Converters are looked up by
 * key, first in the page's resources and then in the application's.
 */
using System.ComponentModel;
using FendaRex.Elnovia.Constants;
using Microcharts;
using Microcharts.Forms;
using Newtonsoft.Json;
using Plugin.Multilingual;
using SkiaSharp;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The factory lambda runs once per created cell, so each row gets its own Grid, labels and
        /// bindings.
        /// </summary>
        private DataTemplate CreateTargetLevelTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // If the key is not found, FindTemplateConverter returns null and the binding is
                // built without a converter.
                grid.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", BindingMode.OneWay, FindTemplateConverter("isWinnerToBgColorConverter")));

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                var qualifierColumn = new ColumnDefinition();
                // The third column's width is converted from isMinimumQualifier, so it can differ
                // per row instead of being a fixed star width like the others.
                qualifierColumn.SetBinding(ColumnDefinition.WidthProperty,
                    new Binding("isMinimumQualifier", BindingMode.OneWay, FindTemplateConverter("ValueToVisibilityConverter")));
                grid.ColumnDefinitions.Add(qualifierColumn);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var levelLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(levelLabel, 0);
                levelLabel.SetBinding(Label.TextProperty, new Binding("TargetLevel"));
                grid.Children.Add(levelLabel);

                var targetLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(targetLabel, 1);
                targetLabel.SetBinding(Label.TextProperty, new Binding("Target"));
                grid.Children.Add(targetLabel);

                var qualifierLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(qualifierLabel, 2);
                // Visibility binds straight to the same flag as the column width, so the qualifier
                // text and its column change together.
                qualifierLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isMinimumQualifier"));
                qualifierLabel.SetBinding(Label.TextProperty, new Binding("MQTarget"));
                grid.Children.Add(qualifierLabel);

                var pointsLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(pointsLabel, 3);
                pointsLabel.SetBinding(Label.TextProperty, new Binding("Points"));
                grid.Children.Add(pointsLabel);

                return new ViewCell { View = new ContentView { Content = grid } };
            });
        }

        /// <summary>
        /// Page resources win over application resources for the same key. Null is returned when
        /// neither has the key or when the found value is not an IValueConverter.
        /// </summary>
        private IValueConverter FindTemplateConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }

}
