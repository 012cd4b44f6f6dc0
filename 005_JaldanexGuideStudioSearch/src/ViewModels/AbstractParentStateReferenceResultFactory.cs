/*
 * Turns a state's place inside its parent into a virtual search reference. A child state yields
 * one reference part that links it to its enclosing compound state. The other overrides read that
 * pair back: the parent is the referencing part and supplies the name and result type, and the
 * child's label fills the reference-type text. Both ends must use the same TTag.
 */
using System.Collections.Generic;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	public abstract class AbstractParentStateReferenceResultFactory<TTag> : ReferenceSearchResultFactoryBase where TTag : IStateTag, new()
	{
		/// <summary>
		/// Yields nothing when the part is not a TTag state or its parent is not a TTag compound
		/// state, including a null part or a state without a parent; otherwise yields exactly one
		/// part.
		/// </summary>
		public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
		{
			IStateBase<TTag> childState = modelPart as IStateBase<TTag>;
			ICompoundState<TTag> parentState = childState?.Parent as ICompoundState<TTag>;
			if (parentState != null)
			{
				// The parent goes in as the referencing side and the child as the referenced side,
				// matching how GetParentState and GetChildState split the pair later.
				yield return SearchUtils.CreateReferencePart(parentState, childState);
			}
		}

		/// <summary>
		/// The other overrides use the parent without null checks, so they depend on this returning
		/// true first.
		/// </summary>
		public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
		{
			IModelPart parentState = GetParentState(modelPart);
			IModelPart childState = GetChildState(modelPart);
			return parentState != null && childState != null;
		}

		public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
		{
			return GetParentState(modelPart);
		}

		public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
		{
			ICompoundState parentState = GetParentState(modelPart);
			return parentState.Name;
		}

		public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
		{
			ICompoundState parentState = GetParentState(modelPart);
			
			IType type = parentState.ResolveType(projectContext);
			if (type != null)
			{
				return type.DefaultName;
			}

			return string.Empty;
		}

		public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
		{
			IStateBase<TTag> childState = GetChildState(modelPart);

			string stateName = GetStateName(projectContext, childState);
			return string.Format(Resources.SearchResult_State_ReferenceType_ParentState, stateName);
		}

		/// <summary>
		/// An element's own name comes first; an unnamed state falls back to its resolved type's
		/// default name, or to an empty string when no type resolves.
		/// </summary>
		private string GetStateName(IProjectContext projectContext, IStateBase<TTag> state)
		{
			INamedModelElement modelElement = state as INamedModelElement;
			if (modelElement != null)
			{
				return modelElement.Name;
			}

			IType type = state.ResolveType(projectContext);
			if (type == null)
			{
				return string.Empty;
			}

			return type.DefaultName;
		}

		private ICompoundState GetParentState(IModelPart modelPart)
		{
			return SearchUtils.GetReferencingPart<ICompoundState<TTag>>(modelPart);
		}

		private IStateBase<TTag> GetChildState(IModelPart modelPart)
		{
			return SearchUtils.GetReferencedPart<IStateBase<TTag>>(modelPart);
		}
	}
}
