/*
 * Seven read-only boolean flags, handed to scripts as the runtime ctx value through its JS
 * conversion, each gating one capability named by its property.
 */
namespace Velletra.HoloScript.Runtime
{
    [JsBindInterface]
    public interface IVelletraRuntimeImplContextualState
    {
        [JsBindProperty] bool allowJournalOperations { get; }
        [JsBindProperty] bool allowTransientOperations { get; }
        [JsBindProperty] bool allowSetupFunctions { get; }
        [JsBindProperty] bool allowStartStateMachine { get; }
        [JsBindProperty] bool allowPropertyGenRegistration { get; }
        [JsBindProperty] bool allowPropertyBinding { get; }
        [JsBindProperty] bool allowStandaloneTriggerSetup { get; }
    }
}
