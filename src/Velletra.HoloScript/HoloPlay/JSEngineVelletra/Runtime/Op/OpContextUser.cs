/*
 * Lets scripts running on the Jint engine take over or hand back parts of a user's control (view,
 * body, head and animation state) and attach objects to or detach them from a user's hand
 * controller. Each control setter builds a property value and can wrap it in a condition on
 * ref('t') against a duration. It then sends the value through the shared OpContext as a
 * property-update operation addressed under the user's control container. Grab and release go
 * through opc.prop instead: grab makes the object's transform follow the controller transform, and
 * release freezes the object's current transform as a fixed SRT value.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime.Interop;
using System;
using Velletra.HoloScript.RoomScriptingSystem;

namespace Velletra.HoloScript.Runtime.Op
{
    [JsBindObject]  
    public partial class OpContextUser : ObjectInstance {
        /// <summary>
        /// Every operation built here is sent through this context.
        /// </summary>
        public OpContext opc { get; private set; }
        /// <summary>
        /// Only releaseObject reads this, to look up the live transform property under
        /// PropertiesRoot.
        /// </summary>
        public ScriptingSystem sys { get; private set; }

        /// <summary>
        /// Chains to the constructor that takes ss.Engine, so ss must be non-null; the two
        /// properties are set only after that chained call returns.
        /// </summary>
        public OpContextUser(OpContext opc, ScriptingSystem ss) : this(ss.Engine) {
            sys = ss;
            this.opc = opc;
        }

        /// <summary>
        /// Wraps a transform in a V1 update with assignment id "-" and priority 0, addresses it to
        /// propertyName pushed onto the control container for connectionId, and hands it with ops
        /// to opc.op.
        /// </summary>
        void ApplyUserPropUpdate(string connectionId, string propertyName, TransformSet set, OpOptions ops)
        {
            opc.op(new Operation()
            {
                UpdatePropertyValue = new OpUpdatePropertyValue()
                {
                    V1 = new OpUpdatePropertyValue.Types.V1()
                    {
                        Transform = new TransformPropertyAssignment()
                        {
                            AssignmentId = "-",
                            SetPriority = 0,
                            SetValue = set
                        },
                        PropId = UserPropertyDefs.UserControlContainer(connectionId).Push(propertyName).ToPb(),
                    },
                },
            }, ops);
        }

        /// <summary>
        /// String counterpart of the transform overload, with the same assignment id, priority and
        /// property path; only the assignment field differs.
        /// </summary>
        void ApplyUserPropUpdate(string connectionId, string propertyName, StringPropertyValue str, OpOptions ops)
        {
            opc.op(new Operation()
            {
                UpdatePropertyValue = new OpUpdatePropertyValue()
                {
                    V1 = new OpUpdatePropertyValue.Types.V1()
                    {
                        String = new StringPropertyAssignment()
                        {
                            AssignmentId = "-",
                            Priority = 0,
                            Value = str,
                        },
                        PropId = UserPropertyDefs.UserControlContainer(connectionId).Push(propertyName).ToPb(),
                    },
                },
            }, ops);
        }
		
		/// <summary>
		/// Invariant formatting keeps a period as the decimal separator whatever the current
		/// culture, so 2.5 yields "ref('t') &lt; 2.5".
		/// </summary>
		BooleanPropertyValue GetDurationConditional(double dur)
		{
			return new BooleanPropertyValue()
                    {
                        Expr = FormattableString.Invariant($"ref('t') < {dur}")
                    };
		}

        [JsBindMethod]
        public void teleportUser(string connectionId, Float4 destination, OpOptions ops=null)
        {
            // The position and unit scale apply to the body only while ref('t') < 1; rotation is
            // left unset in the SRT.
            ApplyUserPropUpdate(connectionId, "body", new TransformSet()
            {
                Conditional = new TransformSetConditional()
                {
                    Condition = GetDurationConditional(1),
                    TrueValue = new TransformSet()
                    {
                        Srt = new TransformSetSRT()
                        {
                            TransformPos = new VectorPropertyValue()
                            {
                                Constant = destination.ToPb()
                            },
                            Scale = new VectorPropertyValue()
                            {
                                Constant = Float4.Ones.ToPb()
                            },
                        }
                    }
                }
            }, ops);
        }
                
        [JsBindMethod]
        public void setUserViewControl(string connectionId, TransformSet trans, double forDuration = 0.0, OpOptions options = null)
        {
            // Zero, negative or NaN durations all fail this test, so trans is applied without a
            // condition and stays until cleared.
            if(forDuration > 0)
            {
                this.ApplyUserPropUpdate(connectionId, "view",new TransformSet()
                {
                    Conditional = new TransformSetConditional()
                    {
						Condition = GetDurationConditional(forDuration),
                        TrueValue = trans
                    }
                }, options);
            }
            else
            {
                // With no duration the transform is sent as given, with no conditional wrapper.
                ApplyUserPropUpdate(connectionId, "view", trans, options);
            }
        }
                
        [JsBindMethod]
        public void setUserAvatarBodyControl(string connectionId, TransformSet trans, double forDuration = 0.0, OpOptions options = null)
        {
            if(forDuration > 0)
            {
                // Same duration handling as the view setter, but it targets the "body" property.
                this.ApplyUserPropUpdate(connectionId, "body",new TransformSet()
                {
                    Conditional = new TransformSetConditional()
                    {
						Condition = GetDurationConditional(forDuration),
                        TrueValue = trans
                    }
                }, options);
            }
            else
            {
                this.ApplyUserPropUpdate(connectionId, "body", trans, options);
            }
        }

        [JsBindMethod]
        public void setUserAvatarHeadControl(string connectionId, TransformSet trans, double forDuration = 0.0, OpOptions options = null)
        {
            // The inline expression below builds the same condition that GetDurationConditional
            // would build.
            if(forDuration > 0)
            {
                this.ApplyUserPropUpdate(connectionId, "head",new TransformSet()
                {
                    Conditional = new TransformSetConditional()
                    {
                        Condition = new BooleanPropertyValue()
                        {
                            Expr = FormattableString.Invariant($"ref('t') < {forDuration}")
                        },
                        TrueValue = trans
                    }
                }, options);
            }
            else
            {
                ApplyUserPropUpdate(connectionId, "head", trans, options);
            }
        }

        [JsBindMethod]
        public void setUserAvatarAnimationStateControl(string connectionId, string animState, double forDuration = 0.0, OpOptions options = null)
        {
            if(forDuration > 0)
            {
                // Backslashes are doubled before quotes are escaped, so the state fits inside a
                // single-quoted literal; in the reverse order the backslash added before each
                // quote would be doubled too. For example, it's becomes it\'s. A null state stays
                // null and interpolates as nothing, which gives ''.
                var quotedState = animState?.Replace("\\", "\\\\")?.Replace("'", "\\'");
                // While ref('t') is below the duration the expression yields the state, and after
                // that it yields the same empty string that clearUserAnimationStateControl writes.
                ApplyUserPropUpdate(connectionId, "animationState", new StringPropertyValue()
                    {
                        Expr = FormattableString.Invariant($"(ref('t') < {forDuration}) ? '{quotedState}' : ''")
                    }, options);
            }
            else
            {
                // Without a positive duration the state is written as a constant and holds until
                // cleared.
                ApplyUserPropUpdate(connectionId, "animationState", new StringPropertyValue()
                {
                    Constant = animState
                }, options);
            }
        }
        
        [JsBindMethod]
        public void clearUserViewControl(string connectionId, OpOptions options = null)
        {       
            // UseDefault hands the view back to its default source instead of any fixed transform.
            this.ApplyUserPropUpdate(connectionId, "view",new TransformSet()
            {
                UseDefault = true
            }, options);
        }
                
        [JsBindMethod]
        public void clearUserAvatarBodyControl(string connectionId, OpOptions options = null)
        {
            // Same release to default, applied to the "body" property.
            this.ApplyUserPropUpdate(connectionId, "body",new TransformSet()
            {
                UseDefault = true
            }, options);
        }
                
        [JsBindMethod]
        public void clearUserAvatarHeadControl(string connectionId, OpOptions options = null)
        {
            // Same release to default, applied to the "head" property.
            this.ApplyUserPropUpdate(connectionId, "head",new TransformSet()
            {
                UseDefault = true
            }, options);
        }
        
        [JsBindMethod]
        public void clearUserAnimationStateControl(string connectionId, OpOptions options = null)
        {
            // Animation state has no default flag here; clearing writes an empty constant.
            this.ApplyUserPropUpdate(connectionId, "animationState",new StringPropertyValue()
            {
                Constant = ""
            }, options);
        }

        public static PropertyId ResolveHeldRefString(string connectionId, string interactionContextType)
        {
            // Any value other than exactly "lefthand", including null or a different casing,
            // selects the right controller.
            var ctrlAspect = "rightCtrl";
            if (interactionContextType == "lefthand")
            {
                ctrlAspect = "leftCtrl";
            }

            return new PropertyId($"/users/{connectionId}/{ctrlAspect}/transform");
        }
        
        [JsBindMethod]
        public void grabObject(string connectionId, PropertyId objectPathId, string interactionContextType,OpOptions options = null)
        {
            var heldReference = ResolveHeldRefString(connectionId, interactionContextType);

            // The object's transform becomes a reference to the controller transform, so the
            // object follows the controller until something overwrites that transform.
            opc.prop.updateTransformGen(objectPathId.Push("transform"),
                new TransformSet()
                {
                    Ref = heldReference.ToPb()
                }, options
            );
        }

        [JsBindMethod]
        public void releaseObject(string connectionId, PropertyId objectPathId, OpOptions options = null)
        {
            // This looks up the same transform path that grabObject wrote to.
            var transformProp = sys.PropertiesRoot.SearchForTransformProperty(objectPathId.Push("transform"));
            
            // Resolving the current value, which may still be a reference, into a complete SRT
            // captures the pose at release time, so the object stays where the hand left it.
            var srt = transformProp.Current.Value.Value.CompleteToSrt();

            opc.prop.updateTransformSrt(objectPathId.Push("transform"), srt, options);
        }
    }
}
