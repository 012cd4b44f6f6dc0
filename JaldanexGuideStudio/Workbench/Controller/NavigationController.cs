using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench.Controller
{
    /// <summary>
    /// The navigation of the workbench: a jump publishes the part as the selection, and the part factory that
    /// can show it decides which part comes to the front.
    /// </summary>
    [Export(typeof(INavigationController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NavigationController : INavigationController
    {
        private readonly IEnumerable<Lazy<IDockablePartFactory>> _partFactories;

        /// <summary>
        /// Creates the controller; the factories are lazy, since they import this controller themselves.
        /// </summary>
        [ImportingConstructor]
        public NavigationController([ImportMany] IEnumerable<Lazy<IDockablePartFactory>> partFactories)
        {
            _partFactories = partFactories;
        }

        /// <inheritdoc />
        public bool CanJumpTo(IModelPart part)
        {
            return part != null && _partFactories.Any(f => f.Value.CanShow(part));
        }

        /// <inheritdoc />
        public void JumpTo(IModelPart part, IWorkbenchViewModel workbench)
        {
            if (part == null || workbench == null)
            {
                return;
            }

            var factory = workbench.PartFactories.FirstOrDefault(f => f.CanShow(part));
            var target = factory == null
                ? null
                : workbench.Parts.FirstOrDefault(p => p.PartId.FactoryId == factory.Id) ?? workbench.OpenPart(factory.Id);

            workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(part));
            if (target != null)
            {
                workbench.ActivePart = target;
            }
        }

        /// <inheritdoc />
        public void OpenInNew(IModelPart part, string componentId, IWorkbenchViewModel workbench)
        {
            var target = workbench.OpenPart(componentId);
            target.GetService<ISelectionConsumer>()?.UpdateSelection(DefaultSelectionSources.Navigation,
                ModelSelection.FromParts(part));
        }
    }
}
