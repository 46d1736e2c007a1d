/*
 * Wraps one JSON-valued property in a read-only JavaScript object that reports its generation,
 * live generator, id, metadata, current value and error text. Every getter reads the wrapped
 * property at the moment it is called, so repeated reads follow its live state. Get converts each
 * result into a script value, while GetOwnProperty returns fixed descriptors whose values are the
 * member names, not the live data. Instances created only from an Engine have no property
 * attached.
 */
#pragma warning disable

using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Modules;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Velletra.HoloScript.Runtime.Data {
[JsBindObject(JsName = "JsonPropertyInfo")]
public class JsonPropertyInfoJs : ObjectInstance
{
    /// <summary>
    /// Supplied only by the two-argument constructor; every getter reads it.
    /// </summary>
    private readonly IPropertyValue<JsonObject> p;
    private List<JsValue> keys;

    public JsonPropertyInfoJs(IPropertyValue<JsonObject> p, Engine e) : this(e)
    {
        this.p = p;
    }


    [JsBindProperty]
    public string generation
    {
        get
        {
            // Properties without diagnostics are reported as "subproperty" instead of null.
            if (p is not IJsonPropertyDiagnostics diag) return "subproperty";
            return diag.DescribeGeneration();
        }
    }


    [JsBindProperty]
    public JsonPropertyValue liveGenerator
    {
        get
        {
            // The result is null at each step that fails: no diagnostics, a generator of the wrong
            // type, or nothing left after Unwrap.
            if (p is not IJsonPropertyDiagnostics diag) return null;
            if (diag.LiveGenerator.Value is not IGenerator<JsonObject> g) return null;
            var unwrapped = g.Unwrap();
            if (unwrapped == null) return null;
            // Converts the unwrapped generator into its transport form, which Get then converts
            // for scripts.
            return JsonPropertyConverter.ToPb(unwrapped);
        }
    }


    [JsBindProperty]
    public PropertyId propertyId
    {
        get
        {
            return p.AbsoluteId;
        }
    }


    [JsBindProperty]
    public Velletra.Comm.Comm.LiveTypes.JsonPropertyMetadata meta
    {
        get
        {
            // Only full JSON properties have metadata; other property values give null.
            if (p is not IJsonProperty j) return null;
            var meta = j.Meta.Value;
            if (meta == null) return null;
            return meta.ToPb();
        }
    }


    [JsBindProperty]
    public JsValue value
    {
        get
        {
            var val = p.Current.Value.Value;

            // A missing current value becomes undefined instead of null.
            return val?.ToJint(Engine) ?? JsValue.Undefined;
        }
    }


    [JsBindProperty]
    public string errorState
    {
        get
        {
            // A property with no error gives an empty string, so scripts can test the result for
            // emptiness.
            return p.Current.Value.Error?.Message ?? "";
        }
    }




    /// <summary>
    /// Each descriptor holds the member name as its value and is not writable, enumerable and not
    /// configurable; live values come only through Get.
    /// </summary>
    private PropertyDescriptor _generation_property = new(new JsString("generation"), false, true, false);
    private PropertyDescriptor _liveGenerator_property = new(new JsString("liveGenerator"), false, true, false);
    private PropertyDescriptor _propertyId_property = new(new JsString("propertyId"), false, true, false);
    private PropertyDescriptor _meta_property = new(new JsString("meta"), false, true, false);
    private PropertyDescriptor _value_property = new(new JsString("value"), false, true, false);
    private PropertyDescriptor _errorState_property = new(new JsString("errorState"), false, true, false);

    public JsonPropertyInfoJs(Engine eng) : base(eng)
    {
    }

    /// <summary>
    /// Registers a global named JsonPropertyInfo; that instance wraps no property.
    /// </summary>
    public static void InitStatic(Engine e) 
    {
        e.SetValue("JsonPropertyInfo", new JsonPropertyInfoJs(e));
    }

    public static void InitModule(ModuleBuilder mb, Engine e)
    {
        mb.ExportValue("JsonPropertyInfo", new JsonPropertyInfoJs(e));
    }


    /// <summary>
    /// Each read runs the matching getter again, so the value reflects the property at the moment
    /// of that read.
    /// </summary>
    public override JsValue Get(JsValue property, JsValue receiver)
    {
        if (property == "generation")
        {
            // Normalises a null generation to an empty string.
            return new JsString(generation ?? "");
        }

        if (property == "liveGenerator")
        {
            return liveGenerator.ToJs(Engine);
        }

        if (property == "propertyId")
        {
            return propertyId.ToJs(Engine);
        }

        if (property == "meta")
        {
            return meta.ToJs(Engine);
        }

        if (property == "value")
        {
            return value;
        }

        if (property == "errorState")
        {
            return new JsString(errorState ?? "");
        }

        if (property == "toJSON")
        {
            // Return this since the property bindings should serialize as is
            return this;
        }


        return JsValue.Undefined;
    }

    /// <summary>
    /// All assignments are refused and leave the object unchanged.
    /// </summary>
    public override bool Set(JsValue property, JsValue value, JsValue receiver)
    {
        // readonly
        return false;
    }

    /// <summary>
    /// Names not listed here give Undefined, toJSON included, even though Get answers it.
    /// </summary>
    public override PropertyDescriptor GetOwnProperty(JsValue property)
    {
        if (property == "generation")
        {
            return _generation_property;
        }

        if (property == "liveGenerator")
        {
            return _liveGenerator_property;
        }

        if (property == "propertyId")
        {
            return _propertyId_property;
        }

        if (property == "meta")
        {
            return _meta_property;
        }

        if (property == "value")
        {
            return _value_property;
        }

        if (property == "errorState")
        {
            return _errorState_property;
        }

        return PropertyDescriptor.Undefined;
    }

    /// <summary>
    /// Defining a new property throws rather than failing silently.
    /// </summary>
    protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
    {
        throw new InvalidOperationException("Instance does not support setting new properties.");
    }

    /// <summary>
    /// Filled once and reused after that; the types filter is ignored.
    /// </summary>
    public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
    {
        return keys ??= new()
        {
            "generation",
            "liveGenerator",
            "propertyId",
            "meta",
            "value",
            "errorState",
        };
    }
}
}
