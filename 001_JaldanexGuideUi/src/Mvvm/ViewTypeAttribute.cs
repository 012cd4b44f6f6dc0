using System;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// An attribute to provide the connection between the type of a viewModel and of the corresponding view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ViewTypeAttribute : Attribute
    {
        /// <summary>
        /// The type of the view that corresponds to the associated view model.
        /// </summary>
        public Type ViewType { get; private set; }

        /// <summary>
        /// Creates an ViewTypeAttribute instance for a given type of a view.
        /// </summary>
        /// <param name="viewType">The type of the view as an <see cref="Type"/>.</param>
        public ViewTypeAttribute(Type viewType)
        {
            // Rejecting null here means any ViewTypeAttribute that exists always yields a type.
            // WindowFactory treats a null result as the attribute being absent.
            if (viewType == null)
            {
                throw new ArgumentNullException("viewType", "the viewType may not be null ");
            }

            ViewType = viewType;
        }
    }
}
