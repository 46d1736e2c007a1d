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
    // in order of due time then insertion. The clock (seconds) only moves through Advance.
    public class HostScheduler : IScheduler
    {
        private class ScheduledTask : IDisposable
        {
            public Action Work;
            public string Name;
            public double Due;
            public bool Cancelled;
            public void Dispose() => Cancelled = true;
        }

        private readonly object gate = new object();
        private readonly PriorityQueue<ScheduledTask, (double, long)> queue = new PriorityQueue<ScheduledTask, (double, long)>();
        private long seq;

        public double Time { get; private set; }

        public void Advance(double seconds) => Time += seconds;

        public IDisposable InsertTaskImmediate(Action task, string name) => InsertTaskAt(double.NegativeInfinity, task, name);

        private IDisposable InsertTaskAt(double time, Action task, string name)
        {
            var t = new ScheduledTask { Work = task, Name = name, Due = time };
            lock (gate)
                queue.Enqueue(t, (time, seq++));
            return t;
        }

        public void RemoveTask(IDisposable handle) => handle?.Dispose();

        // Runs every task due at the current time, including those queued meanwhile; returns how many ran.
        // A task that throws is reported through DebugOutput and the pump goes on.
        public int Pump()
        {
            int ran = 0;
            while (true)
            {
                ScheduledTask t;
                lock (gate)
                {
                    if (!queue.TryPeek(out t, out var p) || p.Item1 > Time) break;
                    queue.Dequeue();
                }
                if (t.Cancelled) continue;
                t.Cancelled = true;
                try { t.Work?.Invoke(); }
                catch (Exception e) { DebugOutput.Info($"Scheduled task '{t.Name}' failed: {e}"); }
                ran++;
            }
            return ran;
        }
    }
}
