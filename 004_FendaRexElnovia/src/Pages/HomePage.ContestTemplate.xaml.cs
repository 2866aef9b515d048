/*
 * Builds the row template for the home page's contest list as a static factory on the partial
 * HomePage class. Each generated row is a padded, shadowed frame holding a flex layout with an
 * image and two small gray labels. No property is bound to the row's item, so every row shows
 * identical fixed content whatever data the list supplies.
 */
using FendaRex.Elnovia.DataTemplateSelectors;
using FendaRex.Elnovia.Helpers;
using Microcharts;
using Rg.Plugins.Popup.Extensions;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microcharts.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace FendaRex.Elnovia.Pages {
    public partial class HomePage : ContentPage, INotifyPropertyChanged {
        /// <summary>
        /// The delegate runs each time the template materializes a row, so every row gets its own
        /// new view tree instead of sharing view instances.
        /// </summary>
        private static DataTemplate CreateContestTemplate() => new DataTemplate(delegate()
            {
                // Wrapping the content in a ViewCell lets list controls that require Cell-based
                // templates use it; the ContentView's two-unit padding separates adjacent frames.
                return new ViewCell {
                    View = new ContentView {
                        Padding = new Thickness(2.0),
                        Content = new Frame {
                            HasShadow = true,
                            Content = new FlexLayout {
                                Children = {
                                    new Image() {
                                        Source = "",
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalOptions = LayoutOptions.Start,
                                        Margin = new Thickness(0.0)
                                    },
                                    new Label() {
                                        StyleId = "lblContestHeader",
                                        Text = "About the Contest",
                                        TextColor = Color.Gray,
                                        FontSize = 12
                                    },
                                    new Label() {
                                        StyleId = "lblContestContent",
                                        Text = "Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum ... The first line of Lorem Ipsum, \"Lorem ipsum dolor sit amet..\", comes",
                                        TextColor = Color.Gray,
                                        FontSize = 7
                                    }
                                }
                            }
                        }
                    }
                };
            });
    }
}
