/*
 * Checks the query surface scripts get, all run through a TestRoom REPL: view selectors over
 * objects, parts, users and assets, the cav.data lookups for objects, users, library content and
 * spaces, ray tests, debug drawing and web requests. The selector and data tests share a room
 * built by SelectorTests.Room, which also defines the ids helper. That helper resolves a selector
 * and prints its absolute ids, shortening the two object ids to A and B. Live selectors are
 * subscribed with cav.on(...).selectorSet and report through out.log, so those tests advance the
 * room and then read the last logged line. Web tests get answers from a local echo server on other
 * threads and pump the room until the expected output appears.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Comm.Prop;
using Xunit;

namespace Velletra.HoloScript.Tests
{
    /// <summary>
    /// Selector results are compared as ids strings, where an empty segment between bars means the
    /// selector resolved to nothing.
    /// </summary>
    public class SelectorTests
    {
        // Two objects (a: "Blue Box" with parts wheel > hub > nut, b: "Chair"); ids a, b and ia (a's object id) in the REPL.
        internal static async Task<TestRoom> Room()
        {
            var t = new TestRoom();
            // ia is the third path segment of a, the bare object id used by cav.view.object. Each
            // part is a container directly under a with type part, a name, a parttype and a parent
            // link. The wheel links to a, the hub to the wheel and the nut to the hub, so the
            // nesting exists only through these links.
            await t.Run("var o = cav.beginAutoCommitOperations(), a = o.create.createObject('box'), b = o.create.createObject('Chair'), ia = a.split('/')[2]",
                "o.prop.updateString(a + '/name', 'Blue Box')",
                "[['wheel', 'Wheel', 'mesh', a], ['hub', 'Hub', 'bolt', a + '/wheel'], ['nut', 'Nut', 'bolt', a + '/hub']].forEach(([id, n, pt, p]) => {" +
                " o.prop.updateString(a + '/' + id + '/type', 'part'); o.prop.updateString(a + '/' + id + '/name', n);" +
                " o.prop.updateString(a + '/' + id + '/parttype', pt); o.prop.updateLink(a + '/' + id + '/parent', p) })",
                "var ids = s => s.resolve().map(v => v.absoluteId.replace(a, 'A').replace(b, 'B')).join(',')");
            return t;
        }

        [Fact]
        public async Task ObjectsByNameFindsTheNamedObject()
        {
            var t = await Room();
            // objectsByName matches the full name set on a, and first() returns its view.
            Assert.Equal("true", await t.Run("cav.view.objectsByName('Blue Box').first().absoluteId == a"));
        }

        /// <summary>
        /// 'box' with allowNonExact but case-sensitive matching finds nothing, since the name
        /// contains Box. Adding ignoreCase makes BOX match, and ignoreCase alone matches the whole
        /// name.
        /// </summary>
        [Theory]
        [InlineData("'blue box', {ignoreCase:true}", "A")]
        [InlineData("'box', {allowNonExact:true}", "")]
        [InlineData("'BOX', {allowNonExact:true, ignoreCase:true}", "A")]
        public async Task NameMatchingHonoursItsOptions(string args, string expected)
        {
            var t = await Room();
            Assert.Equal(expected, await t.Run($"ids(cav.view.objectsByName({args}))"));
        }

        [Fact]
        public async Task ObjectSelectorsFilterAndNarrow()
        {
            var t = await Room();
            // The segments in order are: all objects, by name, by id, by type holo, by type
            // whiteboard (empty), byId on all objects, a when filter, ofObject wrapping a view,
            // and ofObjects, which keeps only a because /room is not an object.
            Assert.Equal("A,B|B|A|A,B||B|B|A|A", await t.Run("[cav.view.objects(), cav.view.objects().byName('Chair'), cav.view.object(ia), cav.view.objectsByType('holo')," +
                " cav.view.objectsByType('whiteboard'), cav.view.objects().byId(b.split('/')[2]), cav.view.objects().when(v => v.name == 'Chair')," +
                " cav.view.ofObject(cav.view.object(ia).first()), cav.view.ofObjects([cav.data.prop.view(a), cav.data.prop.view('/room')])].map(ids).join('|')"));
            // A narrowed (non-source) selector only filters with when(); by*() refuse it.
            Assert.Equal("A", await t.Run("ids(cav.view.ofObject(cav.view.object(ia).first()).when(v => v.name == 'Blue Box'))"));
            Assert.Null(await t.Run("cav.view.ofObject(cav.view.object(ia).first()).byName('Blue Box')"));
            Assert.Contains("Cannot call byName() on a non-source", t.Output.ToString());
            // An id narrowed by name or type still honours them; a filter narrowed by name still follows its tracked properties.
            Assert.Equal("|", await t.Run("[cav.view.object(ia).byName('Chair'), cav.view.object(ia).byType('whiteboard')].map(ids).join('|')"));
            // b's speed starts at 0, so the filter rejects it. Because the when filter tracks
            // speed, raising it to 3 fires the subscription, whose bufferedSeconds is 0, after a
            // short advance with one view.
            await t.Run("o.prop.updateScalar(b + '/speed', 0)", "cav.on({ synced: false }).selectorSet({ bufferedSeconds: 0 }, cav.view.objects().when(v => v.speed > 1, ['speed']).byName('Chair')).then(e => out.log('fast ' + e.allViews.length))");
            await t.Run("o.prop.updateScalar(b + '/speed', 3)");
            t.Room.Advance(0.1);
            Assert.Equal("fast 1", t.Logged().Last());
        }

        [Fact]
        public async Task PartsFollowTheirParentLinks()
        {
            var t = await Room();
            // components lists all three parts of a; componentByType('bolt') gives the hub and the
            // nut; componentByName finds Hub; byType also narrows components(); and componentById
            // finds the nut.
            Assert.Equal("A/wheel,A/hub,A/nut|A/hub,A/nut|A/hub|A/hub,A/nut|A/nut", await t.Run("[cav.view.object(ia).components(), cav.view.object(ia).componentByType('bolt')," +
                " cav.view.object(ia).componentByName('Hub'), cav.view.object(ia).components().byType('bolt'), cav.view.object(ia).componentById('nut')].map(ids).join('|')"));
            // Only the hub is the wheel's child, so childByName('Nut') and childById('nut') are
            // empty, while the descendent lookups reach the nut. parent and root are both A, and
            // the nut's parent is the hub.
            Assert.Equal("A/hub|A/hub|||A/hub|A/nut|A/nut|A/hub,A/nut|A/nut|A|A|A/hub", await t.Run("var w = cav.view.object(ia).componentById('wheel'); [w.children(), w.childByName('Hub')," +
                " w.childByName('Nut'), w.childById('nut'), w.childByType('bolt'), w.descendentByName('NUT', {ignoreCase:true}), w.descendentById('nut')," +
                " w.descendentByType('bolt'), w.children().children(), w.parent(), w.root(), cav.view.ofPart(cav.data.prop.view(a + '/nut')).parent()].map(ids).join('|')"));
            // firstEditable(o) writes the rename through o, and both first() and computeViews see
            // it. map collects the views its callback returns, here the wheel's up, which resolves
            // to A. The renamed wheel is then found as 'rim' when case is ignored.
            Assert.Equal("Rim Rim A|A/wheel", await t.Run("w.firstEditable(o).name = 'Rim'; w.first().name + ' ' + w.computeViews()[0].name + ' ' + ids(w.map(p => [p.up])) + '|' + ids(cav.view.object(ia).componentByName('rim', {ignoreCase:true}))"));
            // ofParts drops a because it is not a part, so only the wheel's child remains. a
            // wrapped as a part has no children.
            Assert.Equal("A/hub|", await t.Run("[cav.view.ofParts([cav.data.prop.view(a + '/wheel'), cav.data.prop.view(a)]).children(), cav.view.ofPart(cav.data.prop.view(a)).children()].map(ids).join('|')"));
            // A live descendent selector drops a part once it is reparented elsewhere.
            await t.Run("cav.on({ synced: false }).selectorSet({ bufferedSeconds: 0 }, w.descendents()).then(e => out.log('parts ' + ids({resolve: () => e.allViews})))", "o.prop.updateLink(a + '/hub/parent', a)");
            // Once the hub links directly to a, the event fires and lists only A/wheel.
            t.Room.Advance(0.1);
            Assert.Equal("parts A/wheel", t.Logged().Last());
        }

        [Fact]
        public async Task UserSelectorsFindLocalAndRemoteUsers()
        {
            var t = await Room();
            // A remote user joins with its own connection id and appears under /users beside the
            // local user.
            t.Room.Session.AddRemoteUser("user-bo", "conn-bo-7");
            // usersByName is exact by default, so 'bo' finds nobody, while 'USER' with
            // allowNonExact and ignoreCase finds both users.
            Assert.Equal("/users/conn-ada-1,/users/conn-bo-7|/users/conn-bo-7|/users/conn-bo-7|/users/conn-ada-1|/users/conn-ada-1||/users/conn-ada-1,/users/conn-bo-7|/users/conn-bo-7|/users/conn-ada-1|/users/conn-bo-7|/users/conn-ada-1",
                await t.Run("[cav.view.users(), cav.view.usersByName('user-bo'), cav.view.userByConnectionId('conn-bo-7'), cav.view.userByUserId('user-ada'), cav.view.localUser()," +
                " cav.view.usersByName('bo'), cav.view.usersByName('USER', {allowNonExact:true, ignoreCase:true}), cav.view.users().byUserId('user-bo')," +
                " cav.view.users().byConnectionId('conn-ada-1'), cav.view.users().when(u => u.userId == 'user-bo'), cav.view.ofUser(cav.view.localUserView())].map(ids).join('|')"));
            // A selector fixed to one connection still applies byName and byUserId, so asking it
            // for the other user gives nothing.
            Assert.Equal("|", await t.Run("[cav.view.userByConnectionId('conn-bo-7').byName('user-ada'), cav.view.userByConnectionId('conn-bo-7').byUserId('user-ada')].map(ids).join('|')"));
            // map gathers each user's rightCtrl view, following the order of users().
            Assert.Equal("/users/conn-ada-1/rightCtrl,/users/conn-bo-7/rightCtrl", await t.Run("ids(cav.view.users().map(u => [u.rightCtrl]))"));
            // asUser() yields a non-source selector, so byName is refused: Run returns null and
            // the reason appears in the output.
            Assert.Null(await t.Run("cav.view.localUser().asUser().byName('user-ada')"));
            Assert.Contains("byName() not available on non source users", t.Output.ToString());
        }

        [Fact]
        public async Task AssetSelectorsFindLoadedAssets()
        {
            var t = await Room();
            // The subscription is made before any assets exist, so the two !asset commands trigger
            // it.
            await t.Run("cav.on({ synced: false }).selectorSet({ bufferedSeconds: 0 }, cav.view.assets()).then(e => out.log('assets ' + e.allViews.length))");
            // The !asset REPL command adds an asset from an id, a type and a name: tex1 is a
            // texture named Brick Wall and mat1 is a material named Brick.
            await t.Run("!asset tex1 texture Brick Wall", "!asset mat1 material Brick");
            t.Room.Advance(0.1);
            Assert.Equal("assets 2", t.Logged().Last());
            // assetsByName('Brick') is exact, so only mat1 matches; with allowNonExact and
            // ignoreCase both assets match. An unknown asset id resolves to nothing.
            Assert.Equal("/assets/tex1,/assets/mat1|/assets/mat1|/assets/tex1,/assets/mat1|/assets/tex1|/assets/tex1||/assets/mat1|/assets/tex1",
                await t.Run("[cav.view.assets(), cav.view.assetsByName('Brick'), cav.view.assetsByName('brick', {allowNonExact:true, ignoreCase:true}), cav.view.assetsByType('texture')," +
                " cav.view.asset('tex1'), cav.view.asset('nope'), cav.view.assets().byType('material'), cav.view.ofAsset(cav.data.prop.view('/assets/tex1'))].map(ids).join('|')"));
            // The rename of tex1 through firstEditable is seen by both first() and computeViews,
            // and map keeps only views whose assettype is texture.
            Assert.Equal("Tiles Tiles /assets/tex1", await t.Run("cav.view.asset('tex1').firstEditable(o).name = 'Tiles'; cav.view.asset('tex1').first().name + ' ' + cav.view.assets().computeViews()[0].name + ' ' + ids(cav.view.assets().map(v => v.assettype == 'texture' ? [v] : []))"));
            // On a selector fixed to tex1, byType('material') and byName('Brick') both give
            // nothing.
            Assert.Equal("/assets/mat1|/assets/mat1||", await t.Run("[cav.view.assets().byName('Brick'), cav.view.assets().when(v => v.assettype == 'material'), cav.view.asset('tex1').byType('material'), cav.view.asset('tex1').byName('Brick')].map(ids).join('|')"));
        }

        [Fact]
        public async Task UntypedSelectorsAggregateMapAndEdit()
        {
            var t = await Room();
            // allof joins selectors in order and lists /room only once. contextual in the REPL is
            // /objects/repl, and propIds resolves the ids exactly as given.
            Assert.Equal("/,/room,/users/conn-ada-1,/objects/repl|/room/x,A", await t.Run("[cav.view.allof([cav.view.root(), cav.view.room(), cav.view.localUser(), cav.view.contextual(), cav.view.room()])," +
                " cav.view.propIds(['/room/x', a + '/name'])].map(ids).join('|')"));
            // map can return several views per input or none: the local user gives both
            // controllers, and the Chair gives nothing.
            Assert.Equal("/users/conn-ada-1/rightCtrl,/users/conn-ada-1/leftCtrl|A/wheel", await t.Run("[cav.view.localUser().map(u => [u.rightCtrl, u.leftCtrl]), cav.view.objects().map(v => v.name == 'Chair' ? [] : [v.wheel])].map(ids).join('|')"));
            // views and view wrap plain property views in a selector, and the as* calls retype it
            // as object, part or user.
            Assert.Equal("A,B|A/wheel|/users/conn-ada-1", await t.Run("[cav.view.views([cav.data.prop.view(a), cav.data.prop.view(b)]).asObject(), cav.view.view(cav.data.prop.view(a + '/wheel')).asPart(), cav.view.localUser().asUser()].map(ids).join('|')"));
            // The *Editable forms write through the op context they are given; computeViews/first read.
            Assert.Equal("Renamed 3 ok 2 A", await t.Run("cav.view.object(ia).firstEditable(o).name = 'Renamed'; cav.view.objects().resolveEditable(o).forEach(v => v.speed = 3); cav.view.localUser().firstEditable(o).mood = 'ok';" +
                " cav.view.object(ia).first().name + ' ' + cav.data.prop.findScalar(b + '/speed').value + ' ' + cav.data.prop.findString('/users/conn-ada-1/mood').value + ' ' + cav.view.objects().computeViews().length + ' ' + ids(cav.view.objectsByName('Renamed'))"));
            // A module loaded under the name modsel sees /objects/modsel as its contextual
            // container.
            t.Room.LoadModule("import { cav, out } from '@velletra/runtime'; out.log('ctx ' + cav.view.contextual().first().absoluteId);", "modsel");
            Assert.Contains("ctx /objects/modsel", t.Output.ToString());
            // The factory registered as a global by its initializer answers like cav.view.
            Velletra.HoloScript.Runtime.ViewSelectorJsFactory.InitStatic(t.Room.System);
            // rootView() exposes containers as nested members, so objects.repl is the REPL's own
            // object.
            Assert.Equal("/,/room,/objects/repl|/objects/repl", await t.Run("[ViewSelector.root(), ViewSelector.room(), ViewSelector.contextual()].map(ids).join(',') + '|' + ViewSelector.rootView().objects.repl.absoluteId"));
        }
    }

    public class DataQueryTests
    {
        [Fact]
        public async Task DataObjectsFindsObjectsAndComponents()
        {
            var t = await SelectorTests.Room();
            // findObjectByName matches part of a name, so 'Cha' gives B, and
            // findAllObjectsByName('Blue') gives A. An unknown id gives null, which n prints.
            // findRoot climbs from the hub to A through parent links. The component lookups search
            // a's part tree by id or by name: with Includes, 'Whe' matches one part, and with
            // Equals, 'Whee' matches none. findParent follows the parent link, from hub to wheel
            // and from wheel to A.
            Assert.Equal("A,B|B|A|A,B|A|null|A|A/wheel|null|A/wheel|A/wheel|1|0|A/wheel|A", await t.Run("var d = cav.data.objects, av = d.findObjectById(a), n = v => v ? v.absoluteId.replace(a, 'A').replace(b, 'B') : 'null';" +
                " [d.findAllObjects().map(n).join(','), n(d.findObjectByName('Cha')), n(d.findObjectByName('Box')), d.findAllObjectsByType('holo').map(n).join(','), d.findAllObjectsByName('Blue').map(n).join(','), n(d.findObjectById('/objects/nope'))," +
                " n(d.findRoot(cav.data.prop.view(a + '/hub'))), n(d.findDescendentComponentById(av, 'wheel')), n(d.findDescendentComponentById(av, 'spoke')), n(d.findDescendentComponentByNameIncludes(av, 'hee'))," +
                " n(d.findDescendentComponentByNameEquals(av, 'Wheel')), d.findAllDescendentComponentsByNameIncludes(av, 'Whe').length, d.findAllDescendentComponentsByNameEquals(av, 'Whee').length," +
                " n(d.findParent(cav.data.prop.view(a + '/hub'))), n(d.findParent(cav.data.prop.view(a + '/wheel')))].join('|')"));
            // The same, exported from a module by its initializer.
            t.Room.System.Engine.Modules.Add("data-objects", mb => Velletra.HoloScript.Runtime.Data.DataObjects.InitModule(mb, t.Room.System));
            // require uses the module name passed to Modules.Add.
            Assert.Equal("A", await t.Run("n(require('data-objects').DataObjects.findRoot(cav.data.prop.view(a + '/hub')))"));
        }

        [Fact]
        public async Task DataUsersCountsFindsAndSeesHeldObjects()
        {
            var t = await SelectorTests.Room();
            // With one user, the count is 1 and the local user is found by both its connection id
            // and its user id.
            Assert.Equal("1 /users/conn-ada-1 conn-ada-1 user-ada", await t.Run("var u = cav.data.users; u.getUserCount() + ' ' + u.findAllUsers().map(v => v.absoluteId) + ' ' + u.getLocalUserConnectionId() + ' ' + u.findLocalUser().userId"));
            t.Room.Session.AddRemoteUser("user-bo", "conn-bo-7");
            // After the remote user joins, the count and the list grow to two, and an unknown
            // connection id gives null.
            Assert.Equal("2 /users/conn-ada-1,/users/conn-bo-7 user-bo true", await t.Run("u.getUserCount() + ' ' + u.findAllUsers().map(v => v.absoluteId) + ' ' + u.findUserByConnectionId('conn-bo-7').userId + ' ' + (u.findUserByConnectionId('conn-nobody') == null)"));
            // isObjectHeldBy is false before the grab. After the remote user grabs a in the right
            // hand, only that exact user, object and hand answer true.
            Assert.Equal("false true false false false", await t.Run("var h = [u.isObjectHeldBy('conn-bo-7', a, 'righthand')]; o.user.grabObject('conn-bo-7', a, 'righthand');" +
                " h.concat([u.isObjectHeldBy('conn-bo-7', a, 'righthand'), u.isObjectHeldBy('conn-bo-7', a, 'lefthand'), u.isObjectHeldBy('conn-ada-1', a, 'righthand'), u.isObjectHeldBy('conn-bo-7', b, 'righthand')]).join(' ')"));
            t.Room.Session.RemoveRemoteUser("conn-bo-7");
            // Removing the remote user brings the count back to 1 and makes its lookup return
            // null.
            Assert.Equal("1 true", await t.Run("u.getUserCount() + ' ' + (u.findUserByConnectionId('conn-bo-7') == null)"));
        }

        [Fact]
        public async Task LibraryAnswersFromTheDataFile()
        {
            var t = new TestRoom();
            // Library entries come from the room's data file. getByName is exact and
            // case-sensitive by default, so 'chair' matches 0 entries, with ignoreCase 1, and 'e'
            // with allowNonExact 2. An unknown id gives null.
            Assert.Equal("obj-chair,obj-poster,obj-greeter|Chair holo chair.glb user owner 1 Ada|0 1 2|Poster|greeter main|customer viewer|true", await t.Run("var l = cav.data.library, c = l.getById('obj-chair');" +
                " [l.getAllLibraryContent().map(x => x.id).join(','), [c.name, c.category, c.filename, c.membership.membershipSource, c.membership.access, c.holoMetadata.aabb.max.y, c.holoMetadata.metadata.author].join(' ')," +
                " [l.getByName('chair').length, l.getByName('chair', {ignoreCase:true}).length, l.getByName('e', {allowNonExact:true}).length].join(' '), l.getByFilename('poster.png')[0].name," +
                " l.getByType('script').map(x => x.scriptMetadata.moduleName + ' ' + x.scriptMetadata.metadata.entry).join(), (m => m.membershipSource + ' ' + m.access)(l.getById('obj-poster').membership)," +
                " l.getById('nope') == null].join('|')"));
        }

        [Fact]
        public async Task SpacesShowVisibleMembershipsAndAnyById()
        {
            var t = new TestRoom();
            // getAllSpaces and getByName list only room-lobby, so the archive space is not among
            // the listed spaces, yet getById still returns it with its name and access level.
            Assert.Equal("room-lobby|room-lobby|0|Archive private|Lobby shared Ada invited conn-ada-1|true", await t.Run("var s = cav.data.spaces, lb = s.getById('room-lobby');" +
                " [s.getAllSpaces().map(x => x.id).join(','), s.getByName('LOBBY', {ignoreCase:true}).map(x => x.id).join(','), s.getByName('Archive').length, s.getById('room-archive').name + ' ' + s.getById('room-archive').accessLevel," +
                " [lb.name, lb.accessLevel, lb.members[0].user.screenName, lb.members[1].joinStatus, lb.activeConnections[0].connectionId].join(' '), s.getById('nope') == null].join('|')"));
        }
    }

    public class RayTestTests
    {
        [Fact]
        public async Task RaysAndParabolasHitTheGround()
        {
            var t = new TestRoom();
            // A ray cast downward from 2 units up hits the ground at the origin at distance 2,
            // with an upward normal. The parabola test is only checked to return a numeric
            // distance.
            Assert.Equal("2 0,0,0 0,1,0|number", await t.Run("var p = v => [v.x, v.y, v.z].join(','), r = cav.data.rayTest.testRay({x:0,y:2,z:0}, {x:0,y:-1,z:0});" +
                " [r.hitDistance + ' ' + p(r.hitPosition) + ' ' + p(r.hitNormal), typeof cav.data.rayTest.testParabola({x:0,y:5,z:0}, {x:10,y:0,z:0}, {x:0,y:-10,z:0}).hitDistance].join('|')"));
        }
    }

    public class DebugDrawTests
    {
        [Fact]
        public async Task DebugShapesAreDrawnInWorldSpace()
        {
            var t = new TestRoom();
            // The box sits at (1,2,3) with scale 2, and most of the shapes are given it as their
            // space.
            await t.Run("var o = cav.beginAutoCommitOperations(), a = o.create.createObject('box'); o.prop.updateTransformSrt(a + '/transform', {translation:{x:1,y:2,z:3}, scale:{x:2,y:2,z:2}})",
                "var d = cav.debugVisualizers, red = {r:1,g:0,b:0,a:1}; d.debugSphere(cav.data.prop.view(a), {x:1,y:0,z:0}, 's1', red); d.debugSphere(null, {x:1,y:0,z:0}, 's2', red, 0.5, false)",
                "d.debugPlane(a, {x:0,y:0,z:0}, {x:0,y:1,z:0}, 'p', red); d.debugRay(a, {x:0,y:0,z:0}, {x:0,y:0,z:1}, 'r', red); d.debugDrawTexture(a, {x:0,y:1,z:0}, a, 't', red, 1); d.debugDrawTexture(a, {x:0,y:1,z:0}, undefined, 'none', red, 1)");
            var id = await t.Run("a");
            var output = t.Output.ToString();
            // Local points are scaled and then offset, so the sphere's (1,0,0) becomes (1+2,2,3) =
            // (3,2,3).
            Assert.Contains("[debug] sphere s1 at (3, 2, 3)", output);
            // With a null view the sphere is placed at the given point unchanged, and the optional
            // size 0.5 is reported.
            Assert.Contains("[debug] sphere s2 at (1, 0, 0) color Color4F { R = 1, G = 0, B = 0, A = 1 } size 0.5\n", output.Replace("\r", ""));
            // Directions are scaled too: the normal (0,1,0) becomes (0,2,0), and the ray along
            // (0,0,1) ends at (1,2,3+2).
            Assert.Contains("[debug] plane p at (1, 2, 3) normal (0, 2, 0)", output);
            Assert.Contains("[debug] ray r from (1, 2, 3) to (1, 2, 5)", output);
            // The texture offset (0,1,0) becomes (0,2,0), so it lands at (1,4,3). With no texture
            // source nothing is drawn, and none of the calls writes an error.
            Assert.Contains($"[debug] texture t of {id} at (1, 4, 3) size 1", output);
            Assert.DoesNotContain("texture none", output);
            Assert.DoesNotContain("Error", output);
        }
    }

    public class WebRequestTests
    {
        // Answers what it got ({method, path, body, accept, x}) as JSON with status 200 (404 for /missing; /plain answers plain text).
        private static LoopbackServer Echo() => new LoopbackServer((r, body) => (r.Url.AbsolutePath == "/missing" ? 404 : 200, r.Url.AbsolutePath == "/plain" ? "plain words" :
            System.Text.Json.JsonSerializer.Serialize(new { method = r.HttpMethod, path = r.Url.AbsolutePath, body, accept = r.Headers["Accept"], x = r.Headers["X-Test"] })));

        // Responses arrive on other threads and are handed to the scheduler: pump it until the condition holds (at most 5 s).
        private static async Task<bool> Until(TestRoom t, Func<Task<bool>> done, double advance = 0)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < 5)
            {
                // advance lets a caller move simulated time on each pass as well as run queued
                // callbacks.
                t.Room.Advance(advance);
                if (await done()) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// Splitting on the prefix gives one more piece than there are occurrences, so Length &gt;
        /// count means at least count web lines have been logged.
        /// </summary>
        private static Func<Task<bool>> Logged(TestRoom t, int count) => () => Task.FromResult(t.Output.ToString().Split("[Info] web ").Length > count);

        [Fact]
        public async Task WebGetCallsBackWithCodeTextAndJson()
        {
            using var server = Echo();
            var t = new TestRoom();
            // r.text is the raw body and r.json is its parse, and re-stringifying the parse gives
            // the same text here.
            await t.Run($"cav.web.webGet({{url:'{server.Url}data'}}, r => out.log('web ' + r.code + ' ' + r.json.method + ' ' + r.json.path + ' ' + (r.text == JSON.stringify(r.json))))");
            Assert.True(await Until(t, Logged(t, 1)));
            Assert.Contains("[Info] web 200 GET /data true", t.Output.ToString());
        }

        [Fact]
        public async Task EveryMethodReachesTheServerWithItsBodyAndHeaders()
        {
            using var server = Echo();
            var t = new TestRoom();
            // cb logs the status code and the echoed method, body, Accept header and X-Test
            // header.
            await t.Run($"var u = '{server.Url}', cb = r => out.log('web ' + r.code + ' ' + r.json.method + ' ' + r.json.body + ' ' + r.json.accept + ' ' + r.json.x)",
                "cav.web.webPost({url:u + 'p', headers:{'X-Test':'h1'}}, {n:1}, cb); cav.web.webPut({url:u + 'p'}, {n:2}, cb); cav.web.webPatch({url:u + 'p'}, 'three', cb)",
                "cav.web.webDelete({url:u + 'p'}, cb); cav.web.webRequest({url:u + 'r', method:'PUT', accept:'application/json', body:[4]}, cb); cav.web.webRequest({url:u + 'missing', method:'GET', accept:'application/json'}, cb)");
            Assert.True(await Until(t, Logged(t, 6)));
            var output = t.Output.ToString();
            // The shortcut methods send Accept application/json by default, and bodies are sent as
            // JSON while DELETE carries none. The custom header reaches the server only where it
            // was given, and a 404 still calls back with its code.
            foreach (var line in new[] { "200 POST {\"n\":1} application/json h1", "200 PUT {\"n\":2} application/json null", "200 PATCH \"three\" application/json null",
                         "200 DELETE  application/json null", "200 PUT [4] application/json null", "404 GET  application/json null" })
                Assert.Contains("[Info] web " + line, output);
        }

        [Fact]
        public async Task FailuresCallBackWithCodeMinusOne()
        {
            using var server = Echo();
            var t = new TestRoom();
            // The first request goes to a free port with no listener. The second goes to /plain,
            // whose text is not JSON under the default accept. Both call back with code -1, no
            // json and non-empty text.
            await t.Run($"var cb = r => out.log('web ' + r.code + ' ' + (r.json === undefined) + ' ' + (r.text.length > 0)); cav.web.webGet({{url:'http://127.0.0.1:{LoopbackServer.FreePort()}/x'}}, cb)",
                $"cav.web.webGet({{url:'{server.Url}plain'}}, cb)",
                $"cav.web.webGet({{url:'{server.Url}x', accept:'text/plain'}}, r => out.log('web text ' + r.code + ' ' + JSON.parse(r.text).accept + ' ' + JSON.stringify(r.json)))");
            Assert.True(await Until(t, Logged(t, 3)));
            Assert.Equal(2, t.Output.ToString().Split("[Info] web -1 true true").Length - 1);
            // With accept text/plain the echoed JSON stays as text, and r.json is an empty string.
            Assert.Contains("[Info] web text 200 text/plain \"\"", t.Output.ToString());
            // webRequest requires accept: without it, Run returns null and the error names the
            // missing property.
            Assert.Null(await t.Run($"cav.web.webRequest({{url:'{server.Url}', method:'GET'}}, r => 0)"));
            Assert.Contains("Required property 'accept' is not present", t.Output.ToString());
        }

        [Fact]
        public async Task WebGeneratorsFeedBoundPropertiesOnceTheRequestCompletes()
        {
            using var server = Echo();
            var t = new TestRoom();
            // The script's interpret runs only when the host pumps the scheduler, never beside it on another thread.
            var interpretedInPump = new System.Collections.Concurrent.ConcurrentQueue<bool>();
            // Each 'interpret' log records whether Pump is on the call stack at that moment.
            t.Room.System.DebugMessages.MessageAdded += m => { if (m.Text == "interpret") interpretedInPump.Enqueue(System.Environment.StackTrace.Contains(nameof(Velletra.Base.Scheduler.HostScheduler.Pump))); };
            // deps makes each generator depend on the scalar q, read from /room/q (7). req builds
            // a GET to /gen/<q>, and each interpret maps the echoed response to a value. The wb-fn
            // generator is registered with no dependencies.
            await t.Run("var o = cav.beginAutoCommitOperations(); o.prop.updateString('/room/ws', 'none'); o.prop.updateJson('/room/wj', {}); o.prop.updateScalar('/room/q', 7)",
                $"var req = d => ({{url:'{server.Url}gen/' + d.q, method:'GET', accept:'application/json'}}), deps = {{scalar:{{q:{{defaultValue:{{ref:{{id:'/room/q'}}}}}}}}}}",
                "cav.web.registerStringWebRequestGenerator('ws-fn', 'WS', '', deps, req, (d, r) => (out.log('interpret'), {value: r.json.path + ' ' + d.q}), null, 'initial')",
                "cav.web.registerJsonWebRequestGenerator('wj-fn', 'WJ', '', deps, req, (d, r) => ({value: {m: r.json.method}}), null, {m:'none'})",
                "cav.web.registerStringWebRequestGenerator('wb-fn', 'WB', '', {}, req, (d, r) => ({value: 'never'}), null, 'initial'); o.prop.updateString('/room/wb', '')",
                "!bind /room/ws ws-fn", "!bind /room/wj wj-fn", "!bind /room/wb wb-fn");
            // Until the requests complete, the bound properties read 'initial' for the string and
            // none for the JSON value.
            Assert.Equal("initial none", await t.Run("cav.data.prop.findString('/room/ws').value + ' ' + cav.data.prop.findJson('/room/wj').value.m"));
            // The room advances one second per pass until both properties show the mapped
            // responses: the path /gen/7 followed by q, and the method GET.
            Assert.True(await Until(t, async () => await t.Run("cav.data.prop.findString('/room/ws').value + ' ' + cav.data.prop.findJson('/room/wj').value.m") == "/gen/7 7 GET", 1));
            // Exactly one interpret log was seen, and it ran inside Pump.
            Assert.Equal(new[] { true }, interpretedInPump);
            // A request that cannot be built leaves the property in error.
            Assert.Contains("reading 'q'", await t.Run("cav.data.prop.findString('/room/wb').errorState"));
        }
    }
}
