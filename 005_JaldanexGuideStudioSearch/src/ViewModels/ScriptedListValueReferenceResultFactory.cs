/*
 * Reuses the shared script-element reference logic for references from script triggers owned by an
 * IScriptedListValue.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements.Script;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class ScriptedListValueReferenceResultFactory :
        ScriptElementReferenceResultFactoryBase<IScriptedListValue>
    {
    }
}
