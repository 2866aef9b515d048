/*
 * Turns each product in App.Store into a JObject holding its attribute name, quantity and unit
 * price, and shows the resulting JArray in the page's list. This happens once, when the page is
 * constructed, and the order ID label gets placeholder text meanwhile.
 */
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.LatestVersion;
using System.Reflection.Emit;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimFormPage : ContentPage
    {
        public ClaimFormPage()
        {
            InitializeComponent();

            // Runs after InitializeComponent because it writes to txt_OrderID and list, which
            // exist only once the XAML has loaded.
            MainPage();
        }

        private async void MainPage()
        {
            txt_OrderID.Text = "Loading...";

            JArray jArray = new JArray();
            for (int x = 0; x < App.Store.Products.Count; x++)
            {
                JObject jObj = new JObject();
                jObj.Add("SalesAttribute_AttributeName", App.Store.Products[x].SalesAttributes.AttributeName);
                jObj.Add("SalesAttributes_AttributeName", App.Store.Products[x].SalesAttributes.AttributeName);
                jObj.Add("qiantity", App.Store.Products[x].Quantity);
                jObj.Add("Price", App.Store.Products[x].UnitPrice);
                jArray.Add(jObj);
            }

            list.ItemsSource = jArray;
        }
    }
}
