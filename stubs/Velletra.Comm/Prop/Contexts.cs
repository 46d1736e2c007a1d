// Stand-in for the platform library Velletra.Comm (property model: container contexts, well-known ids, json bridges): written from src's callers.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Velletra.Base.Math;
using Velletra.Comm.LiveJournal;

namespace Velletra.Comm.Prop.ContainerContext
{
    // Marks /objects/<id> as an object root.
    public class RootObjectPropertyContainerContext
    {
    }

    // Marks /users/<connectionId> as a user.
    public class UserPropertyContainerContext
    {
        public UserPropertyContainerContext(UserContainerUser user)
        {
            User = user;
        }

        public UserContainerUser User { get; }
    }

    // Marks an asset container (under /assets); hosts implement it.
    public interface IBaseAssetPropertyContext
    {
    }

    // Marks a playable (animation/timeline) container; the property names may be null.
    public class APlayableContainerContext
    {
        public APlayableContainerContext(string enabledPropertyName, string weightPropertyName)
        {
            EnabledPropertyName = enabledPropertyName;
            WeightPropertyName = weightPropertyName;
        }

        public string EnabledPropertyName { get; }
        public string WeightPropertyName { get; }
    }
}

namespace Velletra.Comm.Prop.JournalInterop
{
    public static class PropertyDefs
    {
        public static PropertyId RoomGlobals { get; } = new PropertyId("/room");
        public static PropertyId UsersGlobals { get; } = new PropertyId("/users");
        public static PropertyId ObjectsContainer { get; } = new PropertyId("/objects");
        public static PropertyId AssetsContainer { get; } = new PropertyId("/assets");
        public static PropertyId ObjectContainer(string objectId) => ObjectsContainer.Push(objectId);
        public static PropertyId UserPropertyGroup(string id) => UsersGlobals.Push(id ?? "");
    }

    public static class UserPropertyDefs
    {
        public static PropertyId UserControlContainer(string connectionId) => PropertyDefs.UserPropertyGroup(connectionId).Push("control");
    }
}

namespace Velletra.Comm.Prop.JsonProp
{
    public static class JsonJsConversions
    {
        // A JS value as a JSON object (non-objects are wrapped as {"value": ...}).
        public static JsonObject ToJson(this JsValue v, Engine e)
        {
            if (v == null || v.IsUndefined() || v.IsNull()) return null;
            var s = new JsonSerializer(e).Serialize(v, JsValue.Undefined, JsValue.Undefined).ToString();
            var n = JsonNode.Parse(s);
            return n as JsonObject ?? new JsonObject { ["value"] = n };
        }

        public static JsonObject ToJson(this string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new JsonObject();
            var n = JsonNode.Parse(json);
            return n as JsonObject ?? new JsonObject { ["value"] = n };
        }

        public static JsValue ToJint(this JsonObject o, Engine e) => o == null ? JsValue.Null : new JsonParser(e).Parse(o.ToJsonString());

        // {min:{x,y,z}, max:{x,y,z}} -> box, {center:{x,y,z}, radius} -> sphere; also accepts those under a "bounds" key.
        public static IGeometricObject JsonObjectToBounds(this JsonObject o)
        {
            if (o == null) return null;
            if (o["bounds"] is JsonObject inner) return inner.JsonObjectToBounds();
            static Float3 F3(JsonNode n) => n is JsonObject j ? new Float3(N(j["x"]), N(j["y"]), N(j["z"])) : default;
            static float N(JsonNode n) => n == null ? 0 : (float)n.GetValue<double>();
            if (o["min"] != null && o["max"] != null) return new AxisAlignedBoundingBox(F3(o["min"]), F3(o["max"]));
            if (o["radius"] != null) return new Sphere(F3(o["center"]), N(o["radius"]));
            return null;
        }
    }
}
