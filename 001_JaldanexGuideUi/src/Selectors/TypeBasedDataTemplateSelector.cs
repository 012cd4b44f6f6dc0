using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Jaldanex.Guide.Ui.Selectors
{
    /// <summary>
    /// This <see cref="DataTemplateSelector"/> allows to select a <see cref="DataTemplate"/>
    /// based on the <see cref="System.Type"/> of the current datacontext, the ViewModel.
    /// </summary>
    [ContentProperty("DataTemplates")]
    public class TypeBasedDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The dictionary of <see cref="DataTemplate"/>s available for selection
        /// </summary>
        public DataTemplateDictionary DataTemplates { get; set; }

        /// <summary>
        /// Creates a new TypeBasedDataTemplateSelector
        /// </summary>
        public TypeBasedDataTemplateSelector()
        {
            DataTemplates = new DataTemplateDictionary();
        }

        /// <summary>
        /// Selects a template based on the <see cref="System.Type"/> of the provided data instance.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item has no type to look up, so no template is selected.
            if (item == null)
            {
                return null;
            }

            // Only the exact runtime type is matched. A subclass of a registered type gets no
            // template, because base types and interfaces are not searched.
            var key = item.GetType();
            DataTemplate result;

            // A missing key leaves result null, so no template is selected.
            DataTemplates.TryGetValue(key, out result);

            return result;
        }
    }
}
