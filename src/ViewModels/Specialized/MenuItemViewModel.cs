using caltevia.Common.WPF.MVVM.ViewModels.Base;
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
namespace caltevia.Common.WPF.MVVM.ViewModels.Specialized
{
    using Controls = System.Windows.Controls;

    /// <summary>
    /// This viewmodel implements a MenuItem used in the ApplicationMenu.
    /// </summary>
    public class MenuItemViewModel : ViewModelBase
    {
        string _name;

        /// <summary>
        /// Gets/Sets the Name of the MenuItem.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        ICommand _command;

        /// <summary>
        /// Gets/Sets the Command of the MenuItem.
        /// </summary>
        /// <remarks>An ICommand type to make the Command DataBindable without causing side effects.</remarks>
        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                _command = value;
                OnPropertyChanged("Command");
            }
        }

        private Controls.Image _imageSource;
        /// <summary>
        /// Gets the Icon of the MenuItem.
        /// </summary>
        public Controls.Image Icon
        {
            get
            {
                // The image is rebuilt after a change of IconSourceUri; when the uri is null the
                // previous image is kept and returned.
                if (this._imageSource == null || this._iconSourceUriDidChange)
                {
                    if (this._iconSourceUri != null)
                    {
                        BitmapImage imageSource = new BitmapImage(this._iconSourceUri);
                        // Freezing makes the bitmap read-only so it can be shared across threads.
                        imageSource.Freeze();

                        // A new Image element is created per uri, so one menu item's Icon cannot
                        // be used by two parents at once.
                        this._imageSource = new Controls.Image
                        {
                            Source = imageSource
                        };
                    }
                }

                return this._imageSource;
            }
        }

        private bool _iconSourceUriDidChange = false;

        /// <summary>
        /// We introduce a new Uri object however to store the actual path to the Icon
        /// because the System.Windows.Controls.Image Source property is not serializable.
        /// </summary>
        private Uri _iconSourceUri;
        public Uri IconSourceUri
        {
            get
            {
                return this._iconSourceUri;
            }
            set
            {
                this._iconSourceUri = value;
                // Icon is not notified here; bindings see the new image only when they read Icon
                // again.
                this._iconSourceUriDidChange = true; // Remember to create a new ImageSource element
            }
        }

        /// <summary>
        /// A shortcut to set the path from a string.
        /// </summary>
        public string IconSourceUriPath
        {
            get
            {
                // A null uri gives a null path rather than an empty string.
                return this._iconSourceUri == null ? null : this._iconSourceUri.ToString();
            }
            set
            {
                // new Uri throws on null or on a relative path string, because only absolute uris
                // are accepted.
                this.IconSourceUri = new Uri(value);
            }
        }
    }
}
