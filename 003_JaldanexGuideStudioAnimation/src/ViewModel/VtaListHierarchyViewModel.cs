using System;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Creates the list of a source with the given parent.
    /// </summary>
    internal delegate IVtaListViewModel CreateVtaListViewModel(WidgetOrTemplate source, IViewModel parent);

    /// <summary>
    /// One list section of the VTA panel.
    /// </summary>
    internal interface IVtaListHierarchyViewModel : IDisposable
    {
        /// <summary>The list of the section.</summary>
        IVtaListViewModel Animations { get; }
    }

    /// <summary>
    /// Holds a list of the source, created with this section as its parent, so the parent chain of
    /// the list reaches the panel and the workbench.
    /// </summary>
    internal class VtaListHierarchyViewModel : Ui.Mvvm.ViewModel, IVtaListHierarchyViewModel
    {
        /// <summary>
        /// Creates the section and its list.
        /// </summary>
        public VtaListHierarchyViewModel(WidgetOrTemplate source, CreateVtaListViewModel factory)
        {
            Animations = factory(source, this);
        }

        /// <inheritdoc />
        public IVtaListViewModel Animations { get; }

        /// <summary>
        /// Disposes the list.
        /// </summary>
        public void Dispose()
        {
            Animations.Dispose();
        }
    }
}
