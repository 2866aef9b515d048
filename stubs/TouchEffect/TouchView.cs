// Stand-in for the TouchEffect package (TouchView), written from the program's callers.
using System.Windows.Input;
using Xamarin.Forms;

namespace TouchEffect
{
    /// <summary>An absolute layout that runs Command when tapped. The pressed/regular look settings are stored only.</summary>
    public class TouchView : AbsoluteLayout
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TouchView));

        public static readonly BindableProperty RegularAnimationEasingProperty =
            BindableProperty.Create(nameof(RegularAnimationEasing), typeof(Easing), typeof(TouchView));

        public static readonly BindableProperty PressedAnimationEasingProperty =
            BindableProperty.Create(nameof(PressedAnimationEasing), typeof(Easing), typeof(TouchView));

        public static readonly BindableProperty RegularAnimationDurationProperty =
            BindableProperty.Create(nameof(RegularAnimationDuration), typeof(int), typeof(TouchView), 0);

        public static readonly BindableProperty PressedAnimationDurationProperty =
            BindableProperty.Create(nameof(PressedAnimationDuration), typeof(int), typeof(TouchView), 0);

        public static readonly BindableProperty RegularBackgroundColorProperty =
            BindableProperty.Create(nameof(RegularBackgroundColor), typeof(Color), typeof(TouchView), Color.Default);

        public static readonly BindableProperty PressedBackgroundColorProperty =
            BindableProperty.Create(nameof(PressedBackgroundColor), typeof(Color), typeof(TouchView), Color.Default);

        public static readonly BindableProperty RippleCountProperty =
            BindableProperty.Create(nameof(RippleCount), typeof(int), typeof(TouchView), 0);

        public static readonly BindableProperty PressedScaleProperty =
            BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(TouchView), 1.0);

        public TouchView()
        {
            // The tap is Forms' own; it runs whatever Command holds at the time of the tap.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (Command != null && Command.CanExecute(null))
                {
                    Command.Execute(null);
                }
            };
            GestureRecognizers.Add(tap);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public Easing RegularAnimationEasing
        {
            get => (Easing)GetValue(RegularAnimationEasingProperty);
            set => SetValue(RegularAnimationEasingProperty, value);
        }

        public Easing PressedAnimationEasing
        {
            get => (Easing)GetValue(PressedAnimationEasingProperty);
            set => SetValue(PressedAnimationEasingProperty, value);
        }

        public int RegularAnimationDuration
        {
            get => (int)GetValue(RegularAnimationDurationProperty);
            set => SetValue(RegularAnimationDurationProperty, value);
        }

        public int PressedAnimationDuration
        {
            get => (int)GetValue(PressedAnimationDurationProperty);
            set => SetValue(PressedAnimationDurationProperty, value);
        }

        public Color RegularBackgroundColor
        {
            get => (Color)GetValue(RegularBackgroundColorProperty);
            set => SetValue(RegularBackgroundColorProperty, value);
        }

        public Color PressedBackgroundColor
        {
            get => (Color)GetValue(PressedBackgroundColorProperty);
            set => SetValue(PressedBackgroundColorProperty, value);
        }

        public int RippleCount
        {
            get => (int)GetValue(RippleCountProperty);
            set => SetValue(RippleCountProperty, value);
        }

        public double PressedScale
        {
            get => (double)GetValue(PressedScaleProperty);
            set => SetValue(PressedScaleProperty, value);
        }
    }
}
