// Stand-in for the property editor's value editor provider (Jaldanex.Guide.Studio.Editor.Property.Editor):
// the parts only import it and hand it on, so it provides nothing.
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Editor.Property.Editor
{
    /// <summary>
    /// The one exported value editor provider.
    /// </summary>
    [Export(typeof(IValueEditorProvider))]
    public class ValueEditorProvider : IValueEditorProvider
    {
    }
}
