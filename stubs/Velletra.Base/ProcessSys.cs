// Stand-in for the platform library Velletra.Base (ProcessSys): written from src's callers.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.Math;

namespace Velletra.Base.ProcessSys
{
    public enum MessageSeverity { Info, Warning, Error }

    public class ReportMessage
    {
        public MessageSeverity Severity { get; }
        public string Text { get; }
        public Exception Exception { get; }

        public ReportMessage(MessageSeverity severity, string text, Exception exception = null)
        {
            Severity = severity;
            Text = text;
            Exception = exception;
        }

        public override string ToString() => $"[{Severity}] {Text}";
    }

    // Thread-safe message sink. Hosts listen to MessageAdded.
    public class MessagesReport
    {
        private readonly List<ReportMessage> messages = new List<ReportMessage>();
        private readonly List<MessagesReport> writeTo = new List<MessagesReport>();

        public event Action<ReportMessage> MessageAdded;

        public void Info(string message) => Add(new ReportMessage(MessageSeverity.Info, message));
        public void Warning(string message) => Add(new ReportMessage(MessageSeverity.Warning, message));
        public void Error(string message, Exception exc = null) => Add(new ReportMessage(MessageSeverity.Error, message, exc));

        public void Add(ReportMessage m)
        {
            MessagesReport[] targets;
            lock (messages)
            {
                messages.Add(m);
                targets = writeTo.ToArray();
            }
            MessageAdded?.Invoke(m);
            foreach (var t in targets) t.Add(m);
        }

        // From now on every message of this report is also written into target (earlier ones are copied over).
        public void BindWriterTo(MessagesReport target)
        {
            ReportMessage[] existing;
            lock (messages)
            {
                if (target == null || target == this || writeTo.Contains(target)) return;
                writeTo.Add(target);
                existing = messages.ToArray();
            }
            foreach (var m in existing) target.Add(m);
        }
    }

    public class ProgressStep
    {
        public string Name { get; }
        public string Description { get; }
        public Span? Span { get; }

        public ProgressStep(string name, string description = null, Span? span = null)
        {
            Name = name;
            Description = description;
            Span = span;
        }

        public override string ToString() => Name;
    }

    public interface IProgressStack
    {
        IDisposable Push(ProgressStep step);
    }

    public class ProgressStack : IProgressStack
    {
        private readonly List<ProgressStep> steps = new List<ProgressStep>();

        public IDisposable Push(ProgressStep step)
        {
            lock (steps) steps.Add(step);
            return new DelegatedDisposalHelper(() => { lock (steps) steps.Remove(step); });
        }
    }

    public interface IProcessFeedback
    {
    }

    public interface IProcessTaskHandle<T>
    {
        Task<T> Task { get; }
    }

    // A unit of work: Setup supplies an async body (run by Run(), e.g. from a ProcessPipeline);
    // a reporting-only task is finished by ConcludeReporting. Task completes with the result.
    public class ProcessTask<T> : IProcessFeedback, IProcessTaskHandle<T>
    {
        private readonly TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
        private Func<IProcessFeedback, Task<T>> work;
        private readonly ProgressStack progress = new ProgressStack();

        public string Name { get; }
        public ProgressStep RootStep { get; private set; }
        public MessagesReport Messages { get; } = new MessagesReport();
        public IProgressStack Progress => progress;
        public Task<T> Task => tcs.Task;

        public ProcessTask(string name) { Name = name; }

        public void Setup(Func<IProcessFeedback, Task<T>> work, ProgressStep step)
        {
            this.work = work;
            RootStep = step;
        }

        public void SetupReportingOnly(ProgressStep step)
        {
            work = null;
            RootStep = step;
        }

        public void ConcludeReporting(T result) => tcs.TrySetResult(result);

        public IProcessTaskHandle<T> GenerateHandle() => this;

        public async Task<T> Run()
        {
            if (work == null || tcs.Task.IsCompleted) return await tcs.Task;
            try
            {
                using (RootStep != null ? progress.Push(RootStep) : null)
                {
                    tcs.TrySetResult(await work(this));
                }
            }
            catch (Exception e)
            {
                Messages.Error($"{Name} failed: {e.Message}", e);
                tcs.TrySetException(e);
            }
            return await tcs.Task;
        }
    }

    // Runs enqueued tasks in enqueue order, at most `concurrency` at a time, once BeginIssuing was called.
    // A task's body starts on the thread that enqueued it or that finished the previous one.
    public class ProcessPipeline<T>
    {
        private readonly object gate = new object();
        private readonly Queue<ProcessTask<T>> queue = new Queue<ProcessTask<T>>();
        private int running;
        private bool issuing;

        public int Concurrency { get; }
        public bool Ordered { get; }
        public string Name { get; }

        public ProcessPipeline(int concurrency, bool ordered, string name)
        {
            Concurrency = System.Math.Max(1, concurrency);
            Ordered = ordered;
            Name = name;
        }

        public void BeginIssuing()
        {
            lock (gate) issuing = true;
            Issue();
        }

        public void Enqueue(ProcessTask<T> task, object arg)
        {
            lock (gate) queue.Enqueue(task);
            Issue();
        }

        private void Issue()
        {
            while (true)
            {
                ProcessTask<T> t;
                lock (gate)
                {
                    if (!issuing || running >= Concurrency || queue.Count == 0) return;
                    t = queue.Dequeue();
                    running++;
                }
                System.Threading.Tasks.Task r;
                try { r = t.Run(); }
                catch (Exception) { r = System.Threading.Tasks.Task.CompletedTask; }
                r.ContinueWith(_ =>
                {
                    lock (gate) running--;
                    Issue();
                }, TaskContinuationOptions.ExecuteSynchronously);
            }
        }
    }
}
