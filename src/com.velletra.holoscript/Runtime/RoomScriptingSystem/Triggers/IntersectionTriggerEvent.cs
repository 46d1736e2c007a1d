using Velletra.Comm.Prop;
using Velletra.Base;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    [JsBindInterface]
    public class IntersectionTrigger
    {
        public const string IntersectionType_Any = "anyintersection";
        public const string IntersectionType_All = "allintersecting";
        public const string IntersectionType_None = "nointersections";
        public const string IntersectionType_State = "state";

        [JsBindProperty]
        public string mode { get; set; }

        /// <summary>
        /// For matching intersectin event fires once
        /// For in/out events fires once the required time has been met
        /// </summary>
        [JsBindProperty]
        public float? requiredTime { get; set; }

        /// <summary>
        /// Modifies the intersection distance tests, min distance
        /// </summary>
        [JsBindProperty]
        public float? distanceModifier { get; set; }
    }

    [JsBindInterface]
    public class IntersectionTriggerEvent
    {
        [JsBindProperty]
        public IntersectionTrigger trigger { get; set; }

        /// <summary>
        /// List of atoms referenced by the query A
        /// </summary>
        [JsBindProperty]
        public PropertyId[] intersectorsA { get; set; }

        /// <summary>
        /// List of atoms referenced by the query B
        /// </summary>
        [JsBindProperty]
        public PropertyId[] intersectorsB { get; set; }

        /// <summary>
        /// Shortest distance between ALL intersectors, zero means they were touching
        /// </summary>
        [JsBindProperty]
        public float? closestDistance { get; set; }
    }
}
