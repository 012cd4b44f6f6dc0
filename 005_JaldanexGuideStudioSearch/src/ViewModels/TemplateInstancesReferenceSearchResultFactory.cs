/*
 * Describes search references from a widget template instance to the template it instantiates. It
 * adds no virtual references and only interprets existing referencing/referenced pairs. A pair is
 * accepted when the instance's Template equals the referenced template, the instance is a visual
 * widget, and IsVtaTemplateInstance is false. Names, result types and icons then come from the
 * instance's root template or root widget.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	[Export (typeof (IReferenceSearchResultFactory))]
	internal class TemplateInstancesReferenceSearchResultFactory : ReferenceSearchResultFactoryBase
	{
		public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
		{
			return Enumerable.Empty<IModelPart>();
		}

		/// <summary>
		/// The checks return false at the first missing piece. The remaining overrides assume this
		/// returned true and do not null-check the instance or the referenced template.
		/// </summary>
		public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
		{
			var templateReference = GetReferencedTemplate(modelPart);
			if (templateReference == null)
			{
				return false;
			}

			var templateInstance = GetTemplateInstance(modelPart);
			if (templateInstance == null)
			{
				return false;
			}

			var isTemplateOfInstanceVta = templateInstance.IsVtaTemplateInstance();
			if (isTemplateOfInstanceVta)
			{
				return false;
			}

			// A null Template gives false here, because the referenced template is already known
			// to be non-null.
			var isInstanceOfReferencedTemplate = object.Equals(templateInstance.Template, templateReference);
			bool isVisualWidget = templateInstance.IsVisualWidget();
			return isInstanceOfReferencedTemplate && isVisualWidget;
		}

		/// <summary>
		/// The root template's name comes first; without one it falls back to the root widget's
		/// name, then to an empty string.
		/// </summary>
		public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
		{
			var templateInstance = GetTemplateInstance(modelPart);
			var template = templateInstance.GetRootTemplate();
			if (template != null)
			{
				return template.Name;
			}

			var widget = templateInstance.GetRootWidget();
			if (widget == null)
			{
				return string.Empty;
			}

			return widget.Name;
		}

		public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
		{
			var templateInstance = GetTemplateInstance(modelPart);
			var rootWidget = templateInstance.GetRootWidget();
			if (rootWidget == null)
			{
				return string.Empty;
			}

			return rootWidget.WidgetType.DefaultName;
		}

		public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
		{
			return GetTemplateInstance(modelPart);
		}

		/// <summary>
		/// Puts the instance name first and the referenced template name second into the resource
		/// format string.
		/// </summary>
		public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
		{
			var templateInstance = GetTemplateInstance(modelPart);
			var templateReference = GetReferencedTemplate(modelPart);
			return string.Format(Resources.SearchResults_Template_ReferenceType_IsInstanceOf, templateInstance.Name, templateReference.Name);
		}

		public override IModelPart GetReferenceIconPart(IProjectContext projectContext, IModelPart modelPart)
		{
			var templateInstance = GetTemplateInstance(modelPart);
			var rootWidget = templateInstance.GetRootWidget();
			var rootTemplate = rootWidget.GetRootTemplate();
			// Uses the root widget's template as the icon when there is one, and the widget itself
			// otherwise.
			return rootTemplate ?? (IModelPart)rootWidget;
		}

		private static IWidgetTemplateInstance GetTemplateInstance(IModelPart modelPart)
		{
			return SearchUtils.GetReferencingPart<IWidgetTemplateInstance>(modelPart);
		}

		private static IWidgetTemplate GetReferencedTemplate(IModelPart modelPart)
		{
			return SearchUtils.GetReferencedPart<IWidgetTemplate>(modelPart);
		}
	}
}
