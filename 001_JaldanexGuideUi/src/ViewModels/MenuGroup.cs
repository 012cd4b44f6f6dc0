using System;

namespace Jaldanex.Guide.Ui.ViewModels
{
    /// <summary>
    /// Stores a menu group for the <see cref="ToolBar"/>.
    /// </summary>
    public struct MenuGroup : IComparable, IComparable<MenuGroup>
    {
        /// <summary>
        /// Gets the identifier of the group.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the order.
        /// </summary>
        public int Order { get; }

        /// <summary>
        /// Constructor to create a Menu Group.
        /// </summary>
        /// <param name="id">Menu Group Id</param>
        /// <param name="order">Menu Order</param>
        public MenuGroup(string id, int order)
        {
            Id = id;
            Order = order;
        }
        /// <summary>
        /// Default Menu Group.
        /// </summary>
        public static readonly MenuGroup Default = new MenuGroup(string.Empty, 0);

        /// <summary>
        /// Compares two menu groups based on there order.
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>Relative order of two groups</returns>
        public int CompareTo(object obj) 
        {
            // A null or any object that is not a MenuGroup fails this test and throws below.
            if (obj is MenuGroup group) 
            {
                return CompareTo(group);
            }
            throw new ArgumentException($"Object is not a {nameof(MenuGroup)}");
        }

        /// <summary>
        /// Compares two menu groups based on there order.
        /// </summary>
        /// <param name="other">Menu gropu to compare</param>
        /// <returns>Relative order of two groups</returns>
        public int CompareTo(MenuGroup other) 
        {
            // Only Order is compared and Id is ignored, so groups sharing an order compare equal.
            // Example: order 2 against order 5 gives -3, placing the first group earlier.
            return Order - other.Order;
        }
    }
}
