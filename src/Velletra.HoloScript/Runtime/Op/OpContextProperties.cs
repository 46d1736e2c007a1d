/*
 * Exposes property calls to scripts, building each declaration or update as an Operation and
 * passing it to opc.op. Updates are layered: a plain value becomes a "Gen" value, which becomes an
 * assignment with id "-" and priority 0, which the "Assign" method packs into an
 * OpUpdatePropertyValue for the resolved property id. The interpolating variants read the
 * property's current value from sys.ContextualPropertyContext as the starting point, take the
 * caller's value as the target, and drive progress from the scalar property "t". Declarations are
 * sent with null options, while every update method substitutes a new OpOptions when none is
 * given.
 */
using System;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.TransformProp;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Native.Object;

namespace Velletra.HoloScript.Runtime.Op
{
	public partial class OpContextProperties : ObjectInstance
	{
		/// <summary>
		/// If the assignment carries an approach with no start, the start is filled in on the
		/// caller's own assignment object before sending. It becomes a constant generator of the
		/// property's current color, or black when any step of the lookup yields null.
		/// </summary>
		[JsBindMethod]
		public void updateColorAssign(PropertyId propId, ColorPropertyAssignment spa, OpOptions options = null)
		{
			if ( (spa.Value.Approach != null) && (spa.Value.Approach.Start == null) )
			{
				var approach = spa.Value.Approach;
				approach.Start = new ColorGeneratorConst( sys.ContextualPropertyContext.SearchForColorValue( sys.ResolvePropertyId( propId ) ).Value?.Current?.Value?.Value ?? Base.Math.Color4F.Black ).ToPb();
			}
			
			// Both the op's PropId and the lookup above resolve propId through
			// sys.ResolvePropertyId, so the start and the update refer to the same property.
			var op = new Operation() {
				UpdatePropertyValue = new OpUpdatePropertyValue() {
					V1 = new OpUpdatePropertyValue.Types.V1() {
						PropId = sys.ResolvePropertyId( propId ).ToPb(),
						Color = spa
					}
				}
			};
			opc.op( op, options ?? new OpOptions() );
		}
		

		/// <summary>
		/// Replaces the caller's value with an interpolator from the current color to v.Value,
		/// keeping v's priority, assignment id and method. The start falls back to black when there
		/// is no context or no current entry. A null by becomes a default Interpolation. Progress
		/// is read from the property "t" rather than given here.
		/// </summary>
		[JsBindMethod]
		public void updateColorAssignInterpolate(PropertyId propId, ColorPropertyAssignment v, Interpolation by = null, OpOptions options = null)
		{
			updateColorAssign(propId, new ColorPropertyAssignment() {
				Value = new ColorPropertyValue() {
					Interp = new ColorPropertyInterpolator() {
						From = new ColorPropertyValue() {
							Constant = ( sys.ContextualPropertyContext?.SearchForColorValue( sys.ResolvePropertyId( propId ) )?.Value?.Current?.Value.ValueOrThrow() ?? Base.Math.Color4F.Black )
								.ToPb()
						},
						To = v.Value,
						By = by ?? new Interpolation(),
						T = new ScalarPropertyValue() {
							Ref = new PropertyId( "t" ).ToPb()
						}
					}
				},
				
				Priority = v.Priority,
				AssignmentId = v.AssignmentId,
				Method = v.Method
			}, options ?? new OpOptions());
		}

		/// <summary>
		/// Wraps the boolean declaration in AnyPropertyDeclaration and sends it with null options;
		/// no value is assigned here.
		/// </summary>
		[JsBindMethod]
		public void defineBoolean( PropertyId propId, BooleanPropertyDeclaration decl )
		{
			var op = new Operation() {
				DeclareProperty = new OpDeclareProperty() {
					V1 = new OpDeclareProperty.Types.V1() {
						PropId = sys.ResolvePropertyId( propId ).ToPb(),
						Decl = new AnyPropertyDeclaration() {	Boolean = decl			}
					}
				}
			};
			opc.op( op, null );
		}
		
		/// <summary>
		/// The shortest boolean path: the bool becomes a constant value, then a fixed-id assignment
		/// in updateBooleanGen, then an op in updateBooleanAssign.
		/// </summary>
		[JsBindMethod]
		public void updateBoolean( PropertyId propId, bool v, OpOptions options = null )
		{
			updateBooleanGen( propId, new BooleanPropertyValue() {
				Constant = v
			}, options ?? new OpOptions() );
		}
		
