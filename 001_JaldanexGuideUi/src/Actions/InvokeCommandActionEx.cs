using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Actions
{
    /// <summary>
    /// TriggerAction that invokes (executes and can execute) an ICommand.
    /// This class is similar to InvokeCommandAction.
    /// </summary>
    public class InvokeCommandActionEx : TriggerAction<DependencyObject>
    {
        #region Dependency Properties

        /// <summary>
        /// Dependency property for the command to invoke.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandActionEx), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Dependency property for the command parameter to use during invocation.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandActionEx), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// When true, the trigger's event arguments replace CommandParameter as the command
        /// parameter; defaults to false.
        /// </summary>
        public static readonly DependencyProperty PassEventArgsProperty =
            DependencyProperty.Register("PassEventArgs", typeof(bool), typeof(InvokeCommandActionEx), new FrameworkPropertyMetadata(false));

        #endregion

        #region Public Properties

        /// <summary>
        /// The command to invoke.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Parameter used when PassEventArgs is false; may be null.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool PassEventArgs
        {
            get { return (bool)GetValue(PassEventArgsProperty); }
            set { SetValue(PassEventArgsProperty, value); }
        }

        #endregion

        /// <summary>
        /// Executes the command if it can execute, using the event arguments as parameter when
        /// <see cref="PassEventArgs"/> is set, otherwise the <see cref="CommandParameter"/>.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            var command = Command;
            // A missing command is ignored rather than treated as an error, so the action can sit
            // in XAML before its binding resolves.
            if (command == null)
            {
                return;
            }

            var commandParameter = CommandParameter;
            // PassEventArgs takes precedence, so a set CommandParameter is ignored whenever it is
            // true.
            if (PassEventArgs)
            {
                commandParameter = parameter;
            }
            // Execute is only called when CanExecute accepts the same parameter, so a disabled
            // command never runs from a trigger.
            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
