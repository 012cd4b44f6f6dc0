using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.TypeSystem
{
    /// <summary>
    /// What a type is for.
    /// </summary>
    public enum TypeCategory
    {
        /// <summary>The type of a model element (state, event, template...).</summary>
        Element,

        /// <summary>A widget type.</summary>
        Widget,

        /// <summary>The type of a property or data pool value.</summary>
        Value
    }

    /// <summary>
    /// A type of the project.
    /// </summary>
    public interface IType
    {
        /// <summary>
        /// The type's name.
        /// </summary>
        string DefaultName { get; }

        /// <summary>
        /// The type it derives from, or null.
        /// </summary>
        IType BaseType { get; }

        /// <summary>
        /// What the type is for.
        /// </summary>
        TypeCategory Category { get; }

        /// <summary>
        /// True for the built-in types; project types derive from them.
        /// </summary>
        bool IsBuiltIn { get; }
    }

    /// <summary>
    /// The types of a project.
    /// </summary>
    public interface ITypeManager
    {
        /// <summary>
        /// The type of that name; an unknown name gives a new project type deriving from the category's base.
        /// </summary>
        IType GetType(string name);

        /// <summary>
        /// The types an event parameter can have, with null between groups.
        /// </summary>
        IEnumerable<IType> GetEventParametersPropertyTypes();
    }

    /// <summary>
    /// A type.
    /// </summary>
    public class TypeBase : IType
    {
        /// <summary>
        /// Creates a type.
        /// </summary>
        public TypeBase(string name, IType baseType, TypeCategory category, bool isBuiltIn)
        {
            DefaultName = name;
            BaseType = baseType;
            Category = category;
            IsBuiltIn = isBuiltIn;
        }

        /// <inheritdoc />
        public string DefaultName { get; }

        /// <inheritdoc />
        public IType BaseType { get; }

        /// <inheritdoc />
        public TypeCategory Category { get; }

        /// <inheritdoc />
        public bool IsBuiltIn { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            return DefaultName;
        }
    }

    /// <summary>
    /// A widget type.
    /// </summary>
    public class WidgetType : TypeBase
    {
        /// <summary>
        /// Creates a widget type.
        /// </summary>
        public WidgetType(string name, IType baseType, bool isVisual, bool isBuiltIn)
            : base(name, baseType, TypeCategory.Widget, isBuiltIn)
        {
            IsVisual = isVisual;
        }

        /// <summary>
        /// True when widgets of the type are drawn.
        /// </summary>
        public bool IsVisual { get; }
    }
}
