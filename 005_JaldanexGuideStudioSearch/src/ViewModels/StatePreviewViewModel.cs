/*
 * Backs a search preview for one state. A breadcrumb for the state's model path is built in the
 * constructor. An editor for the nearest enclosing compound state is created only when Editor is
 * first read, and it is then navigated to the state. Dispose releases the breadcrumb, and the
 * editor if one was created.
 */
using System;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;

using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	internal class StatePreviewViewModel : ViewModel, ISearchPreviewViewModel, IDisposable
	{
		private readonly Lazy<IEditorViewModel> _editor;

		public IStateBase State { get; private set; }

		public IProjectContext ProjectContext { get; private set; }

		public IEditorViewModel Editor => _editor.Value;

		public ModelPathViewModel BreadCrumb { get; private set; }

		public StatePreviewViewModel(IStateBase state, IProjectContext projectContext, IEditorFactoryService editorFactoryService, IModelPathController modelPathController)
		{
			State = state;
			ProjectContext = projectContext;
			// Lazy defers creating the editor, so a preview whose editor is never read never
			// builds one.
			_editor = new Lazy<IEditorViewModel>(() => CreateEditor(state, projectContext, editorFactoryService));
			BreadCrumb = new ModelPathViewModel();
			modelPathController.Init(BreadCrumb, projectContext, state);
		}

		private IEditorViewModel CreateEditor(IStateBase state, IProjectContext projectContext, IEditorFactoryService editorFactoryService)
		{
			ICompoundState compoundState = GetCompoundState(state);
			IEditorFactoryContext factoryContext = editorFactoryService.GetFactoryContext(compoundState, projectContext);
			IEditorViewModel editorViewModel = factoryContext.CreateEditor();
			editorViewModel.Parent = this;
			// Navigation happens only if the editor provides an INavigationService; otherwise the
			// editor is returned without navigating.
			INavigationService navigationService = editorViewModel.GetService<INavigationService>();
			if (navigationService != null)
			{
				navigationService.NavigateTo(state);
			}
			return editorViewModel;
		}

		private ICompoundState GetCompoundState(IStateBase state)
		{
			return state.GetNearest<ICompoundState>();
		}

		public void Dispose()
		{
			// Checking IsValueCreated avoids building an editor only to dispose it.
			if (_editor.IsValueCreated)
			{
				_editor.Value.Dispose();
			}
			if (BreadCrumb != null)
			{
				BreadCrumb.Dispose();
			}
		}
	}
}
