/*
 * Searches a project's model. Find walks each direct child of the model root as its own lazy
 * batch, case-insensitively. In scripts it yields text positions; elsewhere it yields the elements
 * whose name or plain values contain the text. FindReferences adds whole-word script matches for a
 * named data item or event to the references the database view reports. Nothing is searched until
 * a batch is enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Value;

namespace Jaldanex.Guide.Studio.Model.Actions.Search
{
    /// <summary>
    /// Searches names, property and other values (case-insensitive) and script texts, where each
    /// occurrence is a TextLocationPart of the script.
    /// </summary>
    [Export(typeof(ISearchService))]
    public class SearchService : ISearchService
    {
        /// <inheritdoc />
        public IEnumerable<IEnumerable<IModelPart>> Find(IProjectContext projectContext, string searchText)
        {
            // An empty text must stop here: IndexOf would find it at the start index every time,
            // so the script loop would never advance.
            if (string.IsNullOrEmpty(searchText))
            {
                yield break;
            }

            // ToList snapshots the root's children, so changes to them while the batches are read
            // do not disturb this loop.
            foreach (var element in ((ModelElement)projectContext.Project.Model).Children.ToList())
            {
                yield return FindIn(element, searchText);
            }
        }

        /// <inheritdoc />
        public IEnumerable<ReferencePart> FindReferences(IProjectContext projectContext, IModelPart referenced)
        {
            var references = projectContext.DatabaseView.FindReferences(referenced);
            // Other parts, and data items or events with no name, get only the database view's
            // references.
            if (!(referenced is IDpItem || referenced is IEvent) || string.IsNullOrEmpty(((INamedModelElement)referenced).Name))
            {
                return references;
            }

            // A script names a data item or an event by its name as a whole word.
            var name = new Regex(@"\b" + Regex.Escape(((INamedModelElement)referenced).Name) + @"\b");
            // Unlike Find, this match is case-sensitive: "speed" matches in "speed = 1" but not in
            // "maxspeed". The query stays lazy until the caller enumerates the result.
            var uses = ((ModelElement)projectContext.Project.Model).SelfAndDescendants().OfType<IScriptFunction>()
                    .SelectMany(script => name.Matches(script.Script ?? string.Empty).Cast<Match>()
                            .Select(match => new ReferencePart(new TextLocationPart(script, match.Index, match.Length), referenced)));
            return references.Concat(uses);
        }

        /// <summary>
        /// A script element yields only its text locations and never itself, even when its name
        /// matches.
        /// </summary>
        private static IEnumerable<IModelPart> FindIn(ModelElement element, string searchText)
        {
            foreach (var descendant in element.SelfAndDescendants())
            {
                if (descendant is IScriptFunction script)
                {
                    var text = script.Script ?? string.Empty;
                    // Each search resumes after the previous match, so matches never overlap: "aa"
                    // in "aaaa" gives indexes 0 and 2.
                    for (var index = IndexOf(text, searchText, 0); index >= 0; index = IndexOf(text, searchText, index + searchText.Length))
                    {
                        yield return new TextLocationPart(script, index, searchText.Length);
                    }
                }
                else if (IndexOf(descendant.Name, searchText, 0) >= 0 || descendant.Values.Any(value => IndexOf(TextOf(value.Value), searchText, 0) >= 0))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Gives the text of a plain value; references to other parts are not searched.
        /// </summary>
        private static string TextOf(object value)
        {
            // Convertible or list values are searched through ModelValue.ToString. The default
            // null, for example an element reference, counts as no match in IndexOf.
            switch (value)
            {
                case string text:
                    return text;
                case ModelValue modelValue when modelValue.Value is IConvertible || modelValue.Value is IList:
                    return modelValue.ToString();
                default:
                    return null;
            }
        }

        private static int IndexOf(string text, string searchText, int startIndex)
        {
            // A start past the end returns -1 instead of letting string.IndexOf throw. This
            // happens after a match at the very end of a text.
            return text == null || startIndex > text.Length ? -1 : text.IndexOf(searchText, startIndex, StringComparison.OrdinalIgnoreCase);
        }
    }
}
