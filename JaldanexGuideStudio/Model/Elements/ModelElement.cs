using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Jaldanex.Guide.Studio.Model.Elements.Value;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// The common base of every model element: name, type, parent, children and property values.
    /// </summary>
    public abstract class ModelElement : IModelElement, INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<IModelCollection> _collections = new List<IModelCollection>();
        private string _name;
        private string _typeName;

        /// <summary>
        /// Raised when the name, the type, a property value or a child collection changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The element's name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                var old = _name;
                if (Set(ref _name, value))
                {
                    ModelChangeLog.Record(() => Name = old);
                }
            }
        }

        /// <summary>
        /// The name of the element's type; by default the element kind's own type.
        /// </summary>
        public string TypeName
        {
            get { return _typeName ?? DefaultTypeName; }
            set
            {
                var old = _typeName;
                if (Set(ref _typeName, value))
                {
                    ModelChangeLog.Record(() => TypeName = old);
                }
            }
        }

        /// <summary>
        /// The type name an element of this kind has when none is set.
        /// </summary>
        protected virtual string DefaultTypeName => GetType().IsGenericType ? GetType().Name.Substring(0, GetType().Name.IndexOf('`')) : GetType().Name;

        /// <summary>
        /// The element that holds this one, or null.
        /// </summary>
        public ModelElement Parent { get; private set; }

        IModelPart IModelPart.Parent => Parent;

        /// <summary>
        /// The type name set on this element, or null when it has its kind's default.
        /// </summary>
        public string ExplicitTypeName => _typeName;

        /// <summary>
        /// The child collections.
        /// </summary>
        public IEnumerable<IModelCollection> Collections => _collections;

        /// <summary>
        /// All children, collection by collection.
        /// </summary>
        public IEnumerable<ModelElement> Children => _collections.SelectMany(c => c.Elements);

        /// <summary>
        /// This element and every element below it, each before its children.
        /// </summary>
        public IEnumerable<ModelElement> SelfAndDescendants()
        {
            return Children.SelectMany(c => c.SelfAndDescendants()).Prepend(this);
        }

        /// <summary>
        /// The property values by name.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> Values => _values;

        /// <summary>
        /// A property value, or null.
        /// </summary>
        public object GetValue(string name)
        {
            return _values.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>
        /// A property value converted to <typeparamref name="T"/>, or default when absent.
        /// </summary>
        public T GetValue<T>(string name)
        {
            var value = GetValue(name);
            if (value is ModelValue modelValue && !typeof(ModelValue).IsAssignableFrom(typeof(T)))
            {
                value = modelValue.Value;
            }

            return ModelValue.Convert<T>(value);
        }

        /// <summary>
        /// Sets a property value (null removes it) and raises <see cref="PropertyChanged"/> with its name.
        /// A value is a number, string, bool, list, <see cref="ModelValue"/> or a referenced element.
        /// </summary>
        public void SetValue(string name, object value)
        {
            var old = GetValue(name);
            if (Equals(old, value))
            {
                return;
            }

            ModelChangeLog.Record(() => SetValue(name, old));
            if (value == null)
            {
                _values.Remove(name);
            }
            else
            {
                _values[name] = value;
            }

            OnPropertyChanged(name);
        }

        /// <summary>
        /// The child collection that holds <paramref name="child"/>, or null.
        /// </summary>
        public IModelCollection GetCollectionOf(ModelElement child)
        {
            return _collections.FirstOrDefault(c => c.Elements.Contains(child));
        }

        /// <summary>
        /// Removes this element from its parent; nothing happens when it is detached.
        /// </summary>
        public void Remove()
        {
            Parent?.GetCollectionOf(this)?.RemoveElement(this);
        }

        /// <summary>
        /// Creates a child collection of this element for children of type <typeparamref name="T"/>.
        /// </summary>
        protected ModelCollection<T> CreateCollection<T>(string name) where T : class
        {
            var collection = new ModelCollection<T>(this, name);
            _collections.Add(collection);
            return collection;
        }

        internal void SetParent(ModelElement parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Sets a field and raises <see cref="PropertyChanged"/> when it changed.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/>.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The name, or the kind when unnamed.
        /// </summary>
        public override string ToString()
        {
            return Name ?? TypeName;
        }
    }

    /// <summary>
    /// Records how to undo the changes of the write session open on this thread, so that a session
    /// disposed without commit leaves the model as it was.
    /// </summary>
    internal static class ModelChangeLog
    {
        [ThreadStatic]
        private static List<Action> _undo;

        /// <summary>
        /// Starts recording.
        /// </summary>
        public static void Start()
        {
            _undo = new List<Action>();
        }

        /// <summary>
        /// Records the undo of a change (nothing outside a session).
        /// </summary>
        public static void Record(Action undo)
        {
            _undo?.Add(undo);
        }

        /// <summary>
        /// Stops recording; with <paramref name="rollBack"/> the recorded changes are undone, newest first.
        /// </summary>
        public static void Stop(bool rollBack)
        {
            var undo = _undo;
            _undo = null;
            if (rollBack && undo != null)
            {
                for (var i = undo.Count - 1; i >= 0; i--)
                {
                    undo[i]();
                }
            }
        }
    }
}
