using FendaRex.Elnovia.Models;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    //[XamlCompilation(XamlCompilationOptions.Compile)] one is on HomePage.CmsMessageTemplates
    public partial class HomePage : ContentPage
    {
#if false // repeat: HomePage.xaml.cs has the one constructor
        public HomePage()
        {
            InitializeComponent();
        }
#endif

        private DataTemplate CreateTargetAchievementTemplate()
        {
            // The factory runs once per created cell, so every row gets its own grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(10)
                };
                // Three default columns share the row width equally, so name, target and
                // achievement get a third each.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                grid.Children.Add(CreateCenteredLabel("UserName"), 0, 0);
                grid.Children.Add(CreateCenteredLabel("DisplayTarget"), 1, 0);
                // "DisplayAchived" must match the item's property name exactly as spelled; a
                // mismatch only fails the binding silently and leaves the column blank.
                grid.Children.Add(CreateCenteredLabel("DisplayAchived"), 2, 0);

                return new ViewCell
                {
                    View = grid
                };
            });
        }

        private static Label CreateCenteredLabel(string bindingPath)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12
            };
            // The binding path resolves against each row's item.
            label.SetBinding(Label.TextProperty, new Binding(bindingPath));
            return label;
        }

    }

}
