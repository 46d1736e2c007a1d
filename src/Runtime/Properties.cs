/*
 * Exposes property declaration and generator registration to scripts running in the Jint engine,
 * on an object that is itself a Jint ObjectInstance. Each register member pairs two things: a
 * lazily built ClrFunction, which binds a script-visible name to a C# handler, and a
 * PropertyDescriptor that wraps that function so it can be installed as a data property. The
 * declare and undeclareProperty handlers are adapters. Each checks how many script arguments
 * arrived, converts them in order into typed C# values, forwards them to the method of matching
 * name on this instance, and returns undefined to the script.
 */
using System;
using System.Text.Json;
using Jint.Runtime.Interop;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Native;
using Jint.Runtime.Descriptors;

namespace Velletra.HoloScript.Runtime.Prop
{
	public partial class RuntimeProperties : ObjectInstance
	{
		/// <summary>
		/// Built on first read and cached in its backing field, so every later read returns the
		/// same ClrFunction instance. The string is the function's name as scripts see it, while
		/// calls go to registerColorCustomGeneratorFunctionImpl. The function is created once per
		/// RuntimeProperties instance and is bound to that instance's Engine.
		/// </summary>
		private Function __registerColorCustomGenerator => __registerColorCustomGenerator_backingField ?? (__registerColorCustomGenerator_backingField = new ClrFunction(Engine, "registerColorCustomGenerator", registerColorCustomGeneratorFunctionImpl));
		/// <summary>
		/// Wraps the cached function as a data property that is not writable but is enumerable and
		/// configurable, following Jint's value, writable, enumerable, configurable argument order.
		/// Reading this descriptor also forces creation of the function above. Scripts can list the
		/// property and it can be redefined or deleted, but plain assignment does not replace the
		/// function.
		/// </summary>
		private PropertyDescriptor __registerColorCustomGenerator_property => __registerColorCustomGenerator_property_backingField ?? (__registerColorCustomGenerator_property_backingField = new PropertyDescriptor(__registerColorCustomGenerator, false, true, true));
		/// <summary>
		/// Same lazy function and descriptor pair for the string variant. Each pair below follows
		/// this pattern and differs only in the script name and the handler it binds.
		/// </summary>
		private Function __registerStringCustomGenerator => __registerStringCustomGenerator_backingField ?? (__registerStringCustomGenerator_backingField = new ClrFunction(Engine, "registerStringCustomGenerator", registerStringCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerStringCustomGenerator_property => __registerStringCustomGenerator_property_backingField ?? (__registerStringCustomGenerator_property_backingField = new PropertyDescriptor(__registerStringCustomGenerator, false, true, true));
		private Function __registerLinkCustomGenerator => __registerLinkCustomGenerator_backingField ?? (__registerLinkCustomGenerator_backingField = new ClrFunction(Engine, "registerLinkCustomGenerator", registerLinkCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerLinkCustomGenerator_property => __registerLinkCustomGenerator_property_backingField ?? (__registerLinkCustomGenerator_property_backingField = new PropertyDescriptor(__registerLinkCustomGenerator, false, true, true));
		private Function __registerBooleanCustomGenerator => __registerBooleanCustomGenerator_backingField ?? (__registerBooleanCustomGenerator_backingField = new ClrFunction(Engine, "registerBooleanCustomGenerator", registerBooleanCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerBooleanCustomGenerator_property => __registerBooleanCustomGenerator_property_backingField ?? (__registerBooleanCustomGenerator_property_backingField = new PropertyDescriptor(__registerBooleanCustomGenerator, false, true, true));
		private Function __registerJsonCustomGenerator => __registerJsonCustomGenerator_backingField ?? (__registerJsonCustomGenerator_backingField = new ClrFunction(Engine, "registerJsonCustomGenerator", registerJsonCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerJsonCustomGenerator_property => __registerJsonCustomGenerator_property_backingField ?? (__registerJsonCustomGenerator_property_backingField = new PropertyDescriptor(__registerJsonCustomGenerator, false, true, true));
		private Function __registerTransformCustomGenerator => __registerTransformCustomGenerator_backingField ?? (__registerTransformCustomGenerator_backingField = new ClrFunction(Engine, "registerTransformCustomGenerator", registerTransformCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerTransformCustomGenerator_property => __registerTransformCustomGenerator_property_backingField ?? (__registerTransformCustomGenerator_property_backingField = new PropertyDescriptor(__registerTransformCustomGenerator, false, true, true));
		/// <summary>
		/// The stateful pairs use the same caching and the same descriptor flags as the custom
		/// pairs above. Only the bound name and handler change.
		/// </summary>
		private Function __registerScalarStatefulCustomGenerator => __registerScalarStatefulCustomGenerator_backingField ?? (__registerScalarStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerScalarStatefulCustomGenerator", registerScalarStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerScalarStatefulCustomGenerator_property => __registerScalarStatefulCustomGenerator_property_backingField ?? (__registerScalarStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerScalarStatefulCustomGenerator, false, true, true));
		private Function __registerStringStatefulCustomGenerator => __registerStringStatefulCustomGenerator_backingField ?? (__registerStringStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerStringStatefulCustomGenerator", registerStringStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerStringStatefulCustomGenerator_property => __registerStringStatefulCustomGenerator_property_backingField ?? (__registerStringStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerStringStatefulCustomGenerator, false, true, true));
		private Function __registerLinkStatefulCustomGenerator => __registerLinkStatefulCustomGenerator_backingField ?? (__registerLinkStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerLinkStatefulCustomGenerator", registerLinkStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerLinkStatefulCustomGenerator_property => __registerLinkStatefulCustomGenerator_property_backingField ?? (__registerLinkStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerLinkStatefulCustomGenerator, false, true, true));
		private Function __registerVectorStatefulCustomGenerator => __registerVectorStatefulCustomGenerator_backingField ?? (__registerVectorStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerVectorStatefulCustomGenerator", registerVectorStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerVectorStatefulCustomGenerator_property => __registerVectorStatefulCustomGenerator_property_backingField ?? (__registerVectorStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerVectorStatefulCustomGenerator, false, true, true));
		private Function __registerColorStatefulCustomGenerator => __registerColorStatefulCustomGenerator_backingField ?? (__registerColorStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerColorStatefulCustomGenerator", registerColorStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerColorStatefulCustomGenerator_property => __registerColorStatefulCustomGenerator_property_backingField ?? (__registerColorStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerColorStatefulCustomGenerator, false, true, true));
		private Function __registerBooleanStatefulCustomGenerator => __registerBooleanStatefulCustomGenerator_backingField ?? (__registerBooleanStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerBooleanStatefulCustomGenerator", registerBooleanStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerBooleanStatefulCustomGenerator_property => __registerBooleanStatefulCustomGenerator_property_backingField ?? (__registerBooleanStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerBooleanStatefulCustomGenerator, false, true, true));
		private Function __registerJsonStatefulCustomGenerator => __registerJsonStatefulCustomGenerator_backingField ?? (__registerJsonStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerJsonStatefulCustomGenerator", registerJsonStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerJsonStatefulCustomGenerator_property => __registerJsonStatefulCustomGenerator_property_backingField ?? (__registerJsonStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerJsonStatefulCustomGenerator, false, true, true));
		private Function __registerTransformStatefulCustomGenerator => __registerTransformStatefulCustomGenerator_backingField ?? (__registerTransformStatefulCustomGenerator_backingField = new ClrFunction(Engine, "registerTransformStatefulCustomGenerator", registerTransformStatefulCustomGeneratorFunctionImpl));
		private PropertyDescriptor __registerTransformStatefulCustomGenerator_property => __registerTransformStatefulCustomGenerator_property_backingField ?? (__registerTransformStatefulCustomGenerator_property_backingField = new PropertyDescriptor(__registerTransformStatefulCustomGenerator, false, true, true));
		/// <summary>
		/// Script-facing adapter for declareProperty. The receiver passed in by the engine is
		/// ignored, so the call always reaches this instance, whatever object the script invoked it
		/// through. Arguments are checked and converted in order, index 0 then index 1, and any
		/// argument past the second is never read.
		/// </summary>
		private JsValue declarePropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// Captures this instance as the target of the forwarded call, regardless of the
			// thisObject the script supplied.
			var @this = this;
					
			// The null start is only a placeholder. The variable is assigned before it is used, or
			// the method throws before reaching the call.
			PropertyId arg1 = null;
			// A call with no arguments fails here before any conversion runs. The message reports
			// the actual count, for example "(0 provided)".
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.AnyPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			// Converted before the second count check. If a call passes one unconvertible
			// argument, the failure from PropertyIdConverters surfaces rather than the count
			// error.
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			AnyPropertyDeclaration arg2 = null;
			// Length <= 1 means only the id was supplied. For example, declareProperty(id) passes
			// the first check, converts the id, then throws here with "(1 provided)".
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.AnyPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			// The type argument picks the target message type, here the general
			// AnyPropertyDeclaration. Apart from the forwarded method, this is the only thing that
			// differs between the declare adapters.
			arg2 = ProtobufConversions.FromJs<AnyPropertyDeclaration>(arguments[1]);
			
			// Reached only after both conversions succeed. If either conversion throws, this
			// adapter makes no declare call.
			@this.declareProperty(arg1, arg2);
			// The script always receives undefined on success. Failures reach the script only as
			// thrown exceptions.
			return JsValue.Undefined;
		}
		/// <summary>
		/// Same adapter shape as declareProperty. The declaration is converted to
		/// ScalarPropertyDeclaration and handed to declareScalarProperty.
		/// </summary>
		private JsValue declareScalarPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareScalarProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			ScalarPropertyDeclaration arg2 = null;
			// A single argument fails here, so a scalar declaration always needs both the id and
			// the declaration object.
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareScalarProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg2 = ProtobufConversions.FromJs<ScalarPropertyDeclaration>(arguments[1]);
			
			@this.declareScalarProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// Vector variant: identical checks, with the second argument converted to
		/// VectorPropertyDeclaration for declareVectorProperty.
		/// </summary>
		private JsValue declareVectorPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareVectorProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			VectorPropertyDeclaration arg2 = null;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareVectorProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			// A script value that cannot be read as VectorPropertyDeclaration fails inside the
			// conversion, before declareVectorProperty is reached.
			arg2 = ProtobufConversions.FromJs<VectorPropertyDeclaration>(arguments[1]);
			
			@this.declareVectorProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// String variant. It forwards to declareStringProperty after converting the declaration to
		/// StringPropertyDeclaration.
		/// </summary>
		private JsValue declareStringPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareStringProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			StringPropertyDeclaration arg2 = null;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareStringProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg2 = ProtobufConversions.FromJs<StringPropertyDeclaration>(arguments[1]);
			
			@this.declareStringProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// Color variant. The id converts as in the other adapters, and the declaration becomes a
		/// ColorPropertyDeclaration.
		/// </summary>
		private JsValue declareColorPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareColorProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			ColorPropertyDeclaration arg2 = null;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareColorProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg2 = ProtobufConversions.FromJs<ColorPropertyDeclaration>(arguments[1]);
			
			@this.declareColorProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// Boolean variant. Its count checks and conversion order match the others: the id first,
		/// then BooleanPropertyDeclaration.
		/// </summary>
		private JsValue declareBooleanPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareBooleanProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.BooleanPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			BooleanPropertyDeclaration arg2 = null;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareBooleanProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.BooleanPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg2 = ProtobufConversions.FromJs<BooleanPropertyDeclaration>(arguments[1]);
			
			@this.declareBooleanProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// Link variant. It forwards to declareLinkProperty with a converted
		/// LinkPropertyDeclaration and returns undefined.
		/// </summary>
		private JsValue declareLinkPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareLinkProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			LinkPropertyDeclaration arg2 = null;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareLinkProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg2 = ProtobufConversions.FromJs<LinkPropertyDeclaration>(arguments[1]);
			
			@this.declareLinkProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// JSON variant. Only the target message type, JsonPropertyDeclaration, and the forwarded
		/// method differ from the other adapters.
		/// </summary>
		private JsValue declareJsonPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareJsonProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.JsonPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			JsonPropertyDeclaration arg2 = null;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareJsonProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.JsonPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg2 = ProtobufConversions.FromJs<JsonPropertyDeclaration>(arguments[1]);
			
			@this.declareJsonProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// Transform variant. The declaration is converted to TransformPropertyDeclaration and
		/// passed with the id to declareTransformProperty.
		/// </summary>
		private JsValue declareTransformPropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareTransformProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			TransformPropertyDeclaration arg2 = null;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'declareTransformProperty(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformPropertyDeclaration)' ({arguments.Length} provided).");	
			}
			arg2 = ProtobufConversions.FromJs<TransformPropertyDeclaration>(arguments[1]);
			
			@this.declareTransformProperty(arg1, arg2);
			return JsValue.Undefined;
		}
		/// <summary>
		/// Single-argument adapter. Only the id is required, so one count check suffices and any
		/// further arguments are ignored. Calling undeclareProperty() with nothing throws with "(0
		/// provided)".
		/// </summary>
		private JsValue undeclarePropertyFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var @this = this;
					
			PropertyId arg1 = null;
			if (arguments.Length == 0)
			{
				throw new ArgumentException($"Insufficient Argument Count for function 'undeclareProperty(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");	
			}
			// Uses the same PropertyIdConverters.FromJs conversion as the declare adapters, so a
			// script passes ids in the same form to both.
			arg1 = PropertyIdConverters.FromJs(arguments[0]);
			
			// Forwarded on this instance, as with the declare adapters. The script's receiver
			// plays no part.
			@this.undeclareProperty(arg1);
			// Undefined is returned on success, matching the declare adapters.
			return JsValue.Undefined;
		}
	}
}
