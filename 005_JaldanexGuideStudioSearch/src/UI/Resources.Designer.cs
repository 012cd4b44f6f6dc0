using System.Globalization;
using System.Resources;

namespace Jaldanex.Guide.Studio.UI.Search
{
    /// <summary>
    /// Strongly typed access to the texts of the search overlay (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Gets the resource manager over the embedded Resources.resx.
        /// </summary>
        internal static ResourceManager ResourceManager =>
                _resourceManager ?? (_resourceManager = new ResourceManager("Jaldanex.Guide.Studio.UI.Search.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Gets or sets the culture the texts are looked up for; null means the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>Looks up "None".</summary>
        internal static string SearchPreview_None => ResourceManager.GetString("SearchPreview_None", Culture);

        /// <summary>Looks up "Script".</summary>
        internal static string SearchResult_Script_Type => ResourceManager.GetString("SearchResult_Script_Type", Culture);

        /// <summary>Looks up "Triggers the internal transition".</summary>
        internal static string SearchResult_Transition_ReferenceType_EventInternalTransition => ResourceManager.GetString("SearchResult_Transition_ReferenceType_EventInternalTransition", Culture);

        /// <summary>Looks up "Triggers the transition".</summary>
        internal static string SearchResult_Transition_ReferenceType_EventTransition => ResourceManager.GetString("SearchResult_Transition_ReferenceType_EventTransition", Culture);

        /// <summary>Looks up "Hide {0}".</summary>
        internal static string SearchBox_HideCategory_ToolTip => ResourceManager.GetString("SearchBox_HideCategory_ToolTip", Culture);

        /// <summary>Looks up "Show {0}".</summary>
        internal static string SearchBox_ShowCategory_ToolTip => ResourceManager.GetString("SearchBox_ShowCategory_ToolTip", Culture);

        /// <summary>Looks up "References the data item {0}".</summary>
        internal static string SearchResult_Datapool_ReferenceType => ResourceManager.GetString("SearchResult_Datapool_ReferenceType", Culture);

        /// <summary>Looks up "Script uses the data item {0}".</summary>
        internal static string SearchResults_Script_ReferenceType_Datapool => ResourceManager.GetString("SearchResults_Script_ReferenceType_Datapool", Culture);

        /// <summary>Looks up "Script uses the event {0}".</summary>
        internal static string SearchResults_Script_ReferenceType_Event => ResourceManager.GetString("SearchResults_Script_ReferenceType_Event", Culture);

        /// <summary>Looks up "Contains the state {0}".</summary>
        internal static string SearchResult_State_ReferenceType_ParentState => ResourceManager.GetString("SearchResult_State_ReferenceType_ParentState", Culture);

        /// <summary>Looks up "Transition to {0}".</summary>
        internal static string SearchResult_Transition_ReferenceType_State => ResourceManager.GetString("SearchResult_Transition_ReferenceType_State", Culture);

        /// <summary>Looks up "Triggered by the data item {0}".</summary>
        internal static string SearchResult_Trigger_ReferenceType_DatapoolItem => ResourceManager.GetString("SearchResult_Trigger_ReferenceType_DatapoolItem", Culture);

        /// <summary>Looks up "Triggered by the event {0}".</summary>
        internal static string SearchResult_Trigger_ReferenceType_Event => ResourceManager.GetString("SearchResult_Trigger_ReferenceType_Event", Culture);

        /// <summary>Looks up "Triggered by the property {0}".</summary>
        internal static string SearchResult_Trigger_ReferenceType_Property => ResourceManager.GetString("SearchResult_Trigger_ReferenceType_Property", Culture);

        /// <summary>Looks up "Linked to the property {0}".</summary>
        internal static string SearchResults_Property_Links_To_OtherProperty => ResourceManager.GetString("SearchResults_Property_Links_To_OtherProperty", Culture);

        /// <summary>Looks up "Linked to the data item {0}".</summary>
        internal static string SearchResults_Property_Link => ResourceManager.GetString("SearchResults_Property_Link", Culture);

        /// <summary>Looks up "Animates {0}".</summary>
        internal static string SearchResults_Vta_ReferenceType => ResourceManager.GetString("SearchResults_Vta_ReferenceType", Culture);

        /// <summary>Looks up "Contains {0}".</summary>
        internal static string SearchResults_Widget_ReferenceType_ParentView => ResourceManager.GetString("SearchResults_Widget_ReferenceType_ParentView", Culture);

        /// <summary>Looks up "Data item ({0})".</summary>
        internal static string SearchResult_Datapool_Type => ResourceManager.GetString("SearchResult_Datapool_Type", Culture);

        /// <summary>Looks up "Property ({0})".</summary>
        internal static string SearchResults_Property_Type => ResourceManager.GetString("SearchResults_Property_Type", Culture);

        /// <summary>Looks up "Interface property ({0})".</summary>
        internal static string SearchResults_Interface_Property_Type => ResourceManager.GetString("SearchResults_Interface_Property_Type", Culture);

        /// <summary>Looks up "Template ({0})".</summary>
        internal static string SearchResults_Vta_Template => ResourceManager.GetString("SearchResults_Vta_Template", Culture);

        /// <summary>Looks up "{0} is an instance of {1}".</summary>
        internal static string SearchResults_Template_ReferenceType_IsInstanceOf => ResourceManager.GetString("SearchResults_Template_ReferenceType_IsInstanceOf", Culture);

        /// <summary>Looks up "Views".</summary>
        internal static string SearchCategory_Views => ResourceManager.GetString("SearchCategory_Views", Culture);

        /// <summary>Looks up "Templates".</summary>
        internal static string SearchCategory_Templates => ResourceManager.GetString("SearchCategory_Templates", Culture);

        /// <summary>Looks up "Animations".</summary>
        internal static string SearchCategory_Vtas => ResourceManager.GetString("SearchCategory_Vtas", Culture);

        /// <summary>Looks up "Properties".</summary>
        internal static string SearchCategory_Properties => ResourceManager.GetString("SearchCategory_Properties", Culture);

        /// <summary>Looks up "States".</summary>
        internal static string SearchCategory_States => ResourceManager.GetString("SearchCategory_States", Culture);

        /// <summary>Looks up "Events".</summary>
        internal static string SearchCategory_Events => ResourceManager.GetString("SearchCategory_Events", Culture);

        /// <summary>Looks up "Data pool".</summary>
        internal static string SearchCategory_Datapool => ResourceManager.GetString("SearchCategory_Datapool", Culture);

        /// <summary>Looks up "Data items".</summary>
        internal static string SearchCategory_Datapool_ToolTip => ResourceManager.GetString("SearchCategory_Datapool_ToolTip", Culture);

        /// <summary>Looks up "Scripts".</summary>
        internal static string SearchCategory_Scripts => ResourceManager.GetString("SearchCategory_Scripts", Culture);
    }
}
