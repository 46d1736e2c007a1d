/*
 * Exercises the script-side property API against a TestRoom. It covers operation contexts and
 * their commit, cancel and auto-commit rules, typed updates, generators and interpolation over
 * room time, playback layers, views, data queries, declarations and custom generators. Run takes
 * script strings, keeps script variables from one call to the next, and returns the value of the
 * final expression, which the assertions compare. Posted operations are read from Room.Journal and
 * refusal messages from Output. Room.Advance moves time forward in the same units as durations and
 * playback times.
 */
using System.Linq;
using System.Threading.Tasks;
using Velletra.Comm.Comm.LiveTypes;
using Xunit;

namespace Velletra.HoloScript.Tests
{
    public class OpsContextTests
    {
        [Fact]
        public async Task BeginOperationsRendersLocallyPostsOnCommitAndCancelReverts()
        {
            var t = new TestRoom();
            // A plain context shows its update in cav.data at once, but nothing reaches the
            // journal before commit.
            Assert.Equal("2", await t.Run("var o=cav.beginOperations(); o.prop.updateScalar('a',2)", "cav.data.prop.findScalar('a').value"));
            Assert.Empty(t.Room.Journal.Operations);
            Assert.Equal("2", await t.Run("o.commit()", "cav.data.prop.findScalar('a').value"));
            // The relative id 'a' is posted under the script's own object, /objects/repl.
            Assert.Equal("/objects/repl/a", t.Room.Journal.Operations.Single().Op.UpdatePropertyValue.V1.PropId.Id);
            Assert.Equal("5", await t.Run("var c=cav.beginOperations(); c.prop.updateScalar('a',5)", "cav.data.prop.findScalar('a').value"));
            // Cancel restores the committed value 2, and the cancelled update is never posted, so
            // the journal still holds one operation.
            Assert.Equal("2", await t.Run("c.cancel()", "cav.data.prop.findScalar('a').value"));
            Assert.Single(t.Room.Journal.Operations);
        }

        [Fact]
        public async Task LocalOperationsRenderButRefuseCommit()
        {
            var t = new TestRoom();
            // commit() sits in its own string: a refused call is reported to Output while the
            // following strings still run, so the read still returns 7.
            Assert.Equal("7", await t.Run("var l=cav.beginLocalOperations(); l.prop.updateScalar('a',7)", "l.commit()", "cav.data.prop.findScalar('a').value"));
            // Cancelling a local context removes the property it created, so findScalar returns
            // null.
            Assert.Equal("true", await t.Run("l.cancel()", "cav.data.prop.findScalar('a')==null"));
            Assert.Empty(t.Room.Journal.Operations);
        }

        [Fact]
        public async Task AutoCommitPostsEachOpAndRefusesCancel()
        {
            var t = new TestRoom();
            // Each update in an auto-commit context is posted on its own, so the two updates give
            // two operations, and cancel is refused with a message.
            await t.Run("var ac=cav.beginAutoCommitOperations(); ac.prop.updateScalar('a',1); ac.prop.updateScalar('b',2)", "ac.cancel()");
            Assert.Equal(2, t.Room.Journal.Operations.Count);
            Assert.Contains("Cannot cancel() autoCommit operations.", t.Output.ToString());
        }

        [Fact]
        public async Task AFinishedContextRefusesMoreWork()
        {
            var t = new TestRoom();
            // After the first commit, a second commit and any new update are refused, and so is a
            // second cancel; each refusal gets its own message below.
            await t.Run("var o=cav.beginOperations(); o.commit()", "o.commit()", "o.prop.updateScalar('a',1)", "var c=cav.beginOperations(); c.cancel()", "c.cancel()");
            var output = t.Output.ToString();
            Assert.Contains("Script Operations Commit not allowed in 'Committed' state.", output);
            Assert.Contains("Script Operations not allowed in 'Committed' state.", output);
            Assert.Contains("Script Operations Cancellation not allowed in 'Cancelled' state.", output);
            // Committing a context that holds no updates posts nothing.
            Assert.Empty(t.Room.Journal.Operations);
        }