		/// <summary>
		/// Every call through this method uses assignment id "-" and priority 0. Callers needing
		/// their own id or priority must call updateBooleanAssign directly.
		/// </summary>
		[JsBindMethod]
		public void updateBooleanGen( PropertyId propId, BooleanPropertyValue spv, OpOptions options = null )
		{
			updateBooleanAssign( propId, new BooleanPropertyAssignment() {
				AssignmentId = "-",
				Priority = 0,
				Value = spv
			}, options ?? new OpOptions());
		}
		
		/// <summary>
		/// The assignment is sent unchanged; only the property id is resolved and converted.
		/// </summary>
		[JsBindMethod]
		public void updateBooleanAssign(PropertyId propId, BooleanPropertyAssignment spa, OpOptions options = null)
		{
			var op = new Operation() {
				UpdatePropertyValue = new OpUpdatePropertyValue() {
					V1 = new OpUpdatePropertyValue.Types.V1() {
						PropId = sys.ResolvePropertyId( propId ).ToPb(),
						Boolean = spa
					}
				}
			};
			opc.op( op, options ?? new OpOptions() );
		}
		
		/// <summary>
		/// Same shape as defineBoolean, with the declaration placed in the Json slot.
		/// </summary>
		[JsBindMethod]
		public void defineJson( PropertyId propId, JsonPropertyDeclaration decl )
		{
			var op = new Operation() {
				DeclareProperty = new OpDeclareProperty() {
					V1 = new OpDeclareProperty.Types.V1() {
						PropId = sys.ResolvePropertyId( propId ).ToPb(),
						Decl = new AnyPropertyDeclaration() {Json = decl}
					}
				}
			};
			opc.op( op, null );
		}
		
		/// <summary>
		/// An undefined value is sent as an empty string rather than as JSON text. Any other value
		/// is serialized by Jint's JsonSerializer with no replacer and no indentation, so the
		/// object {a:1} becomes the string {"a":1}.
		/// </summary>
		[JsBindMethod]
		public void updateJson( PropertyId propId, JsValue v, OpOptions options = null )
		{
			string str = v.IsUndefined() ? "" : new JsonSerializer(Engine).Serialize( v, JsValue.Undefined, JsValue.Undefined ).AsString();
			updateJsonGen(propId, new JsonPropertyValue()
			{
				ConstantJson = str
			}, options ?? new OpOptions());
		}
		
		/// <summary>
		/// Gives the JSON value the shared assignment id "-" and priority 0 before packing.
		/// </summary>
		[JsBindMethod]
		public void updateJsonGen( PropertyId propId, JsonPropertyValue spv, OpOptions options = null )
		{
			updateJsonAssign(propId, new JsonPropertyAssignment() {
				AssignmentId = "-",
				Priority = 0,
				Value = spv
			}, options ?? new OpOptions());
		}
		
		/// <summary>
		/// Sends the JSON assignment as given, with the property id resolved.
		/// </summary>
		[JsBindMethod]
		public void updateJsonAssign(PropertyId propId, JsonPropertyAssignment spa, OpOptions options = null)
		{
			var op = new Operation() {
				UpdatePropertyValue = new OpUpdatePropertyValue() {
					V1 = new OpUpdatePropertyValue.Types.V1() {
						PropId = sys.ResolvePropertyId( propId ).ToPb(),
						Json = spa
					}
				}
			};
			opc.op( op, options ?? new OpOptions() );
		}

		/// <summary>
		/// Puts the declaration in the Transform slot of AnyPropertyDeclaration and sends it with
		/// null options.
		/// </summary>
		[JsBindMethod]
		public void defineTransform( PropertyId propId, TransformPropertyDeclaration decl )
		{
			var op = new Operation() {
				DeclareProperty = new OpDeclareProperty() {
					V1 = new OpDeclareProperty.Types.V1() {
						PropId = sys.ResolvePropertyId( propId ).ToPb(),
						Decl = new AnyPropertyDeclaration() {Transform = decl}
					}
				}
			};
			opc.op( op, null );
		}
		
