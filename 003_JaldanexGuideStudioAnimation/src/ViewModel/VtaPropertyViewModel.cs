/*
 * Backs the view-transition-animation panel for one widget or template. It builds one list
 * hierarchy view model per animation kind and a matching add menu item for each list. It also
 * offers commands that act on the selected animation. The view model passes itself to every list
 * as the IVtaSelectionProvider. The SelectedItem setter pushes each change to the shared
 * SelectionProducer and refreshes every command's availability. Delete and paste run through
 * ModelAction.Execute and then go through the dispatcher to reselect or refocus. Copy runs as a
 * queued action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class VtaPropertyViewModel : Ui.Mvvm.ViewModel, IVtaSelectionProvider, IDisposable
    {
        private readonly IProjectContext _projectContext;
        private readonly SelectionProducer _selectionProducer;
        private readonly IVtaListViewModelFactory _vtaListViewModelFactory;
        private readonly INavigationController _navigationController;
        private readonly IDispatcher _dispatcher;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;

        /// <summary>
        /// Null means nothing is selected; the setter then publishes the source element as the
        /// selection.
        /// </summary>
        private IViewTransitionAnimationViewModel _selectedItem;

        public WidgetOrTemplate Source { get; }

        public INamedModelElement SourceElement => Source.Element;

        public IEnumerable<IVtaListHierarchyViewModel> AnimationLists { get; }

        /// <summary>
        /// Holds one menu item per entry of AnimationLists, in the same order.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> AddAnimationContextMenuItems { get; }

        public IViewTransitionAnimationViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                // SetProperty returns false for an unchanged value, so an equal assignment neither
                // re-raises CanExecuteChanged nor republishes the selection.
                if (!SetProperty(ref _selectedItem, value, nameof(SelectedItem)))
                {
                    return;
                }

                // The cast holds because the constructor assigns a DelegateCommand to each of
                // these properties. Each command's CanExecute reads SelectedItem, so all must be
                // re-evaluated on every change.
                foreach (DelegateCommand command in new[] { JumpToCommand, DeleteCommand, CopyCommand, PasteCommand, ActivateRenameCommand, ActivateRenameGlobalCommand })
                {
                    command.RaiseCanExecuteChanged();
                }


                // With no selected animation, the selection falls back to the source element
                // rather than becoming empty.
                if (_selectedItem == null)
                {
                    _selectionProducer.Selection = ModelSelection.FromParts(SourceElement);
                }
                else
                {
                    // Publishes the underlying animation model element, not the view model.
                    _selectionProducer.Selection = ModelSelection.FromParts(_selectedItem.ViewTransitionAnimation.Animation);
                }
            }
        }

        public ICommand JumpToCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand CopyCommand { get; }
        public ICommand PasteCommand { get; }
        public ICommand ActivateRenameCommand { get; }
        public ICommand ActivateRenameGlobalCommand { get; }


        /// <summary>
        /// Fields are assigned before CreateAnimationLists runs, because list creation reads the
        /// factory and project context and passes this as selection provider and parent.
        /// </summary>
        public VtaPropertyViewModel(IProjectContext projectContext, WidgetOrTemplate source,
            SelectionProducer selectionProducer, IVtaListViewModelFactory vtaListViewModelFactory,
            INavigationController navigationController, IModelElementService modelElementService,
            ICopyPasteService copyPasteService, IDispatcher dispatcher)
        {
            Source = source;
            _projectContext = projectContext;
            _selectionProducer = selectionProducer;
            _vtaListViewModelFactory = vtaListViewModelFactory;
            _navigationController = navigationController;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _dispatcher = dispatcher;

            // ToList runs the iterator exactly once. Without it, every enumeration of
            // AnimationLists would build fresh view models, and SelectAnimation and Dispose would
            // work on instances other than the bound ones.
            AnimationLists = CreateAnimationLists().ToList();
            // Uses the materialized lists, so each menu item's command belongs to a list instance
            // that is actually shown.
            AddAnimationContextMenuItems = AnimationLists.Select(CreateAddVtaMenuItem).ToList();

            JumpToCommand = new DelegateCommand(OnJumpTo, CanJumpTo);
            DeleteCommand = new DelegateCommand(DeleteSelectedVta, IsVtaSelected);
            CopyCommand = new DelegateCommand(CopySelectedVta, CanCopySelectedVta);
            PasteCommand = new DelegateCommand(PasteSelectedVta, CanPasteSelectedVta);

            // Both rename commands share the IsVtaSelected guard and differ only in the RenameMode
            // they set.
            ActivateRenameCommand = new DelegateCommand(() => ActivateRenameForSelectedItem(RenameMode.Rename),
                IsVtaSelected);

            ActivateRenameGlobalCommand = new DelegateCommand(
                () => ActivateRenameForSelectedItem(RenameMode.GlobalRename), IsVtaSelected);
        }

        /// <summary>
        /// Entry, exit and change lists are always yielded. Popup on and off follow only for a view
        /// template or when GetNearest finds an IDynamicStateMachine. For example, a plain widget
        /// without one gets three lists, and a view template gets five.
        /// </summary>
        private IEnumerable<IVtaListHierarchyViewModel> CreateAnimationLists()
        {
            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreateEntryAnimationListViewModel);
            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreateExitAnimationListViewModel);
            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreateChangeAnimationListViewModel);

            var element = Source.Element;
            var dynamicStateMachine = element.GetNearest<IDynamicStateMachine>();

            if (dynamicStateMachine == null && !(element is IViewTemplate))
            {
                yield break;
            }

            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreatePopupOnAnimationListViewModel);
            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreatePopupOffAnimationListViewModel);
        }

        /// <summary>
        /// Adapts the four-argument list factory to the two-argument callback the hierarchy factory
        /// expects. It binds this as selection provider and the project context, while the
        /// hierarchy supplies source and parent.
        /// </summary>
        private IVtaListHierarchyViewModel CreateVtaListHierarchyViewModel(
            Func<WidgetOrTemplate, IVtaSelectionProvider, IProjectContext, IViewModel, IVtaListViewModel> factory)
        {
            return _vtaListViewModelFactory.CreateVtaListHierarchyViewModel(Source,
                (source, parent) => factory(source, this, _projectContext, parent), this);
        }

        /// <summary>
        /// Reuses the list's own add command, header and icon, so adding from the context menu does
        /// the same as adding inside the list.
        /// </summary>
        private IMenuItemViewModel CreateAddVtaMenuItem(IVtaListHierarchyViewModel vm)
        {
            return new MenuItemViewModel
            {
                Header = vm.Animations.AddCommandHeader,
                Icon = vm.Animations.IconKey,
                Command = vm.Animations.AddCommand,
                Parent = this
            };
        }

        public void Dispose()
        {
            // Disposes the list view models created once in the constructor.
            AnimationLists.DisposeEnumerable();
        }

        private bool CanPasteSelectedVta()
        {
            // Paste needs a selected animation, because it is the paste target passed to CanPaste.
            if (SelectedItem == null)
            {
                return false;
            }

            var ctx = new PasteContext
            {
                TargetElement = SelectedItem.ViewTransitionAnimation,
                ProjectContext = _projectContext
            };

            return _copyPasteService.CanPaste(ctx);
        }

        private async void PasteSelectedVta()
        {
            // Captured before awaiting, so the paste targets the item selected when the command
            // fired.
            var targetVta = SelectedItem.ViewTransitionAnimation;
            // The paste runs inside a model action, and the element it returns is what gets
            // selected afterwards.
            var pastedVta = await ModelAction.Execute(_projectContext, (session, tx) =>
            {
                var ctx = new PasteContext
                {
                    TargetElement = targetVta,
                    ProjectContext = _projectContext
                };

                return _copyPasteService.Paste(tx, ctx);
            });

            await _dispatcher.InvokeAsync(() =>
            {
                // If the pasted result is not an IViewTransitionAnimation, the cast yields null
                // and SelectAnimation finds no match. SelectedItem then becomes null, and the
                // null-conditional skips the focus request.
                SelectAnimation(pastedVta as IViewTransitionAnimation);
                SelectedItem?.FocusTrigger.RequestFocus();
            });
        }

        private bool IsVtaSelected()
        {
            return SelectedItem != null;
        }

        private async void DeleteSelectedVta()
        {
            // Captured before the await so the deletion targets the animation selected when the
            // command fired.
            var selectedVta = SelectedItem.ViewTransitionAnimation;
            await ModelAction.Execute(_projectContext, session => _modelElementService.DeleteElements(session,
                _projectContext, selectedVta));

            // The null-conditional skips focusing when nothing is selected by then.
            await _dispatcher.InvokeAsync(() => { SelectedItem?.FocusTrigger.RequestFocus(); });
        }

        private void ActivateRenameForSelectedItem(RenameMode renameMode)
        {
            // Relies on IsVtaSelected, the CanExecute of both rename commands, to keep
            // SelectedItem non-null.
            SelectedItem.RenameMode = renameMode;
        }

        private bool CanCopySelectedVta()
        {
            // The short-circuit keeps CanCopy from dereferencing a null SelectedItem.
            return IsVtaSelected() && _copyPasteService.CanCopy(_projectContext, SelectedItem.ViewTransitionAnimation);
        }

        private async void CopySelectedVta()
        {
            // The copy runs as a queued action on the item selected when the command fired.
            var selectedVta = SelectedItem.ViewTransitionAnimation;
            var copyAction = new DelegateAction(() =>
                _copyPasteService.Copy(_projectContext, selectedVta), "copy",
                CancellationToken.None, true);
            await copyAction.ExecuteQueued();
        }

        private bool CanJumpTo()
        {
            return SelectedItem != null &&
                   _navigationController.CanJumpTo(SelectedItem.ViewTransitionAnimation);
        }

        private void OnJumpTo()
        {
            // Rechecks the guard because Execute can be invoked without a prior CanExecute check.
            if (!CanJumpTo())
            {
                return;
            }

            // The workbench view model is looked up from this view model and passed to the
            // navigation controller with the animation.
            var workbenchViewModel = this.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.JumpTo(SelectedItem.ViewTransitionAnimation, workbenchViewModel);
        }

        public void SelectAnimation(IViewTransitionAnimation vta)
        {
            // Searches the animation view models of all lists and takes the first whose animation
            // Equals the argument. A null or unknown animation finds nothing, so SelectedItem
            // becomes null and the source element is published instead.
            var vtaViewModel = AnimationLists.SelectMany(l => l.Animations.Animations)
                .FirstOrDefault(vm => Equals(vm.ViewTransitionAnimation, vta));

            SelectedItem = vtaViewModel;
        }
    }
}
