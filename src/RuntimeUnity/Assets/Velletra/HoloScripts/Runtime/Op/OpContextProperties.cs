/*
 * Exposes property declarations and updates to Jint scripts by turning each call into a protobuf
 * Operation and passing it to the IOpOp given at construction. Define methods wrap the declaration
 * in a DeclareProperty operation and send it with null options. Update methods form a chain for
 * each property kind. A plain-value call wraps the value as a Constant. The Gen call wraps that in
 * an assignment with id "-", priority 0 and, for scalar, vector and color, method Set. The Assign
 * call builds the UpdatePropertyValue operation and sends it. Interpolate variants read the
 * property's current value through sys and send an interpolator from that value to the target,
 * with its parameter taken from property "t".
 */
using Velletra.Base.Math;

using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.Gen;


using Google.Protobuf.Collections;
using Google.Protobuf;

using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

using System;
using System.Collections.Generic;
using Velletra.HoloScript.RoomScriptingSystem;

using System.Text.Json;


namespace Velletra.HoloScript.Runtime.Op
{
[JsBindObject]
public partial class OpContextProperties : ObjectInstance {
		/// <summary>
		/// Receives the built operations: every define and update chain here ends in a call to its
		/// op method.
		/// </summary>
		public IOpOp opc { get; private set; }
		/// <summary>
		/// Resolves script-supplied property ids. It also gives access to
		/// ContextualPropertyContext, which the approach and interpolate paths read for a
		/// property's current value.
		/// </summary>
		public IContextualPropertyAccessor sys { get; private set; }

		/// <summary>
		/// Chains to the engine-only constructor first, so the JS object base is set up before the
		/// accessor, the sink and the playback object are assigned.
		/// </summary>
		public OpContextProperties(IOpOp opc, IContextualPropertyAccessor ss, Engine engine) : this(engine)
		{
				this.sys = ss;
				this.opc = opc;

				// The playback helper gets the same sink, accessor and engine, so its operations
				// go to the same place as this object's.
				this.playback = new OpContextPropertiesPlayback(opc, ss, engine);
		}

[JsBindProperty]
		public OpContextPropertiesPlayback playback { get; private set; }

		List<JsValue> keys;

/// <summary>
/// The declaration goes under the Scalar case of AnyPropertyDeclaration. The other define methods
/// differ only in which case they fill.
/// </summary>
[JsBindMethod]
		public void defineScalar (PropertyId propId, ScalarPropertyDeclaration decl) {
			var op = new Operation
			{
				DeclareProperty = new OpDeclareProperty
				{
					V1 = new OpDeclareProperty.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Decl = new AnyPropertyDeclaration
						{
							Scalar = decl
						}
					}
				}
			};
			// Unlike the update chains, no OpOptions is created for declarations; the sink
			// receives null.
			this.opc.op(op, null);
		}

/// <summary>
/// Shortest scalar path. For example, updateScalar(id, 2) sends a Set assignment with id "-",
/// priority 0 and constant 2.
/// </summary>
[JsBindMethod]
		public void updateScalar (PropertyId propId, float v, OpOptions options = null)
		{
			this.updateScalarGen(propId, new ScalarPropertyValue { Constant = v }, options ?? new OpOptions());
		}

/// <summary>
/// Wraps the float as a Constant and hands it to the interpolating chain. A null by becomes a
/// default Interpolation further down.
/// </summary>
[JsBindMethod]
		public void updateScalarInterpolate (PropertyId propId, float v, Interpolation by = null, OpOptions options = null)
		{
			this.updateScalarGenInterpolate(propId, new ScalarPropertyValue { Constant = v }, by, options ?? new OpOptions());
		}

/// <summary>
/// Fills in the default assignment fields, so scripts that only supply a value generator get a
/// plain Set at priority 0 under id "-".
/// </summary>
[JsBindMethod]
		public void updateScalarGen (PropertyId propId, ScalarPropertyValue spv, OpOptions options = null)
		{
			this.updateScalarAssign(propId, new ScalarPropertyAssignment
			{
				AssignmentId = "-",
				Method = ScalarPropertyAssignment.Types.ScalarPropertyMethod.Set,
				OverridingPriority = 0,
				Value = spv
			}, options ?? new OpOptions());
		}

/// <summary>
/// Uses the same defaults as updateScalarGen, but routes through updateScalarAssignInterpolate so
/// the value moves from the current one instead of being set directly.
/// </summary>
[JsBindMethod]
		public void updateScalarGenInterpolate(PropertyId propId, ScalarPropertyValue v, Interpolation by = null, OpOptions options = null)
		{
			this.updateScalarAssignInterpolate(propId, new ScalarPropertyAssignment
			{
				AssignmentId = "-",
				Method = ScalarPropertyAssignment.Types.ScalarPropertyMethod.Set,
				OverridingPriority = 0,
				Value = v
			}, by, options ?? new OpOptions());
		}

/// <summary>
/// Final step of every scalar chain. It sends the assignment with the given options, or with a
/// fresh OpOptions when they are null.
/// </summary>
[JsBindMethod]
		public void updateScalarAssign (PropertyId propId, ScalarPropertyAssignment spa, OpOptions options = null)
		{
			// An Approach without a Start is given one from the property's current value, so the
			// approach begins where the property is now. This writes into the caller's spa object.
			if (spa.Value.Approach != null && spa.Value.Approach.Start == null) {
				// The lookup uses the same resolved id as the operation below. The
				// null-conditional chain yields null when no current value is found.
				var c = sys.ContextualPropertyContext.SearchForScalarValue(this.sys.ResolvePropertyId(propId)).Value?.Current?.Value?.Value;

				// With no current value the start defaults to 0, so an unset property approaches
				// its target from 0.
				spa.Value.Approach.Start = (new ScalarGeneratorConst(c.GetValueOrDefault())).ToPb();
			}

			var op = new Operation
			{
				UpdatePropertyValue = new OpUpdatePropertyValue
				{
					V1 = new OpUpdatePropertyValue.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Scalar = spa
					}
				}
			};
			this.opc.op(op, options ?? new OpOptions());
		}

