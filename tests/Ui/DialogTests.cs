/*
 * Tests the dialog and overlay view models without WPF, with RecordingWindowManager recording the
 * dialogs shown and answering them. A message dialog is either answered by pressing one of its
 * actions or left open, in which case the manager closes it with no result; the test checks the
 * result, the owner and the content the dialog was built with. Other tests drive a dialog action
 * directly against a dialog that records close requests, check that an overlay dialog blocks
 * closing until it allows it, and check the order of property change notifications when a window's
 * overlay is shown and hidden.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Jaldanex.Guide.Tests.Support;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;
using Prism.Commands;
using Xunit;

namespace Jaldanex.Guide.Tests.Ui
{
    public class DialogTests
    {
        private class MainWindowViewModel : WindowViewModel, IMainWindowViewModel
        {
        }

        /// <summary>
        /// Records the result of each close request instead of closing, so a test can see what an
        /// action asked for.
        /// </summary>
        private class ClosingRecorder : DialogViewModel
        {
            public readonly List<bool?> Results = new List<bool?>();

            public override void CloseDialog(bool? dialogResult, IWindowManager windowManager) => Results.Add(dialogResult);
        }

        /// <summary>
        /// Exposes SetClosingOverlay, which the test needs so the overlay can be closed.
        /// </summary>
        private class ClosableOverlay : OverlayDialogViewModel
        {
            public void AllowClosing() => SetClosingOverlay();
        }

        [Fact]
        public void MessageDialog_ReturnsPressedButton_OverMainWindow_AndCancelWhenClosedWithoutButton()
        {
            var windowManager = new RecordingWindowManager { MainWindow = new MainWindowViewModel() };
            // Every dialog shown is answered by pressing its Yes action.
            windowManager.AnswerWith("Yes");
            string clickedLink = null;

            var result = DialogUtils.ShowYesNoDialog("Title", "Description", "Instruction", MessageType.Warning, windowManager,
                                                     action: link => clickedLink = link);

            Assert.Equal(DialogResult.Yes, result);
            var (dialog, owner) = windowManager.Dialogs.Single();
            Assert.Same(windowManager.MainWindow, owner);
            Assert.Equal("Title", dialog.Title);
            Assert.Equal(new object[] { "Yes", "No" }, RecordingWindowManager.Actions(dialog).Select(a => a.Content));
            var message = (MessageDialogContentViewModel) ((DialogContentViewModel) dialog.Content).Content;
            // The description and the instruction are joined by a blank line.
            Assert.Equal("Description\n\nInstruction", message.Message);
            message.HyperlinkCommand.Execute("https://example.org");
            Assert.Equal("https://example.org", clickedLink);
            // The answered dialog has been closed and dropped from the open windows.
            Assert.Empty(windowManager.Windows);

            // With no responder, the manager closes the open dialog as if by its caption button,
            // which gives no result, and that maps to Cancel; a null instruction leaves the
            // message as the content alone.
            windowManager.Respond = null;
            Assert.Equal(DialogResult.Cancel, DialogUtils.ShowYesNoDialog("Title", "Content", null, MessageType.Warning, windowManager));
            Assert.Equal("Content", ((MessageDialogContentViewModel) ((DialogContentViewModel) windowManager.Dialogs[1].Dialog.Content).Content).Message);
        }

        /// <summary>
        /// A default action closes with true, cancel takes precedence over default and gives false,
        /// and an action that is neither default nor cancel closes with null.
        /// </summary>
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(true, true, false)]
        [InlineData(false, false, null)]
        public void Action_RunsItsCommand_ThenClosesWithTheResultOfItsFlags(bool isDefault, bool isCancel, bool? expected)
        {
            var dialog = new ClosingRecorder();
            var runs = 0;
            var action = new DefaultDialogActionViewModel(new RecordingWindowManager())
            {
                IsDefault = isDefault, IsCancel = isCancel, DialogViewModel = dialog, Command = new DelegateCommand(() => runs++)
            };

            // Executing the action's command runs the assigned command once and then asks the
            // dialog to close.
            action.Command.Execute(null);

            Assert.Equal(1, runs);
            Assert.Equal(new[] { expected }, dialog.Results);
        }

        [Fact]
        public void Action_KeepsTheDialogOpen_WhenCloseOnExecuteSaysNo_AndAsksTheAssignedCommandIfItCanRun()
        {
            var dialog = new ClosingRecorder();
            var action = new DefaultDialogActionViewModel(new RecordingWindowManager())
            {
                DialogViewModel = dialog, CloseOnExecute = () => false, Command = new DelegateCommand(() => { }, () => false)
            };

            // CanExecute comes from the assigned command, which refuses.
            Assert.False(action.Command.CanExecute(null));
            action.Command.Execute(null);
            Assert.Empty(dialog.Results);
        }

        [Fact]
        public void OverlayDialog_RefusesToClose_UntilItAllowsClosing()
        {
            var windowManager = new RecordingWindowManager();
            var overlay = new ClosableOverlay();
            windowManager.Show(overlay);

            // The overlay cancels the close in OnWindowClosing, so it stays among the open
            // windows.
            windowManager.CloseWindow(overlay);
            Assert.Contains(overlay, windowManager.Windows);

            overlay.AllowClosing();
            windowManager.CloseWindow(overlay);
            Assert.Empty(windowManager.Windows);
        }

        [Fact]
        public void Overlay_SetsContentBeforeFlags_AndClearsFlagsFirst()
        {
            var window = new MainWindowViewModel();
            var changes = new List<string>();
            window.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            window.ActivateOverlay("overlay", "anchor", true);
            // Anchor and content are set before the flags, so a listener that reacts to
            // IsOverlayActive already finds Overlay set.
            Assert.Equal(new[] { "OverlayAnchor", "Overlay", "IsOverlayActive", "IsModalOverlayActive" }, changes);
            Assert.Equal("overlay", window.Overlay);

            changes.Clear();
            window.DeactivateOverlay();
            // Hiding clears the flags first, so the content is still present when IsOverlayActive
            // turns false.
            Assert.Equal(new[] { "IsModalOverlayActive", "IsOverlayActive", "Overlay", "OverlayAnchor" }, changes);
            Assert.False(window.IsOverlayActive);
        }
    }
}
