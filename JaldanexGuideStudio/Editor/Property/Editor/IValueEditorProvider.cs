namespace Jaldanex.Guide.Studio.Editor.Property.Editor
{
    /// <summary>
    /// Provides the editors of property and data item values (the property editor; imported by the
    /// parts and handed on, no member is used by them).
    /// </summary>
    public interface IValueEditorProvider
    {
    }
}
