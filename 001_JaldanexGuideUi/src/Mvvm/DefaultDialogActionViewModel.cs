/*
 * Wraps a caller's command so that a dialog button can run it and then close the owning dialog.
 * Setting Command builds a delegate command that runs the given command and asks CloseOnExecute.
 * If that returns true, it closes DialogViewModel through the window manager, with a result taken
 * from IsDefault and IsCancel.
 */
using System;
using System.Windows.Input;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public class DefaultDialogActionViewModel : IDialogActionViewModel
    {
        private readonly IWindowManager _windowManager;
        private ICommand _command;
        public ICommand Command
        {
            get => _command;
            set
            {
                // The getter returns this wrapper, not the assigned command, while CanExecute is
                // forwarded to the assigned one.
                _command = new DelegateCommand<object>(x =>
                {
                    value.Execute(x);
                    if (( CloseOnExecute != null ) && ( CloseOnExecute() ))
                    {
                        // The result stays null when neither flag is set; when both are set,
                        // IsCancel is checked last, so the result is false.
                        bool? result = null;
                        if (IsDefault)
                            result = true;
                        if (IsCancel)
                            result = false;
                        DialogViewModel.CloseDialog(result, _windowManager);
                    }
                }, value.CanExecute);
            }
        }
        public Boolean IsDefault { get; set; }
        public bool IsCancel { get; set; }
        public IDialogViewModel DialogViewModel { get; set; }
        public object Content { get; set; }

        public Func<bool> CloseOnExecute { get; set; }


        public DefaultDialogActionViewModel(IWindowManager windowManager)
        {
            IsDefault = false;
            IsCancel = false;
            CloseOnExecute = () => true;
            _windowManager = windowManager;
        }
    }
}