        [Fact]
        public async Task OptionsSteerTransientsReplacementAndLocalRendering()
        {
            var t = new TestRoom();
            var transients = 0;
            t.Room.Journal.TransientSent += _ => transients++;
            // Each update sends a transient. The two updates share transientUniqueId 'k', so the
            // later value 3 replaces the earlier one rather than adding a second pending
            // operation.
            await t.Run("var o=cav.beginOperations(); o.prop.updateScalar('a',1,{transientUniqueId:'k'}); o.prop.updateScalar('a',3,{transientUniqueId:'k'})");
            Assert.Equal(2, transients);
            // With sendTransients false the update sends no transient, so the count stays at 2.
            await t.Run("var q=cav.beginOperations({sendTransients:false}); q.prop.updateScalar('b',1); q.cancel()");
            Assert.Equal(2, transients);
            // bypassLocalApplication keeps the update out of the local view until commit, so 'c'
            // is still missing here.
            Assert.Equal("true", await t.Run("var n=cav.beginOperations(); n.prop.updateScalar('c',4,{bypassLocalApplication:true})", "cav.data.prop.findScalar('c')==null"));
            Assert.Equal("[3,4]", await t.Run("o.commit(); n.commit()", "JSON.stringify([cav.data.prop.findScalar('a').value, cav.data.prop.findScalar('c').value])"));
            // Two operations in all: one for o, whose two 'k' updates merged, and one for n; the
            // cancelled q posted nothing.
            Assert.Equal(2, t.Room.Journal.Operations.Count);
        }
    }

    public class PropUpdateTests
    {
        [Theory]
        [InlineData("defineScalar('x',{default:5})", "findScalar('x').value", "updateScalar('x',2)", "5", "2")]
        [InlineData("defineString('x',{default:'a'})", "findString('x').value", "updateString('x','b')", "a", "b")]
        [InlineData("defineLink('x',{default:'/room'})", "findLink('x').value", "updateLink('x','/users')", "/room", "/users")]
        [InlineData("defineVector('x',{default:{x:1,y:2,z:3,w:1}})", "findVector('x').value.y", "updateVector('x',{x:0,y:7,z:0,w:1})", "2", "7")]
        [InlineData("defineColor('x',{default:{r:1,g:0,b:0,a:1}})", "findColor('x').value.g", "updateColor('x',{r:0,g:1,b:0,a:1})", "0", "1")]
        [InlineData("defineBoolean('x',{default:true})", "findBoolean('x').value", "updateBoolean('x',false)", "true", "false")]
        [InlineData("defineJson('x',{defaultJson:'{\"a\":1}'})", "findJson('x').value.a", "updateJson('x',{a:2})", "1", "2")]
        [InlineData("defineTransform('x',{default:{srt:{transformPos:{constant:{x:1,y:0,z:0,w:1}}}}})", "findTransform('x').value.startData.translation.x",
            "updateTransformSrt('x',{translation:{x:3,y:0,z:0},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}})", "1", "3")]
        public async Task DefineThenUpdateReadsBackThroughFind(string define, string find, string update, string declared, string updated)
        {
            var t = new TestRoom();
            // The auto-commit context posts the definition at once, and find reads back the
            // declared default.
            Assert.Equal(declared, await t.Run("var p=cav.beginAutoCommitOperations().prop; p." + define, "cav.data.prop." + find));
            // A define call is journaled as a DeclareProperty operation, not as a value update.
            Assert.Equal(Operation.OpOneofCase.DeclareProperty, t.Room.Journal.Operations[0].Op.OpCase);
            Assert.Equal(updated, await t.Run("p." + update, "cav.data.prop." + find));
        }

        [Fact]
        public async Task AssignmentsRankByPriorityAndGeneratorsFollowTheirSources()
        {
            var t = new TestRoom();
            // The assignment with overridingPriority 5 keeps winning over the later plain
            // updateScalar(1), so the read gives 9 rather than 1.
            await t.Run("var p=cav.beginAutoCommitOperations().prop, d=cav.data.prop",
                "p.updateScalarAssign('s',{assignmentId:'hi',overridingPriority:5,value:{constant:9}}); p.updateScalar('s',1)");
            Assert.Equal("9", await t.Run("d.findScalar('s').value"));
            // The generator for 'r' holds a reference to /room/src rather than a copy, so changing
            // the source from 4 to 6 changes 'r'.
            await t.Run("p.updateScalar('/room/src',4); p.updateScalarGen('r',{ref:{id:'/room/src'}})", "p.updateScalar('/room/src',6)");
            Assert.Equal("[6,\"k\"]", await t.Run("p.updateStringGen('g',{constant:'k'})", "JSON.stringify([d.findScalar('r').value, d.findString('g').value])"));
        }

