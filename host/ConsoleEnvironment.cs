// The host (the room client's part) for a console: its environment, with stand-ins for the 3D client's ray tests, debug drawing, dialogs and space switching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Velletra.Base.Math;
using Velletra.Base.Scheduler;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Host
{
    // The host's environment: what a 3D room client hands the scripting system, here for a console.
    public class ConsoleEnvironment : IScriptingEnvironment
    {
        public ConsoleEnvironment(TextWriter output, IScheduler scheduler, INotifyCommunicationData notifySystem)
        {
            // Pointer keeps the concrete factory and TriggerFactory returns the same instance, so
            // "!interact" commands reach the very triggers that scripts created through the
            // interface.
            Pointer = new PointerTriggerFactory();
            NotifySystem = notifySystem;
            NetworkRequestImpl = new HttpNetworkRequestImplementation(scheduler);
            LoadingStatus = new LoadingStatusAlwaysComplete(scheduler);
            DebugVisualizer = new PrintingDebugVisualizer(output);
            // The chained assignment makes UiConnector and Dialogs one object: scripts present
            // dialogs through the interface, while the host answers them through Dialogs.
            UiConnector = Dialogs = new ConsoleUiConnector(output);
            LinkFollower = new ConsoleLinkFollower(output);
        }

        // Fills the roles and policy stand-ins from the host's data file.
        public void LoadPolicies(string path)
        {
            // Comments in the JSON file are skipped. If the "roles" or "allow" key is missing, the
            // indexer yields null and the loop below throws.
            var root = JsonNode.Parse(File.ReadAllText(path), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            // Each roles entry supplies userId, context and an array of role names, which are cast
            // to string one by one.
            foreach (var r in root["roles"].AsArray())
                RolesMaintainer.SetRoles((string)r["userId"], (string)r["context"], r["roles"].AsArray().Select(x => (string)x).ToArray());
            // Each key of "allow" is passed with its string array, so {"allow": {"edit":
            // ["owner"]}} becomes Allow("edit", ["owner"]).
            foreach (var a in root["allow"].AsObject())
                Policies.Allow(a.Key, a.Value.AsArray().Select(x => (string)x).ToArray());
        }

        public PointerTriggerFactory Pointer { get; }
        public ConsoleUiConnector Dialogs { get; }
        /// <summary>
        /// The concrete table is exposed here so LoadPolicies can fill it, and PolicyEvaluator
        /// returns this same instance to the scripting system.
        /// </summary>
        public RoleTablePolicyEvaluator Policies { get; } = new RoleTablePolicyEvaluator();

        public ITriggerFactory TriggerFactory => Pointer;
        public INotifyCommunicationData NotifySystem { get; }
        public INetworkRequestImplementation NetworkRequestImpl { get; }
        public IRayTesting RayTest { get; } = new GroundPlaneRayTest();
        public ILinkFollower LinkFollower { get; }
        public ILoadingStatus LoadingStatus { get; }
        public IDebugVisualizer DebugVisualizer { get; }
        public IPolicyEvaluator PolicyEvaluator => Policies;
        public IUiConnector UiConnector { get; }
        public LiveContextualRolesMaintainer RolesMaintainer { get; } = new LiveContextualRolesMaintainer();
    }

    // Stand-in for the 3D client's ray tests: hits are computed against the ground plane y = 0, which counts as solid.
    public class GroundPlaneRayTest : IRayTesting
    {
        /// <summary>
        /// With zero acceleration, a is 0, so TestParabola takes its straight-line branch.
        /// </summary>
        public RayIntersection TestRay(Ray ray, RayTestOptions options) => TestParabola(ray, new Float3(0, 0, 0), options);

        /// <summary>
        /// Example: origin y 2, direction y 0, accel y -2 gives a=-1, b=0, c=2, disc=8, roots 1.41
        /// and -1.41, so t=1.41.
        /// </summary>
        public RayIntersection TestParabola(Ray ray, Float3 accel, RayTestOptions options)
        {
            // Solve origin.y + dir.y t + accel.y t^2 / 2 = 0 for the first t >= 0.
            double a = accel.Y / 2, b = ray.Direction.Y, c = ray.Origin.Y, t;
            // A near-zero a is treated as a straight line. If b is also near zero, the ray runs
            // parallel to the plane and t=-1 reports no hit.
            if (Math.Abs(a) < 1e-9)
                t = Math.Abs(b) < 1e-9 ? -1 : -c / b;
            else
            {
                var disc = b * b - 4 * a * c;
                // A negative discriminant means the path never reaches y = 0.
                if (disc < 0)
                    return null;
                var s = Math.Sqrt(disc);
                // The smallest non-negative root is the first crossing. An origin lying on the
                // plane (c=0) gives t=0, a hit at the origin.
                t = new[] { (-b - s) / (2 * a), (-b + s) / (2 * a) }.Where(x => x >= 0).DefaultIfEmpty(-1).Min();
            }
            // A negative t means the crossing lies behind the origin.
            if (t < 0)
                return null;
            float ft = (float)t;
            // The hit is recomputed from the full motion, so x and z acceleration shift it as
            // well.
            var hit = ray.Origin + ray.Direction * ft + accel * (ft * ft / 2);
            return new RayIntersection
            {
                pointerRayOrigin = ray.Origin,
                pointerRayVector = ray.Direction,
                hitDistance = (hit - ray.Origin).Length,
                hitPosition = hit,
                hitNormal = new Float3(0, 1, 0),
            };
        }
    }

    // Stand-in for the 3D client's debug drawing: prints what it is asked to draw.
    public class PrintingDebugVisualizer : IDebugVisualizer
    {
        private readonly TextWriter output;
        public PrintingDebugVisualizer(TextWriter output) { this.output = output; }

        /// <summary>
        /// Sphere removal is requested by default, while the other drawings default to delete =
        /// false. A null id prints as empty.
        /// </summary>
        public void DebugSphere(Float3 point, string id, Color4F color, bool delete = true, float size = 0.3f) =>
            output.WriteLine($"[debug] sphere {id} at {point} color {color} size {size}{(delete ? " (delete)" : "")}");
        public void DebugPlane(Float3 point, Float3 normal, Color4F color, string id = null, bool delete = false, float size = 0.3f) =>
            output.WriteLine($"[debug] plane {id} at {point} normal {normal} color {color} size {size}{(delete ? " (delete)" : "")}");
        public void DebugRay(Float3 from, Float3 to, Color4F color, string id = null, bool delete = false, float size = 0.3f) =>
            output.WriteLine($"[debug] ray {id} from {from} to {to} color {color} size {size}{(delete ? " (delete)" : "")}");
        public void DebugDrawTexture(PropertyId textureContext, Float3 position, string id = null, bool delete = false, float size = 0.3f) =>
            output.WriteLine($"[debug] texture {id} of {textureContext} at {position} size {size}{(delete ? " (delete)" : "")}");
    }

    // Stand-in for the 3D client's space switching: prints the request; links open through the library's WindowsConsoleLinkFollower.
    public class ConsoleLinkFollower : ILinkFollower
    {
        private readonly TextWriter output;
        private readonly WindowsConsoleLinkFollower links = new WindowsConsoleLinkFollower();
        public ConsoleLinkFollower(TextWriter output) { this.output = output; }

        public void OpenSystemUrl(string url) => links.OpenSystemUrl(url);
        /// <summary>
        /// Space switching is only printed, and the opened room does not change.
        /// </summary>
        public void ChangeOpenedSpace(string roomId, string promptMsg) => output.WriteLine($"[join space] {roomId}: {promptMsg}");
    }

    // Stand-in for the 3D client's dialogs: prints the dialog; the next console line answers it.
    public class ConsoleUiConnector : IUiConnector
    {
        private readonly TextWriter output;
        /// <summary>
        /// Answer handlers wait in FIFO order, one per presented dialog, and the oldest one is
        /// answered first.
        /// </summary>
        private readonly Queue<Action<string>> pending = new Queue<Action<string>>();
        public ConsoleUiConnector(TextWriter output) { this.output = output; }

        public bool HasPendingDialog => pending.Count > 0;

        public void PresentOkDialog(string message, string title, Action onOk)
        {
            output.WriteLine($"[dialog] {title}: {message} [ok]");
            // The answer text is ignored, so any console line confirms, and a null onOk is
            // skipped.
            pending.Enqueue(_ => onOk?.Invoke());
        }

        public void PresentYesNoDialog(string message, string title, string yes, string no, Action onYes, Action onNo)
        {
            output.WriteLine($"[dialog] {title}: {message} [{yes}/{no}]");
            // The trimmed answer is compared case-insensitively with the yes label, so " YES "
            // picks onYes for "yes", and any other text, even empty, picks onNo.
            pending.Enqueue(answer => (string.Equals(answer.Trim(), yes, StringComparison.OrdinalIgnoreCase) ? onYes : onNo)?.Invoke());
        }

        /// <summary>
        /// Dequeue throws on an empty queue, so callers check HasPendingDialog first. The handler
        /// is removed before it runs, so a dialog it presents queues behind any that are already
        /// waiting.
        /// </summary>
        public void Answer(string answer) => pending.Dequeue()(answer);
    }
}
