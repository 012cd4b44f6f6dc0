using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    /// <summary>
    /// Copies model elements and pastes copies of them.
    /// </summary>
    public interface ICopyPasteService
    {
        /// <summary>
        /// Keeps the content of <paramref name="element"/> as it is now, for later pastes.
        /// </summary>
        void Copy(IProjectContext projectContext, IModelElement element);

        /// <summary>
        /// True when <paramref name="element"/> can be copied.
        /// </summary>
        bool CanCopy(IProjectContext projectContext, IModelElement element);

        /// <summary>
        /// True when the kept content fits beside the target of <paramref name="context"/>.
        /// </summary>
        bool CanPaste(PasteContext context);

        /// <summary>
        /// Adds a copy of the kept content beside the target, under a name its new siblings do not have, and
        /// returns it.
        /// </summary>
        IModelElement Paste(ITransaction transaction, PasteContext context);
    }
}