		/// <summary>
		/// Turns the translation, euler and scale into constant vector values: translation and
		/// scale through XYZ1, euler through XYZ0. options may be null here, because
		/// updateTransformGen replaces it.
		/// </summary>
		[JsBindMethod]
		public void updateTransformSrt( PropertyId propId, TransformDataSRT srt, OpOptions options = null )
		{
			updateTransformGen( propId, new TransformSet()
			{
				Srt = new TransformSetSRT()
				{
					TransformPos = new VectorPropertyValue()
					{
						Constant = srt.translation.XYZ1.ToPb()
					},
					RotationEuler = new VectorPropertyValue()
					{
						Constant = srt.euler.XYZ0.ToPb()
					},
					Scale = new VectorPropertyValue()
					{
						Constant = srt.scale.XYZ1.ToPb()
					}
				}
			}, options);
		}
		
		/// <summary>
		/// eye and lookAt go through XYZ1 and nominalUp through XYZ0, each as a constant vector in
		/// a look-at set.
		/// </summary>
		[JsBindMethod]
		public void updateTransformLookat( PropertyId propId, TransformDataLookAt la, OpOptions options = null )
		{
			updateTransformGen( propId, new TransformSet()
			{
				Look = new TransformSetLookAt()
				{
					Eye = new VectorPropertyValue()
					{
						Constant = la.eye.XYZ1.ToPb()
					},
					LookAt = new VectorPropertyValue()
					{
						Constant = la.lookAt.XYZ1.ToPb()
					},
					Up = new VectorPropertyValue()
					{
						Constant = la.nominalUp.XYZ0.ToPb()
					}
				}
			}, options);
		}
		
		/// <summary>
		/// Builds the same constant SRT set as updateTransformSrt, but sends it through the
		/// interpolating path, which requires an Srt, Sqt or Look set.
		/// </summary>
		[JsBindMethod]
		public void updateTransformSrtInterpolate( PropertyId propId, TransformDataSRT srt, Interpolation by = null, OpOptions options = null)
		{
			updateTransformGenInterpolate( propId, new TransformSet()
			{
				Srt = new TransformSetSRT()
				{
					TransformPos = new VectorPropertyValue()
					{
						Constant = srt.translation.XYZ1.ToPb()
					},
					RotationEuler = new VectorPropertyValue()
					{
						Constant = srt.euler.XYZ0.ToPb()
					},
					Scale = new VectorPropertyValue()
					{
						Constant = srt.scale.XYZ1.ToPb()
					}
				}
			}, by, options);
		}
		
		/// <summary>
		/// The look-at counterpart of updateTransformSrtInterpolate, with the same vector forms as
		/// updateTransformLookat.
		/// </summary>
		[JsBindMethod]
		public void updateTransformLookatInterpolate( PropertyId propId, TransformDataLookAt la, Interpolation by = null, OpOptions options = null)
		{
			updateTransformGenInterpolate( propId, new TransformSet()
			{
				Look = new TransformSetLookAt()
				{
					Eye = new VectorPropertyValue()
					{
						Constant = la.eye.XYZ1.ToPb()
					},
					LookAt = new VectorPropertyValue()
					{
						Constant = la.lookAt.XYZ1.ToPb()
					},
					Up = new VectorPropertyValue()
					{
						Constant = la.nominalUp.XYZ0.ToPb()
					}
				}
			}, by, options);
		}


		/// <summary>
		/// Transform assignments use SetPriority and SetValue rather than Priority and Value, but
		/// follow the same fixed id "-" and priority 0 as the other Gen methods.
		/// </summary>
		[JsBindMethod]
		public void updateTransformGen( PropertyId propId, TransformSet spv, OpOptions options = null )
		{
			updateTransformAssign(propId, new TransformPropertyAssignment() {
				AssignmentId = "-",
				SetPriority = 0,
				SetValue = spv
			}, options ?? new OpOptions());
		}
		
		/// <summary>
		/// Wraps the set in a fixed-id assignment so that updateTransformAssignInterpolate can
		/// check its set type and replace it with an interpolator.
		/// </summary>
		[JsBindMethod]
		public void updateTransformGenInterpolate( PropertyId propId, TransformSet spv, Interpolation by = null, OpOptions options = null)
		{
			updateTransformAssignInterpolate(propId, new TransformPropertyAssignment() {
				AssignmentId = "-",
				SetPriority = 0,
				SetValue = spv
			}, by, options ?? new OpOptions());
		}
		
