/*
 * Builds the home page, which binds to a certification view model, and creates the table row cell
 * used for claims. Each row is a grid that pairs the width paths and the text paths by index:
 * entry i gives column i a bound width and a centred label with bound text. Bindings resolve
 * against the row's binding context, with the width values passed through a converter that is
 * looked up by resource key.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FendaRex.Elnovia.Converters;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Services;
using FreshMvvm;
using Newtonsoft.Json;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms.Xaml;
using System.ComponentModel.Design;
using ExpandableView.Delegates;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;
using FendaRex.Elnovia.Data;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        public CertificationViewModel CertificationViewModel { get; set; }

        public HomePage()
        {
            // The view model is built from the model returned by GetModel and kept in a property,
            // so it is the same instance that becomes the page's binding context.
            this.CertificationViewModel = new CertificationViewModel(this.GetModel<CertificationModel>());

            InitializeComponent();
            BindingContext = CertificationViewModel;
        }

		/// <summary>
		/// Declared with new, this event hides the inherited PropertyChanged, so handlers attached
		/// through the base type are separate from this one.
		/// </summary>
		new public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Index i here must line up with index i in ClaimColumnTextPaths; both arrays hold 12
        /// entries.
        /// </summary>
        private static readonly string[] ClaimColumnWidthPaths =
        {
            "ExternalSalesIdentifierHeader",
            "SellingUserHeader",
            "ExternalIdentifierHeader",
            "CategoryHeader",
            "ProductHeader",
            "ProductTypeHeader",
            "DescriptionHeader",
            "ValueHeader",
            "QuantityHeader",
            "DateofSaleHeader",
            "OrganisationHeader",
            "ClaimStatusDisplayName"
        };

        private static readonly string[] ClaimColumnTextPaths =
        {
            "ExternalSalesIdentifier",
            "SellingUser",
            "ExternalIdentifier",
            "Category",
            "Product",
            "ProductType",
            "Description",
            "Value",
            "Quantity",
            "OnlySaleDateAsString",
            "Organisation",
            "ClaimStatusDisplayName"
        };

        /// <summary>
        /// Page resources take priority over application resources; null comes back when neither
        /// holds the key.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private ViewCell CreateClaimRowCell()
        {
            // If the key is missing, the cast gives null and each width binding uses the raw bound
            // value.
            var widthConverter = FindResource("ValueToWidthConverterCC") as IValueConverter;

            var grid = new Grid { ColumnSpacing = 2 };

            foreach (var widthPath in ClaimColumnWidthPaths)
            {
                var column = new ColumnDefinition();
                column.SetBinding(ColumnDefinition.WidthProperty, new Binding(widthPath, BindingMode.OneWay, widthConverter));
                grid.ColumnDefinitions.Add(column);
            }

            for (int i = 0; i < ClaimColumnTextPaths.Length; i++)
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Column i takes the label bound to the i-th text path, so changing one array
                // requires the same change to the other.
                Grid.SetColumn(label, i);
                label.SetBinding(Label.TextProperty, ClaimColumnTextPaths[i]);
                grid.Children.Add(label);
            }

            return new ViewCell
            {
                View = new ContentView { Content = grid }
            };
        }
    }
}
