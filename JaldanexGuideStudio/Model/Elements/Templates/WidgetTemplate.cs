using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Templates
{
    /// <summary>
    /// A widget template: a widget tree with interface properties, instantiated in views.
    /// </summary>
    public interface IWidgetTemplate : INamedModelElement
    {
        /// <summary>
        /// The root widget of the template's tree.
        /// </summary>
        IWidget Root { get; }

        /// <summary>
        /// The value of an interface property, or null.
        /// </summary>
        ModelValue GetInterfaceValue(IWidgetPropertyHandle property);
    }

    /// <summary>
    /// A template of a whole view.
    /// </summary>
    public interface IViewTemplate : IWidgetTemplate
    {
    }

    /// <summary>
    /// A widget that instantiates a template.
    /// </summary>
    public interface IWidgetTemplateInstance : IWidget
    {
        /// <summary>
        /// The instantiated template.
        /// </summary>
        IWidgetTemplate Template { get; }
    }

    /// <summary>
    /// The template element: its root widget and interface properties are children.
    /// </summary>
    public class WidgetTemplate : ModelElement, IWidgetTemplate
    {
        private readonly ModelCollection<IWidget> _root;
        private readonly ModelCollection<IWidgetProperty> _interface;

        /// <summary>
        /// Creates an empty template.
        /// </summary>
        public WidgetTemplate()
        {
            _root = CreateCollection<IWidget>(nameof(Root));
            _interface = CreateCollection<IWidgetProperty>("InterfaceProperties");
        }

        /// <summary>
        /// The root widget; setting it replaces the former one.
        /// </summary>
        public IWidget Root
        {
            get { return _root.FirstOrDefault(); }
            set
            {
                _root.Clear();
                if (value != null)
                {
                    _root.Add(value);
                }
            }
        }

        /// <inheritdoc />
        public ModelValue GetInterfaceValue(IWidgetPropertyHandle property)
        {
            return _interface.FirstOrDefault(p => p.Name == property?.Name)?.Value;
        }
    }

    /// <summary>
    /// A view template element.
    /// </summary>
    public class ViewTemplate : WidgetTemplate, IViewTemplate
    {
    }

    /// <summary>
    /// A template instance element; it may be used detached (e.g. for a preview).
    /// </summary>
    public class WidgetTemplateInstance : Widget.Widget, IWidgetTemplateInstance
    {
        /// <summary>
        /// The instantiated template.
        /// </summary>
        public IWidgetTemplate Template
        {
            get { return GetValue("template") as IWidgetTemplate; }
            set { SetValue("template", value); }
        }

        /// <inheritdoc />
        protected override string DefaultTypeName => BuiltInTypes.TemplateInstance;
    }

    /// <summary>
    /// Template look-ups.
    /// </summary>
    public static class TemplateExtensions
    {
        /// <summary>
        /// True for an instance used inside a view transition animation.
        /// </summary>
        public static bool IsVtaTemplateInstance(this IWidgetTemplateInstance instance)
        {
            return instance.GetNearest<IViewTransitionAnimation>() != null;
        }
    }
}
