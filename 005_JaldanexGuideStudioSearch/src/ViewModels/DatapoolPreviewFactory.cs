/*
 * Builds search previews for datapool items, passing each one the project context and the injected
 * value editor provider.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class DatapoolPreviewFactory : ISearchPreviewFactory
    {
        /// <summary>
        /// Supplied by composition through the importing constructor and handed unchanged to every
        /// preview created.
        /// </summary>
        private readonly IValueEditorProvider _valueEditorProvider;

        [ImportingConstructor]
        public DatapoolPreviewFactory(IValueEditorProvider valueEditorProvider)
        {
            _valueEditorProvider = valueEditorProvider;
        }

        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart) =>
            modelPart is IDpItem;

        /// <summary>
        /// The cast relies on CanHandleResult having returned true first, because any part that is
        /// not an IDpItem throws InvalidCastException here.
        /// </summary>
        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart) =>
                new DatapoolPreviewViewModel((IDpItem)modelPart, projectContext, _valueEditorProvider);
    }
}
