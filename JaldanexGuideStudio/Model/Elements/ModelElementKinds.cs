using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// The kinds of model elements by their stored name (the class name; a tagged class adds its tag, as "State&lt;Logic&gt;").
    /// </summary>
    public static class ModelElementKinds
    {
        private static readonly Dictionary<string, Type> TypesByKind = new Dictionary<string, Type>();

        static ModelElementKinds()
        {
            var tags = new[] { typeof(Logic), typeof(Haptic) };
            foreach (var type in LoadableTypes()
                         .Where(t => typeof(ModelElement).IsAssignableFrom(t) && !t.IsAbstract))
            {
                if (!type.IsGenericTypeDefinition)
                {
                    Register(type);
                }
                else if (type.GetGenericArguments().Length == 1 && type.GetGenericArguments()[0].GetGenericParameterConstraints().Contains(typeof(IStateTag)))
                {
                    foreach (var tag in tags)
                    {
                        Register(type.MakeGenericType(tag));
                    }
                }
            }
        }

        // Types deriving from WPF classes may not load (e.g. on the plain runtime): only those that load count.
        private static IEnumerable<Type> LoadableTypes()
        {
            try
            {
                return typeof(ModelElement).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static void Register(Type type)
        {
            TypesByKind[GetKind(type)] = type;
        }

        /// <summary>
        /// Creates an element of the kind.
        /// </summary>
        public static ModelElement Create(string kind)
        {
            if (!TypesByKind.TryGetValue(kind, out var type))
            {
                throw new InvalidOperationException($"Unknown model element kind '{kind}'.");
            }

            return (ModelElement)Activator.CreateInstance(type);
        }

        /// <summary>
        /// The kind name of an element class.
        /// </summary>
        public static string GetKind(Type type)
        {
            if (!type.IsGenericType)
            {
                return type.Name;
            }

            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return name + "<" + string.Join(",", type.GetGenericArguments().Select(a => a.Name)) + ">";
        }
    }
}
