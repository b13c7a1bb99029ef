/*
 * Base for parameter views that pair a label with an input control. It exposes the two column
 * widths as change-notifying properties for binding and requires each subclass to supply its own
 * tab-order hook. Each new instance copies the static defaults in its constructor, so changing
 * those defaults affects only controls created later.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    public abstract class LabelledControl : UserControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The defaults are 110 pixels for the label and a 100-star width for the control. A star
        /// width takes a proportional share of whatever space is left.
        /// </summary>
        public static GridLength DefaultLabelWidth = new GridLength(110, GridUnitType.Pixel);
        public static GridLength DefaultControlWidth = new GridLength(100, GridUnitType.Star);

        private GridLength _labelWidth;
        private GridLength _controlWidth;

        #endregion

        public LabelledControl()
        {
            LabelWidth = DefaultLabelWidth;
            ControlWidth = DefaultControlWidth;
        }

        #region Interface implementations

        /// <summary>
        /// Need to declare event handlers this way to prevent FXCop warnings
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged = delegate { };

        /// <summary>
        /// Event raised for every public property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion

        #region Binded properties

        public GridLength LabelWidth
        {
            get { return _labelWidth; }
            set
            {
                // GridLength.Equals skips the assignment and the notification when the width is
                // unchanged. _propertyChanged starts as a no-op delegate, so it can be invoked
                // without a null check.
                if (value.Equals(_labelWidth) == false)
                {
                    _labelWidth = value;
                    _propertyChanged(this, new PropertyChangedEventArgs("LabelWidth"));
                }
            }
        }

        public GridLength ControlWidth
        {
            get { return _controlWidth; }
            set
            {
                if (value.Equals(_controlWidth) == false)
                {
                    _controlWidth = value;
                    _propertyChanged(this, new PropertyChangedEventArgs("ControlWidth"));
                }
            }
        }

        #endregion

        public abstract void SetNavigationTabIndex(int index);
    }
}
