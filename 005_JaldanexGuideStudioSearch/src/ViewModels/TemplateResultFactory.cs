/*
 * Lists visual templates, and widgets inside templates, as search results under the Templates
 * category. SearchUtils.IsVisualTemplateOrWidgetInTemplate decides which parts qualify.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Search;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	[Export (typeof (ISearchResultFactory))]
	internal class TemplateResultFactory : SearchResultFactoryBase
	{
		public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
		{
			return SearchUtils.IsVisualTemplateOrWidgetInTemplate(modelPart);
		}

		public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
		{
			return DefaultSearchCategories.Templates;
		}

		/// <summary>
		/// A part without a name interface and a named element whose Name is null both yield an
		/// empty string, never null.
		/// </summary>
		public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
		{
			var element = modelPart as INamedModelElement;
			if (element == null)
			{
				return string.Empty;
			}

			return element.Name ?? string.Empty;
		}
	}
}
