using System.Collections.Generic;
using System.ComponentModel;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    /// <summary>
    /// An element that holds property values.
    /// </summary>
    public interface IPropertyContainer : IModelElement
    {
        /// <summary>
        /// The property handles of the container.
        /// </summary>
        IEnumerable<IWidgetPropertyHandle> Properties { get; }

        /// <summary>
        /// The value of the property, or null when it has none.
        /// </summary>
        ModelValue GetPropertyValue(IWidgetPropertyHandle property);
    }

    /// <summary>
    /// A widget: a node of a view's or template's widget tree, or an animation or curve.
    /// Raises PropertyChanged under a property's name when its value changes.
    /// </summary>
    public interface IWidget : INamedModelElement, IPropertyContainer, INotifyPropertyChanged
    {
        /// <summary>
        /// The widget's type.
        /// </summary>
        IType WidgetType { get; }

        /// <summary>
        /// The child widgets.
        /// </summary>
        IList<IWidget> Widgets { get; }
    }

    /// <summary>
    /// A view: the root widget of a screen.
    /// </summary>
    public interface IView : IWidget
    {
    }

    /// <summary>
    /// One property of a property container, or an interface property of a template.
    /// </summary>
    public interface IWidgetPropertyHandle : IModelPart
    {
        /// <summary>
        /// The property's name.
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// A property with its value.
    /// </summary>
    public interface IWidgetProperty : IWidgetPropertyHandle, INamedModelElement
    {
        /// <summary>
        /// The property's name.
        /// </summary>
        new string Name { get; }

        /// <summary>
        /// The property's value.
        /// </summary>
        ModelValue Value { get; set; }
    }
}
