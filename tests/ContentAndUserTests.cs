/*
 * Drives the scripting runtime through a test room's REPL to check what scripts can do to shared
 * room state: create and remove objects through operation contexts, steer a user's avatar controls
 * and grabs, post operations to another room, evaluate expressions and policies, and use the
 * helper bindings exported to scripts. Each test builds a fresh TestRoom, runs script lines with
 * Run, compares its string result with the expected text, and moves simulated time forward with
 * Room.Advance when a timed effect must lapse. Script variables declared in one Run call stay
 * visible to later calls on the same room, which is how ids such as box or c are reused across
 * asserts. Script errors do not throw into the test; they are checked as text in t.Output.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Xunit;

namespace Velletra.HoloScript.Tests
{
    /// <summary>
    /// Creation helpers are reached through the create member of an operation context. Auto-commit
    /// contexts apply each call at once, while contexts from beginOperations hold their calls until
    /// commit.
    /// </summary>
    public class ContentCreationTests
    {
        [Fact]
        public async Task CreateObjectPostsItsCreationAndRemoveObjectTakesItAway()
        {
            var t = new TestRoom();
            // The object is created with a constant transform whose translation x is 5, so reading
            // back contentId and translation.x, joined by a space, must give "content123 5".
            Assert.Equal("content123 5", await t.Run(
                "var c = cav.beginAutoCommitOperations().create, id = c.createObject('content123', {srt:{transformPos:{constant:{x:5,y:0,z:0,w:1}}}})",
                "cav.data.prop.findString(id + '/contentId').value + ' ' + cav.data.prop.findTransform(id + '/transform').value.startData.translation.x"));
            // The creation is also recorded in the room journal as a CreateObject operation
            // carrying the content id.
            Assert.Contains(t.Room.Journal.Operations, o => o.Op.CreateObject?.V2.ContentId.ContentId == "content123");
            // Removing an object the journal created takes its CreateObject operation back out of
            // the journal, so afterwards no CreateObject operation remains at all and the
            // contentId property is gone.
            Assert.Equal("true", await t.Run("c.removeObject(id); cav.data.prop.findString(id + '/contentId') == null"));
            Assert.DoesNotContain(t.Room.Journal.Operations, o => o.Op.CreateObject != null);
        }

        /// <summary>
        /// Each row runs one creator and reads the named properties of the new object, joining
        /// their values with a slash. For example, createWhiteboard() with no options yields
        /// whiteboard/1, while passing boardSizeScaler:2 yields whiteboard/2.
        /// createStreamboardForLocalUser fills ownerConnectionId with the local connection id.
        /// </summary>
        [Theory]
        [InlineData("c.createObjectAtOrigin('k1')", "objecttype,contentId,creatorId", "holo/k1/user-ada")]
        [InlineData("c.loadAsset('a1')", "objecttype,contentId", "asset/a1")]
        [InlineData("c.createWhiteboard()", "objecttype,boardSizeScaler", "whiteboard/1")]
        [InlineData("c.createWhiteboard({aspectRatio:{x:4,y:3},boardSizeScaler:2})", "objecttype,boardSizeScaler", "whiteboard/2")]
        [InlineData("c.createUserboard()", "objecttype", "userboard")]
        [InlineData("c.createStreamboard({connectionId:'conn-bob',userId:'bob'})", "objecttype,ownerConnectionId", "streamboard/conn-bob")]
        [InlineData("c.createStreamboardForLocalUser()", "objecttype,ownerConnectionId", "streamboard/conn-ada-1")]
        [InlineData("c.createCustomContentIdObject({customContentId:'cc1',customSourceId:'src1'})", "objecttype,contentId,customSourceId", "custom/cc1/src1")]
        public async Task EachCreatorMakesItsKindOfObject(string create, string names, string expected)
        {
            var t = new TestRoom();
            // getPropertyType decides for each name whether to read it with findScalar or
            // findString, because boardSizeScaler is a scalar and the other names are strings.
            Assert.Equal(expected, await t.Run("var c = cav.beginAutoCommitOperations().create, id = " + create,
                $"'{names}'.split(',').map(n => cav.data.prop.getPropertyType(id + '/' + n) == 'scalar' ? cav.data.prop.findScalar(id + '/' + n).value : cav.data.prop.findString(id + '/' + n).value).join('/')"));
        }

        [Fact]
        public async Task ChatMessagesAndNewObjectIds()
        {
            var t = new TestRoom();
            // The chat message is found by scanning /objects for the container whose objecttype is
            // chatmessage, and its objecttype, text and creatorId are then joined with colons. The
            // trailing 2 is the number of containers under /objects once the chat message exists.
            Assert.Equal("chatmessage:hello:user-ada 2", await t.Run(
                "var c = cav.beginAutoCommitOperations().create; c.createChatMessage('hello'); var a = c.buildNewObjectId(), b = c.buildNewObjectId()",
                "var chat = cav.data.prop.listContainers('/objects').find(p => cav.data.prop.findString(p + '/objecttype')?.value == 'chatmessage')",
                "['objecttype', 'text', 'creatorId'].map(n => cav.data.prop.findString(chat + '/' + n).value).join(':') + ' ' + cav.data.prop.listContainers('/objects').length"));
            // buildNewObjectId only produces ids: two calls give different non-empty ids, and
            // neither becomes a container under /objects.
            Assert.Equal("true", await t.Run("a.length > 0 && a != b && !cav.data.prop.listContainers('/objects').includes('/objects/' + a)"));
        }

        [Fact]
        public async Task LinesAndTextsLandOnTheirObjectOrTheRoom()
        {
            var t = new TestRoom();
            // The 2D line and the 2D text are given the whiteboard as parent, the 3D line has
            // none, and the 3D text is given the box. text2d is also given 'mytext' as its id.
            await t.Run("var c = cav.beginAutoCommitOperations().create, wb = c.createWhiteboard(), box = c.createObject('k')",
                "var l2 = c.line2d([{x:0,y:0},{x:1,y:1}], 0.1, {r:1,g:0,b:0,a:1}, wb)",
                "var t2 = c.text2d('hi', {x:1,y:2}, {r:0,g:1,b:0,a:1}, 0.5, wb, null, 'en', 'mytext')",
                "var l3 = c.line3d([{x:0,y:0,z:0},{x:1,y:1,z:1}], [{x:0,y:1,z:0},{x:0,y:1,z:0}], 0.02, {r:0,g:0,b:1,a:1})",
                "var t3 = c.text3d('tag', {x:0,y:1,z:0}, {x:0,y:0.1,z:0}, 0.2, {r:1,g:1,b:1,a:1}, null, box)");
            // A 2D line is stored under the whiteboard's content container with type line2d.
            // text2d returns the id it was given, so its text and language are read back from
            // content/mytext. A 3D line with no parent becomes its own container under /objects,
            // and a 3D text whose parent is the box is stored directly under the box.
            Assert.Equal("line2d hi/en true line3d tag", await t.Run(
                "var at = (p, n) => cav.data.prop.findString(p + '/' + n).value",
                "[at(wb + '/content/' + l2, 'type'), t2 == 'mytext' ? at(wb + '/content/mytext', 'text') + '/' + at(wb + '/content/mytext', 'language') : t2, " +
                "cav.data.prop.listContainers('/objects').includes('/objects/' + l3), at('/objects/' + l3, 'type'), at(box + '/' + t3, 'text')].join(' ')"));
        }

        [Fact]
        public async Task CreationsInAnOpenContextWaitForCommit()
        {
            var t = new TestRoom();
            // n is the number of object containers before the contexts below run, so later counts
            // are differences from it.
            await t.Run("var box = cav.beginAutoCommitOperations().create.createObject('k'), n = cav.data.prop.listContainers('/objects').length");
            // In a context opened with beginOperations, the removal and the whiteboard creation
            // are only queued: the box still has its contentId and the whiteboard has no
            // objecttype yet.
            Assert.Equal("k true", await t.Run("var o = cav.beginOperations(); o.create.removeObject(box); var w = o.create.createWhiteboard()",
                "cav.data.prop.findString(box + '/contentId').value + ' ' + (cav.data.prop.findString(w + '/objecttype') == null)"));
            // cancel drops both queued operations, so the box is still there and the object count
            // is unchanged.
            Assert.Equal("k 0", await t.Run("o.cancel(); cav.data.prop.findString(box + '/contentId').value + ' ' + (cav.data.prop.listContainers('/objects').length - n)"));
            // After commit the box is gone and the whiteboard exists. One removal plus one
            // creation leaves the count difference at 0.
            Assert.Equal("true whiteboard 0", await t.Run("o = cav.beginOperations(); o.create.removeObject(box); w = o.create.createWhiteboard(); o.commit()",
                "(cav.data.prop.findString(box + '/contentId') == null) + ' ' + cav.data.prop.findString(w + '/objecttype').value + ' ' + (cav.data.prop.listContainers('/objects').length - n)"));
            // An object the journal never created is left alone, silently.
            Assert.Equal("0", await t.Run("cav.beginAutoCommitOperations().create.removeObject('/objects/none'); cav.data.prop.listContainers('/objects').length - n"));
        }

        [Fact]
        public async Task CreatorsRejectMissingOrMisshapenArguments()
        {
            var t = new TestRoom();
            // Both faulty calls run in one Run, and their errors go to the output instead of
            // stopping the test. createObject with no arguments fails the argument count check,
            // and line2d with a string where the point list belongs fails the array check on its
            // first argument.
            await t.Run("var c = cav.beginAutoCommitOperations().create", "c.createObject()", "c.line2d('x', 1, {r:1,g:1,b:1,a:1}, '/objects/b')");
            Assert.Contains("Insufficient Argument Count for function 'createObject", t.Output.ToString());
            Assert.Contains("'arg0' must be an Array", t.Output.ToString());
        }
    }

    /// <summary>
    /// User control calls act on the local user's connection, whose control transforms live under
    /// /users/&lt;connection&gt;/control.
    /// </summary>
    public class UserControlTests
    {
        private const string Body = "/users/conn-ada-1/control/body";

        /// <summary>
        /// Builds a script expression that reads the start translation of the named control
        /// transform as JSON, so positions compare as plain text.
        /// </summary>
        private static string Pos(string what) => $"JSON.stringify(cav.data.prop.findTransform('/users/conn-ada-1/control/{what}').value.startData.translation)";

        [Fact]
        public async Task TeleportUserPlacesTheBodyForOneSecond()
        {
            var t = new TestRoom();
            // teleportUser sets the body control to the given position at once.
            Assert.Equal("{\"x\":1,\"y\":0,\"z\":2}", await t.Run("cav.beginAutoCommitOperations().user.teleportUser(cav.data.localConnectionId(), {x:1,y:0,z:2,w:1})", Pos("body")));
            // After 1.5 simulated seconds the body control is back at the origin, but the property
            // is still a transform rather than removed.
            t.Room.Advance(1.5);
            Assert.Equal("{\"x\":0,\"y\":0,\"z\":0}", await t.Run(Pos("body")));
            Assert.Equal("transform", await t.Run($"cav.data.prop.getPropertyType('{Body}')"));
        }

        [Fact]
        public async Task ControlsAreSetForAWhileOrUntilCleared()
        {
            var t = new TestRoom();
            // at(y) builds a transform placed y units up. The head control and the animation state
            // get a 0.5 second duration; the view and body controls get none.
            await t.Run("var u = cav.beginAutoCommitOperations().user, me = 'conn-ada-1', at = y => ({srt:{transformPos:{constant:{x:0,y:y,z:0,w:1}}}})",
                "u.setUserViewControl(me, at(2)); u.setUserAvatarHeadControl(me, at(3), 0.5); u.setUserAvatarBodyControl(me, at(4))",
                "u.setUserAvatarAnimationStateControl(me, \"it's\", 0.5)");
            var state = $"[{Pos("view")}, {Pos("head")}, {Pos("body")}, cav.data.prop.findString('/users/conn-ada-1/control/animationState').value].join(' ')";
            Assert.Equal("{\"x\":0,\"y\":2,\"z\":0} {\"x\":0,\"y\":3,\"z\":0} {\"x\":0,\"y\":4,\"z\":0} it's", await t.Run(state));
            // One second later the timed controls have lapsed: head returns to the origin and the
            // animation state to an empty string, while the untimed view at 2 and body at 4 stay.
            t.Room.Advance(1);
            Assert.Equal("{\"x\":0,\"y\":2,\"z\":0} {\"x\":0,\"y\":0,\"z\":0} {\"x\":0,\"y\":4,\"z\":0} ", await t.Run(state));
            // Set again without a duration, the head at 5 and the 'wave' state survive another
            // second.
            await t.Run("u.setUserAvatarAnimationStateControl(me, 'wave'); u.setUserAvatarHeadControl(me, at(5))");
            t.Room.Advance(1);
            Assert.EndsWith("{\"x\":0,\"y\":5,\"z\":0} {\"x\":0,\"y\":4,\"z\":0} wave", await t.Run(state));
            // The clear calls also undo untimed controls, returning every position to the origin
            // and the state to empty.
            await t.Run("u.clearUserViewControl(me); u.clearUserAvatarHeadControl(me); u.clearUserAvatarBodyControl(me); u.clearUserAnimationStateControl(me)");
            Assert.Equal("{\"x\":0,\"y\":0,\"z\":0} {\"x\":0,\"y\":0,\"z\":0} {\"x\":0,\"y\":0,\"z\":0} ", await t.Run(state));
        }

        [Fact]
        public async Task GrabbedObjectsFollowTheHandUntilReleasedWhereTheyAre()
        {
            var t = new TestRoom();
            // box is held in the left hand and ball in the right. Moving the left controller's
            // transform to (3,1,0) moves box along with it.
            await t.Run("var o = cav.beginAutoCommitOperations(), me = 'conn-ada-1', box = o.create.createObject('box'), ball = o.create.createObject('ball')",
                "o.user.grabObject(me, box, 'lefthand'); o.user.grabObject(me, ball, 'righthand')",
                "o.prop.updateTransformSrt('/users/conn-ada-1/leftCtrl/transform', {translation:{x:3,y:1,z:0},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}})");
            // Reports the hold state for each object and hand, including box on the wrong hand as
            // a false check, followed by box's own translation.
            var held = "[cav.data.users.isObjectHeldBy(me, box, 'lefthand'), cav.data.users.isObjectHeldBy(me, ball, 'righthand'), cav.data.users.isObjectHeldBy(me, box, 'righthand'), " +
                       "JSON.stringify(cav.data.prop.findTransform(box + '/transform').value.startData.translation)].join(' ')";
            Assert.Equal("true true false {\"x\":3,\"y\":1,\"z\":0}", await t.Run(held));
            // After releaseObject the box is no longer held and stays at (3,1,0) while the hand
            // moves on to (9,9,9). ball stays held.
            await t.Run("o.user.releaseObject(me, box)",
                "o.prop.updateTransformSrt('/users/conn-ada-1/leftCtrl/transform', {translation:{x:9,y:9,z:9},euler:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}})");
            Assert.Equal("false true false {\"x\":3,\"y\":1,\"z\":0}", await t.Run(held));
        }
    }

    /// <summary>
    /// Operations for another room are queued through crossSpaceOperations and sent as one HTTP
    /// POST on commit. A LoopbackServer serves as the server endpoint and records each request.
    /// </summary>
    public class CrossSpaceOperationsTests
    {
        // Pumps the room until a request arrives (at most 5 s).
        private static (string method, string path, string body) Next(TestRoom t, LoopbackServer s)
        {
            var sw = Stopwatch.StartNew();
            while (sw.Elapsed < TimeSpan.FromSeconds(5))
            {
                // Advance(0) lets the room run pending work, such as sending the post, without
                // moving time. TryTake then waits up to 50 ms for a recorded request.
                t.Room.Advance(0);
                if (s.Requests.TryTake(out var r, 50)) return r;
            }
            throw new TimeoutException("No request reached the loopback server.");
        }

        /// <summary>
        /// Parses a posted body as a JSON OperationCollection and renders each operation as
        /// id=constant, for example /room/v=1. Every operation is read as a scalar update.
        /// </summary>
        private static string[] Updates(string body) => JsonParser.Default.Parse<OperationCollection>(body).Operations
            .Select(o => PropertyId.FromPb(o.UpdatePropertyValue.V1.PropId) + "=" + o.UpdatePropertyValue.V1.Scalar.Value.Constant).ToArray();

        [Fact]
        public async Task CommitPostsTheOperationsToTheTargetRoom()
        {
            using var s = new LoopbackServer((r, b) => (200, ""));
            var t = new TestRoom(serverEndpoint: s.Endpoint);
            // Two scalar updates for room r2 go into one commit, so a single request carries both
            // of them, in order.
            await t.Run("var x = cav.crossSpaceOperations('r2'); x.prop.updateScalar('/room/v', 1); x.prop.updateScalar('/room/w', 2); x.commit()");
            var r = Next(t, s);
            Assert.Equal(("POST", "/rooms/r2/journal/operations"), (r.method, r.path));
            Assert.Equal(new[] { "/room/v=1", "/room/w=2" }, Updates(r.body));
            // Operations aimed at another room are not applied to the local room.
            Assert.Equal("true", await t.Run("cav.data.prop.findScalar('/room/v') == null"));
        }

        [Fact]
        public async Task CancelDropsQueuedOperationsAndAnEmptyCommitPostsNothing()
        {
            using var s = new LoopbackServer((r, b) => (200, ""));
            var t = new TestRoom(serverEndpoint: s.Endpoint);
            // cancel drops /room/a, so the first commit has nothing to send. The second commit
            // sends /room/b, and the third, with the queue empty again, sends nothing.
            await t.Run("var x = cav.crossSpaceOperations('r3'); x.prop.updateScalar('/room/a', 1); x.cancel(); x.commit()",
                "x.prop.updateScalar('/room/b', 2); x.commit(); x.commit()");
            Assert.Equal(new[] { "/room/b=2" }, Updates(Next(t, s).body));
            // After 300 ms no further request has arrived, so the empty commits posted nothing.
            await Task.Delay(300);
            Assert.Empty(s.Requests);
        }

        [Fact]
        public async Task RelativeIdsAreRefusedAndServerFailuresReported()
        {
            using var s = new LoopbackServer((r, b) => (500, ""));
            var t = new TestRoom(serverEndpoint: s.Endpoint);
            // A relative id is rejected as soon as it is queued, with a message in the output.
            await t.Run("var x = cav.crossSpaceOperations('r4'); x.prop.updateScalar('v', 1)");
            Assert.Contains("must use absolute id paths only", t.Output.ToString());
            await t.Run("x.prop.updateScalar('/room/v', 1); x.commit()");
            // The server answers 500 and the failure is reported asynchronously, so the room is
            // pumped until the message shows up or 5 s pass.
            Next(t, s);
            var sw = Stopwatch.StartNew();
            while (!t.Output.ToString().Contains("Failure to post cross room ops") && sw.Elapsed < TimeSpan.FromSeconds(5)) { t.Room.Advance(0); await Task.Delay(20); }
            Assert.Contains("Failure to post cross room ops", t.Output.ToString());
        }
    }

    public class EvalTests
    {
        [Fact]
        public async Task ExprEvalComputesRelativeToTheScriptOrAGivenContainer()
        {
            var t = new TestRoom();
            // A plain expression evaluates to its value as text.
            Assert.Equal("3", await t.Run("cav.exprEval('1+2')"));
            await t.Run("cav.self.speed = 4", "cav.beginAutoCommitOperations().prop.updateScalar('/objects/other/speed', 7)");
            // ref resolves names relative to the script's own container unless a container is
            // given: the script's speed of 4 doubles to 8, and /objects/other gives 7.
            Assert.Equal("8 7", await t.Run("cav.exprEval(\"ref('speed')*2\") + ' ' + cav.exprEval(\"ref('speed')\", '/objects/other')"));
            // A malformed expression returns an error value with a non-empty message instead of
            // throwing.
            Assert.Equal("true", await t.Run("PropertyValue.valueIsError(cav.exprEval('1+')) && cav.exprEval('1+').error.length > 0"));
        }

        [Fact]
        public async Task PolicyEvalAsksTheEvaluatorWithTheLocalUsersClientAndSessionRoles()
        {
            // host/policy-data.json: user-ada is an editor as a client and the host of her room (room-lobby).
            var t = new TestRoom();
            // Room policy answers for edit, kick and ban come first, then content policy answers
            // for editing two different content ids.
            Assert.Equal("true true false", await t.Run("[cav.policyEval('edit'), cav.policyEval('kick'), cav.policyEval('ban')].join(' ')"));
            Assert.Equal("false true", await t.Run("cav.contentPolicyEval('edit', 'obj-chair') + ' ' + cav.contentPolicyEval('edit', 'c2')"));
        }

        [Fact]
        public async Task PolicyEvalIsFalseWithoutALocalUser()
        {
            var t = new TestRoom();
            // With the local user cleared, both the room and the content policy checks answer
            // false.
            t.Room.Session.SetLocalUser(null, null);
            Assert.Equal("false false", await t.Run("cav.policyEval('edit') + ' ' + cav.contentPolicyEval('edit', 'c1')"));
        }
    }

    /// <summary>
    /// Checks the helper bindings that scripts see as globals: PropertyId, PropertyValue,
    /// PropertyView, Properties and propertyGenHelpers.
    /// </summary>
    public class ModuleHelperTests
    {
        [Fact]
        public async Task ModuleExportsAnswerFromTheRepl()
        {
            var t = new TestRoom();
            // /a/b pushed with c gives /a/b/c. Its main is the last segment c, sub appends x after
            // a colon, pop returns /a/b, a path without a leading slash is not absolute, and the
            // room view is recognized as a room.
            Assert.Equal("1,/a/b/c,c,/a/b/c:x,/a/b,false,true", await t.Run(
                "var p = PropertyId.push(PropertyId.new('/a/b'), 'c'); [Properties.KeyframeLoopingEnum.Loop, PropertyId.toString(p), PropertyId.main(p), PropertyId.toString(PropertyId.sub(p, 'x')), " +
                "PropertyId.toString(PropertyId.pop(p)), PropertyId.isAbsolute(PropertyId.new('a/b')), PropertyView.viewIsRoom(cav.view.roomView())].join()"));
            // The enum's values come out in declaration order as 0 to 5, followed by -1.
            Assert.Equal("0 1 2 3 4 5 -1", await t.Run("Object.values(Properties.StringEditingMetadata_ContentLibraryTypeEnum).join(' ')"));
        }

        [Fact]
        public async Task BindingsAnswerInForUnknownNames()
        {
            var t = new TestRoom();
            // The in operator answers false for an unknown name on every binding and enum object,
            // yet true for a real member such as Loop.
            Assert.Equal("false,false,false,false,false,false,false,false,false,false,false,false,false,false,false|true", await t.Run(
                "[Properties, ...Object.keys(Properties).map(k => Properties[k]), PropertyId, PropertyValue, propertyGenHelpers].map(o => 'zz' in o).join() + '|' + ('Loop' in Properties.KeyframeLoopingEnum)"));
            // The same holds for the data, library, property and selector objects: an unknown name
            // is absent, while a real member such as value is present.
            Assert.Equal("false,false,false,false,false,false|true", await t.Run("cav.beginAutoCommitOperations().prop.updateLink('/room/l', '/room')",
                "[cav.data, cav.data.library, cav.data.library.getById('obj-chair'), cav.data.prop.findScalar('/time'), cav.data.prop.findLink('/room/l'), cav.view.objects()].map(o => 'zz' in o).join() + '|' + ('value' in cav.data.prop.findScalar('/time'))"));
        }

        [Fact]
        public async Task PropertyValueAndViewPredicatesTellKindsApart()
        {
            var t = new TestRoom();
            // wb is a view of a fresh whiteboard and me is the local user's view.
            await t.Run("var o = cav.beginAutoCommitOperations(), wb = cav.data.prop.view(o.create.createWhiteboard()), me = cav.view.localUserView()");
            // A vector with a w component counts as a vector but not as a color, while r/g/b/a
            // makes a color. A plain object is not a view, and the whiteboard view is a whiteboard
            // but not a holo.
            Assert.Equal("true,false,true,false,true,true,false,true,false,true", await t.Run(
                "[PropertyValue.valueIsNumber(3), PropertyValue.valueIsString(3), PropertyValue.valueIsVector({x:1,y:2,z:3,w:1}), PropertyValue.valueIsColor({x:1,y:2,z:3,w:1}), " +
                "PropertyValue.valueIsColor({r:1,g:0,b:0,a:1}), PropertyValue.valueIsView(wb), PropertyValue.valueIsView({}), PropertyView.viewIsObjectWhiteboard(wb), PropertyView.viewIsObjectHolo(wb), PropertyView.viewIsUser(me)].join()"));
            Assert.Equal("false", await t.Run("PropertyView.viewIsObject(me)"));
        }

        [Fact]
        public async Task QuadraticPointToPointReachesTheEndAtTheGivenTime()
        {
            var t = new TestRoom();
            // Reads the vector property v by a relative path as JSON, which includes its w
            // component of 1.
            var at = "JSON.stringify(cav.data.prop.findVector('v').value)";
            // The quadratic generator starts at (0,0,0) and, with a duration of 2, is at (2,0,4)
            // after two simulated seconds. At one second it is halfway in x and z and 1 unit up in
            // y.
            Assert.Equal("{\"x\":0,\"y\":0,\"z\":0,\"w\":1}", await t.Run(
                "cav.beginAutoCommitOperations().prop.updateVectorGen('v', propertyGenHelpers.vectorQuadraticPointToPoint({x:0,y:0,z:0}, {x:2,y:0,z:4}, 2, {x:0,y:-1,z:0}))", at));
            t.Room.Advance(1);
            Assert.Equal("{\"x\":1,\"y\":1,\"z\":2,\"w\":1}", await t.Run(at));
            t.Room.Advance(1);
            Assert.Equal("{\"x\":2,\"y\":0,\"z\":4,\"w\":1}", await t.Run(at));
        }
    }
}
