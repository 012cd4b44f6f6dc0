using System.Collections.Generic;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.ViewModels
{
    /// <summary>
    /// A plain menu item: header, icon and command, placed by group and order.
    /// </summary>
    public class MenuItemViewModel : ViewModel, IMenuItemViewModel
    {
        private ICommand _command;
        private object _commandParameter;
        private object _header;
        private object _icon;
        private int _order;
        private MenuGroup _group = MenuGroup.Default;

        /// <summary>
        /// The one item that views draw as a separator.
        /// </summary>
        public static IMenuItemViewModel Separator { get; } = new MenuItemViewModel();

        /// <inheritdoc />
        public ICommand Command
        {
            get { return _command; }
            set { SetProperty(ref _command, value); }
        }

        /// <inheritdoc />
        public object CommandParameter
        {
            get { return _commandParameter; }
            set { SetProperty(ref _commandParameter, value); }
        }

        /// <inheritdoc />
        public object Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        /// <summary>
        /// The resource key of the icon.
        /// </summary>
        public object Icon
        {
            get { return _icon; }
            set { SetProperty(ref _icon, value); }
        }

        /// <inheritdoc />
        public int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, value); }
        }

        /// <inheritdoc />
        public MenuGroup Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value); }
        }

        /// <inheritdoc />
        public bool IsCheckable => false;

        /// <inheritdoc />
        public bool IsChecked { get; set; }

        /// <inheritdoc />
        public bool IsVisible => true;

        /// <inheritdoc />
        public bool RecognizesAccessKey { get; set; }

        /// <inheritdoc />
        public IEnumerable<IMenuItemViewModel> Items => null;

        /// <inheritdoc />
        public void Dispose()
        {
        }
    }
}
