// Stand-in for the state machine editor that IEditorFactoryService creates: it only holds the compound
// state it shows and the state it was navigated to; nothing is drawn.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// Creates state machine editors.
    /// </summary>
    [Export(typeof(IEditorFactoryService))]
    public class StateMachineEditorFactoryService : IEditorFactoryService
    {
        /// <inheritdoc />
        public IEditorFactoryContext GetFactoryContext(ICompoundState compoundState, IProjectContext projectContext)
        {
            return new StateMachineEditorFactoryContext(compoundState);
        }

        private class StateMachineEditorFactoryContext : IEditorFactoryContext
        {
            private readonly ICompoundState _compoundState;

            public StateMachineEditorFactoryContext(ICompoundState compoundState)
            {
                _compoundState = compoundState;
            }

            public IEditorViewModel CreateEditor()
            {
                return new StateMachineEditorViewModel(_compoundState);
            }
        }
    }

    /// <summary>
    /// The editor of one compound state; it is its own navigation service.
    /// </summary>
    public class StateMachineEditorViewModel : ViewModel, IEditorViewModel, INavigationService
    {
        private IStateBase _selectedState;

        /// <summary>
        /// Creates the editor of the compound state.
        /// </summary>
        public StateMachineEditorViewModel(ICompoundState compoundState)
        {
            CompoundState = compoundState;
        }

        /// <summary>Gets the shown compound state.</summary>
        public ICompoundState CompoundState { get; }

        /// <summary>Gets the state navigated to.</summary>
        public IStateBase SelectedState
        {
            get { return _selectedState; }
            private set { SetProperty(ref _selectedState, value); }
        }

        /// <inheritdoc />
        public T GetService<T>() where T : class
        {
            return this as T;
        }

        /// <inheritdoc />
        public void NavigateTo(IStateBase state)
        {
            SelectedState = state;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            SelectedState = null;
        }
    }
}
