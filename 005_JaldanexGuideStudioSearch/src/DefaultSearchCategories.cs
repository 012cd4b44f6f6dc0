using System.Collections.Generic;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search
{
    /// <summary>
    /// The categories of the search overlay.
    /// </summary>
    public static class DefaultSearchCategories
    {
        /// <summary>Widgets of views.</summary>
        public static readonly SearchCategory Views = new SearchCategory(Resources.SearchCategory_Views, Resources.SearchCategory_Views);

        /// <summary>Templates and their widgets.</summary>
        public static readonly SearchCategory Templates = new SearchCategory(Resources.SearchCategory_Templates, Resources.SearchCategory_Templates);

        /// <summary>Animated widgets of view transition animations.</summary>
        public static readonly SearchCategory Vtas = new SearchCategory(Resources.SearchCategory_Vtas, Resources.SearchCategory_Vtas);

        /// <summary>Widget properties.</summary>
        public static readonly SearchCategory Properties = new SearchCategory(Resources.SearchCategory_Properties, Resources.SearchCategory_Properties);

        /// <summary>States of the state machines.</summary>
        public static readonly SearchCategory States = new SearchCategory(Resources.SearchCategory_States, Resources.SearchCategory_States);

        /// <summary>Events.</summary>
        public static readonly SearchCategory Events = new SearchCategory(Resources.SearchCategory_Events, Resources.SearchCategory_Events);

        /// <summary>Data pool items.</summary>
        public static readonly SearchCategory Datapool = new SearchCategory(Resources.SearchCategory_Datapool, Resources.SearchCategory_Datapool_ToolTip);

        /// <summary>Places in script texts.</summary>
        public static readonly SearchCategory Scripts = new SearchCategory(Resources.SearchCategory_Scripts, Resources.SearchCategory_Scripts);

        /// <summary>
        /// Gets every category in the order the overlay lists them.
        /// </summary>
        public static IReadOnlyList<SearchCategory> All { get; } =
                new[] { Views, Templates, Vtas, Properties, States, Events, Datapool, Scripts };
    }
}