        [Theory]
        [InlineData("updateScalar('x',3)", "updateScalarGen('x',{approach:{}})", "findScalar('x').value", "3")]
        [InlineData("updateVector('x',{x:3,y:0,z:0,w:1})", "updateVectorGen('x',{approach:{}})", "findVector('x').value.x", "3")]
        [InlineData("updateColor('x',{r:0.5,g:0,b:0,a:1})", "updateColorGen('x',{approach:{}})", "findColor('x').value.r", "0.5")]
        [InlineData("updateTransformSrt('x',{translation:{x:3,y:0,z:0},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}})", "updateTransformGen('x',{approach:{}})",
            "findTransform('x').value.startData.translation.x", "3")]
        public async Task ApproachStartsFromTheCurrentValue(string set, string approach, string find, string expected)
        {
            var t = new TestRoom();
            // An approach generator with empty options starts from the value already set, so
            // reading it at once still gives 3; the set and the approach are posted as two
            // operations.
            Assert.Equal(expected, await t.Run("var p=cav.beginAutoCommitOperations().prop; p." + set + "; p." + approach, "cav.data.prop." + find));
            Assert.Equal(2, t.Room.Journal.Operations.Count);
        }

        [Theory]
        [InlineData("updateScalar('x',2)", "updateScalarInterpolate('x',4,{duration:2})", "findScalar('x').value", "2", "3", "4")]
        [InlineData("updateVector('x',{x:2,y:0,z:0,w:1})", "updateVectorInterpolate('x',{x:4,y:0,z:0,w:1},{duration:2})", "findVector('x').value.x", "2", "3", "4")]
        [InlineData("updateColor('x',{r:0,g:0,b:0,a:1})", "updateColorGenInterpolate('x',{constant:{r:1,g:0,b:0,a:1}},{duration:2})", "findColor('x').value.r", "0", "0.5", "1")]
        [InlineData("", "updateTransformSrtInterpolate('x',{translation:{x:4,y:0,z:0},euler:{x:0,y:90,z:0},scale:{x:1,y:1,z:1}},{duration:2})",
            "findTransform('x').value.startData.euler.y", "0", "45", "90")]
        [InlineData("updateTransformLookat('x',{eye:{x:0,y:0,z:2},lookAt:{x:0,y:0,z:0},nominalUp:{x:0,y:1,z:0}})",
            "updateTransformLookatInterpolate('x',{eye:{x:0,y:0,z:4},lookAt:{x:0,y:0,z:0},nominalUp:{x:0,y:1,z:0}},{duration:2})", "findTransform('x').value.startData.eye.z", "2", "3", "4")]
        public async Task InterpolationReachesItsEndValueAsTimeAdvances(string start, string interpolate, string find, string from, string half, string to)
        {
            var t = new TestRoom();
            // An empty start skips the setup update; the transform case then interpolates from a
            // new property whose euler y begins at 0.
            Assert.Equal(from, await t.Run("var p=cav.beginAutoCommitOperations().prop; " + (start == "" ? "" : "p." + start + "; ") + "p." + interpolate, "cav.data.prop." + find));
            // One unit into a duration of 2 gives the midpoint: for the scalar, 2 + (4 - 2) × 1/2
            // = 3.
            t.Room.Advance(1);
            Assert.Equal(half, await t.Run("cav.data.prop." + find));
            // At a total of 2.5, past the duration of 2, the value holds at the end value rather
            // than overshooting.
            t.Room.Advance(1.5);
            Assert.Equal(to, await t.Run("cav.data.prop." + find));
        }

