using Velletra.Base;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    [JsBindInterface]
    public class SelectorSetTrigger
    {
        /// <summary>
        /// Nullable, like the two flags below, so an unset value stays distinct from zero or false;
        /// nothing in this class supplies a default.
        /// </summary>
        [JsBindProperty]
        public float? bufferedSeconds { get; set; }

        [JsBindProperty]
        public bool? watchWhileInactive { get; set; }

        [JsBindProperty]
        public bool? fireImmediately { get; set; }
    }

    /// <summary>
    /// Event for a change in a set of property views: it reports the full current set, the newly
    /// added views, and only the ids of the removed ones.
    /// </summary>
    [JsBindInterface]
    public class SelectorSetTriggerEvent
    {
        [JsBindProperty]
        public SelectorSetTrigger trigger { get; set; }

        [JsBindProperty]
        public PropertyView[] allViews { get; set; }

        [JsBindProperty]
        public PropertyView[] addedViews { get; set; }

        /// <summary>
        /// Removed entries are given as ids rather than as full views.
        /// </summary>
        [JsBindProperty]
        public PropertyId[] removedViewIds { get; set; }
    }
}
