/*
 * Adapts JavaScript callbacks run through Jint into ICustomFunction<T> generators in three styles:
 * a direct function computed on each evaluation, a stateful begin/generate/end trio, and a web
 * request polled on a time schedule. The direct and stateful adapters hand themselves out from
 * AcquireFunction, so their current value and script state live on the generator object itself.
 * The web-request generator instead hands out a separate ScriptedCustomFunctionWebRequest, and
 * that object holds the polling state. Before a script call, sub-generator inputs become a JS
 * object; the direct and stateful adapters also put the previous result in its "currentValue"
 * field. Web responses are applied on the scripting scheduler, and Evaluate returns the last
 * stored value until the next poll is due.
 */
using System;
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Runtime;
using System.Text.Json;
using Velletra.Base.Collections;
using Velletra.HoloScript.Runtime.PV;
using Velletra.HoloScript.Runtime.Web;
using Jint.Native.Json;
using Jint.Native.Object;


namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Calls one script function per evaluation, and the script sees its own previous result
    /// through the currentValue field.
    /// </summary>
    public class ScriptedCustomGeneratorFunctionDirect<T, TMetadata> : AScriptedCustomGeneratorFunction<T, TMetadata>, ICustomFunction<T>
    {
        private Func<JsValue, T> scriptFn;

        public ScriptedCustomGeneratorFunctionDirect(ScriptingSystem sys, Func<JsValue, T> scriptFn, Func<TMetadata, bool> assignableFn, JsValue defaultGenerators, GeneratorTypeMetadata typeMeta) : base(sys, assignableFn, defaultGenerators, typeMeta)
        {
            this.scriptFn = scriptFn;
        }

        /// <summary>
        /// Returns itself, so every caller that acquires it shares the same currentValue.
        /// </summary>
        public override void AcquireFunction(ref ICustomFunction<T> fn)
        {
            fn = this;
        }

        private T currentValue;
        public void SetCurrentValue(T t)
        {
            currentValue = t;
        }

        public void Begin(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx)
        {

        }

        public T Evaluate(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx)
        {
            // With no default sub-generators the script gets undefined, and its result is returned
            // without being stored, so currentValue keeps whatever was last set.
            if ((defaultGenerators?.Count ?? 0) <= 0)
                return scriptFn(JsValue.Undefined);

            var subgensObj = BuildSubGensJsValue(subgens, ctx);

            subgensObj.Set("currentValue", new Maybe<T>(currentValue).ToJs(sys.Engine));

            currentValue = scriptFn(subgensObj);
            return currentValue;
        }

        public void End()
        {
        }

        public event EventHandler ValueChanged;
    }

    /// <summary>
    /// Runs a script lifecycle: beginFn returns opaque data that is handed to each generateFn call
    /// and finally to endFn, and the script can replace that data between evaluations through the
    /// trigger callback it receives from beginFn.
    /// </summary>
    public class ScriptedCustomGeneratorFunctionStateful<T, TMetadata> : AScriptedCustomGeneratorFunction<T, TMetadata>, ICustomFunction<T>
    {
        private Func<JsValue, PropertyId, Action<JsValue>, JsValue> beginFn;
        private Func<JsValue, JsValue, T> generateFn;
        private Action<JsValue> endFn;

        public ScriptedCustomGeneratorFunctionStateful(ScriptingSystem sys, Func<TMetadata, bool> assignableFn, JsValue defaultGenerators, GeneratorTypeMetadata typeMeta, Func<JsValue, PropertyId, Action<JsValue>, JsValue> beginFn, Func<JsValue, JsValue, T> generateFn, Action<JsValue> endFn) : base(sys, assignableFn, defaultGenerators, typeMeta)
        {
            this.beginFn = beginFn;
            this.generateFn = generateFn;
            this.endFn = endFn;
        }

        public override void AcquireFunction(ref ICustomFunction<T> fn)
        {
            fn = this;
        }

        private T currentValue;

        public void SetCurrentValue(T t)
        {
            currentValue = t;
        }

        /// <summary>
        /// Opaque script data, set by beginFn or the trigger hook and passed back to generateFn and
        /// endFn.
        /// </summary>
        private JsValue internalData = JsValue.Undefined;

        public void Begin(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx)
        {
            var subgensObj = BuildSubGensJsValue(subgens, ctx);

            subgensObj.Set("currentValue", new Maybe<T>(currentValue).ToJs(sys.Engine));

            // Without a context the script receives PropertyId.Empty.
            var propertyId = ctx?.PropertyContext ?? PropertyId.Empty;

            // RecvTriggerHook is the callback the script can call later to swap in new data.
            var dataFromBegin = beginFn(subgensObj, propertyId, RecvTriggerHook);
            internalData = dataFromBegin;
            // Set only after beginFn returns, so a trigger fired during the first beginFn is
            // dropped, and internalData ends up as beginFn's return value either way.
            began = true;
        }

        private void RecvTriggerHook(JsValue obj)
        {
            // Triggers that arrive before Begin or after End are ignored.
            if (!began)
                return;

            internalData = obj;
            // Listeners are notified only after internalData is replaced, so an evaluation they
            // start sees the new data.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private bool began = false;

        public T Evaluate(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx)
        {
            // Before Begin, or after End, no script runs and default(T) is returned.
            if (!began)
                return default(T);

            var subgensObj = BuildSubGensJsValue(subgens, ctx);

            subgensObj.Set("currentValue", new Maybe<T>(currentValue).ToJs(sys.Engine));

            currentValue = generateFn(subgensObj, internalData);
            return currentValue;
        }

        public void End()
        {
            if (!began)
                return;

            // Cleared before endFn runs, so any trigger the script fires during cleanup is
            // dropped.
            began = false;

            endFn?.Invoke(internalData);
        }

        public event EventHandler ValueChanged;
    }

    /// <summary>
    /// Per-caller polling state for a web-request generator: it records when the last request was
    /// issued and when the next is due, and holds the most recent result or error.
    /// </summary>
    public class ScriptedCustomFunctionWebRequest<T, TMetadata> : ICustomFunction<T>
    {
        private readonly ScriptingSystem sys;
        public ScriptedCustomGeneratorFunctionWebRequest<T, TMetadata> SourceGeneratorFunc { get; }
        public ScriptedCustomFunctionWebRequest(ScriptingSystem sys, ScriptedCustomGeneratorFunctionWebRequest<T, TMetadata> src, Maybe<T> defaultValue)
        {
            this.sys = sys;
            SourceGeneratorFunc = src;
            this.liveValue = defaultValue;
        }

        public void SetCurrentValue(T t)
        {

        }

        public void Begin(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx)
        {


        }

        /// <summary>
        /// lastTime is the generator time when the current request was issued; nextTime is null
        /// while a request is pending and set once its result is stored.
        /// </summary>
        private double? lastTime = null;
        private double? nextTime = null;

        public T Evaluate(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext context)
        {
            // The time scalar must be present in the context; the owning generator lists it as a
            // default dependency.
            var time = context.FindScalar(WellKnownGeneratorVariables.TimeId).ValueOrThrow();

            // The first evaluation always polls.
            if (!lastTime.HasValue)
            {
                lastTime = time;
                DoPollValue(subgens, context);
            }
            else if (nextTime.HasValue && time > nextTime.Value)
            {
                // Clearing nextTime blocks further polls until this request's result is stored, so
                // requests never overlap.
                nextTime = null;
                lastTime = time;
                DoPollValue(subgens, context);
            }

            // Until the first result arrives this is the default value given at construction; a
            // stored error Maybe goes through ValueOrThrow.
            return liveValue.ValueOrThrow();
        }

        public void End()
        {
        }

        public event EventHandler ValueChanged;

        private void DoPollValue(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext context)
        {
            var aggregatedSubGen = BuildAggregatedSubGenerators(subgens, context);

            WebRequestRequestInfo requestInfo;
            try
            {
                requestInfo = SourceGeneratorFunc.BuildRequest(aggregatedSubGen);
            }
            catch (Exception e)
            {
                // A script error while building the request is stored as the value, and the
                // request is retried after 1 second of generator time.
                FinalizePolledValue(new Maybe<T>(default(T), e), 1);
                return;
            }

            sys.WebRequestQueue.IssueWebRequest(requestInfo).Task.ContinueWith(t =>
            {
                // The continuation may run on another thread, so interpretation and state updates
                // are moved onto the scripting scheduler.
                sys.Scheduler.InsertTaskImmediate(() =>
                {
                try
                {
                    // t.Result throws if the request task faulted, so transport failures land in
                    // the same catch as script errors.
                    var interpretation = SourceGeneratorFunc.InterpretResponse(aggregatedSubGen, t.Result);
                    // If the script gives no PollAfterSeconds, the next poll comes 24*3600 = 86400
                    // seconds later.
                    FinalizePolledValue(new Maybe<T>(interpretation.Value), interpretation.PollAfterSeconds ?? 24 * 3600);
                }
                catch (Exception e)
                {
                    // Failed requests or interpretations are retried after 5 seconds.
                    FinalizePolledValue(new Maybe<T>(default(T), e), 5);
                }
                }, nameof(DoPollValue));
            });
        }

        protected void FinalizePolledValue(Maybe<T> val, double repollTimer)
        {
            this.liveValue = val;
            // Measured from when the request was issued, not when it completed: a request issued
            // at time 10 with a 30-second delay gives nextTime 40, and the first Evaluate with a
            // time above 40 polls again.
            this.nextTime = (lastTime ?? 0) + repollTimer;
        }

        private Maybe<T> liveValue;

        private JsValue BuildAggregatedSubGenerators(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx)
        {
            // With no declared sub-generators the request script receives undefined.
            if ((SourceGeneratorFunc.DefaultGenerators?.Count ?? 0) <= 0)
                return JsValue.Undefined;

            var obj = new JsObject(sys.Engine);

            for (int i = 0; i < SourceGeneratorFunc.DefaultGenerators.Count; i++)
            {
                CustomGeneratorSubGenEntry entry;

                // Slots the caller didn't supply fall back to the default at the same index;
                // caller entries beyond the defaults are ignored.
                if (i >= subgens.Count)
                    entry = SourceGeneratorFunc.DefaultGenerators[i];
                else
                    entry = subgens[i];

                // SubGeneratorFieldNames needs an entry for every default slot.
                var fieldName = SourceGeneratorFunc.SubGeneratorFieldNames[i];

                obj.Set(fieldName, entry.generator.GenerateToJs(ctx, sys.Engine), true);
            }

            return obj;
        }
    }

    /// <summary>
    /// Result of interpreting a response: the value, plus an optional delay before the next poll,
    /// where null means one day.
    /// </summary>
    public class WebRequestPolledInterpretation<T>
    {
        public T Value { get; set; }
        public double? PollAfterSeconds { get; set; }
    }

    public class ScriptedCustomGeneratorFunctionWebRequest<T, TMetadata> : AScriptedCustomGeneratorFunction<T, TMetadata>
    {
        private readonly T defaultValue;
        public Func<JsValue, WebRequestRequestInfo> BuildRequest { get; }
        public Func<JsValue, WebRequestResponse, WebRequestPolledInterpretation<T>> InterpretResponse { get; }
        public List<string> SubGeneratorFieldNames => subGeneratorFieldNames;

        /// <summary>
        /// Created once on first read and then reused, so every enumeration reports the same time
        /// reference, which makes the time scalar read by Evaluate a dependency.
        /// </summary>
        private ScalarGeneratorRef timeGeneratorToPresentAsDependency = null;
        public override IEnumerable<IGenerator> DefaultDependencies => base.DefaultDependencies.And(
            timeGeneratorToPresentAsDependency ??= new ScalarGeneratorRef(WellKnownGeneratorVariables.TimeId));

        public ScriptedCustomGeneratorFunctionWebRequest(ScriptingSystem sys, Func<JsValue, WebRequestRequestInfo> buildRequest, Func<JsValue, WebRequestResponse, WebRequestPolledInterpretation<T>> interpretResponse, Func<TMetadata, bool> assignableFn, JsValue defaultGenerators, GeneratorTypeMetadata typeMeta, T defaultValue) : base(sys, assignableFn, defaultGenerators, typeMeta)
        {
            this.defaultValue = defaultValue;
            BuildRequest = buildRequest;
            InterpretResponse = interpretResponse;
        }
        public override void AcquireFunction(ref ICustomFunction<T> fn)
        {
            // An existing function is kept only if it is this generator's own web-request
            // function; otherwise it is replaced by a fresh one, which polls on its first Evaluate
            // and serves defaultValue until a result arrives.
            if (fn == null || !(fn is ScriptedCustomFunctionWebRequest<T, TMetadata> concreteFn) || concreteFn.SourceGeneratorFunc != this)
                fn = new ScriptedCustomFunctionWebRequest<T, TMetadata>(sys, this, new Maybe<T>(defaultValue));
        }
    }
}