/// <summary>
/// Keeps v's priority, id and method, but replaces its value with an interpolator from the current
/// value to v.Value.
/// </summary>
[JsBindMethod]
		public void updateScalarAssignInterpolate (PropertyId propId, ScalarPropertyAssignment v, Interpolation by = null, OpOptions options = null)
		{
			// From is a snapshot taken at call time. If the property holds 3.5 and v.Value is
			// constant 10, the interpolator runs from constant 3.5 to 10. A missing context,
			// property or current value gives 0 as the start.
			this.updateScalarAssign(propId, new ScalarPropertyAssignment
			{
				OverridingPriority = v.OverridingPriority,
				AssignmentId = v.AssignmentId,
				Method = v.Method,
				Value = new ScalarPropertyValue
				{
					Interp = new ScalarPropertyInterpolator
					{
						By = by ?? new Interpolation(),
						From = new ScalarPropertyValue
						{
							Constant = (float)(this.sys.ContextualPropertyContext?.SearchForScalarValue(this.sys.ResolvePropertyId(propId))?.Value?.Current?.Value.ValueOrThrow()).GetValueOrDefault()
						},
						To = v.Value,
						T = new ScalarPropertyValue
						{
							Ref = new PropertyId("t").ToPb()
						}
					}
				}
			}, options ?? new OpOptions());
		}

[JsBindMethod]
		public void defineString (PropertyId propId, StringPropertyDeclaration decl) {
			var op = new Operation
			{
				DeclareProperty = new OpDeclareProperty
				{
					V1 = new OpDeclareProperty.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Decl = new AnyPropertyDeclaration
						{
							String = decl
						}
					}
				}
			};
			this.opc.op(op, null);
		}

/// <summary>
/// Strings have no interpolate variants. The string becomes a Constant and passes through
/// updateStringGen and updateStringAssign.
/// </summary>
[JsBindMethod]
		public void updateString (PropertyId propId, string v, OpOptions options = null)
		{
			this.updateStringGen(propId, new StringPropertyValue { Constant = v }, options ?? new OpOptions());
		}

/// <summary>
/// String assignments carry no method field, only the "-" id and priority 0 defaults.
/// </summary>
[JsBindMethod]
		public void updateStringGen (PropertyId propId, StringPropertyValue spv, OpOptions options = null)
		{
			this.updateStringAssign(propId, new StringPropertyAssignment
			{
				AssignmentId = "-",
				Priority = 0,
				Value = spv
			}, options ?? new OpOptions());
		}