		/// <summary>
		/// Lets a script pass an already built SRT set, skipping the vector conversion done in
		/// updateTransformSrt.
		/// </summary>
		[JsBindMethod]
		public void updateTransformGenSrt( PropertyId propId, TransformSetSRT srt, OpOptions options = null )
		{
			updateTransformGen( propId, new TransformSet() {
				Srt = srt
			}, options );
		}
		
		[JsBindMethod]
		public void updateTransformGenLookat( PropertyId propId, TransformSetLookAt la, OpOptions options = null )
		{
			updateTransformGen( propId, new TransformSet() {
				Look = la
			}, options );
		}
		
		/// <summary>
		/// Interpolating form of updateTransformGenSrt; by and options may be null and are
		/// defaulted further down.
		/// </summary>
		[JsBindMethod]
		public void updateTransformGenSrtInterpolate( PropertyId propId, TransformSetSRT srt, Interpolation by = null, OpOptions options = null )
		{
			updateTransformGenInterpolate( propId, new TransformSet() {
				Srt = srt
			}, by, options );
		}
		
		[JsBindMethod]
		public void updateTransformGenLookatInterpolate( PropertyId propId, TransformSetLookAt la, Interpolation by = null, OpOptions options = null )
		{
			updateTransformGenInterpolate( propId, new TransformSet() {
				Look = la
			}, by, options );
		}

		/// <summary>
		/// An approach with no start gets the property's current transform as a constant generator.
		/// Unlike the color case there is no fallback, so Start is set to null when the lookup
		/// finds no current value.
		/// </summary>
		[JsBindMethod]
		public void updateTransformAssign(PropertyId propId, TransformPropertyAssignment spa, OpOptions options = null)
		{
			if ((spa.SetValue?.Approach != null) && (spa.SetValue.Approach.Start == null))
			{
				var approach = spa.SetValue.Approach;
				approach.Start = sys.ContextualPropertyContext.SearchForTransformValue( sys.ResolvePropertyId( propId ) ).Value?.Current?.Value?.Value?.ToConstGenerator().ToPb();
			}
			
			var op = new Operation() {
				UpdatePropertyValue = new OpUpdatePropertyValue() {
					V1 = new OpUpdatePropertyValue.Types.V1() {
						PropId = sys.ResolvePropertyId( propId ).ToPb(),
						Transform = spa
					}
				}
			};
			opc.op( op, options ?? new OpOptions() );
		}
		
