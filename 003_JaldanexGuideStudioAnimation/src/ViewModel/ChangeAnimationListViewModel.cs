using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The change animations of a source. Adding one first asks for its target: the haptic dialogs
    /// (in their state machines) and the visual view templates, in a tree that the filter text narrows.
    /// </summary>
    internal class ChangeAnimationListViewModel : VtaListViewModel<IChangeAnimationViewModel>
    {
        private WidgetOrTemplateTreeNodeViewModel _targets;
        private string _targetFilter;
        /// <summary>
        /// Creates the list; its items come with <see cref="IVtaListViewModel.Init"/>. The overlay controller
        /// stands for the scene overlay that shows change animations.
        /// </summary>
        public ChangeAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService, IChangeAnimationOverlayController changeAnimationOverlayController,
            INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            Header = Resources.ChangeAnimationList_Header;
            AddCommandHeader = Resources.ChangeAnimationList_Add;
            AddCommandTooltip = Resources.ChangeAnimationList_AddTooltip;
            IconKey = "Icon.ChangeAnimation-S";
            AddCommand = new DelegateCommand(StartPickingTarget);
            PickTargetCommand = new DelegateCommand<WidgetOrTemplateTreeNodeViewModel>(PickTarget);
            CancelPickTargetCommand = new DelegateCommand(() => Targets = null);
        }

        /// <summary>
        /// The root of the targets offered while a target is picked, else null.
        /// </summary>
        public WidgetOrTemplateTreeNodeViewModel Targets
        {
            get { return _targets; }
            private set
            {
                if (SetProperty(ref _targets, value))
                {
                    OnPropertyChanged(nameof(IsPickingTarget));
                }
            }
        }

        /// <summary>True while a target is picked.</summary>
        public bool IsPickingTarget => Targets != null;

        /// <summary>
        /// The text the offered targets are filtered with.
        /// </summary>
        public string TargetFilter
        {
            get { return _targetFilter; }
            set
            {
                if (SetProperty(ref _targetFilter, value))
                {
                    Targets?.UpdateFilter(new FilterQuery(value ?? string.Empty));
                }
            }
        }

        /// <summary>Adds a change animation to the target of the node given (not to a header).</summary>
        public ICommand PickTargetCommand { get; }

        /// <summary>Stops picking a target.</summary>
        public ICommand CancelPickTargetCommand { get; }

        private void StartPickingTarget()
        {
            var root = WidgetOrTemplateTreeNodeViewModel.FromHeader(string.Empty, this);
            var templates = WidgetOrTemplateTreeNodeViewModel.FromHeader(Resources.ChangeAnimationList_Templates, root);
            templates.Children = ProjectContext.Project.Model.Templates.OfType<IViewTemplate>()
                .Where(t => t.Root.IsVisualWidget())
                .Select(t => WidgetOrTemplateTreeNodeViewModel.FromElement(WidgetOrTemplate.FromTemplate(t), templates))
                .ToList();
            root.Children = CreateStateNodes(ProjectContext.Project.Model.StateMachines, root).Append(templates).ToList();
            _targetFilter = string.Empty;
            OnPropertyChanged(nameof(TargetFilter));
            Targets = root;
            IsExpanded = true;
        }

        /// <summary>
        /// A node per haptic dialog and per compound state holding one, in the states' nesting.
        /// </summary>
        private static IEnumerable<WidgetOrTemplateTreeNodeViewModel> CreateStateNodes(IEnumerable<IStateBase> states,
            IViewModel parent)
        {
            foreach (var state in states.OfType<ICompoundState>())
            {
                var dialog = (state as IDialogState<Haptic>)?.Dialog;
                var node = dialog != null
                    ? WidgetOrTemplateTreeNodeViewModel.FromElement(WidgetOrTemplate.FromWidget(dialog), parent)
                    : WidgetOrTemplateTreeNodeViewModel.FromHeader(state.Name, parent);
                node.Children = CreateStateNodes(state.States, node).ToList();
                if (dialog != null || node.Children.Any())
                {
                    yield return node;
                }
            }
        }

        private void PickTarget(WidgetOrTemplateTreeNodeViewModel node)
        {
            if (node?.Data == null)
            {
                return;
            }

            Targets = null;
            CreateAnimationInternal(node.Data).FireAndForget();
        }

        /// <inheritdoc />
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            return VtaService.CreateAnimation<IChangeAnimation>(session, ProjectContext, Source, target);
        }

        /// <inheritdoc />
        protected override IEnumerable<IChangeAnimationViewModel> CreateCollection(
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            return new VtaItemCollection<IChangeAnimation, IChangeAnimationViewModel>(
                viewTransitionAnimationConfiguration.Animations,
                vta => ViewModelFactory.CreateChangeAnimationViewModel(vta, Source, ProjectContext, ChangeOrder, this),
                Dispatcher);
        }
    }
}
