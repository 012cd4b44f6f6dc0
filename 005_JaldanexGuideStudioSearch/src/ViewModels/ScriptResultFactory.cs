using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Lists places in script texts under the Scripts category, named after the script; jumping
    /// opens the place itself, the icon is the script's.
    /// </summary>
    [Export(typeof(ISearchResultFactory))]
    internal class ScriptResultFactory : SearchResultFactoryBase
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart) =>
                modelPart is TextLocationPart && modelPart.Parent is IScriptFunction;

        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart) => DefaultSearchCategories.Scripts;

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart) => modelPart.ToElementName(projectContext);

        public override IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart) => modelPart.Parent;
    }
}
