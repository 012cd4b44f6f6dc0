using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    /// <summary>
    /// A widget element: its properties and child widgets are children.
    /// </summary>
    public class Widget : ModelElement, IWidget
    {
        private readonly ModelCollection<IWidgetProperty> _properties;

        /// <summary>
        /// Creates a widget of type "Container".
        /// </summary>
        public Widget()
        {
            _properties = CreateCollection<IWidgetProperty>("Properties");
            Widgets = CreateCollection<IWidget>(nameof(Widgets));
        }

        /// <summary>
        /// Creates a widget of the named type.
        /// </summary>
        public Widget(string typeName, string name = null) : this()
        {
            TypeName = typeName;
            Name = name;
        }

        /// <inheritdoc />
        protected override string DefaultTypeName => BuiltInTypes.Container;

        /// <inheritdoc />
        public IType WidgetType => BuiltInTypes.Manager.GetType(TypeName);

        /// <inheritdoc />
        public IList<IWidget> Widgets { get; }

        /// <inheritdoc />
        public IEnumerable<IWidgetPropertyHandle> Properties => _properties;

        /// <inheritdoc />
        public ModelValue GetPropertyValue(IWidgetPropertyHandle property)
        {
            return ((IWidgetProperty)FindProperty(property?.Name))?.Value;
        }

        /// <summary>
        /// The property of that name, or null.
        /// </summary>
        public WidgetProperty FindProperty(string name)
        {
            return _properties.OfType<WidgetProperty>().FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// Sets a property's value, creating the property when it is missing.
        /// </summary>
        public void SetPropertyValue(string name, ModelValue value)
        {
            var property = FindProperty(name);
            if (property == null)
            {
                property = new WidgetProperty { Name = name };
                _properties.Add(property);
            }

            property.Value = value;
        }
    }

    /// <summary>
    /// A view element.
    /// </summary>
    public class View : Widget, IView
    {
        /// <inheritdoc />
        protected override string DefaultTypeName => BuiltInTypes.View;
    }

    /// <summary>
    /// A property element of a widget, template or scene configuration; it may hold scripts.
    /// </summary>
    public class WidgetProperty : ModelElement, IWidgetProperty
    {
        /// <summary>
        /// Creates a property.
        /// </summary>
        public WidgetProperty()
        {
            Scripts = CreateCollection<IModelElement>(nameof(Scripts));
        }

        /// <summary>
        /// The scripted values and script triggers of the property.
        /// </summary>
        public IList<IModelElement> Scripts { get; }

        /// <inheritdoc />
        public ModelValue Value
        {
            get { return GetValue("value") as ModelValue; }
            set { SetValue("value", value); }
        }

        /// <summary>
        /// Tells the owner too, under the property's name.
        /// </summary>
        protected internal override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "value" && Name != null)
            {
                Parent?.OnPropertyChanged(Name);
            }
        }
    }
}