		/// <summary>
		/// Only a SetValue assignment whose set is Srt, Sqt or Look is accepted; anything else
		/// throws InvalidOperationException. The accepted set becomes the To side of a matching
		/// interpolator, and the property's current transform, converted to the same form, becomes
		/// From. The assignment id and set priority carry over, and the result goes through
		/// updateTransformAssign.
		/// </summary>
		[JsBindMethod]
		public void updateTransformAssignInterpolate( PropertyId propId, TransformPropertyAssignment spa, Interpolation by = null, OpOptions options = null )
		{
			if ( spa.AssignmentTypeCase != TransformPropertyAssignment.AssignmentTypeOneofCase.SetValue )
			{
				throw new InvalidOperationException( "Cannot use updateTransformAssignInterpolation except when assigning a transform-set with either srt, sqt, or lookat." );
			}

			// A set that is already an interpolator, for example InterpSrt, fails this check. That
			// is why the switch below needs no default case.
			if ( spa.SetValue.SetTypeCase != TransformSet.SetTypeOneofCase.Srt && 
			     spa.SetValue.SetTypeCase != TransformSet.SetTypeOneofCase.Sqt &&
			     spa.SetValue.SetTypeCase != TransformSet.SetTypeOneofCase.Look )
			{
				throw new InvalidOperationException( "Cannot use updateTransformAssignInterpolation except when assigning a transform-set with either srt, sqt, or lookat." );
			}

			switch ( spa.SetValue.SetTypeCase )
			{
				case TransformSet.SetTypeOneofCase.Srt:
					updateTransformAssign( propId, new TransformPropertyAssignment() {
						AssignmentId = spa.AssignmentId,
						SetPriority = spa.SetPriority,
						SetValue = new TransformSet() {
							InterpSrt = new TransformSetInterpolatorSRT() {
								From = ( sys.ContextualPropertyContext?.SearchForTransformValue( sys.ResolvePropertyId( propId ) )?.Value?.ValueOrThrow() ).CompleteToSrt().DataToSet(),
								To = spa.SetValue.Srt,
								By = by ?? new Interpolation(),
								T = new ScalarPropertyValue() {
									Ref = new PropertyId( "t" ).ToPb()
								}
							}
						}
					}, options );
					break;
				
				case TransformSet.SetTypeOneofCase.Sqt:
					updateTransformAssign( propId, new TransformPropertyAssignment() {
						AssignmentId = spa.AssignmentId,
						SetPriority = spa.SetPriority,
						SetValue = new TransformSet() {
							InterpSqt = new TransformSetInterpolatorSQT() {
								From = ( sys.ContextualPropertyContext?.SearchForTransformValue( sys.ResolvePropertyId( propId ) )?.Value?.ValueOrThrow() ).CompleteToSqt().DataToSet(),
								To = spa.SetValue.Sqt,
								By = by ?? new Interpolation(),
								T = new ScalarPropertyValue() {
									Ref = new PropertyId( "t" ).ToPb()
								}
							}
						}
					}, options );
					break;
				
				case TransformSet.SetTypeOneofCase.Look:
					updateTransformAssign( propId, new TransformPropertyAssignment() {
						AssignmentId = spa.AssignmentId,
						SetPriority = spa.SetPriority,
						SetValue = new TransformSet() {
							InterpLook = new TransformSetInterpolatorLookAt() {
								From = ( sys.ContextualPropertyContext?.SearchForTransformValue( sys.ResolvePropertyId( propId ) )?.Value?.ValueOrThrow() ).CompleteToLookAt().DataToSet(),
								To = spa.SetValue.Look,
								By = by ?? new Interpolation(),
								T = new ScalarPropertyValue() {
									Ref = new PropertyId( "t" ).ToPb()
								}
							}
						}
					}, options );
					break;
			}
		}
		
		/// <summary>
		/// Stops playback by updating the scalar property with a basic playback value: not playing,
		/// speed 1 and start time 0. It uses the shared id "-" with the Update method.
		/// </summary>
		[JsBindMethod]
		public void updatePlaybackStop(PropertyId propId, OpOptions options = null)
		{
			var op = new Operation() {
				UpdatePropertyValue = new OpUpdatePropertyValue() {
					V1 = new OpUpdatePropertyValue.Types.V1()
					{
						Scalar = new ScalarPropertyAssignment() {
							AssignmentId = "-",
							OverridingPriority = 0,
							Method = ScalarPropertyAssignment.Types.ScalarPropertyMethod.Update,
							Value = new ScalarPropertyValue()
							{
								PlaybackBasic = new ScalarPropertyPlaybackBasic()
								{
									Playing = false,
									SpeedWhilePlaying = 1,
									StartTime = 0
								}
							}
						},
						PropId = sys.ResolvePropertyId( propId ).ToPb()
					}
				}
			};
			opc.op( op, options ?? new OpOptions() );
		}
		
		/// <summary>
		/// Starts playback at speed 1 from atTime, which is narrowed to float. For example, 2.5 is
		/// stored as 2.5f. As with stop, the assignment uses id "-" and the Update method, so the
		/// two calls write the same assignment.
		/// </summary>
		[JsBindMethod]
		public void updatePlaybackPlay(PropertyId propId, double atTime = 0, OpOptions options = null)
		{
			var op = new Operation() {
				UpdatePropertyValue = new OpUpdatePropertyValue() {
					V1 = new OpUpdatePropertyValue.Types.V1()
					{
						Scalar = new ScalarPropertyAssignment() {
							AssignmentId = "-",
							OverridingPriority = 0,
							Method = ScalarPropertyAssignment.Types.ScalarPropertyMethod.Update,
							Value = new ScalarPropertyValue()
							{
								PlaybackBasic = new ScalarPropertyPlaybackBasic()
								{
									Playing = true,
									SpeedWhilePlaying = 1,
									StartTime = (float)atTime
								}
							}
						},
						PropId = sys.ResolvePropertyId( propId ).ToPb()
					}
				}
			};
			opc.op( op, options ?? new OpOptions() );
		}
	}
}
