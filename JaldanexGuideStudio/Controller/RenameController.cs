/*
 * Checks the new name against an identifier pattern and the other items' names, then sets it
 * inside a write session run through the project context's Execute. In global mode, the same
 * session rewrites script texts that use the old symbol, so the name and the script edits commit
 * together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Controller
{
    /// <summary>
    /// The program's <see cref="IRenameController"/>. Names are symbols of the scripts, so a valid name is an
    /// identifier: a letter or underscore, then letters, digits or underscores.
    /// </summary>
    [Export(typeof(IRenameController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RenameController : IRenameController
    {
        /// <summary>
        /// The whole string must match: "_speed2" passes, while "2speed", "my-name" and the empty
        /// string fail.
        /// </summary>
        private static readonly Regex ValidName = new Regex(@"^[\p{L}_][\p{L}\p{Nd}_]*$");

        /// <inheritdoc />
        public async Task RenameAsync(IProjectContext projectContext, IEnumerable<INamedModelElement> items,
            INamedModelElement element, IModelElement referencedElement, string newName, RenameMode mode,
            Action onError, Action onNameUpdated)
        {
            var oldName = element.Name;
            // An unchanged name returns before any check, so neither callback runs.
            if (newName == oldName)
            {
                return;
            }

            // The null test comes first because IsMatch throws on null. The Equals test skips the
            // element itself, so only another item with the same name blocks the rename.
            if (newName == null || !ValidName.IsMatch(newName)
                || items.Any(item => !Equals(item, element) && item.Name == newName))
            {
                onError?.Invoke();
                return;
            }

            // This is read before the session changes element.Name, which matters when the
            // referenced element is the renamed one.
            var symbolName = (referencedElement as INamedModelElement)?.Name ?? oldName;
            await projectContext.Execute(session =>
            {
                ((ModelElement)element).Name = newName;
                if (mode == RenameMode.GlobalRename)
                {
                    ReplaceSymbol((ModelElement)projectContext.Project.Model, symbolName, newName);
                }
            });

            onNameUpdated?.Invoke();
        }

        /// <summary>
        /// Replaces <paramref name="oldName"/> as a whole word in every script below <paramref name="root"/>.
        /// </summary>
        private static void ReplaceSymbol(ModelElement root, string oldName, string newName)
        {
            // The lookarounds match whole identifiers only. Renaming "count" to "total" turns
            // "count + 1" into "total + 1" but leaves "counter" and "my_count" alone.
            var symbol = new Regex(@"(?<![\p{L}\p{Nd}_])" + Regex.Escape(oldName) + @"(?![\p{L}\p{Nd}_])");
            // Scripts with null text are skipped, since Replace throws on null input.
            foreach (var script in root.SelfAndDescendants().OfType<ScriptFunction>().Where(s => s.Script != null))
            {
                script.Script = symbol.Replace(script.Script, newName);
            }
        }
    }
}
