/*
 * Builds the header row of the sales history list in code, as a Grid whose columns and labels are
 * driven by one ordered list of binding paths. The first column is a fixed-width Points label.
 * Each later column takes its width and its label text from the same path on the grid's binding
 * context, with the width passed through a converter. Styles, colours and the converter are found
 * by searching parent elements' resources first, then the application's.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        private sealed partial class SalesHistoryTemplates
        {
            internal sealed partial class ListHeaderTemplate
            {
                /// <summary>
                /// Order matters: the entry at index i names both the width binding and the text
                /// binding for grid column i+1, since column 0 holds the fixed Points label.
                /// </summary>
                private static readonly string[] HeaderPaths =
                {
                    "ExternalSalesIdentifierHeader",
                    "ProductHeader",
                    "DescriptionHeader",
                    "QuantityHeader",
                    "ValueHeader",
                    "SaleDateHeader",
                    "SellingUserHeader",
                    "OrganisationHeader",
                    "CategoryHeader",
                    "ProductTypeHeader",
                    "ExternalIdentifierHeader"
                };

                internal object LoadDataTemplate()
                {
                    var listHeaderGrid = new Grid
                    {
                        BackgroundColor = (Color)FindResource("primaryColor"),
                        ColumnSpacing = 2
                    };

                    // Column 0 is a fixed 60 units wide, and the loop adds one bound column per
                    // path, so the 11 paths give 12 columns in all.
                    listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                    foreach (var path in HeaderPaths)
                    {
                        var column = new ColumnDefinition();
                        // The width follows the bound property one-way, converted to a width by
                        // the converter resource.
                        column.SetBinding(ColumnDefinition.WidthProperty,
                            new Binding(path, BindingMode.OneWay, (IValueConverter)FindResource("ValueToWidthConverterCC")));
                        listHeaderGrid.ColumnDefinitions.Add(column);
                    }

                    var pointsLabel = CreateHeaderLabel(0);
                    pointsLabel.Text = "Points";
                    listHeaderGrid.Children.Add(pointsLabel);

                    // Starting at 1 maps column 1 to HeaderPaths[0], which keeps each label in the
                    // same column as its width binding.
                    for (var columnIndex = 1; columnIndex <= HeaderPaths.Length; columnIndex++)
                    {
                        var headerLabel = CreateHeaderLabel(columnIndex);
                        headerLabel.SetBinding(Label.TextProperty, HeaderPaths[columnIndex - 1]);
                        listHeaderGrid.Children.Add(headerLabel);
                    }

                    return listHeaderGrid;
                }

                private Label CreateHeaderLabel(int column)
                {
                    var label = new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    Grid.SetColumn(label, column);
                    label.Style = (Style)FindResource("listHeaderLabelStyle");
                    return label;
                }

                private object FindResource(string key)
                {
                    if (parentValues != null)
                    {
                        foreach (var parent in parentValues)
                        {
                            // Parents are checked in order, and the first VisualElement whose own
                            // resources hold the key wins; other kinds of element are skipped.
                            if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                                return value;
                        }
                    }
                    // Only reached when no parent supplies the key.
                    return Application.Current.Resources[key];
                }
            }
        }
    }
}
