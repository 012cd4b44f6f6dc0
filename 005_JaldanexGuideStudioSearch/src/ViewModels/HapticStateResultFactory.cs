/*
 * Exports a state search result factory through MEF with the state tag fixed to Haptic.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	[Export(typeof (ISearchResultFactory))]
	internal class HapticStateResultFactory : AbstractStateResultFactory<Haptic>
	{
	}
}
