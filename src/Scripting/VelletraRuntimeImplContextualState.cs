/*
 * Defines permission profiles, each implementing IVelletraRuntimeImplContextualState as seven
 * boolean flags. One class has settable flags that all start as true. The other four fix their
 * values with expression-bodied getters, so their instances cannot be changed and differ only in
 * which flags are on.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Google.Protobuf;
using Jint;
using Jint.Native;

namespace Velletra.HoloScript.Runtime
{
    /// <summary>
    /// This is the only profile whose flags can change after construction; a new instance allows
    /// all seven until a caller turns some off.
    /// </summary>
    public class VelletraRuntimeImplContextualState : IVelletraRuntimeImplContextualState
    {
        public bool allowJournalOperations { get; set; } = true;

        public bool allowTransientOperations { get; set; } = true;
        public bool allowSetupFunctions { get; set; } = true;
        public bool allowStartStateMachine { get; set; } = true;
        public bool allowPropertyGenRegistration { get; set; } = true;
        public bool allowPropertyBinding { get; set; } = true;
        public bool allowStandaloneTriggerSetup { get; set; } = true;
    }

    /// <summary>
    /// Turns on every setup-style flag (setup functions, state machine start, property generation,
    /// binding, standalone triggers) and turns off journal and transient operations.
    /// </summary>
    public class VelletraRuntimeImplContextualStateForInit : IVelletraRuntimeImplContextualState
    {
        public bool allowJournalOperations => false;
        public bool allowTransientOperations => false;
        public bool allowSetupFunctions => true;
        public bool allowStartStateMachine => true;
        public bool allowPropertyGenRegistration => true;
        public bool allowPropertyBinding => true;
        public bool allowStandaloneTriggerSetup => true;
    }

    /// <summary>
    /// Matches the Init profile except that allowSetupFunctions is false, so this profile is one
    /// flag narrower.
    /// </summary>
    public class VelletraRuntimeImplContextualStateForSetupLive : IVelletraRuntimeImplContextualState
    {
        public bool allowJournalOperations => false;
        public bool allowTransientOperations => false;
        public bool allowSetupFunctions => false;
        public bool allowStartStateMachine => true;
        public bool allowPropertyGenRegistration => true;
        public bool allowPropertyBinding => true;
        public bool allowStandaloneTriggerSetup => true;
    }

    /// <summary>
    /// This is the exact inverse of the Init profile: only journal and transient operations are
    /// allowed.
    /// </summary>
    public class VelletraRuntimeImplContextualStateForOpsOnly : IVelletraRuntimeImplContextualState
    {
        public bool allowJournalOperations => true;
        public bool allowTransientOperations => true;
        public bool allowSetupFunctions => false;
        public bool allowStartStateMachine => false;
        public bool allowPropertyGenRegistration => false;
        public bool allowPropertyBinding => false;
        public bool allowStandaloneTriggerSetup => false;
    }

    /// <summary>
    /// Every flag is false, the same result as setting all seven properties of the settable profile
    /// to false.
    /// </summary>
    public class VelletraRuntimeImplContextualStateNothing : IVelletraRuntimeImplContextualState
    {
        public bool allowJournalOperations => false;

        public bool allowTransientOperations => false;
        public bool allowSetupFunctions => false;
        public bool allowStartStateMachine => false;
        public bool allowPropertyGenRegistration => false;
        public bool allowPropertyBinding => false;
        public bool allowStandaloneTriggerSetup => false;
    }
}
