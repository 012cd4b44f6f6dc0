using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;

namespace Jaldanex.Guide.Studio.Editor.Script
{
    /// <summary>
    /// Script look-ups for the script editor and search.
    /// </summary>
    public static class ScriptExtensions
    {
        /// <summary>
        /// The script the part lies in (the part itself when it is one), or null.
        /// </summary>
        public static IScriptFunction GetScript(this IModelPart part)
        {
            return part?.GetNearest<IScriptFunction>();
        }

        /// <summary>
        /// The text location of the part: itself when it is one, else the start of its script.
        /// </summary>
        public static TextLocationPart GetLocation(this IModelPart part)
        {
            return part as TextLocationPart ?? new TextLocationPart(part.GetScript(), 0);
        }

        /// <summary>
        /// The owner of the script: state, transition, property or data item; a script of a scripted
        /// value, scripted list value or conditional script gives that value's owner.
        /// </summary>
        public static IModelPart GetScriptParent(this IScriptFunction script)
        {
            var parent = script.Parent;
            return parent is IScriptedValue || parent is IScriptedListValue || parent is IConditionalScript ? parent.Parent : parent;
        }
    }
}
