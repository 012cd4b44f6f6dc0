using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Preview of a data item: its name, type and value.
    /// </summary>
    internal class DatapoolPreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        /// <summary>
        /// Creates the preview of the item.
        /// </summary>
        public DatapoolPreviewViewModel(IDpItem item, IProjectContext projectContext, IValueEditorProvider valueEditorProvider)
        {
            Item = item;
            var value = item.GetTargetValue();
            var type = value.ResolveType(projectContext)?.FindDatapoolBaseType();
            Type = type == null ? string.Empty : string.Format(Resources.SearchResult_Datapool_Type, type.DefaultName);
            Value = value?.ToString() ?? Resources.SearchPreview_None;
        }

        /// <summary>Gets the data item.</summary>
        public IDpItem Item { get; }

        /// <summary>Gets the type text.</summary>
        public string Type { get; }

        /// <summary>Gets the value text.</summary>
        public string Value { get; }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
