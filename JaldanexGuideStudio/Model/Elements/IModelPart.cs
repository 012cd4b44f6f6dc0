namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// Any part of the model: an element, or a part of one (a property, a reference, a text location).
    /// </summary>
    public interface IModelPart
    {
        /// <summary>
        /// The part that holds this one, or null at the top or when detached.
        /// </summary>
        IModelPart Parent { get; }
    }

    /// <summary>
    /// An element of the model, stored in the object database.
    /// </summary>
    public interface IModelElement : IModelPart
    {
    }

    /// <summary>
    /// An element with a name.
    /// </summary>
    public interface INamedModelElement : IModelElement
    {
        /// <summary>
        /// The element's name.
        /// </summary>
        string Name { get; }
    }
}
