// Stand-in for the platform library Velletra.Comm (applying journal ops to the property tree): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.Comm.LiveJournal
{
    // Applies an op to the property tree and returns what reverts it. Journal entries (opId set, no tag) are
    // lasting; overlays (tag = the op handler) are local renders or transients that sit on top until removed.
    internal class OpApplier
    {
        private readonly LiveJournal journal;
        private readonly PropertySetManager root;

        public OpApplier(LiveJournal journal, PropertySetManager root)
        {
            this.journal = journal;
            this.root = root;
        }

        private static readonly IDisposable Nothing = new DelegatedDisposalHelper(null);

        public bool Validate(Operation op, out string reason)
        {
            reason = null;
            try
            {
                switch (op.OpCase)
                {
                    case Operation.OpOneofCase.UpdatePropertyValue:
                        Target(op.UpdatePropertyValue.V1, false);
                        return true;
                    case Operation.OpOneofCase.DeclareProperty:
                        PidOf(op.DeclareProperty.V1?.PropId);
                        return true;
                    case Operation.OpOneofCase.RemoveOps:
                        var missing = op.RemoveOps.V2?.OpIds.FirstOrDefault(id => journal.FindOperation(id) == null);
                        if (missing != null) throw new KeyNotFoundException($"No journal op '{missing}'.");
                        return true;
                    case Operation.OpOneofCase.CreateObject:
                        if (string.IsNullOrEmpty(op.CreateObject.V2?.NewObjectId)) throw new ArgumentException("Object creation without an object id.");
                        return true;
                    case Operation.OpOneofCase.None:
                        throw new ArgumentException("Empty operation.");
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                reason = e.Message;
                return false;
            }
        }

        public IDisposable Apply(Operation op, string opId, object tag, bool upPrioritize)
        {
            try
            {
                switch (op.OpCase)
                {
                    case Operation.OpOneofCase.UpdatePropertyValue: return Update(op.UpdatePropertyValue.V1, tag, upPrioritize);
                    case Operation.OpOneofCase.DeclareProperty: return Declare(op.DeclareProperty.V1);
                    case Operation.OpOneofCase.CreateObject: return Create(op, opId);
                    case Operation.OpOneofCase.RemoveOps: return RemoveOps(op.RemoveOps.V2, opId != null);
                    case Operation.OpOneofCase.Line2D: return Line2D(op.Line2D.V1, opId != null);
                    case Operation.OpOneofCase.Line3D: return Line3D(op.Line3D.V1, opId != null);
                    case Operation.OpOneofCase.Text2D: return Text2D(op.Text2D.V1, opId != null);
                    case Operation.OpOneofCase.Text3D: return Text3D(op.Text3D.V1, opId != null);
                    case Operation.OpOneofCase.UserAuthorityData:
                        if (opId == null) return Nothing;
                        journal.KeyedOp(opId, op, true);
                        return new DelegatedDisposalHelper(() => journal.KeyedOp(opId, op, false));
                }
            }
            catch (Exception e)
            {
                DebugOutput.Info($"LiveJournal: op not applied ({e.Message}): {op}");
            }
            return Nothing;
        }

        private PropertyId PidOf(PropertyIdentifier pid)
        {
            var id = PropertyId.FromPb(pid);
            if (id == null || id.IdStack.Length == 0) throw new ArgumentException("Operation without a property id.");
            if (id.SubId() != null) throw new ArgumentException($"Cannot assign the sub-property '{id}'.");
            return PropertyId.Resolve(PropertyId.Root, id);
        }

        // The property an update targets; a missing one is created with the assignment's kind (when create is set).
        private IProperty Target(OpUpdatePropertyValue.Types.V1 v, bool create)
        {
            if (v == null) throw new ArgumentException("Empty property update.");
            var id = PidOf(v.PropId);
            var kind = v.AssignmentCase switch
            {
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.Scalar => typeof(ScalarProperty),
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.String => typeof(StringProperty),
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.Link => typeof(LinkProperty),
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.Vector => typeof(VectorProperty),
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.Color => typeof(ColorProperty),
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.Boolean => typeof(BooleanProperty),
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.Json => typeof(JsonProperty),
                OpUpdatePropertyValue.Types.V1.AssignmentOneofCase.Transform => typeof(TransformProperty),
                _ => throw new ArgumentException("Property update without a value."),
            };
            var existing = root.SearchForGenericValueSimple(id) as IProperty;
            if (existing != null)
            {
                if (existing.GetType() != kind) throw new InvalidOperationException($"Property '{id}' holds a {existing.ValueType.Name}, not the assigned kind.");
                if (IsReadonly(existing)) throw new InvalidOperationException($"Property '{id}' is readonly.");
                return existing;
            }
            if (!create) return null;
            var c = root.SearchForContainerForProperty(id);
            var name = id.MainId();
            return kind == typeof(ScalarProperty) ? new ScalarProperty(c, name)
                : kind == typeof(StringProperty) ? new StringProperty(c, name)
                : kind == typeof(LinkProperty) ? new LinkProperty(c, name)
                : kind == typeof(VectorProperty) ? new VectorProperty(c, name)
                : kind == typeof(ColorProperty) ? new ColorProperty(c, name)
                : kind == typeof(BooleanProperty) ? new BooleanProperty(c, name)
                : kind == typeof(JsonProperty) ? new JsonProperty(c, name)
                : new TransformProperty(c, name);
        }

        private static bool IsReadonly(IProperty p) => p switch
        {
            IScalarProperty s => s.Meta.Value?.Readonly == true,
            IStringProperty s => s.Meta.Value?.Readonly == true,
            ILinkProperty s => s.Meta.Value?.Readonly == true,
            IVectorProperty s => s.Meta.Value?.Readonly == true,
            IColorProperty s => s.Meta.Value?.Readonly == true,
            IBooleanProperty s => s.Meta.Value?.Readonly == true,
            IJsonProperty s => s.Meta.Value?.Readonly == true,
            ITransformProperty s => s.Meta.Value?.Readonly == true,
            _ => false,
        };

        // A new property gets its assignment before it is announced in the tree.
        private IDisposable Update(OpUpdatePropertyValue.Types.V1 v, object tag, bool upPrioritize)
        {
            var p = Target(v, true);
            var d = Assign(p, v, tag, tag != null && upPrioritize);
            p.Container.Attach(p);
            return d;
        }

        private static IDisposable Assign(IProperty p, OpUpdatePropertyValue.Types.V1 v, object tag, bool top)
        {
            int Prio(int given) => top ? int.MaxValue - 1 : given;
            switch (p)
            {
                case ScalarProperty s: return s.Assign(v.Scalar.AssignmentId, Prio(v.Scalar.OverridingPriority), ScalarPropertyConverter.ToGenerator(v.Scalar.Value), tag);
                case StringProperty s: return s.Assign(v.String.AssignmentId, Prio(v.String.Priority), StringPropertyConverter.ToGenerator(v.String.Value), tag);
                case LinkProperty s: return s.Assign(v.Link.AssignmentId, Prio(v.Link.Priority), LinkPropertyConverter.ToGenerator(v.Link.Value), tag);
                case VectorProperty s: return s.Assign(v.Vector.AssignmentId, Prio(v.Vector.Priority), VectorPropertyConverter.ToGenerator(v.Vector.Value), tag);
                case ColorProperty s: return s.Assign(v.Color.AssignmentId, Prio(v.Color.Priority), ColorPropertyConverter.ToGenerator(v.Color.Value), tag);
                case BooleanProperty s: return s.Assign(v.Boolean.AssignmentId, Prio(v.Boolean.Priority), BooleanPropertyConverter.ToGenerator(v.Boolean.Value), tag);
                case JsonProperty s: return s.Assign(v.Json.AssignmentId, Prio(v.Json.Priority), JsonPropertyConverter.ToGenerator(v.Json.Value), tag);
                case TransformProperty s:
                    var set = v.Transform.AssignmentTypeCase == TransformPropertyAssignment.AssignmentTypeOneofCase.SetValue ? v.Transform.SetValue : new TransformSet { UseDefault = true };
                    return s.Assign(v.Transform.AssignmentId, Prio(v.Transform.SetPriority), TransformSetGeneratorTranslator.ToGenerator(set), tag);
            }
            return Nothing;
        }

        private IDisposable Declare(OpDeclareProperty.Types.V1 v)
        {
            var id = PidOf(v?.PropId);
            var c = root.SearchForContainerForProperty(id);
            var name = id.MainId();
            var d = v.Decl;
            switch (d?.ValueTypeCase)
            {
                case AnyPropertyDeclaration.ValueTypeOneofCase.Scalar: return c.DefineScalarProperty(name, d.Scalar.Default, d.Scalar.Meta.FromPb());
                case AnyPropertyDeclaration.ValueTypeOneofCase.String: return c.DefineStringProperty(name, d.String.Default, d.String.Meta.FromPb());
                case AnyPropertyDeclaration.ValueTypeOneofCase.Link: return c.DefineLinkProperty(name, new PropertyId(d.Link.Default), d.Link.Meta.FromPb());
                case AnyPropertyDeclaration.ValueTypeOneofCase.Vector: return c.DefineVectorProperty(name, PbMathConversions.FromPb(d.Vector.Default), d.Vector.Meta.FromPb());
                case AnyPropertyDeclaration.ValueTypeOneofCase.Color: return c.DefineColorProperty(name, PbMathConversions.FromPb(d.Color.Default), d.Color.Meta.FromPb());
                case AnyPropertyDeclaration.ValueTypeOneofCase.Boolean: return c.DefineBooleanProperty(name, d.Boolean.Default, d.Boolean.Meta.FromPb());
                case AnyPropertyDeclaration.ValueTypeOneofCase.Json: return c.DefineJsonProperty(name, d.Json.DefaultJson.ToJson(), d.Json.Meta.FromPb());
                case AnyPropertyDeclaration.ValueTypeOneofCase.Transform:
                    return c.DefineTransformProperty(name, d.Transform.Default == null ? null : TransformSetGeneratorTranslator.ToGenerator(d.Transform.Default), d.Transform.Meta.FromPb());
            }
            return Nothing;
        }

        // A container holding the given declarations. Reverting a journal entry (lasting) removes the container;
        // reverting an overlay removes it only when the overlay made it and nothing else claims it.
        private readonly Dictionary<PropertySetManager, (int count, bool fresh)> claims = new Dictionary<PropertySetManager, (int, bool)>();

        private IDisposable Build(PropertyId at, object context, bool lasting, Func<PropertySetManager, IEnumerable<IDisposable>> declare)
        {
            var parent = root.SearchForContainer(at.Pop());
            var fresh = !parent.AllChildren.ContainsKey(at.MainId());
            var c = parent.GetContainer(at.MainId());
            claims[c] = claims.TryGetValue(c, out var cl) ? (cl.count + 1, cl.fresh) : (1, fresh);
            var undo = declare(c).ToList();
            if (context != null) undo.Add(c.AddContainerContext(context));
            return new DelegatedDisposalHelper(() =>
            {
                foreach (var u in undo) u.Dispose();
                var (n, isNew) = claims.TryGetValue(c, out var x) ? x : (1, false);
                if (n <= 1 || lasting) claims.Remove(c);
                else claims[c] = (n - 1, isNew);
                if ((lasting || (n <= 1 && isNew)) && parent.AllChildren.TryGetValue(c.Id, out var cur) && cur == c) parent.RemoveContainer(c.Id);
            });
        }

        private static IDisposable Str(PropertySetManager c, string n, string v) => c.DefineStringProperty(n, v ?? "", null);
        private static IDisposable Num(PropertySetManager c, string n, double v) => c.DefineScalarProperty(n, v, null);

        private IDisposable Create(Operation op, string opId)
        {
            var v = op.CreateObject.V2;
            var t = v.ContentId ?? new ObjectType();
            var (type, content) = t.KindCase switch
            {
                ObjectType.KindOneofCase.ContentId => ("holo", t.ContentId),
                ObjectType.KindOneofCase.ContentIdAsset => ("asset", t.ContentIdAsset),
                ObjectType.KindOneofCase.Whiteboard => ("whiteboard", ""),
                ObjectType.KindOneofCase.UserBoard => ("userboard", ""),
                ObjectType.KindOneofCase.StreamBoardOwner => ("streamboard", ""),
                ObjectType.KindOneofCase.CustomContentId => ("custom", t.CustomContentId.CustomContentId_),
                ObjectType.KindOneofCase.ChatMessage => ("chatmessage", ""),
                _ => ("object", ""),
            };
            var built = Build(PropertyDefs.ObjectContainer(v.NewObjectId), new RootObjectPropertyContainerContext(), opId != null, c =>
            {
                var l = new List<IDisposable>
                {
                    Str(c, "type", "object"), Str(c, "objecttype", type), Str(c, "contentId", content), Str(c, "creatorId", v.CreatorId),
                    Str(c, "name", string.IsNullOrEmpty(content) ? type : content), c.DefineTransformProperty("transform", null, null),
                };
                if (t.ChatMessage != null) l.Add(Str(c, "text", t.ChatMessage.InitialText));
                if (t.StreamBoardOwner != null) l.Add(Str(c, "ownerConnectionId", t.StreamBoardOwner.ConnectionId));
                if (t.CustomContentId != null) l.Add(Str(c, "customSourceId", t.CustomContentId.CustomSourceId));
                if (t.Whiteboard != null) l.Add(Num(c, "boardSizeScaler", t.Whiteboard.BoardSizeScaler));
                return l;
            });
            if (opId == null) return built;
            journal.CreationOp(opId, op, true);
            return new DelegatedDisposalHelper(() =>
            {
                journal.CreationOp(opId, op, false);
                built.Dispose();
            });
        }

        // Posted: the ops leave the journal (restored on revert). Rendered locally: their effect is hidden meanwhile.
        private IDisposable RemoveOps(OpRemoveOps.Types.V2 v, bool lasting)
        {
            var ids = (v?.OpIds ?? Enumerable.Empty<string>()).ToList();
            if (!lasting)
            {
                var hidden = ids.Where(journal.Hide).ToList();
                return new DelegatedDisposalHelper(() => hidden.ForEach(journal.Unhide));
            }
            var removed = new List<OpInfo<Operation>>();
            foreach (var id in ids)
            {
                var info = journal.FindOperation(id);
                if (info != null && journal.Remove(id)) removed.Add(info);
            }
            return new DelegatedDisposalHelper(() =>
            {
                foreach (var info in removed) journal.Restore(info);
            });
        }

        private static PropertyId Place(ObjectId on, string newId, out bool isRoot)
        {
            isRoot = string.IsNullOrEmpty(on?.Path);
            return isRoot ? PropertyDefs.ObjectContainer(newId) : PropertyId.Resolve(PropertyId.Root, new PropertyId(on.Path)).Push(newId);
        }

        private static string PointsJson<T>(IEnumerable<T> pts, Func<T, JsonObject> f) => new JsonObject { ["points"] = new JsonArray(pts.Select(p => (JsonNode)f(p)).ToArray()) }.ToJsonString();

        private IDisposable Drawn(ObjectId on, string newId, string type, bool lasting, Func<PropertySetManager, IEnumerable<IDisposable>> declare)
        {
            var at = Place(on, newId, out var isRoot);
            return Build(at, isRoot ? new RootObjectPropertyContainerContext() : null, lasting, c => declare(c).Append(Str(c, "type", type)).Append(Str(c, "objecttype", type)).ToList());
        }

        private IDisposable Line2D(OpLine2d.Types.V1 v, bool lasting) => Drawn(v.ObjectId, v.NewObjectId, "line2d", lasting, c => new[]
        {
            c.DefineColorProperty("color", PbMathConversions.FromPb(v.Color), null), Num(c, "width", v.Width),
            c.DefineJsonProperty("points", PointsJson(v.Points, p => new JsonObject { ["x"] = p.X, ["y"] = p.Y }).ToJson(), null),
            Num(c, "frame", v.VisibleWithinState?.Frame ?? 0),
        });

        private IDisposable Line3D(OpLine3d.Types.V1 v, bool lasting) => Drawn(v.ObjectId, v.NewObjectId, "line3d", lasting, c => new[]
        {
            c.DefineColorProperty("color", PbMathConversions.FromPb(v.Color), null), Num(c, "width", v.Width),
            c.DefineJsonProperty("points", PointsJson(v.Points, p => new JsonObject { ["x"] = p.X, ["y"] = p.Y, ["z"] = p.Z }).ToJson(), null),
            c.DefineJsonProperty("normals", PointsJson(v.Normals, p => new JsonObject { ["x"] = p.X, ["y"] = p.Y, ["z"] = p.Z }).ToJson(), null),
        });

        private IDisposable Text2D(OpText2d.Types.V1 v, bool lasting) => Drawn(v.ObjectId, v.NewObjectId, "text2d", lasting, c => new[]
        {
            Str(c, "text", v.Text), c.DefineColorProperty("color", PbMathConversions.FromPb(v.Color), null), Num(c, "size", v.Size),
            c.DefineVectorProperty("point", new Base.Math.Float4(v.Point?.X ?? 0, v.Point?.Y ?? 0, 0, 1), null),
            Str(c, "language", v.Language), Num(c, "frame", v.VisibleWithinState?.Frame ?? 0),
        });

        private IDisposable Text3D(OpText3d.Types.V1 v, bool lasting) => Drawn(v.PlacementData?.ObjectId, v.NewObjectId, "text3d", lasting, c => new[]
        {
            Str(c, "text", v.Text), c.DefineColorProperty("color", PbMathConversions.FromPb(v.Color), null), Num(c, "height", v.PlacementData?.Height ?? 0),
            c.DefineVectorProperty("anchor", V(v.PlacementData?.AnchorPos, 1), null), c.DefineVectorProperty("offset", V(v.PlacementData?.TagOffset, 0), null),
            Str(c, "language", v.Language),
        });

        private static Base.Math.Float4 V(PbFloat3 p, float w) => new Base.Math.Float4(p?.X ?? 0, p?.Y ?? 0, p?.Z ?? 0, w);
    }
}
