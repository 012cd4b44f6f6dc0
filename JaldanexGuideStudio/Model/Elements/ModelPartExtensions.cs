using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// Navigation, names and types of model parts.
    /// </summary>
    public static class ModelPartExtensions
    {
        /// <summary>
        /// The part itself when it is a <typeparamref name="T"/>, else its nearest ancestor that is one, else null.
        /// </summary>
        public static T GetNearest<T>(this IModelPart part) where T : class
        {
            return part.GetNearest<T>(_ => true);
        }

        /// <summary>
        /// The part itself or its nearest ancestor that is a <typeparamref name="T"/> passing <paramref name="predicate"/>, else null.
        /// </summary>
        public static T GetNearest<T>(this IModelPart part, Func<T, bool> predicate) where T : class
        {
            for (var current = part; current != null; current = current.Parent)
            {
                if (current is T match && predicate(match))
                {
                    return match;
                }
            }

            return null;
        }

        /// <summary>
        /// The parts from the top down to <paramref name="part"/>.
        /// </summary>
        public static IEnumerable<IModelPart> GetPath(this IModelPart part)
        {
            var path = new List<IModelPart>();
            for (var current = part; current != null; current = current.Parent)
            {
                path.Insert(0, current);
            }

            return path;
        }

        /// <summary>
        /// The display name: the element's name; "owner.property" for a property, "owner.role" for a script;
        /// for a reference the name of its referencing side; for a VTA configuration its source's name;
        /// an unnamed element shows its type.
        /// </summary>
        public static string ToElementName(this IModelPart part, IProjectContext projectContext)
        {
            switch (part)
            {
                case null:
                    return string.Empty;
                case ReferencePart reference:
                    return reference.Referencing.ToElementName(projectContext);
                case TextLocationPart location:
                    return location.Parent.ToElementName(projectContext);
                case IScriptFunction script:
                    return script.Parent.ToElementName(projectContext) + "." + ((ModelElement)script).Name;
                case IViewTransitionAnimationConfiguration configuration:
                    return configuration.ConvertSourceToWidgetOrTemplate()?.Element.ToElementName(projectContext) ?? string.Empty;
                case IWidgetPropertyHandle property:
                    return property.Parent == null ? property.Name : property.Parent.ToElementName(projectContext) + "." + property.Name;
                case ModelElement element:
                    return element.Name ?? element.TypeName;
                default:
                    return part.ToString();
            }
        }

        /// <summary>
        /// The name of a state qualified by its enclosing states ("Machine.Parent.State"); other parts give their element name.
        /// </summary>
        public static string ToPartName(this IModelPart part, IProjectContext projectContext)
        {
            if (!(part is IStateBase))
            {
                return part.ToElementName(projectContext);
            }

            return string.Join(".", part.GetPath().OfType<IStateBase>().Select(s => s.ToElementName(projectContext)));
        }

        /// <summary>
        /// The names of the part's path from the top, joined with '/'.
        /// </summary>
        public static string ToFullName(this IModelPart part, IProjectContext projectContext)
        {
            return string.Join("/", part.GetPath().Where(p => !(p is IModule)).Select(p => (p as ModelElement)?.Name ?? p.ToElementName(projectContext)));
        }

        /// <summary>
        /// The type of the part: an element's type, a property's value type, a reference's referencing side's type.
        /// Null for a property without value.
        /// </summary>
        public static IType ResolveType(this IModelPart part, IProjectContext projectContext)
        {
            switch (part)
            {
                case ReferencePart reference:
                    return reference.Referencing.ResolveType(projectContext);
                case TextLocationPart location:
                    return location.Parent.ResolveType(projectContext);
                case IWidgetProperty property:
                    return property.Value.ResolveType(projectContext);
                case ModelElement element:
                    return GetTypeManager(projectContext).GetType(element.TypeName);
                case IWidgetPropertyHandle handle:
                    return (handle.Parent as IPropertyContainer)?.GetPropertyValue(handle).ResolveType(projectContext);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The type of the value, or null for null.
        /// </summary>
        public static IType ResolveType(this ModelValue value, IProjectContext projectContext)
        {
            return value == null ? null : GetTypeManager(projectContext).GetType(value.TypeName);
        }

        private static ITypeManager GetTypeManager(IProjectContext projectContext)
        {
            return projectContext?.TypeManager ?? BuiltInTypes.Manager;
        }
    }

    /// <summary>
    /// A reference between two parts: the referencing part uses the referenced one.
    /// </summary>
    public class ReferencePart : IModelPart
    {
        /// <summary>
        /// The reference from <paramref name="referencing"/> to <paramref name="referenced"/>.
        /// </summary>
        public ReferencePart(IModelPart referencing, IModelPart referenced)
        {
            Referencing = referencing;
            Referenced = referenced;
        }

        /// <summary>
        /// The part that refers.
        /// </summary>
        public IModelPart Referencing { get; }

        /// <summary>
        /// The part referred to.
        /// </summary>
        public IModelPart Referenced { get; }

        /// <summary>
        /// The referencing part: a reference lies in the part that refers.
        /// </summary>
        public IModelPart Parent => Referencing;

        /// <summary>
        /// Equal when both sides are.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ReferencePart other && Equals(Referencing, other.Referencing) && Equals(Referenced, other.Referenced);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (Referencing?.GetHashCode() ?? 0) * 31 + (Referenced?.GetHashCode() ?? 0);
        }
    }
}