/// <summary>
/// No current-value lookup happens for strings; the assignment is sent as given.
/// </summary>
[JsBindMethod]
		public void updateStringAssign (PropertyId propId, StringPropertyAssignment spa, OpOptions options = null)
		{
			var op = new Operation
			{
				UpdatePropertyValue = new OpUpdatePropertyValue
				{
					V1 = new OpUpdatePropertyValue.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						String = spa
					}
				}
			};
			this.opc.op(op, options ?? new OpOptions());
		}

[JsBindMethod]
		public void defineLink (PropertyId propId, LinkPropertyDeclaration decl) {
			var op = new Operation
			{
				DeclareProperty = new OpDeclareProperty
				{
					V1 = new OpDeclareProperty.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Decl = new AnyPropertyDeclaration
						{
							Link = decl
						}
					}
				}
			};
			this.opc.op(op, null);
		}

/// <summary>
/// The value is itself a property id and is packed with ToPb as given. Unlike propId, it does not
/// pass through ResolvePropertyId.
/// </summary>
[JsBindMethod]
		public void updateLink (PropertyId propId, PropertyId v, OpOptions options = null)
		{
			this.updateLinkGen(propId, new LinkPropertyValue { Constant = v.ToPb() }, options ?? new OpOptions());
		}

/// <summary>
/// Like string assignments, link assignments get id "-" and priority 0, with no method.
/// </summary>
[JsBindMethod]
		public void updateLinkGen (PropertyId propId, LinkPropertyValue spv, OpOptions options = null)
		{
			this.updateLinkAssign(propId, new LinkPropertyAssignment
			{
				AssignmentId = "-",
				Priority = 0,
				Value = spv
			}, options ?? new OpOptions());
		}

/// <summary>
/// Sends the link assignment unchanged inside an UpdatePropertyValue operation.
/// </summary>
[JsBindMethod]
		public void updateLinkAssign (PropertyId propId, LinkPropertyAssignment spa, OpOptions options = null)
		{
			var op = new Operation
			{
				UpdatePropertyValue = new OpUpdatePropertyValue
				{
					V1 = new OpUpdatePropertyValue.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Link = spa
					}
				}
			};
			this.opc.op(op, options ?? new OpOptions());
		}

[JsBindMethod]
		public void defineVector (PropertyId propId, VectorPropertyDeclaration decl) {
			var op = new Operation
			{
				DeclareProperty = new OpDeclareProperty
				{
					V1 = new OpDeclareProperty.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Decl = new AnyPropertyDeclaration
						{
							Vector = decl
						}
					}
				}
			};
			this.opc.op(op, null);
		}

/// <summary>
/// The Float4 is converted with ToPb into a Constant and sent through updateVectorGen.
/// </summary>
[JsBindMethod]
		public void updateVector (PropertyId propId, Float4 v, OpOptions options = null)
		{
			this.updateVectorGen(propId, new VectorPropertyValue { Constant = v.ToPb() }, options ?? new OpOptions());
		}

[JsBindMethod]
		public void updateVectorInterpolate (PropertyId propId, Float4 v, Interpolation by = null, OpOptions options = null)
		{
			this.updateVectorGenInterpolate(propId, new VectorPropertyValue { Constant = v.ToPb() }, by, options ?? new OpOptions());
		}

/// <summary>
/// Vector assignments set Priority where scalar ones set OverridingPriority. Both default to 0
/// here, with method Set.
/// </summary>
[JsBindMethod]
		public void updateVectorGen (PropertyId propId, VectorPropertyValue spv, OpOptions options = null)
		{
			this.updateVectorAssign(propId, new VectorPropertyAssignment
			{
				AssignmentId = "-",
				Method = VectorPropertyAssignment.Types.VectorPropertyMethod.Set,
				Priority = 0,
				Value = spv
			}, options ?? new OpOptions());
		}

/// <summary>
/// Routes default-filled vector assignments to updateVectorAssignInterpolate.
/// </summary>
[JsBindMethod]
		public void updateVectorGenInterpolate(PropertyId propId, VectorPropertyValue v, Interpolation by = null, OpOptions options = null)
		{
			this.updateVectorAssignInterpolate(propId, new VectorPropertyAssignment
			{
				AssignmentId = "-",
				Method = VectorPropertyAssignment.Types.VectorPropertyMethod.Set,
				Priority = 0,
				Value = v
			}, by, options ?? new OpOptions());
		}

