// Stand-in for the FreshMvvm package (FreshBasePageModel), written from the program's callers.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>Base of the page models: bound to its page, told when the page appears.</summary>
    public class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Alerts and navigation through the page this model is bound to.</summary>
        public PageModelCoreMethods CoreMethods { get; set; }

        /// <summary>The page this model is the BindingContext of.</summary>
        public Page CurrentPage { get; set; }

        /// <summary>Called once the page and model are wired, with the data passed to the resolver.</summary>
        public virtual void Init(object initData)
        {
        }

        /// <summary>Called each time the page's Appearing event fires.</summary>
        protected virtual void ViewIsAppearing(object sender, EventArgs e)
        {
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void WirePage(Page page)
        {
            CurrentPage = page;
            CoreMethods = new PageModelCoreMethods(page);
            page.Appearing += ViewIsAppearing;
        }
    }
}
