using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Controller
{
    /// <summary>
    /// Renames model elements.
    /// </summary>
    public interface IRenameController
    {
        /// <summary>
        /// Renames <paramref name="element"/> to <paramref name="newName"/> in a write session. An invalid name, or
        /// one another of <paramref name="items"/> has, calls <paramref name="onError"/> and changes nothing. A
        /// global <paramref name="mode"/> also replaces the old name of <paramref name="referencedElement"/> where
        /// script texts use it. <paramref name="onNameUpdated"/> runs after the rename.
        /// </summary>
        Task RenameAsync(IProjectContext projectContext, IEnumerable<INamedModelElement> items,
            INamedModelElement element, IModelElement referencedElement, string newName, RenameMode mode,
            Action onError, Action onNameUpdated);
    }
}
