/*
 * Holds one copied element as a detached clone in a shared instance and pastes fresh clones of it
 * after a target element. Cloning runs in two passes. First the element tree is built and each
 * source element is mapped to its copy. Then the values are set, with references into the tree
 * redirected through that map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    /// <summary>
    /// The program's <see cref="ICopyPasteService"/>: a copy is a detached clone of the element's tree (kind,
    /// name, type, values, children); references into the copied tree point into the clone, others stay.
    /// </summary>
    [Export(typeof(ICopyPasteService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CopyPasteService : ICopyPasteService
    {
        /// <summary>
        /// Null until the first Copy; each later Copy replaces it. Renaming the source or changing
        /// its children after the copy does not reach it.
        /// </summary>
        private ModelElement _content;
        /// <summary>
        /// CanPaste compares this by reference, so content never pastes into a different project
        /// context.
        /// </summary>
        private IProjectContext _contentProject;

        /// <inheritdoc />
        public void Copy(IProjectContext projectContext, IModelElement element)
        {
            if (!CanCopy(projectContext, element))
            {
                throw new InvalidOperationException("The element cannot be copied.");
            }

            _content = Clone((ModelElement)element);
            _contentProject = projectContext;
        }

        /// <summary>
        /// Any element below the module can be copied.
        /// </summary>
        public bool CanCopy(IProjectContext projectContext, IModelElement element)
        {
            // The root, whose Parent is null, cannot be copied.
            return element is ModelElement modelElement && modelElement.Parent != null;
        }

        /// <summary>
        /// True when content was copied in the same project and the target's collection takes its kind.
        /// </summary>
        public bool CanPaste(PasteContext context)
        {
            // The paste position comes from the parent collection that holds the target. A root
            // target, a missing collection, or one that rejects the clone's kind all give false.
            return _content != null
                   && context.ProjectContext == _contentProject
                   && context.TargetElement is ModelElement target
                   && target.Parent?.GetCollectionOf(target)?.Accepts(_content) == true;
        }

        /// <inheritdoc />
        public IModelElement Paste(ITransaction transaction, PasteContext context)
        {
            if (!CanPaste(context))
            {
                throw new InvalidOperationException("The copied content does not fit beside the target.");
            }

            var target = (ModelElement)context.TargetElement;
            var collection = target.Parent.GetCollectionOf(target);
            // The siblings are listed before the insert, so the free name is chosen against them
            // and not against the copy.
            var siblings = collection.Elements.ToList();
            // Each paste clones again, so two pastes insert independent trees and _content stays
            // untouched.
            var copy = Clone(_content);
            copy.Name = GetFreeName(copy.Name, siblings.Select(e => e.Name));
            collection.InsertElement(siblings.IndexOf(target) + 1, copy);
            return copy;
        }

        /// <summary>
        /// The name itself when free, else its stem (without trailing digits) with the lowest free number.
        /// </summary>
        private static string GetFreeName(string name, IEnumerable<string> takenNames)
        {
            var taken = new HashSet<string>(takenNames.Where(n => n != null));
            if (name == null || !taken.Contains(name))
            {
                return name;
            }

            // Trailing digits are cut so numbering restarts from the stem. For "Step2" with
            // "Step1" and "Step2" taken, the stem is "Step" and the result is "Step3". An
            // all-digit name such as "42" gets the stem "42_", giving "42_1".
            var stem = name.TrimEnd("0123456789".ToCharArray());
            stem = stem.Length == 0 ? name + "_" : stem;
            return ElementNames.GetFreeName(stem, taken);
        }

        private static ModelElement Clone(ModelElement source)
        {
            // Values are set only after the whole tree exists, so a value pointing to any element
            // of the copied tree, even one cloned later, finds its copy in the map.
            var copies = new Dictionary<ModelElement, ModelElement>();
            var copy = CloneTree(source, copies);
            foreach (var pair in copies)
            {
                foreach (var value in pair.Key.Values)
                {
                    pair.Value.SetValue(value.Key, CloneValue(value.Value, copies));
                }
            }

            return copy;
        }

        private static ModelElement CloneTree(ModelElement source, Dictionary<ModelElement, ModelElement> copies)
        {
            // The copy is built from the source's kind. The explicit type name is copied only when
            // set; otherwise the copy keeps its type as created.
            var copy = ModelElementKinds.Create(ModelElementKinds.GetKind(source.GetType()));
            copy.Name = source.Name;
            if (source.ExplicitTypeName != null)
            {
                copy.TypeName = source.ExplicitTypeName;
            }

            copies[source] = copy;
            foreach (var collection in source.Collections)
            {
                // Collections are paired by name (First throws if the copy lacks one), and
                // children are appended in source order.
                var copyCollection = copy.Collections.First(c => c.Name == collection.Name);
                foreach (var child in collection.Elements)
                {
                    copyCollection.InsertElement(copyCollection.Count, CloneTree(child, copies));
                }
            }

            return copy;
        }

        private static object CloneValue(object value, Dictionary<ModelElement, ModelElement> copies)
        {
            switch (value)
            {
                case ModelElement element:
                    // An element outside the copied tree stays the same reference.
                    return copies.TryGetValue(element, out var copy) ? copy : element;
                case ModelValue modelValue:
                    return new ModelValue(modelValue.TypeName, CloneValue(modelValue.Value, copies));
                // A string is enumerable but must stay whole, so it is caught before the
                // IEnumerable case.
                case string _:
                    return value;
                // The result is a new List of cloned items, so no list is shared with the source;
                // the original collection type is not kept.
                case IEnumerable list:
                    return list.Cast<object>().Select(item => CloneValue(item, copies)).ToList();
                default:
                    return value;
            }
        }
    }
}