        [Fact]
        public async Task TransformInterpolationRefusesSetsItCannotBlend()
        {
            var t = new TestRoom();
            // A ref generator is not a transform set, so the interpolation is refused, reported,
            // and never posted.
            await t.Run("cav.beginAutoCommitOperations().prop.updateTransformGenInterpolate('x',{ref:{id:'/room/t'}},{duration:1})");
            Assert.Contains("Cannot use updateTransformAssignInterpolation except when assigning a transform-set", t.Output.ToString());
            Assert.Empty(t.Room.Journal.Operations);
        }
    }

    public class PropPlaybackTests
    {
        /// <summary>
        /// Declares three playables under /objects/box, with walk and run on playback layer 1 and
        /// idle alone on layer 2. The script variables p and b it defines are used by the tests and
        /// by State.
        /// </summary>
        private static async Task<TestRoom> Box()
        {
            var t = new TestRoom();
            await t.Run("!playable /objects/box/walk enabled weight", "!playable /objects/box/run enabled weight", "!playable /objects/box/idle enabled weight",
                "var p=cav.beginAutoCommitOperations().prop, b='/objects/box/'; p.updateScalar(b+'walk/playbackLayer',1); p.updateScalar(b+'run/playbackLayer',1); p.updateScalar(b+'idle/playbackLayer',2)");
            return t;
        }

        /// <summary>
        /// Produces [enabled, weight, playbackTime] for walk, run and idle in that order; a
        /// playable that was never started reads as nulls.
        /// </summary>
        private const string State = "JSON.stringify(['walk','run','idle'].map(n=>{const v=cav.data.prop.view(b+n); return [v.enabled, v.weight, v.playbackTime];}))";

        [Fact]
        public async Task PlayStartsAPlayableAndStopsItsLayerSiblings()
        {
            var t = await Box();
            // Playing walk by its playbackTime id enables it at weight 1 and time 0, and disables
            // its layer sibling run; idle, on another layer, is left untouched.
            Assert.Equal("[[true,1,0],[false,0,0],[null,null,null]]", await t.Run("p.playback.play(b+'walk/playbackTime')", State));
            t.Room.Advance(2);
            // Play also accepts a view of the playable. The stopped walk reads time 0 although it
            // had run for 2, and run starts from 0.
            Assert.Equal("[[false,0,0],[true,1,0],[null,null,null]]", await t.Run("p.playback.play(cav.data.prop.view(b+'run'))", State));
            t.Room.Advance(1);
            // Run has played for 1 since it started, so its playbackTime is 1.
            Assert.Equal("1", await t.Run("cav.data.prop.findScalar(b+'run/playbackTime').value"));
        }

        [Fact]
        public async Task BlendCrossFadesWeightsOverTheBlendTime()
        {
            var t = await Box();
            // With 'blend', walk fades in and run fades out over a blend time of 2 instead of
            // stopping at once.
            await t.Run("p.playback.play(b+'run/playbackTime')", "p.playback.play(b+'walk/playbackTime',{otherPlayablesOnLayerBehavior:'blend',otherPlayablesInLayerBlendTime:2})");
            t.Room.Advance(1);
            // Halfway through the blend, each weight is 0.5, and both playables have advanced to
            // time 1.
            Assert.Equal("[[true,0.5,1],[true,0.5,1],[null,null,null]]", await t.Run(State));
            t.Room.Advance(1.5);
            // At 2.5 the blend is over: walk has weight 1, and run keeps weight 0 but stays
            // enabled and keeps advancing.
            Assert.Equal("[[true,1,2.5],[true,0,2.5],[null,null,null]]", await t.Run(State));
        }

        [Fact]
        public async Task PlayLayerStartsThatLayerAndStopsOrIgnoresTheOthers()
        {
            var t = await Box();
            // playLayer enables every playable on layer 2 and, by default, stops those on other
            // layers, so walk is stopped.
            Assert.Equal("[[false,0,0],[false,0,0],[true,1,0]]", await t.Run("p.playback.play(b+'walk/playbackTime')", "p.playback.playLayer('/objects/box',2)", State));
            // With otherLayersBehavior 'ignore', both layer-1 playables start while idle on layer
            // 2 keeps playing.
            Assert.Equal("[[true,1,0],[true,1,0],[true,1,0]]", await t.Run("p.playback.playLayer(cav.data.prop.view('/objects/box'),1,{otherLayersBehavior:'ignore'})", State));
        }

