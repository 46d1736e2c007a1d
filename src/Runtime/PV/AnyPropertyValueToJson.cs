/*
 * Converts property values, generator outputs and error records into Jint values, and evaluates
 * script expressions against a property set. The ToJs overloads and GenerateToJs choose a
 * conversion by element type: primitives pass straight through, while vectors, colors, transforms,
 * links and JSON objects go to their own converters. A failure while reading a value becomes a JS
 * object with an error field rather than an exception, but GenerateToJs lets generation errors
 * escape. The evaluation context resolves names against an explicit property set when one is
 * given, and otherwise against the scripting system's current context. The evaluator uses that
 * context and turns compile or run failures into the same error object.
 */
using System;
using System.Text.Json.Nodes;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Modules;

namespace Velletra.HoloScript.Runtime.PV;

public static class AnyPropertyValueToJson
{
	/// <summary>
	/// Converts only the current result, by handing it to the Maybe overload.
	/// </summary>
	public static JsValue ToJs<T>(IPropertyValue<T> p, Engine e) { return ToJs(p.Current.Value, e); }

	public static JsValue ToJs<T>(this Maybe<T> mv, Engine e) {
		// A null result gives undefined; a result holding an error makes ValueOrThrow throw, and
		// the catch turns that message into an error object.
		if(mv is null) return JsValue.Undefined;

		try {
			var v = mv.ValueOrThrow();

			// typeof(T) is fixed for each instantiation, so at most one branch applies, and the
			// cast through object unboxes v as that type. A T outside this list, such as int,
			// gives an error object with the text "unknown type".
			if(typeof(T) == typeof(double)) return (double)(object)v;
			if(typeof(T) == typeof(string)) return (string)(object)v;
			if(typeof(T) == typeof(PropertyId)) return ((PropertyId)(object)v).ToJs(e);
			if(typeof(T) == typeof(Float4)) return ((Float4)(object)v).ToJs(e);
			if(typeof(T) == typeof(Color4F)) return ((Color4F)(object)v).ToJs(e);
			if(typeof(T) == typeof(bool)) return (bool)(object)v;
			if(typeof(T) == typeof(TransformComplete)) return ((TransformComplete)(object)v).ToJs(e);
			if(typeof(T) == typeof(JsonObject)) return ((JsonObject)(object)v).ToJint(e);
            return new PropertyViewValueErrorState { error = "unknown type" }.ToJs(e);
		} catch(Exception ex) {
			return new PropertyViewValueErrorState { error = ex.Message }.ToJs(e);
		}
	}

	// Convenient junction for turning PV to JS value.
	public static JsValue ToJs(IPropertyValue p, Engine e) {
		try {
			// Matches on the runtime interface of p in the listed order, so a value implementing
			// several of these interfaces takes the first match. A null p matches no type pattern
			// and falls to the "unknown type" error object.
			switch(p) {
				case IPropertyValue<double> pv: return pv.Current.Value.ValueOrThrow();
				case IPropertyValue<string> pv: return pv.Current.Value.ValueOrThrow();
				case IPropertyValue<bool> pv: return pv.Current.Value.ValueOrThrow();
				case IPropertyValue<Float4> pv: return pv.Current.Value.ValueOrThrow().ToJs(e);
				case IPropertyValue<Color4F> cp: return cp.Current.Value.ValueOrThrow().ToJs(e);
				case IPropertyValue<TransformComplete> tc: return tc.Current.Value.ValueOrThrow().ToJs(e);
				case IPropertyValue<JsonObject> aa: return aa.Current.Value.ValueOrThrow().ToJint(e);
                case IPropertyValue<PropertyId> aa: return aa.Current.Value.ValueOrThrow().ToJs(e);
                default:
                    return new PropertyViewValueErrorState { error = "unknown type" }.ToJs(e);
			}
		} catch(Exception ex) {
			return new PropertyViewValueErrorState { error = ex.Message }.ToJs(e);
		}
	}

	/// <summary>
	/// Runs the generator once and converts its output the same way as ToJs; generators of any
	/// other type give undefined. Exceptions are rethrown unchanged, so callers must handle
	/// generation failures themselves.
	/// </summary>
	public static JsValue GenerateToJs(this IGenerator g, IGeneratorContext gc, Engine e) {
		try {
			switch(g) {
				case IGenerator<double> pv: return pv.Generate(gc);
				case IGenerator<string> pv: return pv.Generate(gc);
				case IGenerator<PropertyId> pv: return pv.Generate(gc).ToJs(e);
				case IGenerator<bool> pa: return pa.Generate(gc);
				case IGenerator<Float4> pv: return pv.Generate(gc).ToJs(e);
				case IGenerator<Color4F> cp: return cp.Generate(gc).ToJs(e);
				case IGenerator<TransformComplete> tc: return tc.Generate(gc).ToJs(e);
                case IGenerator<JsonObject> aa: return aa.Generate(gc).ToJint(e);
                default:
                    return JsValue.Undefined;
			}
		} catch(Exception) {
			throw;
		}
	}
}

public class ScriptInlineExpressionEvaluationContext : IGeneratorContext {
	public GeneratorContextOptionals? Optionals => null;
	/// <summary>
	/// FactorySet and PropertyContext always come from the system's current context, even when a
	/// relativeTo set is given for lookups.
	/// </summary>
	public GeneratorFactorySet FactorySet => sys.ContextualPropertyContext.FactorySet;
	public PropertyId PropertyContext => sys.ContextualPropertyContext.AbsoluteId;

