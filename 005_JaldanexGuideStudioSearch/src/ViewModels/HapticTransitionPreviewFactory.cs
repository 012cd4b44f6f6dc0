/*
 * Exports a transition preview factory for the Haptic tag through MEF. MEF supplies the editor
 * factory service and the model path controller to the importing constructor, which passes them on
 * to the base unchanged.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	[Export(typeof(ISearchPreviewFactory))]
	internal class HapticTransitionPreviewFactory : AbstractTransitionPreviewFactory<Haptic>
	{
		[ImportingConstructor]
		public HapticTransitionPreviewFactory(IEditorFactoryService editorFactoryService, IModelPathController controller)
			: base(editorFactoryService, controller)
		{
		}
	}
}
