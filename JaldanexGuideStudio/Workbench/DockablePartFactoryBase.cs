using System;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// Base of the part factories: holds the id and checks what the subclass creates.
    /// </summary>
    public abstract class DockablePartFactoryBase : IDockablePartFactory
    {
        /// <summary>
        /// Creates the factory of the parts with the id <paramref name="id"/>.
        /// </summary>
        protected DockablePartFactoryBase(string id)
        {
            Id = id;
        }

        /// <inheritdoc />
        public string Id { get; }

        /// <inheritdoc />
        public abstract string Title { get; }

        /// <summary>
        /// Creates the part through <see cref="CreatePartImpl"/>; the id must be one of this factory.
        /// </summary>
        public DockablePartViewModelBase CreatePart(IWorkbenchViewModel workbench, WorkbenchPartId partId)
        {
            if (partId == null || partId.FactoryId != Id)
            {
                throw new ArgumentException($"The part id must belong to the factory '{Id}'.", nameof(partId));
            }

            return CreatePartImpl(workbench, partId)
                   ?? throw new InvalidOperationException($"The factory '{Id}' created no part.");
        }

        /// <summary>
        /// By default a factory's parts open only from the menu, not by a jump.
        /// </summary>
        public virtual bool CanShow(IModelPart part)
        {
            return false;
        }

        /// <summary>
        /// Creates the part's view model.
        /// </summary>
        protected abstract DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId);
    }
}
