/*
 * Handles search results that are states of one tag type, files them under the States category and
 * names them with ToPartName. CanHandleResult rejects initial states of that tag, so they never
 * appear as results.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	public class AbstractStateResultFactory<TTag> : SearchResultFactoryBase where TTag : IStateTag
	{
		public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
		{
			var state = GetState(modelPart);
			// A non-state part or a state of another tag type fails the cast and is rejected as
			// well.
			return state != null && !(state is IInitialState);
		}

		private IStateBase<TTag> GetState(IModelPart modelPart)
		{
			return modelPart as IStateBase<TTag>;
		}

		public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
		{
			IStateBase<TTag> state = modelPart as IStateBase<TTag>;
			if (state == null)
			{
				return string.Empty;
			}
			return state.ToPartName(projectContext);
		}

		public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
		{
			return DefaultSearchCategories.States;
		}
	}
}
