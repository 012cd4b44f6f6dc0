using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements.Value;

namespace Jaldanex.Guide.Studio.Model.Elements.Datapool
{
    /// <summary>
    /// A data pool item: a named value of the project; it may hold scripts.
    /// </summary>
    public interface IDpItem : INamedModelElement
    {
    }

    /// <summary>
    /// The data pool item element.
    /// </summary>
    public class DpItem : ModelElement, IDpItem
    {
        /// <summary>
        /// Creates an item.
        /// </summary>
        public DpItem()
        {
            Scripts = CreateCollection<IModelElement>(nameof(Scripts));
        }

        /// <summary>
        /// The item's value, or null.
        /// </summary>
        public ModelValue Value
        {
            get { return GetValue("value") as ModelValue; }
            set { SetValue("value", value); }
        }

        /// <summary>
        /// The scripted values and triggers of the item.
        /// </summary>
        public IList<IModelElement> Scripts { get; }
    }

    /// <summary>
    /// Look-ups on data pool items.
    /// </summary>
    public static class DpItemExtensions
    {
        /// <summary>
        /// The value the item holds, or null.
        /// </summary>
        public static ModelValue GetTargetValue(this IDpItem item)
        {
            return (item as DpItem)?.Value;
        }
    }
}
