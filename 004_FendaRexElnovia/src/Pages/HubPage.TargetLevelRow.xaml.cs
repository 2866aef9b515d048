/*
 * Builds the row template for a list on the hub page: each row is a ViewCell holding a four-column
 * grid whose labels bind to the row item's TargetLevel, Target, MQTarget and Points. The row
 * background follows IsSelected, and the third column's width and label visibility follow
 * isMinimumQualifier, both through converters. GetStaticResource finds those converters in the
 * page's resources first, then the application's.
 */
using Xamarin.Forms;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Essentials;

using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        private DataTemplate CreateTargetLevelTemplate()
        {
            // The factory runs once for each cell created, so every row gets its own grid and
            // labels, and their bindings resolve against that row's item.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", BindingMode.OneWay, (IValueConverter)GetStaticResource("isWinnerToBgColorConverter")));

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                // Unlike the fixed star columns, this width comes from the converter's result for
                // isMinimumQualifier, so the column can change with each item.
                var qualifierColumn = new ColumnDefinition();
                qualifierColumn.SetBinding(ColumnDefinition.WidthProperty,
                    new Binding("isMinimumQualifier", BindingMode.OneWay, (IValueConverter)GetStaticResource("ValueToVisibilityConverter")));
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
                // The same flag also hides the label itself, apart from the column width set
                // above.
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

                // The grid is wrapped in a ContentView inside a ViewCell because the template must
                // produce a cell.
                return new ViewCell
                {
                    View = new ContentView { Content = grid }
                };
            });
        }

        private object GetStaticResource(string key)
        {
            // Page resources are checked first, so a page key shadows an application key with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // When neither dictionary has the key, the null result becomes a null converter in the
            // bindings above.
            return null;
        }
    }
}