        [Fact]
        public async Task PlaybackPlayPauseAndStopDriveThePlaybackTime()
        {
            var t = await Box();
            // Playback starts at time 3, so after 2 units it reads 5.
            await t.Run("var pt=b+'walk/playbackTime'; p.updatePlaybackPlay(pt,3)");
            t.Room.Advance(2);
            // Pause freezes the time: after 2 more units it still reads 5.
            Assert.Equal("5", await t.Run("p.updatePlaybackPause(pt)", "cav.data.prop.findScalar(pt).value"));
            t.Room.Advance(2);
            // Pause with a value moves the paused time to 1, and stop resets it to 0, giving
            // [5,1,0].
            Assert.Equal("[5,1,0]", await t.Run("var r=[cav.data.prop.findScalar(pt).value]; p.updatePlaybackPause(pt,1); r.push(cav.data.prop.findScalar(pt).value)",
                "p.updatePlaybackStop(pt); r.push(cav.data.prop.findScalar(pt).value); JSON.stringify(r)"));
        }

        [Fact]
        public async Task PlayRefusesWhatIsNotAPlayable()
        {
            var t = await Box();
            // The first call names a property that is not a playbackTime; the second names one
            // outside any playable. Each gives its own message.
            await t.Run("p.playback.play(b+'walk/enabled')", "p.playback.play('/room/playbackTime')");
            Assert.Contains("ctx must be either a propertyId or a propertyView of a playable context", t.Output.ToString());
            Assert.Contains("provided a non playback context", t.Output.ToString());
        }
    }

    public class PropViewTests
    {
        [Fact]
        public async Task AssigningThroughSelfPostsTheUpdate()
        {
            var t = new TestRoom();
            // Assigning through cav.self posts the update right away and can be read back both
            // through cav.data and through the view.
            Assert.Equal("[3,3]", await t.Run("cav.self.speed = 3", "JSON.stringify([cav.data.prop.findScalar('speed').value, cav.self.speed])"));
            Assert.Equal("/objects/repl/speed", t.Room.Journal.Operations.Single().Op.UpdatePropertyValue.V1.PropId.Id);
        }

        [Fact]
        public async Task ANewPropertyTakesTheKindOfTheAssignedValue()
        {
            var t = new TestRoom();
            // New properties take their kind from the shape of the value: a number, a string and a
            // boolean; r/g/b/a makes a color and x/y/z a vector; translation/euler/scale and
            // eye/lookAt/nominalUp each make a transform, and any other object becomes json.
            await t.Run("var s=cav.self; s.a=1; s.b='x'; s.c=true; s.d={r:1,g:0,b:0,a:1}; s.e={x:1,y:2,z:3}; s.f={q:1}",
                "s.g={translation:{x:1,y:0,z:0},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}}; s.h={eye:{x:0,y:0,z:0},lookAt:{x:0,y:0,z:1},nominalUp:{x:0,y:1,z:0}}");
            // Each letter of 'abcdefgh' is used as a property id, so the output lists the kinds in
            // assignment order.
            Assert.Equal("scalar string boolean color vector json transform transform",
                await t.Run("'abcdefgh'.split('').map(k=>cav.data.prop.getPropertyType(k)).join(' ')"));
        }

        [Fact]
        public async Task AnExistingPropertyTakesValuesOrGeneratorsOfItsKind()
        {
            var t = new TestRoom();
            // Once a property exists, it accepts a generator of its kind ({constant:9}), a link
            // takes a plain string, and a transform accepts the lookat form.
            await t.Run("var s=cav.self, p=cav.beginAutoCommitOperations().prop; p.updateLink('l','/room'); s.n=1; s.j={q:1}; s.t={translation:{x:0,y:0,z:0},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}}",
                "s.n={constant:9}; s.l='/users'; s.j={q:2}; s.t={eye:{x:0,y:0,z:5},lookAt:{x:0,y:0,z:0},nominalUp:{x:0,y:1,z:0}}");
            Assert.Equal("[9,\"/users\",2,5]", await t.Run("JSON.stringify([s.n, cav.data.prop.findLink('l').value, s.j.q, s.t.startData.eye.z])"));
            // A string assigned to the scalar is refused with a message, and the value stays 9.
            Assert.Equal("9", await t.Run("s.n='nine'", "s.n"));
            Assert.Contains("Assigning to scalar property must provide either a number or ScalarPropertyValue.", t.Output.ToString());
        }

