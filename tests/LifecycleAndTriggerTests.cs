/*
 * Tests module load states, the REPL's commands, setup and stop of synced components, host dialogs
 * and links, the cav.ctx flags, and the trigger builder cav.on with its value, timer, selector,
 * intersection and interaction sources. Lifecycle supplies log extraction, a way to act as another
 * client (conn-bob) through the journal, and a wrapper that removes the synchronization context.
 * Time moves only through Room.Advance, so trigger tests interleave Advance with REPL lines to
 * place changes inside or after a delay, cooldown or buffer window. Authority keys read 'repl',
 * then the id, then '-init' or '-trig'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Xunit;
using Status = Velletra.HoloScript.RoomScriptingSystem.ModuleScript.ModuleLoadStatusEnum;
using AuthEvent = Velletra.Comm.Comm.LiveTypes.OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum;

namespace Velletra.HoloScript.Tests
{
    internal static class Lifecycle
    {
        // Lines the scripts logged, in order (without the "[Info] " prefix).
        public static List<string> Logged(this TestRoom t) =>
            t.Output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("[Info] ")).Select(l => l.Substring(7)).ToList();

        // Another client (conn-bob) asking for (finalize) or taking (AuthSet) authority over a key, through the journal.
        public static void Remote(this TestRoom t, string key, int ordinal, bool finalize, string json = null)
        {
            // json defaults to an empty string because protobuf string fields reject null.
            var data = new OpUserAuthorityData { V1 = new OpUserAuthorityData.Types.V1 { AuthorityRequestedKey = key, Ordinal = ordinal, RequestorConnectionId = "conn-bob",
                CoordinationEventType = finalize ? AuthEvent.Finalize : AuthEvent.AuthSet, Payload = new UserAuthorityPayload { Json = json ?? "" } } };
            // A finalize travels as a transient journal update and an AuthSet as a journal entry,
            // both under 'authreq-' plus the key.
            if (finalize)
                t.Room.Journal.SendTransientEvent(new TransientEvent { TransientJournalUpdate = new EvTransientJournalUpdate { V1 = new EvTransientJournalUpdate.Types.V1 { UniqueId = "authreq-" + key, UserAuthorityData = data } } }, false, true);
            else
                t.Room.Journal.SendJournalEntry(new Operation { UserAuthorityData = data }, "authreq-" + key);
        }

        // The console host has no synchronization context: a module waiting for its imports resumes inline, as there.
        public static void AsInHost(Action a)
        {
            // The previous context is restored in finally, so a failing assertion inside a does
            // not leave this thread without it.
            var prev = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try { a(); }
            finally { SynchronizationContext.SetSynchronizationContext(prev); }
        }
    }

    public class LifecycleModuleTests
    {
        /// <summary>
        /// a waits, with nothing logged, until b loads, then logs 42. The handler is bound before a
        /// loads, so the first status it sees is NotPresent.
        /// </summary>
        [Fact]
        public void ModuleImportingAnotherWaitsUntilItIsLive() => Lifecycle.AsInHost(() =>
        {
            var t = new TestRoom();
            var seen = new List<Status>();
            t.Room.System.GetModuleStatus("a").Bind(s => seen.Add(s));
            t.Room.LoadModule("import { x } from 'b'; import { out } from '@velletra/runtime'; out.log('a sees ' + x);", "a");
            Assert.Equal(Status.WaitingForDependencies, t.Room.System.GetModuleStatus("a").Value);
            Assert.Empty(t.Logged());
            t.Room.LoadModule("export const x = 41 + 1;", "b");
            Assert.Equal(new[] { Status.NotPresent, Status.WaitingForDependencies, Status.Executing, Status.Live }, seen);
            Assert.Equal(Status.Live, t.Room.System.GetModuleStatus("b").Value);
            Assert.Equal(new[] { "a sees 42" }, t.Logged());
        });

        /// <summary>
        /// The syntax error is logged as an [Error] with the parser's exception, the throw during
        /// initialization as a [Warning] naming the module, and both modules end Failed.
        /// </summary>
        [Fact]
        public void FailingModulesEndInFailedWithTheErrorInTheMessages() => Lifecycle.AsInHost(() =>
        {
            var t = new TestRoom();
            t.Room.LoadModule("export const = 1;", "bad");
            t.Room.LoadModule("import { out } from '@velletra/runtime'; out.log('before'); throw new Error('boom');", "thrower");
            Assert.Equal(Status.Failed, t.Room.System.GetModuleStatus("bad").Value);
            Assert.Equal(Status.Failed, t.Room.System.GetModuleStatus("thrower").Value);
            Assert.Contains("[Error] Exception thrown during script initialization: Acornima.SyntaxErrorException: Unexpected token '='", t.Output.ToString());
            Assert.Contains("[Warning] Holoscript Error from Module Initialization 'thrower': Error: boom", t.Output.ToString());
        });

        /// <summary>
        /// After Terminate, loading b runs nothing of a, and a's status returns to NotPresent.
        /// </summary>
        [Fact]
        public void TerminatedModuleStillWaitingForItsImportNeverRuns() => Lifecycle.AsInHost(() =>
        {
            var t = new TestRoom();
            var a = t.Room.LoadModule("import { x } from 'b'; import { out } from '@velletra/runtime'; out.log('a sees ' + x);", "a");
            a.Terminate();
            t.Room.LoadModule("export const x = 1;", "b");
            Assert.Empty(t.Logged());
            Assert.Equal(Status.NotPresent, t.Room.System.GetModuleStatus("a").Value);
        });
    }

    public class LifecycleReplTests
    {
        /// <summary>
        /// Objects print as indented JSON, compared with carriage returns removed. Lines between
        /// beginmodule and endmodule print nothing and are loaded as module m at endmodule.
        /// </summary>
        [Fact]
        public async Task ReplPrintsValuesAndJsonAndBuildsModules()
        {
            var t = new TestRoom();
            Assert.Equal("3", await t.Run("1 + 2"));
            Assert.Equal("{\n  \"a\": 1,\n  \"b\": [\n    \"x\"\n  ]\n}", (await t.Run("({ a: 1, b: ['x'] })")).Replace("\r", ""));
            Assert.Equal("", await t.Run("beginmodule m"));
            Assert.Equal("", await t.Run("import { out } from '@velletra/runtime';"));
            Assert.Equal("", await t.Run("out.log('m is live');"));
            Assert.Equal("Module 'm' loaded.", await t.Run("endmodule"));
            Assert.Equal(Status.Live, t.Room.System.GetModuleStatus("m").Value);
            Assert.Equal(new[] { "m is live" }, t.Logged());
        }

        /// <summary>
        /// A misplaced beginmodule or endmodule answers with an error string, and a syntax error or
        /// an uncaught throw makes Run return null with a replline warning. The REPL keeps going,
        /// and module m still loads.
        /// </summary>
        [Fact]
        public async Task ReplMistakesAnswerWithTheirErrorAndTheReplGoesOn()
        {
            var t = new TestRoom();
            Assert.Equal("Error: Don't 'endmodule' while not mid-module.", await t.Run("endmodule"));
            Assert.Null(await t.Run("foo("));
            Assert.Contains("[Warning] Holoscript Error from replline: SyntaxError", t.Output.ToString());
            Assert.Null(await t.Run("throw new Error('nope')"));
            Assert.Contains("[Warning] Holoscript Error from replline: Error: nope", t.Output.ToString());
            await t.Run("beginmodule m");
            Assert.Equal("Error: Don't 'beginmodule' while mid-module.", await t.Run("beginmodule n"));
            Assert.Equal("Module 'm' loaded.", await t.Run("endmodule"));
            Assert.Equal("2", await t.Run("1 + 1"));
        }
    }

    public class LifecycleSetupTests
    {
        /// <summary>
        /// init's result becomes the JSON payload of an AuthSet from conn-ada-1 for key
        /// repls1-init. run then receives it, afterLoad's callback follows, and stop passes the
        /// same payload to shutdown.
        /// </summary>
        [Fact]
        public async Task SetupInitRunsUnderAuthorityThenRunThenStopRunsShutdown()
        {
            var t = new TestRoom();
            await t.Run("cav.setup(() => { out.log('init'); return { n: 1 }; }, p => out.log('run ' + p.n), p => out.log('bye ' + p.n), 's1');",
                "cav.afterLoad(() => out.log('after load'))");
            Assert.Equal(new[] { "init", "run 1", "after load" }, t.Logged());
            var auth = t.Room.Journal.Operations.Select(o => o.Op.UserAuthorityData?.V1).Single(v => v?.AuthorityRequestedKey == "repls1-init");
            Assert.Equal(("conn-ada-1", AuthEvent.AuthSet, "{\"n\":1}"), (auth.RequestorConnectionId, auth.CoordinationEventType, auth.Payload.Json));
            await t.Run("cav.stop('s1')");
            Assert.Equal("bye 1", t.Logged().Last());
        }

        /// <summary>
        /// conn-bob's AuthSet with {n:7} is already in place, so s2 runs with 7 and never calls
        /// init. s1 calls init once, getting n 1. Set up again after stop, s1 runs with the stored
        /// 1 rather than 2, so inits ends at 1.
        /// </summary>
        [Fact]
        public async Task SetupInitRunsOnceForItsKey()
        {
            var t = new TestRoom();
            t.Remote("repls2-init", 1, false, "{\"n\":7}");
            await t.Run("var inits = 0; cav.setup(() => { inits++; return { n: 1 }; }, p => out.log('s2 run ' + p.n), p => {}, 's2');");
            await t.Run("cav.setup(() => { inits++; return { n: 1 }; }, p => out.log('s1 run ' + p.n), p => out.log('bye ' + p.n), 's1');");
            await t.Run("cav.stop('s1')", "cav.setup(() => { inits++; return { n: 2 }; }, p => out.log('s1 run ' + p.n), p => out.log('bye ' + p.n), 's1');");
            await t.Run("cav.stop('s1')");
            Assert.Equal(new[] { "s2 run 7", "s1 run 1", "bye 1", "s1 run 1" }, t.Logged());
            Assert.Equal("1", await t.Run("inits"));
        }

        /// <summary>
        /// A throwing init is reported, and run still gets undefined. Two setups with id 'd' warn
        /// about the key repld, yet both run, and stop calls only the first one's shutdown.
        /// </summary>
        [Fact]
        public async Task SetupErrorsAndRepeatedIdsAreReported()
        {
            var t = new TestRoom();
            await t.Run("cav.setup(() => { throw new Error('no init'); }, p => out.log('run ' + p), p => {}, 'e');",
                "cav.setup(() => 1, p => out.log('first ' + p), p => out.log('bye first'), 'd'); cav.setup(() => 2, p => out.log('second ' + p), p => out.log('bye second'), 'd');");
            await t.Run("cav.stop('d')");
            Assert.Contains("[Warning] Holoscript Error from setup function: Error: no init", t.Output.ToString());
            Assert.Contains("[Warning] Synced script component has a non-unique uniqueid 'repld'", t.Output.ToString());
            Assert.Equal(new[] { "run undefined", "first 1", "second 2", "bye first" }, t.Logged());
        }
    }

    public class LifecycleHostUiTests
    {
        [Fact]
        public async Task LinksAndDialogsReachTheHostAndRunTheChosenCallback()
        {
            var t = new TestRoom();
            // DebugOutput writes to standard output.
            var debug = new System.IO.StringWriter();
            // Console.Out is restored in finally, whatever the two calls throw.
            var console = Console.Out;
            Console.SetOut(debug);
            try { await t.Run("cav.openSystemLink('ftp://files.example/x')", "cav.userJoinSpace('room-2', 'Go?')"); }
            finally { Console.SetOut(console); }
            Assert.Contains("OpenSystemUrl only opens absolute http or https links. Request ignored.", debug.ToString());
            Assert.Contains("[join space] room-2: Go?", t.Output.ToString());
            // The second line of each Run answers the open dialog: 'anything' closes the OK
            // dialog, and 'no' or 'yes' picks that callback. Inside the OK callback
            // allowSetupFunctions is false.
            await t.Run("cav.presentOkDialog('Saved', 'Note', () => out.log('ok ' + cav.ctx.allowSetupFunctions))", "anything");
            await t.Run("cav.presentYesNoDialog('Reset?', 'Ask', 'Yes', 'No', () => out.log('yes'), () => out.log('no'))", "no");
            await t.Run("cav.presentYesNoDialog('Reset?', 'Ask', 'Yes', 'No', () => out.log('yes'), () => out.log('no'))", "yes");
            Assert.Contains("[dialog] Note: Saved [ok]", t.Output.ToString());
            Assert.Contains("[dialog] Ask: Reset? [Yes/No]", t.Output.ToString());
            Assert.Equal(new[] { "ok false", "no", "yes" }, t.Logged());
        }
    }

    public class LifecycleContextTests
    {
        /// <summary>
        /// At the REPL's top level all seven flags are true and the container is /objects/repl. A
        /// trigger's then gets only the journal and transient operation flags. afterLoad adds
        /// property-gen, binding and standalone-trigger flags, and setup's run trades the
        /// operations for allowStartStateMachine. A module runs under /objects/ plus its name.
        /// </summary>
        [Fact]
        public async Task CtxFlagsFollowTheCallbackKindAndRunContextTheScriptsContainer()
        {
            var t = new TestRoom();
            Assert.Equal("true,true,true,true,true,true,true", await t.Run("Object.values(cav.ctx).join()"));
            Assert.Equal("/objects/repl", await t.Run("cav.runContext.currentPath"));
            const string flags = "c => Object.keys(c).filter(k => c[k]).join()";
            await t.Run($"const on = {flags}; cav.afterLoad(() => out.log('afterLoad ' + on(cav.ctx)));",
                "cav.setup(() => 0, p => out.log('run ' + on(cav.ctx)), p => {}, 'c')",
                "cav.on({ synced: false }).valueScalar('v').then(e => out.log('then ' + on(cav.ctx)))", "cav.self.v = 1", "cav.self.v = 2");
            Lifecycle.AsInHost(() => t.Room.LoadModule("import { cav, out } from '@velletra/runtime'; out.log('module ' + cav.runContext.currentPath);", "mod"));
            Assert.Equal(new[] {
                "then allowJournalOperations,allowTransientOperations",
                "afterLoad allowJournalOperations,allowTransientOperations,allowPropertyGenRegistration,allowPropertyBinding,allowStandaloneTriggerSetup",
                "run allowStartStateMachine,allowPropertyGenRegistration,allowPropertyBinding,allowStandaloneTriggerSetup",
                "module /objects/mod" }, t.Logged());
        }
    }

    public class TriggerTests
    {
        /// <summary>
        /// When the predicate throws at a=2, only that trigger skips the change; the other still
        /// fires and a keeps its value. At a=3 both fire.
        /// </summary>
        [Fact]
        public async Task APredicateThatThrowsIsReportedAndTheChangeStillLands()
        {
            var t = new TestRoom();
            await t.Run("cav.self.a = 0",
                "cav.on({ synced: false }).valueScalar('a').when(e => { if (e.value == 2) throw new Error('boom'); return true }).then(e => out.log('then ' + e.value))",
                "cav.on({ synced: false }).valueScalar('a').then(e => out.log('other ' + e.value))",
                "cav.self.a = 2", "cav.self.a = 3");
            Assert.Equal(new[] { "other 2", "then 3", "other 3" }, t.Logged());
            Assert.Contains("when(): Error: boom", t.Output.ToString());
            Assert.Equal("3", await t.Run("cav.data.prop.findScalar('a').value"));
        }

        /// <summary>
        /// Steps of 0.6 s put the clock at 0.6, 1.2, 1.8 and 2.4. The 0.5 s one-shot fires in the
        /// first step only. 'tick' first fires at 1.2, past its 1 s delay, then once per step on
        /// its 0.5 s repeat, printing its configured delay of 1. After stop('tick') another second
        /// adds nothing.
        /// </summary>
        [Fact]
        public async Task TimerFiresOnceTimePassesItsDelayAndRepeatsUntilStopped()
        {
            var t = new TestRoom();
            await t.Run("cav.on({}, 'tick').timer({ delay: 1, repeatDelay: 0.5 }).then(e => out.log('tick ' + e.trigger.delay))",
                "cav.on({ synced: false }).timer({ delay: 0.5 }).then(e => out.log('once'))");
            var at = new List<string>();
            foreach (var step in new[] { 0.6, 0.6, 0.6, 0.6 })
            {
                t.Room.Advance(step);
                at.Add(string.Join("|", t.Logged()));
            }
            await t.Run("cav.stop('tick')");
            t.Room.Advance(1);
            Assert.Equal(new[] { "once", "once|tick 1", "once|tick 1|tick 1", "once|tick 1|tick 1|tick 1" }, at);
            Assert.Equal(4, t.Logged().Count);
        }

        /// <summary>
        /// set(1) runs before any trigger exists, so only set(2) is reported, with previous and new
        /// values. The trigger given true fires at once with the current 1, which is why 'now 1'
        /// comes first; the colors 0.25 and 0.5 are n/4.
        /// </summary>
        [Fact]
        public async Task ValueTriggersFireWhenEachKindOfValueChanges()
        {
            var t = new TestRoom();
            await t.Run("const o = cav.beginAutoCommitOperations(), p = o.prop;",
                "const set = n => { p.updateScalar('sc', n); p.updateString('st', 's' + n); p.updateBoolean('bo', n > 1); p.updateVector('ve', { x: n, y: 0, z: 0 }); " +
                "p.updateColor('co', { r: n / 4, g: 0, b: 0, a: 1 }); p.updateLink('li', '/l' + n); p.updateJson('js', { n }); p.updateTransformSrt('tr', { translation: { x: n, y: 0, z: 0 } }); };",
                "set(1)",
                "const log = e => out.log(e.propertyId + ' ' + JSON.stringify(e.previousValue) + ' > ' + JSON.stringify(e.value));",
                "['Scalar sc', 'String st', 'Boolean bo', 'Vector ve', 'Color co', 'Link li', 'Json js', 'Transform tr'].map(s => s.split(' ')).forEach(([k, id]) => cav.on({ synced: false })['value' + k](id).then(log));",
                "cav.on({ synced: false }).valueScalar('sc', true).then(e => out.log('now ' + e.value))",
                "set(2)");
            var tr = "{\"startData\":{\"translation\":{\"x\":N,\"y\":0,\"z\":0},\"euler\":{\"x\":0,\"y\":0,\"z\":0},\"scale\":{\"x\":1,\"y\":1,\"z\":1}},\"updates\":[]}";
            Assert.Equal(new[] { "now 1",
                "sc 1 > 2", "now 2", "st \"s1\" > \"s2\"", "bo false > true", "ve {\"x\":1,\"y\":0,\"z\":0,\"w\":0} > {\"x\":2,\"y\":0,\"z\":0,\"w\":0}",
                "co {\"r\":0.25,\"g\":0,\"b\":0,\"a\":1} > {\"r\":0.5,\"g\":0,\"b\":0,\"a\":1}", "li \"/l1\" > \"/l2\"", "js {\"n\":1} > {\"n\":2}",
                "tr " + tr.Replace("N", "1") + " > " + tr.Replace("N", "2") }, t.Logged());
        }

        /// <summary>
        /// a=1 at 0 s is replaced by a=2 at 0.5 s: nothing is logged by 1.1 s, and 2 fires after
        /// its own second. -1 fails when() and 5 fails postWhen(). The cooldown drops b=2, which
        /// comes right after b=1. Both c triggers fire only for c=2, made while gate is true.
        /// </summary>
        [Fact]
        public async Task OptionsDelayCooldownActiveWhileAndPredicatesGateTheResponse()
        {
            var t = new TestRoom();
            await t.Run("cav.self.a = 0; cav.self.b = 0; cav.self.c = 0; cav.self.gate = false;", "const log = n => e => out.log(n + ' ' + e.value);",
                "cav.on({ synced: false, delay: 1 }).valueScalar('a').when(e => e.value > 0).postWhen(e => e.value != 5).then(log('a'))",
                "cav.on({ synced: false, cooldown: 1 }).valueScalar('b').then(log('b'))",
                "cav.on({ synced: false, activeWhile: 'gate' }).valueScalar('c').then(log('c'))",
                "cav.on({ synced: false, activeWhileExpr: \"ref('gate')\" }).valueScalar('c').then(log('cx'))",
                "cav.self.a = 1");
            t.Room.Advance(0.5);
            await t.Run("cav.self.a = 2");
            t.Room.Advance(0.6);
            Assert.Empty(t.Logged());
            t.Room.Advance(0.6);
            await t.Run("cav.self.a = -1", "cav.self.a = 5");
            t.Room.Advance(1.1);
            await t.Run("cav.self.b = 1", "cav.self.b = 2");
            t.Room.Advance(1.1);
            await t.Run("cav.self.b = 3", "cav.self.c = 1", "cav.self.gate = true", "cav.self.c = 2", "cav.self.gate = false", "cav.self.c = 3");
            Assert.Equal(new[] { "a 2", "b 1", "b 3", "c 2", "cx 2" }, t.Logged());
        }

        /// <summary>
        /// While conn-bob's finalize requests are pending, no trigger responds, not even e and f
        /// past their delay. Once his AuthSet lands, the buffered e replays its change, f's change
        /// is gone, and d takes the key with ordinal 2, after conn-bob's 1, carrying the event as
        /// its payload.
        /// </summary>
        [Fact]
        public async Task SyncedTriggersYieldToARemoteRequestAndBufferedOnesReplayAfterIt()
        {
            var t = new TestRoom();
            await t.Run("cav.self.d = 0; cav.self.e = 0; cav.self.f = 0;", "cav.on({}, 'd').valueScalar('d').then(e => out.log('d ' + e.value))",
                "cav.on({ delay: 1, buffered: true }, 'e').valueScalar('e').then(e => out.log('e ' + e.value))",
                "cav.on({ delay: 1 }, 'f').valueScalar('f').then(e => out.log('f ' + e.value))", "cav.self.e = 1; cav.self.f = 1;");
            var keys = new[] { "repld-trig", "reple-trig", "replf-trig" };
            foreach (var k in keys) t.Remote(k, 1, true);
            await t.Run("cav.self.d = 1");
            t.Room.Advance(1.1);
            Assert.Empty(t.Logged());
            foreach (var k in keys) t.Remote(k, 1, false);
            await t.Run("cav.self.d = 2");
            Assert.Equal(new[] { "e 1", "d 2" }, t.Logged());
            var taken = t.Room.Journal.Operations.Select(o => o.Op.UserAuthorityData?.V1).Last(v => v?.AuthorityRequestedKey == "repld-trig");
            Assert.Equal(("conn-ada-1", 2, "{\"propertyId\":\"d\",\"value\":2,\"previousValue\":1,\"error\":\"\"}"), (taken.RequestorConnectionId, taken.Ordinal, taken.Payload.Json));
        }

        /// <summary>
        /// The two creations are reported as one batch once 0.5 s has passed, not at 0.3 s, and the
        /// removal forms its own batch. fireImmediately reports the current 1 at once, and
        /// bufferedSeconds 0 reports c3 without the clock moving.
        /// </summary>
        [Fact]
        public async Task SelectorSetFiresAsTheSelectedSetChanges()
        {
            var t = new TestRoom();
            await t.Run("const c = cav.beginAutoCommitOperations().create;",
                "cav.on({ synced: false }).selectorSet({ bufferedSeconds: 0.5 }, cav.view.objects()).then(e => out.log('+' + e.addedViews.length + ' -' + e.removedViewIds.length + ' =' + e.allViews.length))",
                "var a = c.createObject('c1'), b = c.createObject('c2');");
            t.Room.Advance(0.3);
            Assert.Empty(t.Logged());
            t.Room.Advance(0.3);
            await t.Run("c.removeObject(a)");
            t.Room.Advance(0.6);
            await t.Run("cav.on({ synced: false }).selectorSet({ fireImmediately: true, bufferedSeconds: 0 }, cav.view.objects()).then(e => out.log('now =' + e.allViews.length))",
                "c.createObject('c3')");
            Assert.Equal(new[] { "+2 -0 =2", "+0 -1 =1", "now =1", "now =2" }, t.Logged());
        }

        /// <summary>
        /// closestDistance is the centre distance less both radii. Centres 3 apart with radii 1 and
        /// 1 leave a gap of 1 and no hit, and at 1.5 apart it reads 1.5 - 2 = -0.5. The self
        /// trigger's -4 matches a and the script's origin both at 0 with radii 1 and 3. It may fire
        /// on several steps, hence Distinct.
        /// </summary>
        [Fact]
        public async Task IntersectionFiresWhenTheTwoShapesMeet()
        {
            var t = new TestRoom();
            await t.Run("const o = cav.beginAutoCommitOperations(); var a = o.create.createObject('c1'), b = o.create.createObject('c2');",
                "o.prop.updateTransformSrt(b + '/transform', { translation: { x: 3, y: 0, z: 0 } })",
                "cav.on({ synced: false }).intersection({ mode: 'anyintersection' }, cav.view.propIds([a]), { radius: 1 }, cav.view.propIds([b]), { radius: 1 }).then(e => out.log('hit ' + e.closestDistance + ' ' + (e.intersectorsB[0] == b)))",
                // Without selector B, B is the script's own origin with B's shape.
                "cav.on({ synced: false }).intersection({ mode: 'anyintersection' }, cav.view.propIds([a]), { radius: 1 }, null, { radius: 3 }).then(e => out.log('self ' + e.closestDistance))");
            t.Room.Advance(0.3);
            t.Room.Advance(0.3);
            Assert.DoesNotContain(t.Logged(), l => l.StartsWith("hit"));
            await t.Run("o.prop.updateTransformSrt(b + '/transform', { translation: { x: 1.5, y: 0, z: 0 } })");
            t.Room.Advance(0.3);
            Assert.Equal(new[] { "hit -0.5 true" }, t.Logged().Where(l => l.StartsWith("hit")));
            Assert.Equal(new[] { "self -4" }, t.Logged().Where(l => l.StartsWith("self")).Distinct());
        }

        /// <summary>
        /// The grab trigger fires only for a grab on /objects/box. A plain !interact on
        /// /objects/box fires nothing, so the trigger with a null selector answers only on the
        /// script's own /objects/repl, where it fires every time.
        /// </summary>
        [Fact]
        public async Task InteractionFiresFromTheHostsPointer()
        {
            var t = new TestRoom();
            await t.Run("cav.on({ synced: false }).interaction({ interactionType: 'grab' }, cav.view.propIds(['/objects/box'])).then(e => out.log('grab ' + e.intersection.hitPropertyId + ' by ' + e.interactorType))",
                "cav.on({}).interaction({ interactionType: 'interact' }, null).then(e => out.log('press ' + e.intersection.hitPropertyId))");
            Assert.Equal("1 interaction trigger(s) fired.", await t.Run("!interact /objects/box grab"));
            Assert.Equal("0 interaction trigger(s) fired.", await t.Run("!interact /objects/box"));
            Assert.Equal("1 interaction trigger(s) fired.", await t.Run("!interact /objects/repl"));
            Assert.Equal("1 interaction trigger(s) fired.", await t.Run("!interact /objects/repl"));
            Assert.Equal(new[] { "grab /objects/box by pointer", "press /objects/repl", "press /objects/repl" }, t.Logged());
        }
    }
}
