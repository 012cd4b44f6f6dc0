/*
 * Keeps a grid of animation item view models for one widget or template (Source) in step with the
 * project's list of animation configurations. The constructor subscribes to changes of the
 * module's ViewTransitionAnimationConfigurations. When a configuration matching Source is removed,
 * the collection is disposed on the dispatcher; when one is added, Init rebuilds it there. Init
 * gets the items from the subclass's CreateCollection and, if that sequence raises change
 * notifications, keeps order numbers, HasItems, IsExpanded and the selection following adds and
 * removes. Adding and reordering first run a model action, then select the affected animation on
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Jaldanex.Guide.Studio.Editor;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Base class for VTA list view models. Displays animations in a grid.
    /// </summary>
    internal abstract class VtaListViewModel<TViewModel> : Ui.Mvvm.ViewModel, IVtaListViewModel
        where TViewModel : class, IViewTransitionAnimationViewModel
    {
        #region - Fields -
        /// <summary>
        /// Used only to navigate from this list, either to the selected animation or to the Source
        /// element.
        /// </summary>
        private readonly INavigationController _navigationController;
        /// <summary>
        /// Null until Init runs; Animations exposes this same sequence under the non-generic item
        /// interface.
        /// </summary>
        private IEnumerable<TViewModel> _collection;
        private bool _isExpanded;
        private bool _hasItems;
        #endregion

        #region - Abstract members -
        /// <summary>
        /// Runs inside the write session opened by CreateAnimationInternal; the target is null when
        /// the Add command triggered it.
        /// </summary>
        protected abstract IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target);

        /// <summary>
        /// If the returned sequence implements INotifyCollectionChanged, later adds and removes are
        /// tracked; otherwise the list only changes through Init.
        /// </summary>
        protected abstract IEnumerable<TViewModel> CreateCollection(
            IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration);
        #endregion

        #region - IVtaListViewModel members -
        protected IVtaListViewModelFactory ViewModelFactory { get; }

        protected IVtaService VtaService { get; }

        protected IDispatcher Dispatcher { get; }

        public WidgetOrTemplate Source { get; }

        public IProjectContext ProjectContext { get; }

        public ICommand JumpToSourceCommand { get; }

        public IVtaSelectionProvider SelectionProvider { get; }

        public IEnumerable<TViewModel> Collection
        {
            get { return _collection; }
            set { SetProperty(ref _collection, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        public bool HasItems
        {
            get { return _hasItems; }
            protected set { SetProperty(ref _hasItems, value); }
        }

        public object AddCommandHeader { get; protected set; }

        public object AddCommandTooltip { get; protected set; }

        public string IconKey { get; protected set; }

        public IEnumerable<IViewTransitionAnimationViewModel> Animations => Collection;

        public object Header { get; protected set; }

        public ICommand AddCommand { get; protected set; }
        #endregion

        #region - Constructors -
        protected VtaListViewModel(WidgetOrTemplate source, IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
        {
            _navigationController = navigationController;
            VtaService = vtaService;
            Dispatcher = dispatcher;

            Source = source;
            SelectionProvider = selectionProvider;
            ViewModelFactory = viewModelFactory;
            ProjectContext = projectContext;

            AddCommand = new DelegateCommand(AddAnimation);
            JumpToSourceCommand = new DelegateCommand(JumpToSource);

            // Passes null first and the project model second; Dispose makes the same call with
            // these two arguments swapped.
            NotificationService.Register<IModule>(null, projectContext.Project.Model,
                e => e.ViewTransitionAnimationConfigurations, OnConfigurationItemsChanged);
        }
        #endregion

        #region - Methods -
        /// <summary>
        /// The model action must complete before the dispatcher step, so that the new animation
        /// exists when the collection is searched for its view model.
        /// </summary>
        protected async Task CreateAnimationInternal(WidgetOrTemplate target)
        {
            var animation = await ModelAction.Execute(ProjectContext,
                session => CreateAnimation(session, target));

            await Dispatcher.InvokeAsync(() =>
            {
                // Selects only if the collection already holds a view model for the new animation,
                // so the next lines act on whatever item is selected at that point.
                SelectNewAnimation(animation);
                SelectionProvider.SelectedItem.RenameMode = RenameMode.StartRenameInCenter;
                IsExpanded = true;

                // Jumps to the selected item's animation, so it has to run after the selection is
                // made.
                OpenAnimationEditor();
            });
        }

        private void OpenAnimationEditor()
        {
            var workbench = this.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.JumpTo(SelectionProvider.SelectedItem.ViewTransitionAnimation, workbench);
            workbench.ActivePart = this.FindTypedViewModel<VtaComponentViewModel>();
        }

        private void JumpToSource()
        {
            var workbench = this.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.JumpTo(Source.Element, workbench);
        }

        /// <summary>
        /// Callers are not blocked: everything after the first await runs once the asynchronous
        /// model action has finished.
        /// </summary>
        protected async void ChangeOrder(IViewTransitionAnimation vta, int order)
        {
            await ModelAction.Execute(ProjectContext, session =>
            {
                VtaService.ChangeOrderForAnimation(session, ProjectContext, vta, order);
            }, ExecutionMode.Asynchronous);

            // Focus goes to the item that is selected when the model action finishes, before the
            // selection is refreshed on the dispatcher.
            RequestFocus();

            await Dispatcher.InvokeAsync(() =>
            {
                // Each item re-reads its position from the model, because a reorder can shift the
                // order of every item, not just the moved one.
                UpdateOrder();
                SelectNewAnimation(vta);
            });
        }

        private void RequestFocus()
        {
            // Nothing is selected, so there is nothing to focus.
            if (SelectionProvider.SelectedItem != null)
            {
                SelectionProvider.SelectedItem.FocusTrigger.RequestFocus(null);
            }
        }

        private void UpdateOrder()
        {
            foreach (TViewModel viewModel in Collection)
            {
                viewModel.UpdateOrder();
            }
        }

        private void AddAnimation()
        {
            // A null target goes to CreateAnimation; FireAndForget lets the command return at
            // once.
            CreateAnimationInternal(null).FireAndForget();
        }

        private void SelectNewAnimation(IViewTransitionAnimation animation)
        {
            // Matches on the model animation with Equals and picks the first match; with no match
            // the current selection is left unchanged.
            TViewModel viewModel = Collection.FirstOrDefault(v => Equals(v.ViewTransitionAnimation, animation));
            if (viewModel != null)
                SelectionProvider.SelectedItem = viewModel;
        }

        #region - Initializing -
        /// <summary>
        /// Also called on the dispatcher when a matching configuration is added. Example: three
        /// items make IsExpanded and HasItems true; zero items make both false.
        /// </summary>
        public void Init(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            Collection = CreateCollection(viewTransitionAnimationConfiguration);
            // Subscribes after Collection is assigned, so the handler is attached to the new
            // sequence and not to the previous one.
            SubscribeOnCollectionChanged();
            bool any = Collection.Any();
            IsExpanded = any;
            HasItems = any;
        }

        private void DisposeCollection()
        {
            // Detaches the handler before the items are disposed, so disposal triggers no order or
            // selection updates.
            UnsubscribeCollectionChanged();
            Collection?.DisposeEnumerable();
            IsExpanded = false;
            HasItems = false;
        }

        public void Dispose()
        {
            NotificationService.Register<IModule>(ProjectContext.Project.Model, null, e =>
                e.ViewTransitionAnimationConfigurations, OnConfigurationItemsChanged);
            DisposeCollection();
        }

        /// <summary>
        /// A Reset carries no old or new items, so it changes nothing here. If one event both
        /// removes and adds a matching configuration, disposal is queued before the new Init.
        /// </summary>
        private void OnConfigurationItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IViewTransitionAnimationConfiguration removedVtaConfig =
                e.OldItems?.OfType<IViewTransitionAnimationConfiguration>().FindConfiguration(Source);
            if (removedVtaConfig != null)
            {
                // Queued on the dispatcher and not awaited, so this handler returns before the
                // collection is disposed.
                Dispatcher.InvokeAsync(DisposeCollection);
            }

            IViewTransitionAnimationConfiguration addedVtaConfig =
                e.NewItems?.OfType<IViewTransitionAnimationConfiguration>().FindConfiguration(Source);
            if (addedVtaConfig != null)
            {
                Dispatcher.InvokeAsync(() =>
                {
                    Init(addedVtaConfig);
                });
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move, Replace and Reset only refresh the order numbers and HasItems.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                OnRemove(e);
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Expands the list after an add, for example when the first animation appears in
                // an empty list.
                IsExpanded = Collection.Any();
            }

            UpdateOrder();
            HasItems = Collection.Any();
        }

        /// <summary>
        /// Keeps a selection after a removal. Example: four items with index 3 selected; removing
        /// it gives OldStartingIndex 3 and a count of 3, so Min(3, 2) selects index 2, the new last
        /// item. Removing index 1 of four selects index 1, the item that moved into that slot.
        /// </summary>
        private void OnRemove(NotifyCollectionChangedEventArgs e)
        {
            // A null selection, or one of a different view model type, is left alone.
            var selected = SelectionProvider.SelectedItem as TViewModel;
            if (selected == null)
            {
                return;
            }

            if (Collection.IsEmpty())
            {
                SelectionProvider.SelectedItem = null;
                return;
            }

            // The selected item is still present, so the removal affected some other item.
            if (Collection.Contains(selected))
            {
                return;
            }

            SelectionProvider.SelectedItem = Collection.ElementAt(Math.Min(e.OldStartingIndex, Collection.Count() - 1));
        }

        private void SubscribeOnCollectionChanged()
        {
            // A sequence that does not notify is treated as fixed, and no handler is attached.
            if (Collection is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged += OnCollectionChanged;
            }
        }

        private void UnsubscribeCollectionChanged()
        {
            if (Collection is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged -= OnCollectionChanged;
            }
        }
        #endregion
        #endregion
    }
}
