using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// One transition animation in a list of the VTA panel: its name (edited in place), its
    /// position among the animations of its kind, its condition and its context menu.
    /// </summary>
    internal abstract class ViewTransitionAnimationViewModel<TAnimation> : Ui.Mvvm.ViewModel,
        IViewTransitionAnimationViewModel
        where TAnimation : class, IViewTransitionAnimation
    {
        /// <summary>
        /// The name of the animation's property that holds its condition script.
        /// </summary>
        internal const string ConditionProperty = "condition";

        private readonly Action<IViewTransitionAnimation, int> _changeOrderAction;
        private readonly IRenameController _renameController;
        private readonly IDispatcher _dispatcher;
        private string _name;
        private string _newName;
        private string _condition;
        private RenameMode _renameMode;
        private int _order;

        /// <summary>
        /// Creates the item of <paramref name="animation"/> and follows its name and condition.
        /// </summary>
        protected ViewTransitionAnimationViewModel(TAnimation animation, IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction, IMenuFactory menuFactory,
            IRenameController renameController, IDispatcher dispatcher)
        {
            Animation = animation;
            ProjectContext = projectContext;
            _changeOrderAction = changeOrderAction;
            _renameController = renameController;
            _dispatcher = dispatcher;
            _name = animation.Name;
            _condition = ReadCondition();
            _order = ReadOrder();

            FocusTrigger = new FocusTrigger();
            CommitRenameCommand = new DelegateCommand(() => CommitRenameAsync().FireAndForget());
            CancelRenameCommand = new DelegateCommand(() => RenameMode = RenameMode.None);
            AddCondition = new DelegateCommand(() => WriteCondition("true").FireAndForget(), () => Condition == null);
            DeleteCondition = new DelegateCommand(() => WriteCondition(null).FireAndForget(), () => Condition != null);
            ContextMenu = menuFactory.CreateMenu(VtaMenus.VTA_CONTEXT_MENU, this);

            if (Animation is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnAnimationPropertyChanged;
            }
        }

        /// <summary>The animation of the item.</summary>
        public TAnimation Animation { get; }

        /// <inheritdoc />
        public IViewTransitionAnimation ViewTransitionAnimation => Animation;

        /// <summary>The project the animation belongs to.</summary>
        public IProjectContext ProjectContext { get; }

        /// <inheritdoc />
        public FocusTrigger FocusTrigger { get; }

        /// <summary>The items of the item's context menu.</summary>
        public IEnumerable<IMenuItemViewModel> ContextMenu { get; }

        /// <inheritdoc />
        public ICommand AddCondition { get; }

        /// <inheritdoc />
        public ICommand DeleteCondition { get; }

        /// <summary>Renames the animation to <see cref="NewName"/>.</summary>
        public ICommand CommitRenameCommand { get; }

        /// <summary>Leaves the name editor without renaming.</summary>
        public ICommand CancelRenameCommand { get; }

        /// <summary>The animation's name as the model has it.</summary>
        public string Name
        {
            get { return _name; }
            private set { SetProperty(ref _name, value); }
        }

        /// <summary>The name typed in the name editor.</summary>
        public string NewName
        {
            get { return _newName; }
            set { SetProperty(ref _newName, value); }
        }

        /// <inheritdoc />
        public RenameMode RenameMode
        {
            get { return _renameMode; }
            set
            {
                if (SetProperty(ref _renameMode, value))
                {
                    // The editor opens with the current name.
                    NewName = Name;
                    OnPropertyChanged(nameof(IsRenaming));
                }
            }
        }

        /// <summary>True while the name editor is open.</summary>
        public bool IsRenaming => RenameMode != RenameMode.None;

        /// <summary>
        /// The condition script under which the animation runs, or null when it always runs.
        /// Setting it writes it to the model.
        /// </summary>
        public string Condition
        {
            get { return _condition; }
            set
            {
                if (value != _condition)
                {
                    WriteCondition(value).FireAndForget();
                }
            }
        }

        /// <summary>
        /// The animation's position among the animations of its kind. Setting it moves the
        /// animation there.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set
            {
                if (value != _order)
                {
                    _changeOrderAction(Animation, value);
                }
            }
        }

        /// <inheritdoc />
        public void UpdateOrder()
        {
            _order = ReadOrder();
            // Raised even when unchanged, so an order typed in that the model did not take is reset.
            OnPropertyChanged(nameof(Order));
        }

        private int ReadOrder()
        {
            return (Animation.Parent as IViewTransitionAnimationConfiguration)?.Animations.OfType<TAnimation>()
                .IndexOf(Animation) ?? -1;
        }

        private string ReadCondition()
        {
            return ((ModelElement)(object)Animation).GetValue<string>(ConditionProperty);
        }

        private Task WriteCondition(string condition)
        {
            return ModelAction.Execute(ProjectContext,
                session => ((ModelElement)(object)Animation).SetValue(ConditionProperty, condition));
        }

        private async Task CommitRenameAsync()
        {
            // A new animation's editor renames like the plain rename.
            var mode = RenameMode == RenameMode.StartRenameInCenter ? RenameMode.Rename : RenameMode;
            var newName = NewName;
            RenameMode = RenameMode.None;
            if (mode == RenameMode.None)
            {
                return;
            }

            IEnumerable<INamedModelElement> siblings =
                (Animation.Parent as IViewTransitionAnimationConfiguration)?.Animations
                ?? Enumerable.Empty<INamedModelElement>();
            await _renameController.RenameAsync(ProjectContext, siblings, Animation, Animation, newName, mode,
                onError: () => NewName = Name,
                onNameUpdated: () => Name = Animation.Name);
        }

        private void OnAnimationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(INamedModelElement.Name))
            {
                _dispatcher.InvokeAsync(() => Name = Animation.Name);
            }
            else if (e.PropertyName == ConditionProperty)
            {
                _dispatcher.InvokeAsync(() =>
                {
                    _condition = ReadCondition();
                    OnPropertyChanged(nameof(Condition));
                    ((DelegateCommand)AddCondition).RaiseCanExecuteChanged();
                    ((DelegateCommand)DeleteCondition).RaiseCanExecuteChanged();
                });
            }
        }

        /// <summary>
        /// Stops following the animation and lets the context menu go.
        /// </summary>
        public virtual void Dispose()
        {
            if (Animation is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnAnimationPropertyChanged;
            }

            ContextMenu.DisposeEnumerable();
            Parent = null;
        }
    }
}
