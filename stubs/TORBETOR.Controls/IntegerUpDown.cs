// Stand-in for the maker's WPF controls (TORBETOR.Controls): the integer spinner. Its default template
// (Themes/Generic.xaml) is a text box beside the PART_Spinner buttons.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TORBETOR.Controls
{
    [TemplatePart(Name = "PART_Spinner", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_IncreaseButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_DecreaseButton", Type = typeof(ButtonBase))]
    public class IntegerUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(int), typeof(IntegerUpDown),
            new PropertyMetadata(int.MinValue));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(int), typeof(IntegerUpDown),
            new PropertyMetadata(int.MaxValue));
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(int), typeof(IntegerUpDown),
            new PropertyMetadata(1));

        static IntegerUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(typeof(IntegerUpDown)));
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Increment
        {
            get { return (int)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        /// <summary>
        /// The up and down buttons of the applied template.
        /// </summary>
        protected FrameworkElement Spinner { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Spinner = GetTemplateChild("PART_Spinner") as FrameworkElement;
            var increase = GetTemplateChild("PART_IncreaseButton") as ButtonBase;
            var decrease = GetTemplateChild("PART_DecreaseButton") as ButtonBase;
            if (increase != null)
            {
                increase.Click += (sender, e) => Value = (int)Math.Min((long)Value + Increment, Maximum);
            }
            if (decrease != null)
            {
                decrease.Click += (sender, e) => Value = (int)Math.Max((long)Value - Increment, Minimum);
            }
        }
    }
}
