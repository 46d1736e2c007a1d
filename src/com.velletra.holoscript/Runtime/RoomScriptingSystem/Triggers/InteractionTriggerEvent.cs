/*
 * Data carrier for one interaction trigger firing: it holds the trigger, the ray intersection, a
 * free-form interactor type string and the modifier state, each marked with JsBindProperty.
 */
using Velletra.Base;
using Velletra.HoloScript.Runtime.Data;
using Jint.Native;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    [JsBindInterface]
    public class InteractionTriggerEvent
    {
        [JsBindProperty]
        public InteractionTrigger trigger { get; set; }

        [JsBindProperty]
        public RayIntersection intersection { get; set; }

        /// <summary>
        /// Plain string with no set of allowed values enforced in this class.
        /// </summary>
        [JsBindProperty]
        public string interactorType { get; set; }

        [JsBindProperty]
        public InteractorModifierState modifiers { get; set; }
    }
}
