/*
 * Holds four optional flags for an operation context, exposed as bound properties through the
 * JsBind attributes.
 */
namespace Velletra.HoloScript.Runtime.Op
{
    [JsBindInterface]
    public class OpContextOptions
    {
        /// <summary>
        /// Each flag is nullable, so one left unassigned stays null and can be told apart from
        /// false.
        /// </summary>
        [JsBindProperty]
        public bool? autoCommit { get; set; }

        [JsBindProperty]
        public bool? sendTransients { get; set; }

        [JsBindProperty] 
        public bool? undoable { get; set; }

        [JsBindProperty] 
        public bool? individualUndo { get; set; }
    }
}
