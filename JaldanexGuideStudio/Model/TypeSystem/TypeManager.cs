using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.TypeSystem
{
    /// <summary>
    /// The type registry: the built-in types plus the project types met by name.
    /// </summary>
    public class TypeManager : ITypeManager
    {
        private readonly Dictionary<string, IType> _types = new Dictionary<string, IType>();

        /// <summary>
        /// Creates a registry holding the built-in types.
        /// </summary>
        public TypeManager()
        {
            foreach (var type in BuiltInTypes.Create())
            {
                _types[type.DefaultName] = type;
            }
        }

        /// <inheritdoc />
        public IType GetType(string name)
        {
            if (name == null)
            {
                return null;
            }

            lock (_types)
            {
                if (!_types.TryGetValue(name, out var type))
                {
                    // A name not among the built-in types is a project widget type deriving from Container.
                    type = new WidgetType(name, _types[BuiltInTypes.Container], true, false);
                    _types[name] = type;
                }

                return type;
            }
        }

        /// <inheritdoc />
        public IEnumerable<IType> GetEventParametersPropertyTypes()
        {
            return BuiltInTypes.EventParameterTypes.Select(name => name == null ? null : GetType(name));
        }
    }

    /// <summary>
    /// The names of the built-in types.
    /// </summary>
    public static class BuiltInTypes
    {
        /// <summary>A 32-bit integer.</summary>
        public const string Int32 = "Int32";
        /// <summary>A float.</summary>
        public const string Float = "Float";
        /// <summary>A boolean.</summary>
        public const string Bool = "Bool";
        /// <summary>A string.</summary>
        public const string String = "String";
        /// <summary>A color.</summary>
        public const string Color = "Color";
        /// <summary>A path to an image under the resource folder.</summary>
        public const string ImagePath = "ImagePath";
        /// <summary>A list of integers.</summary>
        public const string Int32List = "Int32List";
        /// <summary>A list of floats.</summary>
        public const string FloatList = "FloatList";
        /// <summary>A reference to a model part.</summary>
        public const string Reference = "Reference";
        /// <summary>The base widget type.</summary>
        public const string Container = "Container";
        /// <summary>A view.</summary>
        public const string View = "View";
        /// <summary>An image widget.</summary>
        public const string Image = "Image";
        /// <summary>A text widget.</summary>
        public const string Text = "Text";
        /// <summary>A button widget.</summary>
        public const string Button = "Button";
        /// <summary>A template instance.</summary>
        public const string TemplateInstance = "TemplateInstance";
        /// <summary>The widget that holds a VTA's curves.</summary>
        public const string Animation = "Animation";

        /// <summary>
        /// The curve widget types (not drawn).
        /// </summary>
        public static readonly string[] CurveTypes =
        {
            "GtfLinearCurveFloat", "GtfLinearCurveS32",
            "GtfLinearInterpolationCurveFloat", "GtfLinearInterpolationCurveS32",
            "GtfLinearKeyValueInterpolationCurveFloat", "GtfLinearKeyValueInterpolationCurveS32",
            "GtfQuadraticCurveFloat", "GtfQuadraticCurveS32",
            "GtfSinusCurveFloat", "GtfSinusCurveS32",
            "GtfSlowStartFloat", "GtfSlowStartS32"
        };

        /// <summary>
        /// The event parameter types in menu order, null between groups.
        /// </summary>
        public static readonly string[] EventParameterTypes = { Int32, Float, Bool, null, String, Color };

        private static readonly string[] ValueTypes = { Int32, Float, Bool, String, Color, ImagePath, Int32List, FloatList, Reference };

        private static readonly string[] VisualWidgetTypes = { View, Image, Text, Button, TemplateInstance };

        private static readonly string[] ElementTypes =
        {
            "Module", "Event", "EventGroup", "EventParameter", "DpItem", "WidgetProperty", "WidgetTemplate", "ViewTemplate",
            "SceneConfiguration", "ScriptFunction", "ScriptTriggers", "ScriptedValue", "ScriptedListValue", "ConditionalScript",
            "EntryAnimation", "ExitAnimation", "ChangeAnimation", "PopupOnAnimation", "PopupOffAnimation",
            "ViewTransitionAnimationConfiguration", "State", "InitialState", "CompoundState", "DynamicStateMachine",
            "DialogState", "Transition", "DefaultTransition", "ChoiceTransition", "InternalTransition"
        };

        /// <summary>
        /// A registry used where no project is at hand (a widget's own type).
        /// </summary>
        public static readonly TypeManager Manager = new TypeManager();

        internal static IEnumerable<IType> Create()
        {
            foreach (var name in ValueTypes)
            {
                yield return new TypeBase(name, null, TypeCategory.Value, true);
            }

            foreach (var name in ElementTypes)
            {
                yield return new TypeBase(name, null, TypeCategory.Element, true);
            }

            var container = new WidgetType(Container, null, true, true);
            yield return container;
            foreach (var name in VisualWidgetTypes)
            {
                yield return new WidgetType(name, container, true, true);
            }

            yield return new WidgetType(Animation, container, false, true);
            foreach (var name in CurveTypes)
            {
                yield return new WidgetType(name, container, false, true);
            }
        }
    }
}
