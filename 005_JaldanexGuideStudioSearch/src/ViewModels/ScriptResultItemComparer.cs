/*
 * Orders script search results for display, taking them in a fixed sequence of tests. First it
 * checks whether both results sit in the same script, then whether their scripts share a parent,
 * then what kind of parent each script has, and last it compares parent names. The runtime-typed
 * dispatch overloads rank scripts within one parent, such as a state's enter action, a transition
 * condition or the Read/Write/Length/OnTrigger slots of a scripted value. Parents of the same kind
 * are ranked by natural string comparison of their names through the injected project context.
 * Results without a script compare as equal.
 */
using System.Collections;
using Jaldanex.Guide.Studio.Editor.Script;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.Tools;
using System;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Implements a result item comparer which sorts them by containing element names such that
    /// a human could understand the result structure.
    /// The order is: State / Transition / Property / Datapool
    /// Scripts are ordered by: OnEnter / OnExit, then Read / Write / Length / OnTrigger
    /// </summary>
    internal class ScriptResultItemComparer : IComparer
    {
        // Defines relative order by parts of ScriptedValue/ScriptFunction/TriggerPoint address

        /// <summary>
        /// Order of state enter/exit
        /// </summary>
        private const int ORDER_STATE = 1;
        /// <summary>
        /// Order of transition condition
        /// </summary>
        private const int ORDER_TRANSITION = 2;
        /// <summary>
        /// Order of properties
        /// </summary>
        private const int ORDER_PROPERTY = 3;
        /// <summary>
        /// Order of datapool item scripts
        /// </summary>
        private const int ORDER_DATAPOOL = 4;

        /// <summary>
        /// Order of anything else
        /// </summary>
        private const int ORDER_OTHER = 10;

        /// <summary>
        /// Order of ScriptedValue's Read function
        /// </summary>
        private const int SCRIPT_ORDER_READ = 1;
        /// <summary>
        /// Order of ScriptedValue's Write function
        /// </summary>
        private const int SCRIPT_ORDER_WRITE = 2;
        /// <summary>
        /// Order of ScriptedListValue's Length function
        /// </summary>
        private const int SCRIPT_ORDER_LENGTH = 3;
        /// <summary>
        /// Order of TriggerPoint's script
        /// </summary>
        private const int SCRIPT_ORDER_ONTRIGGER = 4;
        /// <summary>
        /// Order of anything else
        /// </summary>
        private const int SCRIPT_ORDER_DEFAULT = 10;
 
        
        /// <summary>
        /// Project context passed to the name getters in ComparePathNames to resolve element and
        /// full names.
        /// </summary>
        private readonly IProjectContext _projectContext;

        /// <summary>
        /// Creates sorter using to compare script address parts using name resolver of models from specified context.
        /// </summary>
        public ScriptResultItemComparer(IProjectContext projectContext)
        {
            _projectContext = projectContext;
        }

        /// <inheritdoc />
        public int Compare(object x, object y)
        {
            var itemX = x as SearchResultItemViewModel;
            var itemY = y as SearchResultItemViewModel;

            // A result that is not a SearchResultItemViewModel, or has no script, ends up with a
            // null script and falls into the equal case below.
            var scriptX = itemX?.Part.GetScript();
            var scriptY = itemY?.Part.GetScript();
            if (scriptX == null || scriptY == null)
            {
                return 0;
            }

            if (Equals(scriptX, scriptY))
            {
                // Two matches inside the same script are kept in text order.
                return CompareTextLocations(itemX, itemY);
            }

            var scriptParentX = scriptX.GetScriptParent();
            var scriptParentY = scriptY.GetScriptParent();
            if (Equals(scriptParentX, scriptParentY))
            {
                // The cast to dynamic picks the overload matching the parent's runtime type; any
                // type without its own overload lands on the object overload, which returns 0.
                return CompareScriptsSameParentDynamic(scriptX, scriptY, (dynamic)scriptParentX);
            }

            var orderX = GetParentOrder(scriptParentX);
            var orderY = GetParentOrder(scriptParentY);
            if (orderX == orderY)
            {
                return CompareParentsSameOrder(scriptParentX, scriptParentY);
            }

            // Lower kind numbers sort first, for example a state parent (1) against a datapool
            // item (4) gives 1 - 4 = -3, so the state's script comes first.
            return orderX - orderY;
        }

        private int CompareTextLocations(SearchResultItemViewModel itemX, SearchResultItemViewModel itemY)
        {
            var locationX = itemX.Part.GetLocation();
            var locationY = itemY.Part.GetLocation();
            // A positive difference puts X after Y, for example positions 40 and 12 give 28, so
            // the match at 12 is listed first.
            return locationX.Position - locationY.Position;
        }

        /// <summary>
        /// Default comparing when container is not recognized.
        /// </summary>
        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, object parent)
        {
            return 0;
        }

        /// <summary>
        /// Scripts of one scripted value are ranked by the slot they fill, for example Write (2)
        /// against Read (1) gives 1, so Read comes first.
        /// </summary>
        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, IScriptedValue scriptedValue)
        {
            return GetScriptOrder(scriptX, scriptedValue) - GetScriptOrder(scriptY, scriptedValue);
        }

        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, IScriptedListValue scriptedValue)
        {
            return GetScriptOrder(scriptX, scriptedValue) - GetScriptOrder(scriptY, scriptedValue);
        }

        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, IDpItem item)
        {
            // Both scripts share a datapool item but may belong to different scripted values in
            // it; only when their direct parent matches is the comparison refined by dispatching
            // on that parent, otherwise they compare equal.
            var propX = scriptX.Parent;
            var propY = scriptY.Parent;
            return Equals(propX, propY) ? CompareScriptsSameParentDynamic(scriptX, scriptY, (dynamic)propX) : 0;
        }

        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, IPropertyContainer container)
        {
            // Same refinement as for datapool items: the direct parent of each script decides, and
            // different direct parents give 0.
            var propX = scriptX.Parent;
            var propY = scriptY.Parent;
            return Equals(propX, propY) ? CompareScriptsSameParentDynamic(scriptX, scriptY, (dynamic)propX) : 0;
        }
        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, IWidgetProperty property)
        {
            // Same refinement for widget properties, dispatching on the scripts' shared direct
            // parent when there is one.
            var propX = scriptX.Parent;
            var propY = scriptY.Parent;
            return Equals(propX, propY) ? CompareScriptsSameParentDynamic(scriptX, scriptY, (dynamic)propX) : 0;
        }

        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, IState state)
        {
            // X is placed first only when it is the state's enter action; any other X is placed
            // after Y.
            if (Equals(scriptX, state.EnterAction))
            {
                return -1;
            }
            return 1;
        }

        private int CompareScriptsSameParentDynamic(IScriptFunction scriptX, IScriptFunction scriptY, ITransitionBase transition)
        {
            // The transition's condition script is placed before any other script of that
            // transition.
            if (Equals(scriptX, transition.GetCondition()))
            {
                return -1;
            }
            return 1;
        }

        private int CompareParentsSameOrder(IModelPart scriptParentX, IModelPart scriptParentY)
        {
            // Names go through StrCmpLogicalW, which compares digit runs as numbers, so "State2"
            // sorts before "State10".
            var nameCompare = ComparePathNames(scriptParentX, scriptParentY, (modelPart, context) => modelPart.ToElementName(context));
            if (nameCompare != 0)
            {
                return nameCompare;
            }

            // Element names can repeat across the model, so the full name is used as the second
            // key.
            var pathCompare = ComparePathNames(scriptParentX, scriptParentY, (modelPart, context) => modelPart.ToFullName(context));
            if (pathCompare != 0)
            {
                return pathCompare;
            }

            // Otherwise, we rely on the uniqueness of object address in current search result set
            return scriptParentX.GetHashCode().CompareTo(scriptParentY.GetHashCode());
        }

        private int ComparePathNames(IModelPart scriptParentX, IModelPart scriptParentY, Func<IModelPart, IProjectContext, string> nameGetter)
        {
            string nameX = nameGetter(scriptParentX, _projectContext);
            string nameY = nameGetter(scriptParentY, _projectContext);
            return WinApi.StrCmpLogicalW(nameX, nameY);
        }

        private int GetParentOrder(object scriptParent)
        {
            // A script with no parent gets order 0 and therefore sorts before states.
            return scriptParent == null ? 0 : GetParentOrderDynamic((dynamic)scriptParent);
        }

        private int GetParentOrderDynamic(object parent)
        {
            return ORDER_OTHER;
        }

        private int GetParentOrderDynamic(IStateBase parent)
        {
            return ORDER_STATE;
        }

        private int GetParentOrderDynamic(ITransitionBase parent)
        {
            return ORDER_TRANSITION;
        }

        private int GetParentOrderDynamic(IWidgetProperty parent)
        {
            return ORDER_PROPERTY;
        }

        private int GetParentOrderDynamic(IDpItem datapoolItem)
        {
            return ORDER_DATAPOOL;
        }

        private int GetScriptOrder(IScriptFunction script, IScriptedValue scriptedValue)
        {
            // Checks run in a fixed order and the first slot that matches decides; a script in
            // none of the slots gets 10 and goes last.
            if (Equals(scriptedValue.Read, script))
            {
                return SCRIPT_ORDER_READ;
            }
            if (Equals(scriptedValue.Write, script))
            {
                return SCRIPT_ORDER_WRITE;
            }
            if (Equals(scriptedValue.OnTrigger, script))
            {
                return SCRIPT_ORDER_ONTRIGGER;
            }
            return SCRIPT_ORDER_DEFAULT;
        }

        private int GetScriptOrder(IScriptFunction script, IScriptedListValue scriptedListValue)
        {
            if (Equals(scriptedListValue.Read, script))
            {
                return SCRIPT_ORDER_READ;
            }
            if (Equals(scriptedListValue.Write, script))
            {
                return SCRIPT_ORDER_WRITE;
            }
            // Length exists only on list values, which is why lists have their own overload.
            if (Equals(scriptedListValue.Length, script))
            {
                return SCRIPT_ORDER_LENGTH;
            }
            if (Equals(scriptedListValue.OnTrigger, script))
            {
                return SCRIPT_ORDER_ONTRIGGER;
            }
            return SCRIPT_ORDER_DEFAULT;
        }
    }
}
