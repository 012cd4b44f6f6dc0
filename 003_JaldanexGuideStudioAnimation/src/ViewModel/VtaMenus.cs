using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>Contains ids for VTA menus.</summary>
    public static class VtaMenus
    {
        /// <summary>The context menu of the VTA expander header.</summary>
        public const string VTA_CONTEXT_MENU = "vta-contextmenu";

        /// <summary>The condition group in context menus.</summary>
        public static readonly MenuGroup ConditionGroup = new MenuGroup("condition", 25);
    }
}
