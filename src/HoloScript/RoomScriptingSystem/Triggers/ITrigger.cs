/*
 * Contract for a trigger with a construct, activate, deactivate and deconstruct lifecycle and an
 * event that delivers a JsValue.
 */
using Jint.Native;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    public interface ITrigger
    {
        event EventHandler<JsValue> trigger;

        void Construct();
        void Activate(bool isReactivationAfterTrigger = false);
        void Deactivate();
        void Deconstruct();
    }
}
