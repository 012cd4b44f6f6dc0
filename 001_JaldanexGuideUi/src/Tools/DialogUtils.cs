using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Misc;

using Prism.Commands;
using Jaldanex.Guide.Properties;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Static helpers that build a dialog view model with a set of buttons, show it modally over an
    /// owner, and turn the pressed button into a DialogResult.
    /// </summary>
    public static class DialogUtils
    {
        /// <summary>
        /// Returns the hyperlink handler used when a caller passes no action of its own. It
        /// captures windowManager, and each link click builds a new HyperlinkExecutor for that one
        /// link.
        /// </summary>
        public static Action<string> DefaultHyperlinkAction(IWindowManager windowManager)
        {
            
            return (hyperlink) =>
            { 
                new HyperlinkExecutor(windowManager).Start(hyperlink);
            };
        }


        /// <summary>
        /// Show OK Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowOkDialog(string title, object content, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Cancel is the fallback: if the dialog closes without the OK command running, the
            // caller gets Cancel even though no Cancel button is shown.
            var result = DialogResult.Cancel;
            // The lambda writes to the captured local, so the button command fills in result while
            // the dialog is open.
            Action<DialogResult> setResult = ((dialogResult) => result = dialogResult);
            var okAction = CreateOkAction(setResult, windowManager);

            // Reading result afterwards relies on ShowDialog blocking until the dialog closes. The
            // Boolean? it returns is ignored, and only the button commands decide the result.
            ShowDialog(title, content, new IDialogActionViewModel[] { okAction }, windowManager, owner);

            return result;
        }

        /// <summary>
        /// Show OK Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="instruction">The instruction.</param>
        /// <param name="type">The kind of message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowOkDialog(string title, string description, string instruction, MessageType type, IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = null)
        {
            // A null action falls back to the default handler, so links in the message always run
            // some command.
            Action<string> commandAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, type, commandAction);
            return ShowOkDialog(title, content, windowManager, owner);
        }

        /// <summary>
        /// Show Close Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowCloseDialog(string title, object content, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Cancel is the fallback if the window closes without the Close command firing. A
            // caller can tell it apart from a pressed Close button, which gives
            // DialogResult.Close.
            var result = DialogResult.Cancel;
            Action<DialogResult> setResult = ((dialogResult) => result = dialogResult);
            var closeAction = CreateCloseAction(setResult, windowManager);

            ShowDialog(title, content, new IDialogActionViewModel[] { closeAction }, windowManager, owner);

            return result;
        }

        /// <summary>
        /// Show Close Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="instruction">The instruction.</param>
        /// <param name="type">The kind of message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowCloseDialog(string title, string description, string instruction, MessageType type, IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = null)
        {
            Action<string> commandAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, type, commandAction);
            return ShowCloseDialog(title, content, windowManager, owner);
        }

        /// <summary>
        /// Show OK/Cancel Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowOkCancelDialog(string title, object content, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Closing the window without a button gives the same Cancel as pressing the Cancel
            // button.
            var result = DialogResult.Cancel;
            Action<DialogResult> setResult = ((dialogResult) => result = dialogResult);
            var okAction = CreateOkAction(setResult, windowManager);
            // Both actions share one setter, so whichever button runs last before the dialog
            // closes sets the result.
            var cancelAction = CreateCancelAction(setResult, windowManager);

            ShowDialog(title, content, new IDialogActionViewModel[] { okAction, cancelAction }, windowManager, owner);

            return result;
        }

        /// <summary>
        /// Show OK/Cancel Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="instruction">The instruction.</param>
        /// <param name="type">The kind of message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowOkCancelDialog(string title, string description, string instruction, MessageType type, IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = null)
        {
            Action<string> commandAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, type, commandAction);
            return ShowOkCancelDialog(title, content, windowManager, owner);
        }

        /// <summary>
        /// Show Yes/No Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowYesNoDialog(string title,  object content, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Closing the dialog without pressing Yes or No gives Cancel, a value neither button
            // produces.
            var result = DialogResult.Cancel;
            Action<DialogResult> setResult = ((dialogResult) => result = dialogResult);
            var yesAction = CreateYesAction(setResult, windowManager);
            var noAction = CreateNoAction(setResult, windowManager);

            ShowDialog(title, content, new IDialogActionViewModel[] { yesAction, noAction }, windowManager, owner);

            return result;
        }

        /// <summary>
        /// Show Yes/No Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="instruction">The instruction.</param>
        /// <param name="type">The kind of message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowYesNoDialog(string title, string description, string instruction, MessageType type, IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = null)
        {
            Action<string> commandAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, type, commandAction);
            return ShowYesNoDialog(title, content, windowManager, owner);
        }
        /// <summary>
        ///  Create Content ViewModel
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="instruction">The instruction</param>
        /// <param name="type">The message type.</param>
        private static MessageDialogContentViewModel CreateContentViewModel(string description, string instruction, MessageType type, Action<string> commandAction)
        {
            // The hyperlink target arrives as the command's string parameter and is handed
            // unchanged to commandAction.
            ICommand cmd = new DelegateCommand<string>(commandAction);
            return new MessageDialogContentViewModel { Description = description, Instruction = instruction, Type = type, HyperlinkCommand = cmd  };
        }

        /// <summary>
        /// Show Yes/No/Cancel Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowYesNoCancelDialog(string title, object content, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Here Cancel is both the fallback and the value of the Cancel button.
            var result = DialogResult.Cancel;
            Action<DialogResult> setResult = ((dialogResult) => result = dialogResult);
            // Creation order does not matter; the array below sets the button order Yes, No,
            // Cancel.
            var cancelAction = CreateCancelAction(setResult, windowManager);
            var yesAction = CreateYesAction(setResult, windowManager);
            var noAction = CreateNoAction(setResult, windowManager);
            // Escape belongs to Cancel alone here.
            noAction.IsCancel = false;

            ShowDialog(title, content, new IDialogActionViewModel[] { yesAction, noAction, cancelAction }, windowManager, owner);

            return result;
        }

        /// <summary>
        /// Show Yes/No/Cancel Dialog
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="instruction">The instruction.</param>
        /// <param name="type">The kind of message.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static DialogResult ShowYesNoCancelDialog(string title, string description, string instruction, MessageType type, IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action=null)
        {
            Action<string> commandAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, type, commandAction);
            return ShowYesNoCancelDialog(title, content, windowManager, owner);
        }

        /// <summary>
        /// Shows the dialog to the user modal.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The content.</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static Boolean? ShowDialog(string title, object content, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            var dialogViewModel = new DialogViewModel
            {
                Title = title,
                Content = content
            };
            // A null owner places the dialog over the application's main window.
            var windowOwner = owner ?? windowManager.MainWindow;
            return windowManager.ShowDialog(dialogViewModel, windowOwner);
        }

        /// <summary>
        /// Shows the dialog to the user modal.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The content.</param>
        /// <param name="actions">Custom dialog actions</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static Boolean? ShowDialog(string title, object content, IEnumerable<IDialogActionViewModel> actions, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Buttons go into the content view model, which sits inside the DialogViewModel, not
            // directly on it.
            var dialogContentViewModel = new DialogContentViewModel
            {
                Content = content,
                Actions = new ObservableCollection<IDialogActionViewModel>(actions)
            };
            var dialogViewModel = new DialogViewModel
            {
                Title = title,
                Content = dialogContentViewModel
            };
            // The parent link is set after both objects exist, because each refers to the other
            // and neither initializer can reference the other.
            dialogContentViewModel.Parent = dialogViewModel;

            // actions is enumerated a second time here. It must yield the same instances the
            // ObservableCollection copied, or the buttons on screen never get their
            // DialogViewModel.
            foreach (var action in actions)
            {
                // Each action needs the dialog it belongs to, so it can close that
                // dialog after running its command.
                action.DialogViewModel = dialogViewModel;
            }
            var windowOwner = owner ?? windowManager.MainWindow;
            return windowManager.ShowDialog(dialogViewModel, windowOwner);
        }

        /// <summary>
        /// Shows the dialog to the user modal.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="instruction">The instruction.</param>
        /// <param name="type">The kind of message.</param>
        /// <param name="actions">Custom dialog actions</param>
        /// <param name="windowManager">The window manager to manage the dialog.</param>
        /// <param name="owner">(Optional) the owner on which the dialog shall be centered.</param>
        public static Boolean? ShowDialog(string title, string description, string instruction, MessageType type, IEnumerable<IDialogActionViewModel> actions, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Unlike the Show*Dialog helpers, this overload attaches no HyperlinkCommand to the
            // content.
            var content = new MessageDialogContentViewModel { Description = description, Instruction = instruction, Type = type };
            return ShowDialog(title, content, actions, windowManager, owner);
        }

        /// <summary>
        /// Cancel is flagged as the cancel button and not the default, and it reports
        /// DialogResult.Cancel.
        /// </summary>
        private static DefaultDialogActionViewModel CreateCancelAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonCancel,
                Command = new DelegateCommand(() => setResult(DialogResult.Cancel)),
                IsDefault = false,
                IsCancel = true
            };
        }

        /// <summary>
        /// OK is flagged as the default button. Nothing in this file makes OK and Cancel both
        /// default or both cancel.
        /// </summary>
        private static DefaultDialogActionViewModel CreateOkAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonOk,
                Command = new DelegateCommand(() => setResult(DialogResult.Ok)),
                IsDefault = true,
                IsCancel = false
            };
        }

        /// <summary>
        /// Close is the default button of a single-button dialog and reports DialogResult.Close,
        /// not Ok.
        /// </summary>
        private static DefaultDialogActionViewModel CreateCloseAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonClose,
                Command = new DelegateCommand(() => setResult(DialogResult.Close)),
                IsDefault = true,
                IsCancel = false
            };
        }

        /// <summary>
        /// No carries the cancel flag. The Yes/No/Cancel dialog takes it off again, so that only
        /// Cancel answers Escape.
        /// </summary>
        private static DefaultDialogActionViewModel CreateNoAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonNo,
                Command = new DelegateCommand(() => setResult(DialogResult.No)),
                IsDefault = false,
                IsCancel = true
            };
        }

        /// <summary>
        /// Yes is the default button in both the Yes/No and Yes/No/Cancel dialogs.
        /// </summary>
        private static DefaultDialogActionViewModel CreateYesAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonYes,
                Command = new DelegateCommand(() => setResult(DialogResult.Yes)),
                IsDefault = true,
                IsCancel = false
            };
        }
    }
}