	/// <summary>
	/// Shared literal 0 returned for the name t, so expressions that refer to time evaluate as if
	/// at time zero.
	/// </summary>
	static IPropertyValue<double> Zero = new ScalarLiteralPropertyValue(0);

	ScriptingSystem sys;
    readonly PropertySetManager relativeTo;

    public ScriptInlineExpressionEvaluationContext(ScriptingSystem sys, PropertySetManager relativeTo) {
		this.sys = sys;
        this.relativeTo = relativeTo;
	}

	public IPropertyValue<double> FindScalar(PropertyId propName) {
		//allows getting time within expressions for animations
		if(propName.IdStack.Length == 1 && propName.IdStack[0] == "t") return Zero;

		//search for the property
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForScalarValueSimple(propName);
	}

	public IPropertyValue<string> FindString(PropertyId propName) {
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForStringValueSimple(propName);
	}

	public IPropertyValue<Float4> FindVector(PropertyId propName) {
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForVectorValueSimple(propName);
	}

	public IPropertyValue<Color4F> FindColor(PropertyId propName) {
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForColorValueSimple(propName);
	}

	public IPropertyValue<bool> FindBoolean(PropertyId propName) {
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForBooleanValueSimple(propName);
	}

	public IPropertyValue<PropertyId> FindLink(PropertyId propName) {
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForLinkValueSimple(propName);
	}

	public IPropertyValue<TransformComplete> FindTransform(PropertyId propName) {
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForTransformValueSimple(propName);
	}

	public IReadonlySetting<IProperty> FindDependency(PropertyId propName) {
		// The sub-id is removed before searching, unlike the other lookups, which pass the name as
		// given.
		var stripped = propName.WithoutSubId();
		return (relativeTo ?? sys.ContextualPropertyContext).SearchForGenericProperty(stripped);
	}

	public IPropertyValue FindGeneric(PropertyId propName) {
		// Same rule as FindScalar: a one-part name t yields the zero literal instead of a search.
		if(propName.IdStack.Length == 1 && propName.IdStack[0] == "t") return Zero;

		return (relativeTo ?? sys.ContextualPropertyContext).SearchForGenericValueSimple(propName);
	}

	/// <summary>
	/// Reports that no default exists for the expression's own property, leaving val at the type's
	/// default.
	/// </summary>
	public bool FindSelfDefaultValue<T>(out T val) {
		val = default(T);
		return false;
	}
}

/// <summary>
/// Evaluates one script expression against a context built from the scripting system and an
/// optional property set.
/// </summary>
public class AnyValueExpressionEvaluator : AExpressionEvaluator {
	ScriptInlineExpressionEvaluationContext ctx;
	readonly PropertySetManager relativeTo;

	public AnyValueExpressionEvaluator(ScriptingSystem sys, string jsFunction, PropertySetManager relativeTo) : base(jsFunction) {
		this.relativeTo = relativeTo;
		ctx = new(sys, relativeTo);
	}

	public JsValue Calculate() {
		// A compile failure held by the base class is reported on every call without evaluating.
		// Runtime exceptions are reported the same way, both as error objects built on the
		// evaluation engine.
		if(compiledScriptFailureError != null) {
            return new PropertyViewValueErrorState {
				error = compiledScriptFailureError.Message,
			}.ToJs(EvalSys.EvalEngine);
		}

		try {
			return Evaluate(ctx);
		} catch(Exception e) {
            return new PropertyViewValueErrorState {
				error = e.Message,
			}.ToJs(EvalSys.EvalEngine);
		}
	}
}

public static class PropertyViewValueErrorState_AutoJsConversions {
	public static JsValue ToJs(this PropertyViewValueErrorState v, Engine e) {
		// A null record gives undefined; a null error text becomes an empty string, so the
		// returned object always carries an error field.
		if(v == null) return JsValue.Undefined;

		var o = new JsObject(e);
		JsValue keyValue = JsValue.Undefined;
		keyValue = new JsString(v.error ?? "");
		
		if(!keyValue.IsUndefined()) o.Set("error", keyValue, true);

		return o;
	}

	/// <summary>
	/// Treats any object with its own error property as an error record, whatever that property's
	/// value, which matches the objects built by ToJs above.
	/// </summary>
	public static bool JsIs(JsValue v) {
		if(v.IsUndefined()) return false;
		if(!v.IsObject()) return false;

		{
			var o = (ObjectInstance)v;
			if(!o.HasOwnProperty("error")) return false;
		}
		return true;
	}

	public static PropertyViewValueErrorState FromJs(JsValue v, Engine e) {
		// Undefined gives null; a non-object, or an object lacking error, throws FormatException.
		// The error value is stringified, so the number 5 yields the text "5".
		if(v.IsUndefined()) return null;

		if(!v.IsObject()) throw new FormatException("Conversion from javascript to PropertyViewValueErrorState: Value must be an object.");
		var o = (ObjectInstance)v;
		var vv = new PropertyViewValueErrorState();

		if(!o.HasOwnProperty("error")) throw new FormatException("Conversion from javascript to PropertyViewValueErrorState: Required property 'error' is not present.");

		vv.error = o.Get("error").ToString();

		return vv;
	}
}