        [Fact]
        public async Task TransientAndLocalViewsRenderButNeverPost()
        {
            var t = new TestRoom();
            // selftransient and selflocal writes show in cav.data, yet nothing is journaled.
            Assert.Equal("1", await t.Run("cav.selftransient.a=1", "cav.data.prop.findScalar('a').value"));
            Assert.Equal("2", await t.Run("cav.selflocal.b=2", "cav.data.prop.findScalar('b').value"));
            Assert.Empty(t.Room.Journal.Operations);
        }

        [Fact]
        public async Task RootAndRoomViewsWriteOnlyWithAnOpContext()
        {
            var t = new TestRoom();
            // Views made without an operations context do not write: v ends at 5 from the context
            // write, and w is never created.
            await t.Run("cav.view.rootView().room.v=1; cav.view.roomView().w=1", "cav.view.rootView(cav.beginAutoCommitOperations()).room.v=5");
            Assert.Equal("[5,null]", await t.Run("cav.view.roomView(cav.beginAutoCommitOperations()).x=6",
                "JSON.stringify([cav.view.roomView().v, cav.data.prop.findScalar('/room/w')])"));
            Assert.Equal("6", await t.Run("cav.data.prop.findScalar('/room/x').value"));
            // Only the two writes made through auto-commit contexts, v=5 and x=6, are posted.
            Assert.Equal(2, t.Room.Journal.Operations.Count);
        }

        [Fact]
        public async Task ViewsWalkContainersAndAnswerIn()
        {
            var t = new TestRoom();
            // Writing through a nested view creates 'sub/inner'. Going up twice from sub reaches
            // the container whose view propertyId reads 'objects'. The in operator answers true
            // only for existing children.
            Assert.Equal("[4,\"objects\",true,false]", await t.Run("cav.self.sub.inner=4",
                "JSON.stringify([cav.data.prop.findScalar('sub/inner').value, cav.self.sub.up.up.propertyId, 'inner' in cav.self.sub, 'none' in cav.self])"));
        }
    }

    public class PropDataTests
    {
        [Fact]
        public async Task DataPropListsTypesAndFindsTheTree()
        {
            var t = new TestRoom();
            // Creates two direct properties of /room and one inside the /room/sub container.
            await t.Run("var d=cav.data.prop, p=cav.beginAutoCommitOperations().prop; p.updateScalar('/room/a',1); p.updateVector('/room/v',{x:1,y:2,z:3,w:1}); p.updateString('/room/sub/s','x')");
            // listProperties returns only direct properties, listContainers returns child
            // containers, and an id that does not exist has type 'unknown'.
            Assert.Equal("[[\"/room/a\",\"/room/v\"],[\"/room/sub\"],\"scalar vector string unknown\"]",
                await t.Run("JSON.stringify([d.listProperties('/room'), d.listContainers('/room'), ['/room/a','/room/v','/room/sub/s','/room/none'].map(x=>d.getPropertyType(x)).join(' ')])"));
            // A vector lists one sub-property per component, written as id:component.
            Assert.Equal("[\"/room/v:x\",\"/room/v:y\",\"/room/v:z\",\"/room/v:w\"]", await t.Run("JSON.stringify(d.listSubProperties('/room/v'))"));
            // Component y of (1,2,3,1) reads 2, and a view reaches the nested string through the
            // container name.
            Assert.Equal("[2,\"x\",\"/room\",\"conn-ada-1\"]",
                await t.Run("JSON.stringify([d.findScalar(d.listSubProperties('/room/v')[1]).value, d.view('/room').sub.s, cav.data.room.roomView().absoluteId, cav.data.localConnectionId()])"));
        }

