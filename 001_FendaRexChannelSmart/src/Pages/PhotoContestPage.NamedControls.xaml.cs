/*
 * Binds the page's named controls to fields so the rest of the page class can reach them in code.
 * __InitComponentRuntime first loads the page's XAML onto this instance. That load builds the
 * control tree and registers each x:Name in the page's name scope. The method then reads every
 * named element back by its string name and stores it in the matching field. The fields cover a
 * header area followed by four slots, numbered 1 to 4, each of the same shape.
 */
using FendaRex.Elnovia.DependencyServices;
using Xamarin.Forms;
namespace FendaRex.Elnovia.Pages
{
    public partial class PhotoContestPage : ContentPage, IShare
    {
        // The page's named controls: set by the code-built InitializeComponent (PhotoContestPage.xaml.cs).
        private global::ImageCircle.Forms.Plugin.Abstractions.CircleImage circlProfile;
        private global::Xamarin.Forms.Image imgContestImage;
        private global::Xamarin.Forms.Label lblNoOfImage;
        private global::Xamarin.Forms.Label lblUserInformation;
        private global::Xamarin.Forms.StackLayout GrdImage;
        /// <summary>
        /// Slot 1 of four holds six controls: a StackLayout container, a label, an image with its
        /// companion share image, a second label and a CustomPicker. Slots 2 to 4 repeat the same
        /// six with the number changed, so adding or renaming a control in one slot means editing
        /// each slot's field and lookup alike.
        /// </summary>
        private global::Xamarin.Forms.StackLayout box1;
        private global::Xamarin.Forms.Label lblImg1Text;
        private global::Xamarin.Forms.Image imgFirstImage;
        private global::Xamarin.Forms.Image imgFirstImageShare;
        private global::Xamarin.Forms.Label lblpic1Text;
        private global::FendaRex.Elnovia.CustomPicker drp1;
        private global::Xamarin.Forms.StackLayout box2;
        private global::Xamarin.Forms.Label lblImg2Text;
        private global::Xamarin.Forms.Image imgSecondImage;
        private global::Xamarin.Forms.Image imgSecondImageShare;
        private global::Xamarin.Forms.Label lblpic2Text;
        private global::FendaRex.Elnovia.CustomPicker drp2;
        private global::Xamarin.Forms.StackLayout box3;
        private global::Xamarin.Forms.Label lblImg3Text;
        private global::Xamarin.Forms.Image imgThirdImage;
        private global::Xamarin.Forms.Image imgThirdImageShare;
        private global::Xamarin.Forms.Label lblpic3Text;
        private global::FendaRex.Elnovia.CustomPicker drp3;
        private global::Xamarin.Forms.StackLayout box4;
        private global::Xamarin.Forms.Label lblImg4Text;
        /// <summary>
        /// The fourth slot's names use "Forth", and the lookup strings below must match them
        /// exactly.
        /// </summary>
        private global::Xamarin.Forms.Image imgForthImage;
        private global::Xamarin.Forms.Image imgForthImageShare;
        private global::Xamarin.Forms.Label lblpic4Text;
        private global::FendaRex.Elnovia.CustomPicker drp4;

        /// <summary>
        /// Nothing else in this file assigns these fields, so any code that reads them needs this
        /// method to have run first.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Loading must come before the lookups, because the named elements enter the page's
            // name scope only while the XAML is parsed; a lookup made earlier would find nothing.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::FendaRex.Elnovia.Pages.PhotoContestPage));
            // Each lookup matches the string against an x:Name in the XAML and casts the result to
            // the field's type. A name that is absent gives null, and an element of another type
            // fails the cast.
            this.circlProfile = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::ImageCircle.Forms.Plugin.Abstractions.CircleImage>(this, "circlProfile");
            this.imgContestImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgContestImage");
            this.lblNoOfImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblNoOfImage");
            this.lblUserInformation = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblUserInformation");
            this.GrdImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "GrdImage");
            this.box1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "box1");
            this.lblImg1Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblImg1Text");
            this.imgFirstImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgFirstImage");
            this.imgFirstImageShare = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgFirstImageShare");
            this.lblpic1Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblpic1Text");
            // drp1 through drp4 are typed as the app's CustomPicker, so for the cast to hold, the
            // XAML element for each must be that class or one derived from it.
            this.drp1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FendaRex.Elnovia.CustomPicker>(this, "drp1");
            this.box2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "box2");
            this.lblImg2Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblImg2Text");
            this.imgSecondImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgSecondImage");
            this.imgSecondImageShare = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgSecondImageShare");
            this.lblpic2Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblpic2Text");
            this.drp2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FendaRex.Elnovia.CustomPicker>(this, "drp2");
            this.box3 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "box3");
            this.lblImg3Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblImg3Text");
            this.imgThirdImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgThirdImage");
            this.imgThirdImageShare = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgThirdImageShare");
            this.lblpic3Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblpic3Text");
            this.drp3 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FendaRex.Elnovia.CustomPicker>(this, "drp3");
            this.box4 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "box4");
            this.lblImg4Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblImg4Text");
            this.imgForthImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgForthImage");
            this.imgForthImageShare = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgForthImageShare");
            this.lblpic4Text = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblpic4Text");
            // Last lookup: a control added to the XAML with an x:Name needs both a field above and
            // a line here before code can reach it.
            this.drp4 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FendaRex.Elnovia.CustomPicker>(this, "drp4");
        }
    }
}
