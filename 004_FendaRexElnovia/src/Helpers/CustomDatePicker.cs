/*
 * Extends DatePicker so it can hold no date. NullableDate carries the real value, and while it is
 * null, Format is set to the PlaceHolder string. The format present when a binding context arrives
 * is saved in _originalFormat and restored once a date is set. Changes to Date, or losing focus
 * while today is selected, copy Date into NullableDate.
 */
using System;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Helpers
{
    public class CustomDatePicker : DatePicker
    {
        public CustomDatePicker()
        {
            // Culture-dependent short date pattern; it becomes _originalFormat when a binding
            // context is first set.
            Format = "d";
        }

        public static readonly BindableProperty PlaceHolderProperty =
          BindableProperty.Create("PlaceHolder", typeof(string), typeof(CustomDatePicker), null, BindingMode.OneWay, propertyChanged: null);

        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create("NullableDate", typeof(DateTime?), typeof(CustomDatePicker), null, BindingMode.TwoWay, propertyChanged: null);

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set
            {
                SetValue(NullableDateProperty, value);
                // Bindings set NullableDateProperty through SetValue and skip this setter, which
                // is why OnPropertyChanged also handles that property.
                UpdateDate();
            }
        }

        public string _originalFormat;
        public string Placeholder { get; set; }

        private void UpdateDate()
        {
            if (NullableDate.HasValue)
            {
                if (_originalFormat != null)
                    Format = _originalFormat;
            }
            else
            {
                Format = PlaceHolder;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // The first capture always happens. After that, the format is saved again only
                // when it is not the placeholder.
                if (_originalFormat == null || Format != PlaceHolder)
                    _originalFormat = Format;
                UpdateDate();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The picker starts on today, so choosing today raises no Date change. Losing focus
            // with today's date selected is therefore treated as a pick as well.
            if ((propertyName == DateProperty.PropertyName) || ((propertyName == IsFocusedProperty.PropertyName) && (!IsFocused) && (Date.ToString("d") == DateTime.Now.ToString("d"))))
            {
                AssignValue();
                return;
            }
            if (propertyName == NullableDateProperty.PropertyName)
            {
                if (NullableDate.HasValue)
                {
                    Date = NullableDate.Value;
                    if (Date.ToString(_originalFormat) == DateTime.Now.ToString(_originalFormat))
                    {
                        UpdateDate();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection and switches Format to the placeholder.
        /// </summary>
        public void CleanDate()
        {
            NullableDate = null;
            UpdateDate();
        }

        public void AssignValue()
        {
            NullableDate = Date;
            UpdateDate();
        }
    }
}