        [Fact]
        public async Task FindAnswersOnlyForItsOwnKind()
        {
            var t = new TestRoom();
            // findScalar reports the absolute id and an empty errorState. A find of another kind
            // returns null, and so does a find for an id that does not exist.
            Assert.Equal("{\"propertyId\":\"/objects/repl/a\",\"value\":1,\"errorState\":\"\",\"other\":[null,null,null]}", await t.Run("cav.self.a=1",
                "const f=cav.data.prop.findScalar('a'); JSON.stringify({propertyId:f.propertyId, value:f.value, errorState:f.errorState, other:[cav.data.prop.findString('a'), cav.data.prop.findJson('a'), cav.data.prop.findScalar('b')]})"));
        }
    }

    public class PropDeclareTests
    {
        [Fact]
        public async Task AModuleDeclarationLastsAsLongAsTheScript()
        {
            var t = new TestRoom();
            // The module is loaded as 'decl', so its relative id 'k' becomes /objects/decl/k.
            var live = t.Room.LoadModule("import { cav } from '@velletra/runtime'; cav.prop.declareScalarProperty('k', { default: 5 });", "decl");
            t.Room.Advance(0);
            Assert.Equal("5", await t.Run("cav.data.prop.findScalar('/objects/decl/k').value"));
            // Shutting the module down removes its declaration, so the property is gone.
            live.Shutdown();
            Assert.Equal("true", await t.Run("cav.data.prop.findScalar('/objects/decl/k')==null"));
            // Declarations are never posted as operations.
            Assert.Empty(t.Room.Journal.Operations);
        }

        [Theory]
        [InlineData("declareScalarProperty('k',{default:5})", "findScalar('k').value", "5")]
        [InlineData("declareStringProperty('k',{default:'a'})", "findString('k').value", "a")]
        [InlineData("declareLinkProperty('k',{default:'/room'})", "findLink('k').value", "/room")]
        [InlineData("declareVectorProperty('k',{default:{x:1,y:2,z:3,w:0}})", "findVector('k').value.y", "2")]
        [InlineData("declareColorProperty('k',{default:{r:1,g:0.5,b:0,a:1}})", "findColor('k').value.g", "0.5")]
        [InlineData("declareBooleanProperty('k',{default:true})", "findBoolean('k').value", "true")]
        [InlineData("declareJsonProperty('k',{defaultJson:'{\"a\":1}'})", "findJson('k').value.a", "1")]
        [InlineData("declareTransformProperty('k',{default:{srt:{transformPos:{constant:{x:1,y:2,z:3,w:1}}}}})", "findTransform('k').value.startData.translation.z", "3")]
        [InlineData("declareTransformProperty('k',{})", "findTransform('k').value.startData.scale.x", "1")]
        [InlineData("declareProperty('k',{scalar:{default:7}})", "findScalar('k').value", "7")]
        public async Task DeclareGivesTheDefaultAndUndeclareRemovesIt(string declare, string find, string expected)
        {
            var t = new TestRoom();
            // Each declare call makes the default readable at once; a transform declared with no
            // default reads scale x as 1.
            Assert.Equal(expected, await t.Run("cav.prop." + declare, "cav.data.prop." + find));
            // Undeclaring returns the property to type 'unknown'.
            Assert.Equal("true", await t.Run("cav.prop.undeclareProperty('k')", "cav.data.prop.getPropertyType('k')==='unknown'"));
        }

        [Fact]
        public async Task RedeclaringReplacesTheDefault()
        {
            var t = new TestRoom();
            // The relative 'k' and the absolute '/objects/repl/k' name one property, so the second
            // declaration replaces the default 5 with 6.
            Assert.Equal("6", await t.Run("cav.prop.declareScalarProperty('k',{default:5}); cav.prop.declareScalarProperty('/objects/repl/k',{default:6})", "cav.data.prop.findScalar('k').value"));
        }
    }