/// <summary>
/// Mirrors updateScalarAssign, including filling a missing Approach start in the caller's object.
/// </summary>
[JsBindMethod]
		public void updateVectorAssign (PropertyId propId, VectorPropertyAssignment spa, OpOptions options = null)
		{
			if (spa.Value.Approach != null && spa.Value.Approach.Start == null) {
				var c = sys.ContextualPropertyContext.SearchForVectorValue(this.sys.ResolvePropertyId(propId)).Value?.Current?.Value?.Value;

				// Without a current value the approach starts at Float4.Origin rather than 0.
				spa.Value.Approach.Start = (new VectorGeneratorConst(c ?? Float4.Origin)).ToPb();
			}

			var op = new Operation
			{
				UpdatePropertyValue = new OpUpdatePropertyValue
				{
					V1 = new OpUpdatePropertyValue.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Vector = spa
					}
				}
			};
			this.opc.op(op, options ?? new OpOptions());
		}

[JsBindMethod]
		public void updateVectorAssignInterpolate (PropertyId propId, VectorPropertyAssignment v, Interpolation by = null, OpOptions options = null)
		{
			// Copies Priority, id and method from v. From is the current vector at call time, or
			// Float4.Origin when none is found, and T again refers to property "t".
			this.updateVectorAssign(propId, new VectorPropertyAssignment
			{
				Priority = v.Priority,
				AssignmentId = v.AssignmentId,
				Method = v.Method,
				Value = new VectorPropertyValue
				{
					Interp = new VectorPropertyInterpolator
					{
						By = by ?? new Interpolation(),
						From = new VectorPropertyValue
						{
							Constant = (this.sys.ContextualPropertyContext?.SearchForVectorValue(this.sys.ResolvePropertyId(propId))?.Value?.Current?.Value.ValueOrThrow() ?? Float4.Origin).ToPb()
						},
						To = v.Value,
						T = new ScalarPropertyValue
						{
							Ref = new PropertyId("t").ToPb()
						}
					}
				}
			}, options ?? new OpOptions());
		}

[JsBindMethod]
		public void defineColor (PropertyId propId, ColorPropertyDeclaration decl) {
			var op = new Operation
			{
				DeclareProperty = new OpDeclareProperty
				{
					V1 = new OpDeclareProperty.Types.V1
					{
						PropId = this.sys.ResolvePropertyId(propId).ToPb(),
						Decl = new AnyPropertyDeclaration
						{
							Color = decl
						}
					}
				}
			};
			this.opc.op(op, null);
		}

/// <summary>
/// Converts the Color4F to a Constant and continues through updateColorGen.
/// </summary>
[JsBindMethod]
		public void updateColor (PropertyId propId, Color4F v, OpOptions options = null)
		{
			this.updateColorGen(propId, new ColorPropertyValue { Constant = v.ToPb() }, options ?? new OpOptions());
		}

/// <summary>
/// Passes the constant, by and options on to updateColorGenInterpolate.
/// </summary>
[JsBindMethod]
		public void updateColorInterpolate (PropertyId propId, Color4F v, Interpolation by = null, OpOptions options = null)
		{
			this.updateColorGenInterpolate(propId, new ColorPropertyValue { Constant = v.ToPb() }, by, options ?? new OpOptions());
		}

/// <summary>
/// Defaults match the vector case (method Set, id "-", priority 0) before handing off to
/// updateColorAssign.
/// </summary>
[JsBindMethod]
		public void updateColorGen (PropertyId propId, ColorPropertyValue spv, OpOptions options = null)
		{
			this.updateColorAssign(propId, new ColorPropertyAssignment
			{
				Method = ColorPropertyAssignment.Types.ColorPropertyMethod.Set,
				AssignmentId = "-",
				Priority = 0,
				Value = spv
			}, options ?? new OpOptions());
		}

/// <summary>
/// Applies the same defaults and passes the assignment, by and options to
/// updateColorAssignInterpolate.
/// </summary>
[JsBindMethod]
		public void updateColorGenInterpolate(PropertyId propId, ColorPropertyValue v, Interpolation by = null, OpOptions options = null)
		{
			this.updateColorAssignInterpolate(propId, new ColorPropertyAssignment
			{
				Method = ColorPropertyAssignment.Types.ColorPropertyMethod.Set,
				AssignmentId = "-",
				Priority = 0,
				Value = v
			}, by, options ?? new OpOptions());
		}
}
}
