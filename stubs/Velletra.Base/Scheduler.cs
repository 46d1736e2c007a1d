// Stand-in for the platform library Velletra.Base (Scheduler): written from src's callers.
using System;
using System.Collections.Generic;
using System.Threading;
using Velletra.Base.Core;
using Velletra.Base.Settings;

namespace Velletra.Base.Scheduler
{
    public interface IScheduler
    {
        IDisposable InsertTaskImmediate(Action task, string name);
        void RemoveTask(IDisposable handle);
    }

    // Single-threaded scheduler pumped by the host. Work may be queued from any thread; it only runs inside Pump(),
    // in order of due time then insertion. The clock (seconds) only moves through SetTime/Advance.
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
        private readonly Setting<double> clock;
        private long seq;

        public HostScheduler(double startTime = 0) { clock = new Setting<double>(startTime); }

        public double Time => clock.Value;
        public IReadonlySetting<double> Clock => clock;

        public void SetTime(double seconds) => clock.Value = seconds;
        public void Advance(double seconds) => clock.Value = clock.Value + seconds;

        public IDisposable InsertTaskImmediate(Action task, string name) => InsertTaskAt(double.NegativeInfinity, task, name);
        public IDisposable InsertTaskDelayed(double delaySeconds, Action task, string name) => InsertTaskAt(Time + delaySeconds, task, name);

        public IDisposable InsertTaskAt(double time, Action task, string name)
        {
            var t = new ScheduledTask { Work = task, Name = name, Due = time };
            lock (gate)
            {
                queue.Enqueue(t, (time, seq++));
                Monitor.PulseAll(gate);
            }
            return t;
        }

        public void RemoveTask(IDisposable handle) => handle?.Dispose();

        public int PendingCount
        {
            get { lock (gate) return queue.Count; }
        }

        public bool HasDueWork
        {
            get { lock (gate) return queue.TryPeek(out _, out var p) && p.Item1 <= Time; }
        }

        // Blocks up to timeoutMs until something is queued (e.g. an HTTP completion); true when work is queued.
        public bool WaitForWork(int timeoutMs)
        {
            lock (gate)
            {
                if (queue.Count > 0) return true;
                Monitor.Wait(gate, timeoutMs);
                return queue.Count > 0;
            }
        }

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
