/*
 * A live script component implementing the IScriptLiveComponent lifecycle. Initialize receives the
 * script context but stores no reference to it and sets up no state.
 */
using Velletra.Comm.Prop;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StateMachine
{
    public class ScriptStateMachine : IScriptLiveComponent
    {
        public void Initialize(ILiveScript scriptContext)
        {
        }

        public void Terminate()
        {
            throw new NotImplementedException();
        }

        public void Shutdown()
        {
            throw new NotImplementedException();
        }
    }
}
