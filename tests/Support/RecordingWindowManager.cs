using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Tests.Support
{
    /// <summary>
    /// An <see cref="IWindowManager"/> without WPF: records windows, dialogs and overlays. A modal dialog
    /// is answered by <see cref="Respond"/> (e.g. <see cref="AnswerWith"/>); a dialog still open afterwards
    /// is closed as if by its caption button, which gives no result.
    /// </summary>
    public class RecordingWindowManager : IWindowManager
    {
        private readonly Dictionary<IWindowViewModel, bool?> _results = new Dictionary<IWindowViewModel, bool?>();

        /// <summary>The open windows, dialogs included while shown.</summary>
        public List<IWindowViewModel> Windows { get; } = new List<IWindowViewModel>();

        /// <summary>Every dialog shown, with the owner it was given.</summary>
        public List<(IDialogViewModel Dialog, IWindowViewModel Owner)> Dialogs { get; } = new List<(IDialogViewModel, IWindowViewModel)>();

        /// <summary>The overlay shown last; null after <see cref="CloseOverlay"/>.</summary>
        public (object Overlay, IWindowViewModel Owner, object Anchor, bool Modal)? Overlay { get; private set; }

        /// <summary>Runs while a dialog is shown, as the user would.</summary>
        public Action<IDialogViewModel> Respond { get; set; }

        public IMainWindowViewModel MainWindow { get; set; }

        public event EventHandler LastWindowClosed;

        /// <summary>Answers every dialog by running the command of the action with this content (e.g. "Yes").</summary>
        public void AnswerWith(string actionContent)
        {
            Respond = dialog => Press(dialog, actionContent);
        }

        /// <summary>The actions of a dialog shown through DialogUtils.</summary>
        public static IList<IDialogActionViewModel> Actions(IDialogViewModel dialog)
        {
            return ((DialogContentViewModel) dialog.Content).Actions;
        }

        /// <summary>Runs the command of the dialog's action with this content.</summary>
        public static void Press(IDialogViewModel dialog, string actionContent)
        {
            Actions(dialog).Single(a => Equals(a.Content, actionContent)).Command.Execute(null);
        }

        public void Show(IWindowViewModel windowViewModel)
        {
            Windows.Add(windowViewModel);
        }

        public void ShowOrActivate(IWindowViewModel windowViewModel)
        {
            if (!Windows.Contains(windowViewModel))
                Windows.Add(windowViewModel);
        }

        public bool? ShowDialog(IDialogViewModel dialogViewModel, IWindowViewModel ownerViewModel)
        {
            Dialogs.Add((dialogViewModel, ownerViewModel));
            Windows.Add(dialogViewModel);
            Respond?.Invoke(dialogViewModel);
            if (Windows.Contains(dialogViewModel))
                CloseWindow(dialogViewModel);
            _results.Remove(dialogViewModel, out var result);
            return result;
        }

        public void SetDialogResultAndCloseWindow(bool? dialogResult, IWindowViewModel windowViewModel)
        {
            _results[windowViewModel] = dialogResult;
            CloseWindow(windowViewModel);
        }

        public void ShowOverlay(object overlay, IWindowViewModel ownerViewModel, object anchor, bool modal)
        {
            Overlay = (overlay, ownerViewModel, anchor, modal);
            ownerViewModel.ActivateOverlay(overlay, anchor, modal);
        }

        public void CloseOverlay()
        {
            Overlay = null;
        }

        /// <summary>Closes like the real manager: the view model may cancel, else it is told, disposed and dropped.</summary>
        public void CloseWindow(IWindowViewModel windowViewModel)
        {
            var closing = new CancelEventArgs();
            windowViewModel.OnWindowClosing(closing);
            if (closing.Cancel)
                return;
            Windows.Remove(windowViewModel);
            windowViewModel.OnWindowClosed();
            windowViewModel.Dispose();
            if (Windows.Count == 0)
                LastWindowClosed?.Invoke(this, EventArgs.Empty);
        }

        public void CloseAllWindows()
        {
            foreach (var window in Windows.ToList())
                CloseWindow(window);
        }

        public bool IsAnyWindowOpen()
        {
            return Windows.Count > 0;
        }
    }
}
