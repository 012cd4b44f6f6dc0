using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>
    /// The untyped side of a child collection.
    /// </summary>
    public interface IModelCollection
    {
        /// <summary>
        /// The collection's name in its owner.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The number of children.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The children.
        /// </summary>
        IEnumerable<ModelElement> Elements { get; }

        /// <summary>
        /// True when the element fits this collection.
        /// </summary>
        bool Accepts(ModelElement element);

        /// <summary>
        /// Inserts an element.
        /// </summary>
        void InsertElement(int index, ModelElement element);

        /// <summary>
        /// Removes an element.
        /// </summary>
        bool RemoveElement(ModelElement element);
    }

    /// <summary>
    /// A notifying child collection of a model element: adding sets the child's parent, removing clears it.
    /// </summary>
    public class ModelCollection<T> : ObservableCollection<T>, IModelCollection where T : class
    {
        private readonly ModelElement _owner;

        /// <summary>
        /// Creates the collection of <paramref name="owner"/>.
        /// </summary>
        public ModelCollection(ModelElement owner, string name)
        {
            _owner = owner;
            Name = name;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public IEnumerable<ModelElement> Elements => this.Cast<ModelElement>();

        /// <inheritdoc />
        public bool Accepts(ModelElement element)
        {
            return element is T;
        }

        /// <inheritdoc />
        public void InsertElement(int index, ModelElement element)
        {
            Insert(index, (T)(object)element);
        }

        /// <inheritdoc />
        public bool RemoveElement(ModelElement element)
        {
            return Remove((T)(object)element);
        }

        /// <summary>
        /// Inserts the item and makes the owner its parent (it leaves its former parent first).
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            var element = (ModelElement)(object)item;
            if (element.Parent != null)
            {
                var oldCollection = element.Parent.GetCollectionOf(element);
                if (ReferenceEquals(oldCollection, this) && IndexOf(item) < index)
                {
                    index--;
                }

                oldCollection?.RemoveElement(element);
            }

            element.SetParent(_owner);
            base.InsertItem(index, item);
            ModelChangeLog.Record(() => RemoveAt(index));
            _owner.OnPropertyChanged(Name);
        }

        /// <summary>
        /// Removes the item and detaches it.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            var element = (ModelElement)(object)item;
            base.RemoveItem(index);
            element.SetParent(null);
            ModelChangeLog.Record(() => Insert(index, item));
            _owner.OnPropertyChanged(Name);
        }

        /// <summary>
        /// Replaces an item.
        /// </summary>
        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            ((ModelElement)(object)old).SetParent(null);
            ((ModelElement)(object)item).SetParent(_owner);
            base.SetItem(index, item);
            ModelChangeLog.Record(() => this[index] = old);
            _owner.OnPropertyChanged(Name);
        }

        /// <summary>
        /// Moves an item.
        /// </summary>
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            ModelChangeLog.Record(() => Move(newIndex, oldIndex));
            _owner.OnPropertyChanged(Name);
        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        protected override void ClearItems()
        {
            var items = this.ToList();
            foreach (var item in items)
            {
                ((ModelElement)(object)item).SetParent(null);
            }

            base.ClearItems();
            ModelChangeLog.Record(() => items.ForEach(Add));
            _owner.OnPropertyChanged(Name);
        }
    }

    /// <summary>
    /// A named group of a module's elements of one kind (e.g. its events).
    /// </summary>
    public class ElementGroup<T> where T : class
    {
        /// <summary>
        /// Wraps <paramref name="items"/>.
        /// </summary>
        public ElementGroup(ModelCollection<T> items)
        {
            Items = items;
        }

        /// <summary>
        /// The elements; the collection notifies its changes.
        /// </summary>
        public ModelCollection<T> Items { get; }
    }
}
