/*
 * Builds in code the list cell for the home page's claim-form card. The card is a framed grid
 * holding a title, a fixed Date/Product/Quantity header, a list of sales and previous/next arrows
 * at its edges. ClaimFormsCellTemplate.LoadDataTemplate builds one cell per card item, and that
 * cell's inner ListView binds to the item's Data.Items. The ListView renders each row through
 * SalesItemCellTemplate, whose columns share the header's 1.5 : 2 : 1 star widths so values sit
 * under their headings. Both templates expect root to be assigned before LoadDataTemplate runs,
 * because event handlers and resource lookups go through that HomePage.
 */
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace FendaRex.Elnovia.Pages
{
  public partial class HomePage : ContentPage, INotifyPropertyChanged
  {
    private sealed partial class ClaimFormsCellTemplate
    {
      /// <summary>
      /// Must be set before LoadDataTemplate is called, since it is dereferenced at once to wire
      /// the tap handler, and a null here throws while the cell is being built.
      /// </summary>
      internal HomePage root;

      /// <summary>
      /// Passed to a DataTemplate, so it runs for every cell created and each cell gets its own
      /// controls, name scope and handler subscriptions.
      /// </summary>
      internal object LoadDataTemplate()
      {
        var viewCell = new ViewCell();
        // A separate name scope per cell lets every cell register its own "SalesList" without the
        // names clashing across cells.
        INameScope namescope = new NameScope();
        NameScope.SetNameScope(viewCell, namescope);

        var contentView = new ContentView { Padding = new Thickness(2d) };
        var frame = new Frame { HasShadow = true };

        // The two 20-unit side columns are gutters for the arrow labels, so the arrows never
        // overlap the content in the star column.
        var cardGrid = new Grid();
        cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20d) });
        cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20d) });

        var contentGrid = new Grid();
        Grid.SetColumn(contentGrid, 1);
        // The title and header rows size to their content, and the star row gives all remaining
        // height to the sales list.
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        // Tapping anywhere on the content area raises the same handler as tapping a list row.
        var componentTap = new TapGestureRecognizer();
        componentTap.Tapped += root.ClaimFormsComponentTapped;
        contentGrid.GestureRecognizers.Add(componentTap);

        var titleLabel = new Label();
        Grid.SetRow(titleLabel, 0);
        // FindResource checks the page's resources before the application's, and the cast throws
        // if the entry is not a Style.
        titleLabel.Style = (Style)FindResource("hubComponentTitleLabelStyle");
        titleLabel.Text = "Claim Form";
        contentGrid.Children.Add(titleLabel);

        var headerGrid = new Grid { ColumnSpacing = 0d };
        Grid.SetRow(headerGrid, 1);
        headerGrid.BackgroundColor = (Color)FindResource("primaryColor");
        // These ratios must match SalesItemCellTemplate's columns. For a width of 270, 1.5 : 2 : 1
        // over 4.5 parts gives 90, 120 and 60.
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5d, GridUnitType.Star) });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

        var dateLabel = new Label
        {
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(dateLabel, 0);
        dateLabel.Style = (Style)FindResource("listHeaderLabelStyle");
        dateLabel.Text = "Date";
        headerGrid.Children.Add(dateLabel);

        var productLabel = new Label
        {
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(productLabel, 1);
        productLabel.Style = (Style)FindResource("listHeaderLabelStyle");
        productLabel.Text = "Product";
        headerGrid.Children.Add(productLabel);

        var quantityLabel = new Label
        {
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(quantityLabel, 2);
        quantityLabel.Style = (Style)FindResource("listHeaderLabelStyle");
        quantityLabel.Text = "Quantity";
        headerGrid.Children.Add(quantityLabel);

        contentGrid.Children.Add(headerGrid);

        // RecycleElement reuses row cells while scrolling, so rows must get all their content
        // through bindings.
        var salesList = new ListView(ListViewCachingStrategy.RecycleElement);
        namescope.RegisterName("SalesList", salesList);
        // StyleId is only filled when nothing has set it already.
        if (salesList.StyleId == null)
        {
          salesList.StyleId = "SalesList";
        }
        Grid.SetRow(salesList, 2);
        salesList.Margin = new Thickness(0d);
        salesList.VerticalOptions = LayoutOptions.StartAndExpand;
        salesList.HorizontalOptions = LayoutOptions.FillAndExpand;
        salesList.RowHeight = 50;
        salesList.SeparatorVisibility = SeparatorVisibility.None;
        // The path resolves against each card item's binding context, so every item needs a Data
        // object exposing Items.
        salesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("Data.Items"));
        salesList.ItemSelected += root.ClearListItemSelection;
        salesList.ItemTapped += root.ClaimFormsComponentTapped;
        salesList.HorizontalScrollBarVisibility = ScrollBarVisibility.Default;
        // Each row cell comes from a fresh SalesItemCellTemplate that shares this page as root.
        salesList.ItemTemplate = new DataTemplate(new SalesItemCellTemplate { root = root }.LoadDataTemplate);
        contentGrid.Children.Add(salesList);

        cardGrid.Children.Add(contentGrid);

        var previousLabel = new Label();
        // The arrow shows only while the card item's IsClaimFormsPreviousVisible is true.
        previousLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsClaimFormsPreviousVisible"));
        Grid.SetColumn(previousLabel, 0);
        previousLabel.Text = "<";
        previousLabel.FontFamily = "Segoe MDL2 Assets";
        previousLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
        previousLabel.VerticalTextAlignment = TextAlignment.Center;
        previousLabel.HorizontalTextAlignment = TextAlignment.Center;
        previousLabel.TextColor = Color.White;
        // An alpha of about 0.502 (128/255) gives half-transparent black behind the white glyph.
        previousLabel.BackgroundColor = new Color(0d, 0d, 0d, 0.501960813999176d);
        previousLabel.WidthRequest = 20d;
        previousLabel.HeightRequest = 40d;
        // Start alignment and a width of 20 make the arrow fill the left gutter.
        previousLabel.HorizontalOptions = LayoutOptions.Start;
        previousLabel.VerticalOptions = LayoutOptions.Center;
        var previousTap = new TapGestureRecognizer();
        previousTap.Tapped += root.ClaimFormsPrevious_Clicked;
        previousLabel.GestureRecognizers.Add(previousTap);
        cardGrid.Children.Add(previousLabel);

        var nextLabel = new Label();
        nextLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsClaimFormsNextVisible"));
        Grid.SetColumn(nextLabel, 2);
        nextLabel.Text = ">";
        nextLabel.FontFamily = "Segoe MDL2 Assets";
        nextLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
        nextLabel.VerticalTextAlignment = TextAlignment.Center;
        nextLabel.HorizontalTextAlignment = TextAlignment.Center;
        nextLabel.TextColor = Color.White;
        nextLabel.BackgroundColor = new Color(0d, 0d, 0d, 0.501960813999176d);
        nextLabel.WidthRequest = 20d;
        nextLabel.HeightRequest = 40d;
        // End alignment mirrors the previous arrow into the right gutter.
        nextLabel.HorizontalOptions = LayoutOptions.End;
        nextLabel.VerticalOptions = LayoutOptions.Center;
        var nextTap = new TapGestureRecognizer();
        nextTap.Tapped += root.ClaimFormsNext_Clicked;
        nextLabel.GestureRecognizers.Add(nextTap);
        cardGrid.Children.Add(nextLabel);

        // The nesting is cell, then padded ContentView, then shadowed Frame, then card grid, so
        // the 2-unit padding spaces the cards apart.
        frame.Content = cardGrid;
        contentView.Content = frame;
        viewCell.View = contentView;
        return viewCell;
      }

      /// <summary>
      /// Looks up the page dictionary first. If the key is missing there, the Application.Current
      /// indexer throws instead of returning null.
      /// </summary>
      private object FindResource(string key)
      {
        if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
        {
          return value;
        }
        return Application.Current.Resources[key];
      }
    }

    /// <summary>
    /// One sale row of the claim-form card, in the card header's columns (Date, Product,
    /// Quantity at 1.5 : 2 : 1).
    /// </summary>
    private sealed partial class SalesItemCellTemplate
    {
      internal HomePage root;

      /// <summary>
      /// No name scope is needed here because the rows are driven purely by bindings.
      /// </summary>
      internal object LoadDataTemplate()
      {
        var grid = new Grid();
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5d, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
        // Children.Add(view, column, row) places each label in row 0, and the binding paths
        // resolve against one element of Data.Items.
        grid.Children.Add(CreateValueLabel("OnlySaleDateAsString"), 0, 0);
        grid.Children.Add(CreateValueLabel("Product"), 1, 0);
        grid.Children.Add(CreateValueLabel("Quantity"), 2, 0);
        return new ViewCell { View = grid };
      }

      /// <summary>
      /// Binding only by path keeps the label valid when recycling gives it a new binding context.
      /// </summary>
      private static Label CreateValueLabel(string path)
      {
        var label = new Label
        {
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        };
        label.SetBinding(Label.TextProperty, path);
        return label;
      }
    }
  }
}
