// Stand-in for the platform library Velletra.Base (Scheduler): written from src's callers.
using System;
using System.Collections.Generic;
using Velletra.Base.Core;

namespace Velletra.Base.Scheduler
{
    public interface IScheduler
    {
        IDisposable InsertTaskImmediate(Action task, string name);
        void RemoveTask(IDisposable handle);
    }

    // Single-threaded scheduler pumped by the host. Work may be queued from any thread; it only runs inside Pump(),
    // in the order it was queued. The clock (seconds) only moves through Advance.
    public class HostScheduler : IScheduler
    {
        private class ScheduledTask : IDisposable
        {
            public Action Work;
            public string Name;
            public bool Cancelled;
            public void Dispose() => Cancelled = true;
        }

        private readonly Queue<ScheduledTask> queue = new Queue<ScheduledTask>();

        public double Time { get; private set; }

        public void Advance(double seconds) => Time += seconds;

        public IDisposable InsertTaskImmediate(Action task, string name)
        {
            var t = new ScheduledTask { Work = task, Name = name };
            lock (queue)
                queue.Enqueue(t);
            return t;
        }

        public void RemoveTask(IDisposable handle) => handle?.Dispose();

        // Runs every queued task, including those queued meanwhile; a task that throws is reported through DebugOutput.
        public void Pump()
        {
            while (true)
            {
                ScheduledTask t;
                lock (queue)
                    if (!queue.TryDequeue(out t)) break;
                if (t.Cancelled) continue;
                t.Cancelled = true;
                try { t.Work?.Invoke(); }
                catch (Exception e) { DebugOutput.Info($"Scheduled task '{t.Name}' failed: {e}"); }
            }
        }
    }
}
