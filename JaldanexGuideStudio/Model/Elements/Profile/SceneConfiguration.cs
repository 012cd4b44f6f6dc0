using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Elements.Profile
{
    /// <summary>
    /// A scene configuration: settings of the rendered scene, kept apart from the widgets' own properties.
    /// </summary>
    public interface ISceneConfiguration : INamedModelElement
    {
    }

    /// <summary>
    /// The scene configuration element; its settings are property children.
    /// </summary>
    public class SceneConfiguration : ModelElement, ISceneConfiguration
    {
        /// <summary>
        /// Creates an empty configuration.
        /// </summary>
        public SceneConfiguration()
        {
            Properties = CreateCollection<IWidgetProperty>(nameof(Properties));
        }

        /// <summary>
        /// The settings.
        /// </summary>
        public IList<IWidgetProperty> Properties { get; }
    }
}
