/*
 * Holds the text and the visibility of a label, and raises change notifications for both through
 * Prism's BindableBase.
 */
using Microsoft.Practices.Prism.Mvvm;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    /// <summary>
    /// Label model that manage text string label
    /// </summary>
    public class LabelModel : BindableBase
    {

        private string _text;
        /// <summary>
        /// label text
        /// </summary>
        public string LabelText
        {
            get
            {
                return this._text;
            }
            set
            {
                this.SetProperty(ref this._text, value);
            }
        }

        private bool _isVisible;
        /// <summary>
        /// label visibility
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return this._isVisible;
            }
            set
            {
                this.SetProperty(ref this._isVisible, value);
            }
        }   

        /// <summary>
        /// New labels start visible; callers hide a label afterwards by setting IsVisible to false.
        /// </summary>
        public LabelModel(string text)
        {
            this.LabelText = text;
            this.IsVisible = true;
        }

    }
}
