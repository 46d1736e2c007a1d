/*
 * Exposes property data to Jint JavaScript as script-visible objects. MetadataMap presents a
 * string dictionary as a fixed, read-only JS object. PropertyView wraps a PropertySetManager so
 * scripts can read values, walk to children and the parent, and assign values. Assignment works
 * only when an OpContext was supplied: it picks an ops.prop update call from the existing
 * property's CLR type, or guesses one from the JS value's shape when no property exists yet.
 * PropertyMetadataJs copies metadata between the comm type and a bound script object in both
 * directions, and the last two classes are plain attribute-bound data shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.HoloScript.Runtime.Op;
using Velletra.HoloScript.Runtime.PV;
using Google.Protobuf;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Native.String;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.Runtime.Data
{
    /// <summary>
    /// Read-only JS view over a string-to-string dictionary. Scripts can read and enumerate keys,
    /// but writes are refused and defining new properties throws.
    /// </summary>
    public class MetadataMap : ObjectInstance
    {
        /// <summary>
        /// May be null. Every member treats a null map as empty rather than failing.
        /// </summary>
        private readonly Dictionary<string, string> meta;
        
        public MetadataMap(Dictionary<string, string> meta, Engine e) : base(e)
        {
            this.meta = meta;
        }

        /// <summary>
        /// Symbol keys yield undefined. The dictionary is consulted before the "toJSON" special
        /// case, so a stored key named "toJSON" returns its string instead of the map itself.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (!property.IsString()) return JsValue.Undefined;
            if (meta != null && meta.TryGetValue(property.ToString(), out var ret))
                return ret;

            if (property == "toJSON") return this;
            
            return JsValue.Undefined;
        }

        /// <summary>
        /// Rejects every assignment by returning false, which leaves the map unchanged.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;

        /// <summary>
        /// Stored keys are reported as non-writable, enumerable and non-configurable, which matches
        /// Set refusing writes.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (!property.IsString()) return PropertyDescriptor.Undefined;
            if (meta != null && meta.ContainsKey(property.AsString()))
                return new PropertyDescriptor(property, false, true, false);
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Blocks Object.defineProperty and similar paths from adding members.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
            => throw new InvalidOperationException("Instance does not support setting new properties.");

        /// <summary>
        /// The types filter is ignored. Only the dictionary's keys are returned, as strings, and a
        /// null map gives an empty list.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            if (meta == null) return new List<JsValue>();
            return meta.Keys.Select(k => (JsValue)new JsString(k)).ToList();
        }
    }
    
    
    /// <summary>
    /// Script-facing mirror of property metadata. The sync method is a lowercase enum name rather
    /// than the enum itself.
    /// </summary>
    [JsBindInterface]
    public class PropertyMetadataJs
    {
        [JsBindProperty]
        public string name { get; set; }
        [JsBindProperty]
        public string category { get; set; }

        [JsBindProperty]
        public float categoryOrder { get; set; }
        
        [JsBindProperty]
        public float internalOrder { get; set; }

        [JsBindProperty]
        public string description { get; set; }

        [JsBindProperty]
        public bool isReadonly { get; set; }

        /// <summary>
        /// Defaults to the lowercase name of the Auto sync value, so a freshly built object already
        /// holds a parseable sync method.
        /// </summary>
        [JsBindProperty]
        public string syncMethod { get; set; } = Velletra.Comm.Comm.LiveTypes.PropertyMetadata.Types.PropertySync.Auto.ToString().ToLowerInvariant();
        
        [JsBindProperty]
        public bool isAdvanced { get; set; }

        /// <summary>
        /// Flattens the category into its id and order, and lowercases the sync enum name so
        /// scripts see strings such as the default shown above.
        /// </summary>
        public static PropertyMetadataJs ToJs(Velletra.Comm.Prop.PropertyMetadata pm)
        {
            return new PropertyMetadataJs()
            {
                category = pm.Category.Id,
                categoryOrder = pm.Category.Order,
                internalOrder = pm.Order,
                description = pm.Description,
                isReadonly = pm.Readonly,
                syncMethod = pm.SyncMethod.ToString().ToLowerInvariant(),
                isAdvanced = pm.Advanced,
                name = pm.Name
            };
        }

        /// <summary>
        /// Overwrites every field on the target, including with null strings or zero orders if the
        /// script left them unset.
        /// </summary>
        public void FillFromJs(Velletra.Comm.Prop.PropertyMetadata fill)
        {
            fill.Readonly = isReadonly;
            // Rebuilds the category from its two flattened parts rather than mutating the existing
            // one.
            fill.Category = new PropertyCategory(category, categoryOrder);
            fill.Order = this.internalOrder;
            fill.Description = description;
            // When parsing yields no value, GetValueOrDefault stores the enum's default value
            // instead of throwing.
            fill.SyncMethod = Velletra.Base.Collections.Parse.ParseEnum<Velletra.Comm.Comm.LiveTypes.PropertyMetadata.Types.PropertySync>(syncMethod).GetValueOrDefault();
            fill.Advanced = isAdvanced;
            fill.Name = name;
        }
    }


    /// <summary>
    /// Live JS object over one property container. Reads resolve against the container each time.
    /// When ops is null the view is read-only and unknown names give undefined.
    /// </summary>
    public class PropertyView : ObjectInstance
    {
        public PropertySetManager cont { get; private set; }
        
        public OpContext ops { get; private set; }

        public string PropertyId => cont.Id;
        
        public PropertyId AbsoluteId => cont.AbsoluteId;

        /// <summary>
        /// Cached descriptors for the two synthetic id members, marked non-writable and enumerable
        /// so enumeration and descriptor queries agree with Get.
        /// </summary>
        private PropertyDescriptor _propertyId_property = new PropertyDescriptor("propertyId", false, true, false);
        private PropertyDescriptor _absoluteId_property = new PropertyDescriptor("absoluteId", false, true, false);

        /// <summary>
        /// Builds a read-only view: without an OpContext, Set always fails and no set_ functions or
        /// ad hoc containers are produced.
        /// </summary>
        public PropertyView(PropertySetManager container, Engine engine) : base(engine) { cont = container; ops = null; }
        
        /// <summary>
        /// Views created from this one by navigation pass the same ops along, so a whole tree is
        /// writable or read-only together.
        /// </summary>
        public PropertyView(PropertySetManager container, OpContext ops, Engine engine) : base(engine) { cont = container; this.ops = ops; }
        
        /// <summary>
        /// Resolution order matters: propertyId, absoluteId, up/.., and toJSON are checked first
        /// and shadow any property or child with the same name. Then come stored properties, then
        /// children, then set_ functions. Finally, when ops is present, any other name yields a
        /// view of cont.GetContainer(name), so writable views never return undefined for string
        /// keys.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (!property.IsString()) return JsValue.Undefined;

            if (property == "propertyId") return cont.Id;
            if (property == "absoluteId") return PropertyIdConverters.ToJs(cont.AbsoluteId, Engine);
            // Only resolves when a parent exists. At the root, "up" and ".." fall through to the
            // normal lookups, so view.up.up climbs two levels only if both parents exist.
            if ((cont.Parent != null) && ((property == "up") || (property == ".."))) return new PropertyView(cont.Parent, ops, Engine);

            if (property == "toJSON") return this;

            if (cont.AllProperties.TryGetValue(property.ToString(), out var prop)) return AnyPropertyValueToJson.ToJs(prop, Engine);
            if (cont.AllChildren.TryGetValue(property.ToString(), out var cprop)) return new PropertyView(cprop, ops, Engine);
            // For example, "set_color" returns a callable only if ops is present and a property
            // named "color" already exists. Calling it runs PropertySetter with "color".
            if ((ops != null) && (property.ToString().StartsWith("set_")) && (cont.AllProperties.TryGetValue(property.ToString().Substring("set_".Length), out var prop1)))
            {
                // support "set_" methods for cross-syntax compatibility
                return new ClrFunction(Engine, property.ToString(), (thisob, args) => PropertySetter(thisob, args, property.ToString().Substring("set_".Length)));
            }

            if (ops != null) return new PropertyView(cont.GetContainer(property.ToString()), ops, Engine);

            return JsValue.Undefined;
        }

        /// <summary>
        /// The first argument is assigned, and any further arguments and thisObject are ignored.
        /// The result is whatever Get returns for the name afterwards. A false from Set is not
        /// reported here, while type errors thrown by Set propagate to the script.
        /// </summary>
        private JsValue PropertySetter(JsValue thisObject, JsValue[] arguments, string _propertyName)
        {
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'set_{_propertyName}' ({arguments.Length} provided).");
            this.Set(new JsString(_propertyName), arguments[0]);
            return Get(new JsString(_propertyName));
        }

        /// <summary>
        /// Returns false for read-only views, symbol keys and the two id members. All other writes
        /// go through ops.prop, keyed by the child's absolute id.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            if (ops == null) return false;
            if (!property.IsString()) return false;

            if (property == "propertyId") return false;
            if (property == "absoluteId") return false;

            // Example: writing "size" on a container whose absolute id is A targets A with "size"
            // pushed onto it.
            var absId = cont.AbsoluteId.Push(property.ToString());

            var _prop = cont.GetGenericProperty(property.ToString());
            // No typed property exists yet, so the type is inferred from the value. The checks run
            // number, string, boolean, color, vector, SRT transform, lookAt transform, then any
            // object. A value matching several shapes takes the first match.
            if (_prop.Value == null)
            {
                // no existent property exists, best attempt to figure out a default here
                if (value.IsNumber())
                {
                    ops.prop.updateScalar(absId, (float) value.AsNumber());
                }
                else if (value.IsString())
                {
                    ops.prop.updateString(absId, value.AsString());
                }
                else if (value.IsBoolean())
                {
                    ops.prop.updateBoolean(absId, value.AsBoolean());
                }
                else if (Color4F_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateColor(absId, Color4F_AutoJsConversions.FromJs(value, Engine));
                }
                else if (Float4_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateVector(absId, Float4_AutoJsConversions.FromJs(value, Engine));
                }
                else if (TransformDataSRT_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateTransformSrt(absId, TransformDataSRT_AutoJsConversions.FromJs(value, Engine));
                }
                else if (TransformDataLookAt_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateTransformLookat(absId, TransformDataLookAt_AutoJsConversions.FromJs(value, Engine));
                }
                else if (value.IsObject())
                {
                    ops.prop.updateJson(absId, value);
                }
                // Reports success even when no branch matched, so assigning null or undefined here
                // changes nothing yet returns true.
                return true;
            }

            // Each typed branch below follows one pattern: accept the natural JS shape first, then
            // try converting to the matching protobuf message. Conversion exceptions are
            // swallowed, and a message whose oneof case is None counts as failure. Only then is a
            // JS Error thrown.
            if (_prop.Value is IProperty<double>)
            {
                if (value.IsNumber())
                {
                    // Narrows the JS double to float, so values beyond float precision are
                    // rounded.
                    ops.prop.updateScalar(absId, (float)value.AsNumber());
                    return true;
                }
                
                // For example, assigning a string to a scalar property skips the number path. It
                // lands here and raises the Error below if no ScalarPropertyValue case can be read
                // from it.
                try
                {
                    var val = ProtobufConversions.FromJs<ScalarPropertyValue>(value);
                    if (val.ValueTypeCase != ScalarPropertyValue.ValueTypeOneofCase.None)
                    {
                        ops.prop.updateScalarGen(absId, val);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                throw new JavaScriptException(Engine.Intrinsics.Error,
                    $"Assigning to scalar property must provide either a number or ScalarPropertyValue.");
            }

            if (_prop.Value is IProperty<string>)
            {
                if (value.IsString())
                {
                    ops.prop.updateString(absId, value.AsString());
                    return true;
                }

                try
                {
                    var val = ProtobufConversions.FromJs<StringPropertyValue>(value);
                    if (val.ValueTypeCase != StringPropertyValue.ValueTypeOneofCase.None)
                    {
                        ops.prop.updateStringGen(absId, val);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                throw new JavaScriptException(Engine.Intrinsics.Error,
                    $"Assigning to string property must provide either a string or StringPropertyValue.");
            }
            
            // Link properties take whatever PropertyIdConverters recognises before falling back to
            // LinkPropertyValue.
            if (_prop.Value is IProperty<PropertyId>)
            {
                if (PropertyIdConverters.JsIs(value))
                {
                    ops.prop.updateLink(absId, PropertyIdConverters.FromJs(value));
                    return true;
                }

                try
                {
                    var val = ProtobufConversions.FromJs<LinkPropertyValue>(value);
                    if (val.ValueTypeCase != LinkPropertyValue.ValueTypeOneofCase.None)
                    {
                        ops.prop.updateLinkGen(absId, val);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                throw new JavaScriptException(Engine.Intrinsics.Error,
                    $"Assigning to link property must provide either a string, PropertyId or LinkPropertyValue.");
            }
            
            if (_prop.Value is IProperty<Float4>)
            {
                if (Float4_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateVector(absId, Float4_AutoJsConversions.FromJs(value, Engine));
                    return true;
                }

                try
                {
                    var val = ProtobufConversions.FromJs<VectorPropertyValue>(value);
                    if (val.ValueTypeCase != VectorPropertyValue.ValueTypeOneofCase.None)
                    {
                        ops.prop.updateVectorGen(absId, val);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                throw new JavaScriptException(Engine.Intrinsics.Error,
                    $"Assigning to vector property must provide either an {{x,y,z,w?}} or VectorPropertyValue.");
            }
            
            if (_prop.Value is IProperty<Color4F>)
            {
                if (Color4F_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateColor(absId, Color4F_AutoJsConversions.FromJs(value, Engine));
                    return true;
                }

                try
                {
                    var val = ProtobufConversions.FromJs<ColorPropertyValue>(value);
                    if (val.ValueTypeCase != ColorPropertyValue.ValueTypeOneofCase.None)
                    {
                        ops.prop.updateColorGen(absId, val);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                throw new JavaScriptException(Engine.Intrinsics.Error,
                    $"Assigning to color property must provide either an {{r,g,b,a?}} or ColorPropertyValue.");
            }
            
            if (_prop.Value is IProperty<bool>)
            {
                if (value.IsBoolean())
                {
                    ops.prop.updateBoolean(absId, value.AsBoolean());
                    return true;
                }

                try
                {
                    var val = ProtobufConversions.FromJs<BooleanPropertyValue>(value);
                    if (val.ValueTypeCase != BooleanPropertyValue.ValueTypeOneofCase.None)
                    {
                        ops.prop.updateBooleanGen(absId, val);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                throw new JavaScriptException(Engine.Intrinsics.Error,
                    $"Assigning to boolean property must provide either a boolean or BooleanPropertyValue.");
            }
            
            // Accepts, in order, a complete transform, a bare SRT, a bare lookAt, then a
            // TransformSet message.
            if (_prop.Value is IProperty<TransformComplete>)
            {
                if (TransformCompleteConverters.JsIs(value))
                {
                    var tr = TransformCompleteConverters.FromJs(value);
                    // A complete transform carrying updates is rejected with a CLR
                    // ApplicationException rather than a JavaScriptException.
                    if ((tr.updates != null) && (tr.updates.Count > 0))
                    {
                        throw new ApplicationException($"Assigning transform updates using property assignment is not supported. Use OpContext.updateTransformAssign.");
                    }

                    // If startData is neither SRT nor lookAt, nothing is written but true is still
                    // returned.
                    if (tr.startData is TransformDataSRT srt)
                    {
                        ops.prop.updateTransformSrt(absId, srt);
                    }
                    else if (tr.startData is TransformDataLookAt lookat)
                    {
                        ops.prop.updateTransformLookat(absId, lookat);
                    }
                    return true;
                }
                else if (TransformDataSRT_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateTransformSrt(absId, TransformDataSRT_AutoJsConversions.FromJs(value, Engine));
                    return true;
                }
                else if (TransformDataLookAt_AutoJsConversions.JsIs(value))
                {
                    ops.prop.updateTransformLookat(absId, TransformDataLookAt_AutoJsConversions.FromJs(value, Engine));
                    return true;
                }
                else
                {
                    try
                    {
                        var val = ProtobufConversions.FromJs<TransformSet>(value);
                        if (val.SetTypeCase != TransformSet.SetTypeOneofCase.None)
                        {
                            ops.prop.updateTransformGen(absId, val);
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    throw new JavaScriptException(Engine.Intrinsics.Error,
                        $"Assigning to a transform property must provide either a TransformDataSRT, TransformDataLookAt, or TransformSet.");
                }
            }
            else if (_prop.Value is IProperty<System.Text.Json.Nodes.JsonObject>) {
                try
                {
                    var val = ProtobufConversions.FromJs<JsonPropertyValue>(value);
                    if (val.ValueTypeCase != JsonPropertyValue.ValueTypeOneofCase.None)
                    {
                        ops.prop.updateJsonGen(absId, val);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                // Any JS object is stored as raw JSON. Primitives that are not a valid
                // JsonPropertyValue fall through to the Error.
                if (value.IsObject())
                {
                    ops.prop.updateJson(absId, value);
                    return true;
                }
                
                throw new JavaScriptException(Engine.Intrinsics.Error,
                    $"Assigning to a json property must provide either a JsonPropertyValue, or any js object.");
            }

            // not supported
            return false;
        }

        /// <summary>
        /// Only stored properties and children are described. The up/.. links, set_ functions and
        /// ad hoc containers from Get are not reported. Properties are writable exactly when ops is
        /// present, and children are never writable.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (!property.IsString()) return PropertyDescriptor.Undefined;

            if (property == "propertyId") return _propertyId_property;
            if (property == "absoluteId") return _absoluteId_property;
            
            if (cont.AllProperties.ContainsKey(property.AsString()))
                return new PropertyDescriptor(property, ops != null, true, false);

            if (cont.AllChildren.ContainsKey(property.AsString()))
                return new PropertyDescriptor(property, false, true, false);

            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// New members cannot be defined on the view. Writes must go through Set.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
            => throw new InvalidOperationException("Instance does not support setting new properties.");

        /// <summary>
        /// The types filter is ignored. Keys are property names, then child names, then the two id
        /// members. Navigation names and set_ functions are excluded.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return cont.AllProperties.Keys.Select(k => (JsValue)new JsString(k))
                .And(cont.AllChildren.Keys.Select(k => (JsValue)new JsString(k)))
                .And(new JsString("absoluteId")).And(new JsString("propertyId")).ToList();
        }
    }


    /// <summary>
    /// Bound data object whose members are exposed to script through the JsBind attributes. It
    /// holds ids, the ray and hit geometry as Float3 values, with the distance as a double.
    /// </summary>
    [JsBindInterface()]
    public class RayIntersection
    {
        [JsBindProperty]
        public PropertyId hitPropertyId { get; set; }
        
        [JsBindProperty]
        public ObjectId hitObjectId { get; set; }

        [JsBindProperty]
        public Float3 pointerRayOrigin { get; set; }
        
        [JsBindProperty]
        public Float3 pointerRayVector { get; set; }

        [JsBindProperty]
        public double hitDistance { get; set; }

        [JsBindProperty]
        public Float3 hitPosition { get; set; }

        [JsBindProperty]
        public Float3 hitNormal { get; set; }
    }

    /// <summary>
    /// Bound data object carrying three modifier flags to script. Each defaults to false.
    /// </summary>
    [JsBindInterface()]
    public class InteractorModifierState
    {
        [JsBindProperty]
        public bool ctrlDown { get; set; }
        
        [JsBindProperty]
        public bool altDown { get; set; }
        
        [JsBindProperty]
        public bool shiftDown { get; set; }
    }
}