    public class PropCustomGeneratorTests
    {
        [Fact]
        public async Task ABoundPropertyTakesTheComputedValue()
        {
            var t = new TestRoom();
            // The input 'a' defaults to a reference to /room/a, and the !bind directive makes
            // /room/out take the generator's result.
            await t.Run("var p=cav.beginAutoCommitOperations().prop; p.updateScalar('/room/a',3); p.updateScalar('/room/out',0)",
                "cav.prop.registerScalarCustomGenerator('dbl','Dbl','',{scalar:{a:{defaultValue:{ref:{id:'/room/a'}}}}},d=>d.a*2)", "!bind /room/out dbl");
            // Follows the binding: 3 × 2 = 6.
            Assert.Equal("6", await t.Run("cav.data.prop.findScalar('/room/out').value"));
            // The input follows its reference, so 4 × 2 = 8.
            Assert.Equal("8", await t.Run("p.updateScalar('/room/a',4)", "cav.data.prop.findScalar('/room/out').value"));
            // Unregistering leaves the binding in place, and the property reports the missing
            // generator in errorState.
            Assert.Equal("Custom generator function 'dbl' is not defined.", await t.Run("cav.prop.unregisterCustomGenerator('dbl')", "cav.data.prop.findScalar('/room/out').errorState"));
            // Registering again under the same name is picked up by the existing binding: 4 × 3 =
            // 12.
            Assert.Equal("12", await t.Run("cav.prop.registerScalarCustomGenerator('dbl','Dbl','',{scalar:{a:{defaultValue:{ref:{id:'/room/a'}}}}},d=>d.a*3)",
                "cav.data.prop.findScalar('/room/out').value"));
        }

        [Theory]
        [InlineData("Scalar", "cav.self.x=0", "()=>7", "findScalar('x').value", "7")]
        [InlineData("String", "cav.self.x=''", "()=>'hi'", "findString('x').value", "hi")]
        [InlineData("Link", "cav.beginAutoCommitOperations().prop.updateLink('x','/users')", "()=>'/room'", "findLink('x').value", "/room")]
        [InlineData("Vector", "cav.self.x={x:0,y:0,z:0}", "()=>({x:1,y:0.5,z:0,w:1})", "findVector('x').value.y", "0.5")]
        [InlineData("Color", "cav.self.x={r:0,g:0,b:0,a:1}", "()=>({r:1,g:0.5,b:0,a:1})", "findColor('x').value.g", "0.5")]
        [InlineData("Boolean", "cav.self.x=false", "()=>true", "findBoolean('x').value", "true")]
        [InlineData("Json", "cav.self.x={a:0}", "()=>({a:1})", "findJson('x').value.a", "1")]
        [InlineData("Transform", "cav.self.x={translation:{x:0,y:0,z:0},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}}",
            "()=>({startData:{translation:{x:1,y:2,z:3},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}},updates:[]})", "findTransform('x').value.startData.translation.z", "3")]
        public async Task EachKindOfGeneratorFeedsItsKindOfProperty(string kind, string create, string fn, string find, string expected)
        {
            var t = new TestRoom();
            // A link has to be created with updateLink, because a plain string assigned to self
            // would make a string property.
            await t.Run(create, $"cav.prop.register{kind}CustomGenerator('g','G','',{{}},{fn})", "!bind /objects/repl/x g");
            Assert.Equal(expected, await t.Run("cav.data.prop." + find));
        }

        [Fact]
        public async Task AStatefulGeneratorBeginsTakesHookedStateAndEnds()
        {
            var t = new TestRoom();
            // The begin function gets the inputs, the property id and a hook, and returns the
            // first state {v:1}. Compute adds input and state, and end gets the last state.
            await t.Run("cav.self.x=0", "cav.prop.registerScalarStatefulCustomGenerator('st','St','',{scalar:{a:{defaultValue:{constant:10}}}}," +
                "(d,pid,hook)=>{globalThis.hook=hook; out.log('begin '+pid+' '+d.a); return {v:1};}, (d,s)=>d.a+s.v, s=>out.log('end '+s.v))", "!bind /objects/repl/x st");
            // Computes 10 + 1 = 11.
            Assert.Equal("11", await t.Run("cav.data.prop.findScalar('x').value"));
            // Calling the hook replaces the state, so 10 + 42 = 52.
            Assert.Equal("52", await t.Run("hook({v:42})", "cav.data.prop.findScalar('x').value"));
            await t.Run("cav.prop.unregisterCustomGenerator('st')");
            Assert.Contains("[Info] begin /objects/repl/x 10", t.Output.ToString());
            // Unregistering calls end with the last state, and out.log output appears with an
            // [Info] prefix.
            Assert.Contains("[Info] end 42", t.Output.ToString());
        }
    }
}
