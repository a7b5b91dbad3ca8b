using caltevia.Common.WPF.MVVM.Utilities;
using caltevia.Common.WPF.MVVM.ViewModels.Base;
using System.Windows.Input;
using System.Windows.Media;
namespace caltevia.Common.WPF.MVVM.ViewModels.Controls
{
    /// <summary>
    /// This MenuItem is a CommandLink subview used in the LinkCollectionControl.
    /// </summary>
    public class CommandLinkViewModel : ViewModelBase
    { 
        /// <summary>
        /// A plain bindable holder; it keeps no rules on its values, and null is allowed for all of
        /// them.
        /// </summary>
        string _description;

        /// <summary>
        /// Gets/Sets the Description of the MenuItem.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                // Every assignment raises PropertyChanged, even when the value is the same as
                // before.
                OnPropertyChanged("Description");
            }
        }

        string _content;

        /// <summary>
        /// Gets/Sets the Name of the MenuItem.
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                OnPropertyChanged("Content");
            }
        }

        ImageSource _icon;

        /// <summary>
        /// Gets/Sets the Icon of the MenuItem.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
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

        IconVisualType _iconVisualType;
        /// <summary>
        /// The type of the icon visual shown for this link; it raises change notification like the
        /// other properties.
        /// </summary>
        public IconVisualType IconVisualType
        {
            get { return _iconVisualType; }
            set
            {
                _iconVisualType = value;
                OnPropertyChanged("IconVisualType");
            }
        }
    }
}
