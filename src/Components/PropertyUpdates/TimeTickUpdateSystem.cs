/*
 * Runs one-shot callbacks on the next change of a time property. The constructor looks up that
 * scalar property by a well-known generator id and hooks its current value, and Shutdown disposes
 * the hook. Each change snapshots the pending callbacks, clears the list and then invokes them, so
 * a callback fires once and must call OnNext again to fire on a later tick.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Base.Core;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents
{
    public class TimeTickUpdateSystem
    {
        private ScriptingSystem sys;
        private IScalarProperty time;
        IDisposable timeHook;
        List<Action> onTime = new List<Action>();

        public TimeTickUpdateSystem(ScriptingSystem sys)
        {
            this.sys = sys;

            time = sys.PropertiesRoot.SearchForScalarProperty(WellKnownGeneratorVariables.TimeId);
            timeHook = time.Current.Hook(TimeChanged);
        }

        private void TimeChanged()
        {
            // The snapshot is taken before clearing so a callback that calls OnNext while running
            // adds to the fresh list instead of the array being iterated; that registration waits
            // for the following tick.
            var current = onTime.ToArray();
            onTime.Clear();

            foreach(var v in current)
            {
                v?.Invoke();
            }
        }

        public IDisposable OnNext(Action act)
        {
            onTime.Add(act);
            return new DelegatedDisposalHelper(() => { onTime.Remove(act); });
        }

        public void Shutdown()
        {
            timeHook?.Dispose();
        }
    }
}
