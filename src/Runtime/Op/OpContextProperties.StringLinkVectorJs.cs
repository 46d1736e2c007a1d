/*
 * Bridges calls from the Jint JavaScript engine onto the typed property operations of
 * OpContextProperties for scalar assignments and for string, link, vector and color properties.
 * Each wrapper takes the raw JsValue argument array and checks that the required leading arguments
 * are present. It converts each argument in order with the converter for its type:
 * PropertyIdConverters for ids, ProtobufConversions for message types, and the engine-aware
 * OpOptions and Float4 converters. It then calls the same-named instance method, with a local
 * selector deciding how many optional trailing arguments are forwarded and passing null for the
 * rest. Every wrapper returns JsValue.Undefined, and a missing required argument surfaces as an
 * ArgumentException.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using System;

namespace Velletra.HoloScript.Runtime.Op
{
  public partial class OpContextProperties : ObjectInstance
  {
    /// <summary>
    /// Wrapper for updateScalarAssign(id, assignment, options?). The first two arguments are
    /// required and a third is converted as OpOptions. Arguments past the third are never read, so
    /// a script call with five arguments behaves like one with three.
    /// </summary>
    private JsValue updateScalarAssignFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      // overloadSelector records how far parsing got: 1 once the id slot is reached, 2 after the
      // required value, and one more for each optional argument actually supplied. Only values of
      // 2 and up reach the switch, because shorter argument lists throw first.
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      // Each count check sits just before its conversion. If converting a bad id throws, that
      // exception therefore surfaces before the count error for a missing second argument.
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      ScalarPropertyAssignment propertyAssignment = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      // The assignment is turned into a ScalarPropertyAssignment by the generic protobuf
      // converter. Unlike the OpOptions conversion, this one is not given the engine.
      propertyAssignment = ProtobufConversions.FromJs<ScalarPropertyAssignment>(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        // The OpOptions conversion receives this.Engine. The selector rises to 3 only after the
        // conversion returns, so if it throws, no update call is made.
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Trace: updateScalarAssign(id, a) has Length 2, so the selector stays 2 and case 2 passes
      // an explicit null. With (id, a, opts), Length is 3, the selector becomes 3 and the default
      // branch passes the converted options. In case 2 opOptions is still null, so both branches
      // hand on the same values.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateScalarAssign(propertyId, propertyAssignment, null);
          break;
        default:
          thisOpContextProperties.updateScalarAssign(propertyId, propertyAssignment, opOptions);
          break;
      }
      // The script sees undefined whatever the update did.
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateScalarAssignInterpolate(id, assignment, interpolation?, options?). The
    /// optional arguments are positional, and options are read only from arguments[3], so a script
    /// must fill the interpolation slot to pass options.
    /// </summary>
    private JsValue updateScalarAssignInterpolateFunctionImpl(
      JsValue thisObject,
      JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarAssignInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyAssignment,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      ScalarPropertyAssignment assignment = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarAssignInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyAssignment,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      assignment = ProtobufConversions.FromJs<ScalarPropertyAssignment>(arguments[1]);
      Interpolation interpolation = null;
      // Only the count is tested here, not the value. A script that passes undefined as the third
      // argument still reaches the Interpolation conversion and raises the selector to 3.
      if (arguments.Length > 2)
      {
        interpolation = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
        overloadSelector = 3;
      }
      OpOptions opOptions = null;
      if (arguments.Length > 3)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
        overloadSelector = 4;
      }
      // Trace by argument count: 2 gives selector 2 and forwards (null, null); 3 gives selector 3
      // and forwards (interpolation, null). Four or more give selector 4, which falls to the
      // default branch and forwards both optional values.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateScalarAssignInterpolate(propertyId, assignment, null, null);
          break;
        case 3:
          thisOpContextProperties.updateScalarAssignInterpolate(propertyId, assignment, interpolation, null);
          break;
        default:
          thisOpContextProperties.updateScalarAssignInterpolate(propertyId, assignment, interpolation, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for defineString(id, declaration). Both arguments are required and there is no
    /// options slot, so no selector is kept; arguments past the second are ignored.
    /// </summary>
    private JsValue defineStringFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      PropertyId propertyId = null;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineString(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyDeclaration)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      StringPropertyDeclaration declaration = null;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineString(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyDeclaration)' ({0} provided).", arguments.Length));
      // The declaration is converted to StringPropertyDeclaration before the define call, so a
      // failed conversion stops the method before defineString runs.
      declaration = ProtobufConversions.FromJs<StringPropertyDeclaration>(arguments[1]);
      thisOpContextProperties.defineString(propertyId, declaration);
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateString(id, value, options?). Unlike the message-typed wrappers, the value
    /// is read directly from the JS value instead of going through a converter.
    /// </summary>
    private JsValue updateStringFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateString(Velletra.Comm.Prop.PropertyId,string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      string propertyValue = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateString(Velletra.Comm.Prop.PropertyId,string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      // Only a JS string is accepted as the value. Any other JS type, such as the number 5 or an
      // object, becomes a null string instead of being converted or rejected, and updateString is
      // still called with that null.
      propertyValue = arguments[1].IsString() ? arguments[1].AsString() : (string) null;
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Two arguments select case 2 with null options. Three or more reach the default branch with
      // the converted OpOptions.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateString(propertyId, propertyValue, null);
          break;
        default:
          thisOpContextProperties.updateString(propertyId, propertyValue, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateStringGen(id, value, options?). The second argument goes through the
    /// protobuf converter as a StringPropertyValue rather than through the plain string check that
    /// updateString uses.
    /// </summary>
    private JsValue updateStringGenFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateStringGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      StringPropertyValue propertyValue = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateStringGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyValue = ProtobufConversions.FromJs<StringPropertyValue>(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // With Length 2 the selector is 2 and null options are forwarded; with Length 3 or more it
      // is 3 and the converted options are forwarded.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateStringGen(propertyId, propertyValue, null);
          break;
        default:
          thisOpContextProperties.updateStringGen(propertyId, propertyValue, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateStringAssign(id, assignment, options?). It follows the same pattern of two
    /// required arguments and one optional one, with the assignment converted as a
    /// StringPropertyAssignment message.
    /// </summary>
    private JsValue updateStringAssignFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateStringAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      StringPropertyAssignment propertyAssignment = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateStringAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.StringPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyAssignment = ProtobufConversions.FromJs<StringPropertyAssignment>(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Case 2 and the default branch differ only in passing a literal null instead of the
      // converted options, and in case 2 those options are null anyway.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateStringAssign(propertyId, propertyAssignment, null);
          break;
        default:
          thisOpContextProperties.updateStringAssign(propertyId, propertyAssignment, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for defineLink(id, declaration). Exactly two required arguments are converted, to a
    /// PropertyId and a LinkPropertyDeclaration, and no optional argument is read.
    /// </summary>
    private JsValue defineLinkFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      PropertyId propertyId = null;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineLink(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyDeclaration)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      LinkPropertyDeclaration declaration = null;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineLink(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyDeclaration)' ({0} provided).", arguments.Length));
      declaration = ProtobufConversions.FromJs<LinkPropertyDeclaration>(arguments[1]);
      thisOpContextProperties.defineLink(propertyId, declaration);
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateLink(id, target, options?). The property being updated and the link target
    /// are both PropertyId values, converted by the same PropertyIdConverters routine.
    /// </summary>
    private JsValue updateLinkFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateLink(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Prop.PropertyId,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      PropertyId linkTarget = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateLink(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Prop.PropertyId,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      // The target id is converted independently of the first id. Nothing here compares the two,
      // so a property linked to its own id reaches updateLink unchanged.
      linkTarget = PropertyIdConverters.FromJs(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Trace: (id, target) gives selector 2 and null options; (id, target, opts) gives selector 3
      // and the default branch with the converted options.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateLink(propertyId, linkTarget, null);
          break;
        default:
          thisOpContextProperties.updateLink(propertyId, linkTarget, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateLinkGen(id, value, options?). The value is converted as a
    /// LinkPropertyValue message rather than as a bare PropertyId, as updateLink does.
    /// </summary>
    private JsValue updateLinkGenFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateLinkGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      LinkPropertyValue propertyValue = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateLinkGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      // If the protobuf conversion throws, the selector and options are never reached and no
      // update is issued.
      propertyValue = ProtobufConversions.FromJs<LinkPropertyValue>(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // As in the other three-slot wrappers, the selector is 2 for two arguments and 3 when an
      // options argument is present.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateLinkGen(propertyId, propertyValue, null);
          break;
        default:
          thisOpContextProperties.updateLinkGen(propertyId, propertyValue, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateLinkAssign(id, assignment, options?). The assignment is converted as a
    /// LinkPropertyAssignment message, with options optional in the third slot.
    /// </summary>
    private JsValue updateLinkAssignFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateLinkAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      LinkPropertyAssignment propertyAssignment = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateLinkAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.LinkPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyAssignment = ProtobufConversions.FromJs<LinkPropertyAssignment>(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Two arguments forward null options; three or more forward the converted OpOptions.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateLinkAssign(propertyId, propertyAssignment, null);
          break;
        default:
          thisOpContextProperties.updateLinkAssign(propertyId, propertyAssignment, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for defineVector(id, declaration). Both arguments are required, the declaration is
    /// converted as a VectorPropertyDeclaration, and extra arguments are ignored.
    /// </summary>
    private JsValue defineVectorFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      PropertyId propertyId = null;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineVector(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyDeclaration)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      VectorPropertyDeclaration declaration = null;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineVector(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyDeclaration)' ({0} provided).", arguments.Length));
      declaration = ProtobufConversions.FromJs<VectorPropertyDeclaration>(arguments[1]);
      thisOpContextProperties.defineVector(propertyId, declaration);
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateVector(id, vector, options?). The vector is converted by the engine-aware
    /// Float4 converter, not the protobuf one.
    /// </summary>
    private JsValue updateVectorFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVector(Velletra.Comm.Prop.PropertyId,Velletra.Base.Math.Float4,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      Float4 float4;
      // float4 starts as a default-constructed Float4 but is always replaced before use. If the
      // second argument is missing the method throws, and otherwise the converted value overwrites
      // it.
      float4 = new Float4();
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVector(Velletra.Comm.Prop.PropertyId,Velletra.Base.Math.Float4,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      // The Float4 conversion receives this.Engine, just as the OpOptions conversion does.
      float4 = Float4_AutoJsConversions.FromJs(arguments[1], this.Engine);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Trace: (id, v) gives selector 2 and null options; (id, v, opts) gives selector 3 and the
      // default branch.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateVector(propertyId, float4, null);
          break;
        default:
          thisOpContextProperties.updateVector(propertyId, float4, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateVectorInterpolate(id, vector, interpolation?, options?). The vector goes
    /// through the Float4 converter, and the two optional slots are positional as in the scalar
    /// interpolate wrapper.
    /// </summary>
    private JsValue updateVectorInterpolateFunctionImpl(
      JsValue thisObject,
      JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Base.Math.Float4,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      Float4 float4;
      float4 = new Float4();
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Base.Math.Float4,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      float4 = Float4_AutoJsConversions.FromJs(arguments[1], this.Engine);
      Interpolation interpolation = null;
      if (arguments.Length > 2)
      {
        // Interpolation is a protobuf message and is converted without the engine. The selector
        // moves to 3 only after the conversion succeeds.
        interpolation = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
        overloadSelector = 3;
      }
      OpOptions opOptions = null;
      if (arguments.Length > 3)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
        overloadSelector = 4;
      }
      // Trace: (id, v) forwards (null, null), (id, v, interp) forwards (interp, null), and (id, v,
      // interp, opts) reaches the default branch and forwards both.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateVectorInterpolate(propertyId, float4, null, null);
          break;
        case 3:
          thisOpContextProperties.updateVectorInterpolate(propertyId, float4, interpolation, null);
          break;
        default:
          thisOpContextProperties.updateVectorInterpolate(propertyId, float4, interpolation, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateVectorGen(id, value, options?). The vector arrives as a
    /// VectorPropertyValue message through the protobuf converter instead of as a Float4.
    /// </summary>
    private JsValue updateVectorGenFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      VectorPropertyValue propertyValue = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyValue = ProtobufConversions.FromJs<VectorPropertyValue>(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Selector 2 forwards null options, and selector 3 forwards the converted options through
      // the default branch.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateVectorGen(propertyId, propertyValue, null);
          break;
        default:
          thisOpContextProperties.updateVectorGen(propertyId, propertyValue, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateVectorGenInterpolate(id, value, interpolation?, options?). It combines the
    /// VectorPropertyValue message form with the positional interpolation and options slots.
    /// </summary>
    private JsValue updateVectorGenInterpolateFunctionImpl(
      JsValue thisObject,
      JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorGenInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyValue,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      VectorPropertyValue vector = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorGenInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyValue,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      // This second argument must be present, otherwise the count check above throws, so vector is
      // always the converted message when the switch runs.
      vector = ProtobufConversions.FromJs<VectorPropertyValue>(arguments[1]);
      Interpolation interpolation = null;
      if (arguments.Length > 2)
      {
        interpolation = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
        overloadSelector = 3;
      }
      OpOptions opOptions = null;
      if (arguments.Length > 3)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
        overloadSelector = 4;
      }
      // With 2, 3 or 4+ arguments the selector is 2, 3 or 4. Interpolation is passed from 3
      // arguments on and options from 4, and 4 falls to the default branch.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateVectorGenInterpolate(propertyId, vector, null, null);
          break;
        case 3:
          thisOpContextProperties.updateVectorGenInterpolate(propertyId, vector, interpolation, null);
          break;
        default:
          thisOpContextProperties.updateVectorGenInterpolate(propertyId, vector, interpolation, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateVectorAssign(id, assignment, options?). The assignment is converted as a
    /// VectorPropertyAssignment, and the options in the third slot are optional.
    /// </summary>
    private JsValue updateVectorAssignFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      VectorPropertyAssignment propertyAssignment = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyAssignment = ProtobufConversions.FromJs<VectorPropertyAssignment>(arguments[1]);
      OpOptions opOptions = null;
      if (arguments.Length > 2)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
        overloadSelector = 3;
      }
      // Two arguments forward null options; three or more forward the converted OpOptions.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateVectorAssign(propertyId, propertyAssignment, null);
          break;
        default:
          thisOpContextProperties.updateVectorAssign(propertyId, propertyAssignment, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for updateVectorAssignInterpolate(id, assignment, interpolation?, options?). It
    /// follows the same four-slot pattern as the other interpolate wrappers, with the assignment
    /// converted as a VectorPropertyAssignment.
    /// </summary>
    private JsValue updateVectorAssignInterpolateFunctionImpl(
      JsValue thisObject,
      JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      int overloadSelector = 0;
      PropertyId propertyId = null;
      overloadSelector = 1;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorAssignInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyAssignment,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      VectorPropertyAssignment propertyAssignment = null;
      overloadSelector = 2;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'updateVectorAssignInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.VectorPropertyAssignment,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
      propertyAssignment = ProtobufConversions.FromJs<VectorPropertyAssignment>(arguments[1]);
      Interpolation interpolation = null;
      if (arguments.Length > 2)
      {
        interpolation = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
        overloadSelector = 3;
      }
      OpOptions opOptions = null;
      if (arguments.Length > 3)
      {
        opOptions = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
        overloadSelector = 4;
      }
      // Trace: 2 arguments forward (null, null) and 3 forward (interpolation, null). Four or more
      // reach the default branch and forward both.
      switch (overloadSelector)
      {
        case 2:
          thisOpContextProperties.updateVectorAssignInterpolate(propertyId, propertyAssignment, null, null);
          break;
        case 3:
          thisOpContextProperties.updateVectorAssignInterpolate(propertyId, propertyAssignment, interpolation, null);
          break;
        default:
          thisOpContextProperties.updateVectorAssignInterpolate(propertyId, propertyAssignment, interpolation, opOptions);
          break;
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Wrapper for defineColor(id, declaration). Both arguments are required, there is no options
    /// slot, and arguments past the second are ignored.
    /// </summary>
    private JsValue defineColorFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
      OpContextProperties thisOpContextProperties = this;
      PropertyId propertyId = null;
      if (arguments.Length == 0)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineColor(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyDeclaration)' ({0} provided).", arguments.Length));
      propertyId = PropertyIdConverters.FromJs(arguments[0]);
      ColorPropertyDeclaration declaration = null;
      if (arguments.Length <= 1)
        throw new ArgumentException(string.Format("Insufficient Argument Count for function 'defineColor(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyDeclaration)' ({0} provided).", arguments.Length));
      // The declaration is converted as a ColorPropertyDeclaration before defineColor is called,
      // so the call is never made with an unconverted value.
      declaration = ProtobufConversions.FromJs<ColorPropertyDeclaration>(arguments[1]);
      thisOpContextProperties.defineColor(propertyId, declaration);
      return JsValue.Undefined;
    }
  }
}
