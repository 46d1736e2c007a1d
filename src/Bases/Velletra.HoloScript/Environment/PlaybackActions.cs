/*
 * Sends property-update operations to a caller-supplied IOpOp so that playables start, and decides
 * what happens to other playables that are running. DoPlay starts one playable context and deals
 * with the other playable children of its parent that share its "playbackLayer" value. DoPlayLayer
 * starts every playable child of an object whose positive layer equals a given number, and deals
 * with the playables on other positive layers. Both methods work in the same order: first they
 * stop other playables or fade them out, then each started playable is enabled, given a weight of
 * 1 either directly or by interpolation, and has its playbackTime set playing from 0. Neither
 * method writes properties itself; each change is an UpdatePropertyValue operation passed to
 * opc.op in the order shown.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.HoloScript.Runtime.Op;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// Stateless helpers; every input comes from the PropertySetManager trees passed in and from
    /// the "playbackLayer", enabled, weight and "playbackTime" properties those trees hold.
    /// </summary>
    public static class PlaybackActions
    {
        /// <summary>
        /// Chooses what happens to other playables when one is started. A null behavior passes the
        /// "!= Ignore" checks but matches neither Stop nor Blend, so it sends nothing for other
        /// playables, and the started playable takes the non-Blend path, where its weight is set
        /// straight to 1, just as with Ignore.
        /// </summary>
        public enum PlayLayerBehavior
        {
            /// <summary>
            /// Other playables are left untouched, because the loop over them is skipped entirely.
            /// </summary>
            Ignore,
            /// <summary>
            /// Other playables are disabled at once, their weight is set to 0 and their
            /// playbackTime is paused with start time 0.
            /// </summary>
            Stop,
            /// <summary>
            /// Only the weight of other playables is faded to 0 over the blend time, while the
            /// started one fades up to 1; other playables stay enabled and their playbackTime is
            /// not paused.
            /// </summary>
            Blend
        }

        /// <summary>
        /// Do a playback on the given playable context, using a particular behavior for dealing with active playbacks on the same layer
        /// </summary>
        public static void DoPlay(IOpOp opc,
                                  PropertySetManager playableContext,
                                  PlayLayerBehavior? layerBehavior, // Defaults to ignore
                                  float? layerBlendTime) // Defaults to 1
        {
            // Update dependent properties before the fact,
            //  before we turn on the playback and those other properties are used in the same network loops

            double targetLayer = playableContext.GetScalar("playbackLayer") ?? -1;

            // The first APlayableContainerContext supplies the names of the enabled and weight
            // properties; either name may be null, and then that property is not written.
            var target = playableContext.FirstContextOfType<APlayableContainerContext>();
            // Thrown before any operation is sent, so a call that fails here sends nothing to opc.
            if (target == null)
            {
                throw new ApplicationException("PlaybackActions::DoPlay provided a non playback context for playing. Ignoring.");
            }

            // Figure out what else is playing at that level
            // Blend will interpolate to 0
            if (layerBehavior != PlayLayerBehavior.Ignore)
            {
                // As well as filtering, we delineate a list because we change some of the properties that change the iteration result set
                foreach (KeyValuePair<string, PropertySetManager> playbackInstance in (playableContext?.Parent ?? playableContext).AllChildren.Where(p => p.Value.HasContextOfType<APlayableContainerContext>())
                    .Where(c => (c.Value.GetScalar("playbackLayer") ?? -1) == targetLayer)
                    .ToList())
                {
                    // Siblings are taken from the parent's children, or from the context's own
                    // children when it has no parent, so the context being started can show up in
                    // the list; this reference check skips it. Example: a context on layer 3 with
                    // other playables on layers 3, 3 and 1 handles the two on layer 3 and leaves
                    // the one on layer 1 alone. Siblings with no layer count as -1 and so match a
                    // context that also has none.
                    if (playbackInstance.Value != playableContext)
                    {
                        // Looked up again for each sibling, because each sibling's container names
                        // its own enabled and weight properties.
                        var playable = playbackInstance.Value.FirstContextOfType<APlayableContainerContext>();
                        if (playable != null)
                        {
                            // Stop sends up to three updates in this order: enabled false, weight
                            // 0, playbackTime paused; the playbackTime update is sent even when
                            // both property names are null.
                            if (layerBehavior == PlayLayerBehavior.Stop)
                            {
                                if (playable.EnabledPropertyName != null)
                                {
                                    // The property id is the sibling's absolute id with the
                                    // property name pushed on, converted by ToPb for the
                                    // operation.
                                    opc.op(new Operation()
                                    {
                                        UpdatePropertyValue = new OpUpdatePropertyValue()
                                        {
                                            V1 = new OpUpdatePropertyValue.Types.V1()
                                            {
                                                PropId = playbackInstance.Value.AbsoluteId.Push(playable.EnabledPropertyName).ToPb(),
                                                Boolean = new BooleanPropertyAssignment() { Value = new BooleanPropertyValue() { Constant = false } }
                                            }
                                        }
                                    });
                                }

                                // The weight is set to the constant 0 at once, with no fade.
                                if (playable.WeightPropertyName != null)
                                {
                                    opc.op(new Operation()
                                    {
                                        UpdatePropertyValue = new OpUpdatePropertyValue()
                                        {
                                            V1 = new OpUpdatePropertyValue.Types.V1()
                                            {
                                                PropId = playbackInstance.Value.AbsoluteId.Push(playable.WeightPropertyName).ToPb(),
                                                Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { Constant = 0 } }
                                            }
                                        }
                                    });
                                }

                                // Turn off the playback
                                opc.op(new Operation()
                                {
                                    UpdatePropertyValue = new OpUpdatePropertyValue()
                                    {
                                        V1 = new OpUpdatePropertyValue.Types.V1()
                                        {
                                            PropId = playbackInstance.Value.AbsoluteId.Push("playbackTime").ToPb(),
                                            Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { PlaybackBasic = new ScalarPropertyPlaybackBasic() { Playing = false, SpeedWhilePlaying = 1, StartTime = 0 } } }
                                        }
                                    }
                                });
                            }
                            // Interpolate to 0
                            else if (layerBehavior == PlayLayerBehavior.Blend)
                            {
                                // Blend writes only the weight, so a sibling whose container has
                                // no weight name gets no operation at all and is left enabled and
                                // playing.
                                if (playable.WeightPropertyName != null)
                                {
                                    // From is the sibling's current weight, read now, cast from
                                    // double to float, or 0 if unset; To is 0. Duration is
                                    // layerBlendTime, or 1 when that is null, with no delay or
                                    // easing, and progress comes from the property referenced as
                                    // "t". Example: current weight 0.6 and layerBlendTime null
                                    // give an interpolation from 0.6 to 0 over a duration of 1.
                                    opc.op(new Operation()
                                    {
                                        UpdatePropertyValue = new OpUpdatePropertyValue()
                                        {
                                            V1 = new OpUpdatePropertyValue.Types.V1()
                                            {
                                                PropId = playbackInstance.Value.AbsoluteId.Push(playable.WeightPropertyName).ToPb(),
                                                Scalar = new ScalarPropertyAssignment()
                                                {
                                                    Value = new ScalarPropertyValue()
                                                    {
                                                        Interp = new ScalarPropertyInterpolator()
                                                        {
                                                            By = new Interpolation()
                                                            {
                                                                Delay = 0,
                                                                Duration = layerBlendTime ?? 1,
                                                                EaseIn = 0,
                                                                EaseOut = 0
                                                            },

                                                            From = new ScalarPropertyValue() { Constant = (float?)playbackInstance.Value.GetScalar(playable.WeightPropertyName) ?? 0 },
                                                            To = new ScalarPropertyValue() { Constant = 0 },
                                                            T = new ScalarPropertyValue() { Ref = new PropertyIdentifier() { Id = "t" } }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
            }

            // Setup the playback context
            if (target.EnabledPropertyName != null)
            {
                // Enabling is sent for the started context under every layer behavior, ahead of
                // its weight and playbackTime updates.
                opc.op(new Operation()
                {
                    UpdatePropertyValue = new OpUpdatePropertyValue()
                    {
                        V1 = new OpUpdatePropertyValue.Types.V1()
                        {
                            PropId = playableContext.AbsoluteId.Push(target.EnabledPropertyName).ToPb(),
                            Boolean = new BooleanPropertyAssignment() { Value = new BooleanPropertyValue() { Constant = true } }
                        }
                    }
                });
            }

            // Interpolate to 1
            if (layerBehavior == PlayLayerBehavior.Blend)
            {
                // Mirrors the siblings' fade: the weight runs from its current value (0 if unset)
                // up to 1, using the same Duration and zero Delay. Example: with layerBlendTime
                // 0.5, a sibling at weight 1 fades down while the target rises from 0, both over
                // 0.5.
                if (target.WeightPropertyName != null)
                {
                    opc.op(new Operation()
                    {
                        UpdatePropertyValue = new OpUpdatePropertyValue()
                        {
                            V1 = new OpUpdatePropertyValue.Types.V1()
                            {
                                PropId = playableContext.AbsoluteId.Push(target.WeightPropertyName).ToPb(),
                                Scalar = new ScalarPropertyAssignment()
                                {
                                    Value = new ScalarPropertyValue()
                                    {
                                        Interp = new ScalarPropertyInterpolator()
                                        {
                                            By = new Interpolation()
                                            {
                                                Delay = 0,
                                                Duration = layerBlendTime ?? 1,
                                                EaseIn = 0,
                                                EaseOut = 0
                                            },

                                            From = new ScalarPropertyValue() { Constant = (float?)playableContext.GetScalar(target.WeightPropertyName) ?? 0 },
                                            To = new ScalarPropertyValue() { Constant = 1 },
                                            T = new ScalarPropertyValue() { Ref = new PropertyIdentifier() { Id = "t" } }
                                        }
                                    }
                                }
                            }
                        }
                    });
                }
            }
            else if (target.WeightPropertyName != null)
            {
                // Ignore, Stop and null all set the started context's weight straight to the
                // constant 1, with no interpolation.
                opc.op(new Operation()
                {
                    UpdatePropertyValue = new OpUpdatePropertyValue()
                    {
                        V1 = new OpUpdatePropertyValue.Types.V1()
                        {
                            PropId = playableContext.AbsoluteId.Push(target.WeightPropertyName).ToPb(),
                            Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { Constant = 1 } }
                        }
                    }
                });
            }

            // Run the playback control
            opc.op(new Operation()
            {
                UpdatePropertyValue = new OpUpdatePropertyValue()
                {
                    V1 = new OpUpdatePropertyValue.Types.V1()
                    {
                        PropId = playableContext.AbsoluteId.Push("playbackTime").ToPb(),
                        Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { PlaybackBasic = new ScalarPropertyPlaybackBasic() { Playing = true, SpeedWhilePlaying = 1, StartTime = 0 } } }
                    }
                }
            });
        }

        /// <summary>
        /// Do a playback DIRECTLY on the given layer, rather than targeting a single playback template inside an object
        /// </summary>
        public static void DoPlayLayer(IOpOp opc,
                                  PropertySetManager objectContext,
                                  int targetLayer,
                                  PlayLayerBehavior? layerBehavior, // Defaults to ignore
                                  float? layerBlendTime) // Defaults to 1
        {
            // Only playable children of objectContext are considered. The list is built once, so
            // both filters below read the same snapshot even though later operations change
            // properties.
            List<KeyValuePair<string, PropertySetManager>> flattened = objectContext.AllChildren.Where(p => p.Value.HasContextOfType<APlayableContainerContext>()).ToList();
            // Targets are children whose playbackLayer is above 0 and equal to targetLayer.
            // Example: children on layers -1, 1, 2 and 2 with targetLayer 2 give the two children
            // on layer 2. A targetLayer of 0 or below selects nothing, and the method then only
            // acts on other layers.
            List<KeyValuePair<string, PropertySetManager>> targets = flattened.Where(p =>
            {
                double target = p.Value.GetScalar("playbackLayer") ?? -1; // Default playback layer is -1
                // Layers of 0 or below, including the default -1, are never selected here as
                // targets.
                if(target <= 0)
                {
                    return false;
                }
                // targetLayer is widened to double for the comparison, so a fractional layer such
                // as 2.5 never matches.
                return target == targetLayer;
            }).ToList();

            // Figure out what else is playing
            // Blend will interpolate to 0
            if (layerBehavior != PlayLayerBehavior.Ignore)
            {
                // As well as filtering, we delineate a list because we change some of the properties that change the iteration result set
                foreach (KeyValuePair<string, PropertySetManager> playbackInstance in flattened.Where(p =>
                    {
                        // This set covers the other positive layers. With children on layers -1,
                        // 1, 2 and 2 and targetLayer 2, only the child on layer 1 is stopped or
                        // faded.
                        double target = p.Value.GetScalar("playbackLayer") ?? -1; // Default playback layer is -1
                        // Children on layer 0 or below are never stopped or faded by this method,
                        // whatever the behavior.
                        if (target <= 0)
                        {
                            return false;
                        }
                        // Targets and this set never overlap, so unlike DoPlay no check is needed
                        // to skip the playable being started.
                        return !(target == targetLayer);
                    }).ToList())
                {
                    // The container on each child supplies the enabled and weight property names
                    // used below; children without one are passed over.
                    var playable = playbackInstance.Value.FirstContextOfType<APlayableContainerContext>();
                    if (playable != null)
                    {
                        // Stop uses the same three-step sequence as in DoPlay: enabled false,
                        // weight 0, playbackTime paused.
                        if (layerBehavior == PlayLayerBehavior.Stop)
                        {
                            // Skipped when the container names no enabled property; the weight and
                            // playbackTime updates still follow.
                            if (playable.EnabledPropertyName != null)
                            {
                                opc.op(new Operation()
                                {
                                    UpdatePropertyValue = new OpUpdatePropertyValue()
                                    {
                                        V1 = new OpUpdatePropertyValue.Types.V1()
                                        {
                                            PropId = playbackInstance.Value.AbsoluteId.Push(playable.EnabledPropertyName).ToPb(),
                                            Boolean = new BooleanPropertyAssignment() { Value = new BooleanPropertyValue() { Constant = false } }
                                        }
                                    }
                                });
                            }

                            // The weight is set to the constant 0 at once, not faded.
                            if (playable.WeightPropertyName != null)
                            {
                                opc.op(new Operation()
                                {
                                    UpdatePropertyValue = new OpUpdatePropertyValue()
                                    {
                                        V1 = new OpUpdatePropertyValue.Types.V1()
                                        {
                                            PropId = playbackInstance.Value.AbsoluteId.Push(playable.WeightPropertyName).ToPb(),
                                            Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { Constant = 0 } }
                                        }
                                    }
                                });
                            }

                            // Turn off the playback
                            opc.op(new Operation()
                            {
                                UpdatePropertyValue = new OpUpdatePropertyValue()
                                {
                                    V1 = new OpUpdatePropertyValue.Types.V1()
                                    {
                                        PropId = playbackInstance.Value.AbsoluteId.Push("playbackTime").ToPb(),
                                        Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { PlaybackBasic = new ScalarPropertyPlaybackBasic() { Playing = false, SpeedWhilePlaying = 1, StartTime = 0 } } }
                                    }
                                }
                            });
                        }
                        // Interpolate to 0
                        else if (layerBehavior == PlayLayerBehavior.Blend)
                        {
                            // Blend only writes the weight, so without a weight name this child
                            // gets no operation.
                            if (playable.WeightPropertyName != null)
                            {
                                // Fades from the child's current weight (0 if unset) to 0.
                                // Example: weight 1 and layerBlendTime 0.25 give an interpolation
                                // from 1 to 0 over 0.25, driven by "t".
                                opc.op(new Operation()
                                {
                                    UpdatePropertyValue = new OpUpdatePropertyValue()
                                    {
                                        V1 = new OpUpdatePropertyValue.Types.V1()
                                        {
                                            PropId = playbackInstance.Value.AbsoluteId.Push(playable.WeightPropertyName).ToPb(),
                                            Scalar = new ScalarPropertyAssignment()
                                            {
                                                Value = new ScalarPropertyValue()
                                                {
                                                    Interp = new ScalarPropertyInterpolator()
                                                    {
                                                        By = new Interpolation()
                                                        {
                                                            Delay = 0,
                                                            Duration = layerBlendTime ?? 1,
                                                            EaseIn = 0,
                                                            EaseOut = 0
                                                        },

                                                        From = new ScalarPropertyValue() { Constant = (float?)playbackInstance.Value.GetScalar(playable.WeightPropertyName) ?? 0 },
                                                        To = new ScalarPropertyValue() { Constant = 0 },
                                                        T = new ScalarPropertyValue() { Ref = new PropertyIdentifier() { Id = "t" } }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                });
                            }
                        }
                    }
                }
            }

            // Setup all target playback contexts
            foreach(var np in targets)
            {
                // Each matching child is started in turn with the same sequence as DoPlay:
                // enabled, weight, then playbackTime; all of a child's operations are sent before
                // the next child's.
                var target = np.Value.FirstContextOfType<APlayableContainerContext>();
                if (target != null)
                {
                    // Enabling is sent under every behavior when the container names an enabled
                    // property.
                    if (target.EnabledPropertyName != null)
                    {
                        opc.op(new Operation()
                        {
                            UpdatePropertyValue = new OpUpdatePropertyValue()
                            {
                                V1 = new OpUpdatePropertyValue.Types.V1()
                                {
                                    PropId = np.Value.AbsoluteId.Push(target.EnabledPropertyName).ToPb(),
                                    Boolean = new BooleanPropertyAssignment() { Value = new BooleanPropertyValue() { Constant = true } }
                                }
                            }
                        });
                    }

                    // Interpolate to 1
                    if (layerBehavior == PlayLayerBehavior.Blend)
                    {
                        // The weight rises from the child's current value, or 0 if unset, to 1
                        // over layerBlendTime, which defaults to 1, matching the fade-out on the
                        // other layers.
                        if (target.WeightPropertyName != null)
                        {
                            opc.op(new Operation()
                            {
                                UpdatePropertyValue = new OpUpdatePropertyValue()
                                {
                                    V1 = new OpUpdatePropertyValue.Types.V1()
                                    {
                                        PropId = np.Value.AbsoluteId.Push(target.WeightPropertyName).ToPb(),
                                        Scalar = new ScalarPropertyAssignment()
                                        {
                                            Value = new ScalarPropertyValue()
                                            {
                                                Interp = new ScalarPropertyInterpolator()
                                                {
                                                    By = new Interpolation()
                                                    {
                                                        Delay = 0,
                                                        Duration = layerBlendTime ?? 1,
                                                        EaseIn = 0,
                                                        EaseOut = 0
                                                    },

                                                    From = new ScalarPropertyValue() { Constant = (float?)np.Value.GetScalar(target.WeightPropertyName) ?? 0 },
                                                    To = new ScalarPropertyValue() { Constant = 1 },
                                                    T = new ScalarPropertyValue() { Ref = new PropertyIdentifier() { Id = "t" } }
                                                }
                                            }
                                        }
                                    }
                                }
                            });
                        }
                    }
                    else if (target.WeightPropertyName != null)
                    {
                        // Under Ignore, Stop or null, the weight is set straight to 1.
                        opc.op(new Operation()
                        {
                            UpdatePropertyValue = new OpUpdatePropertyValue()
                            {
                                V1 = new OpUpdatePropertyValue.Types.V1()
                                {
                                    PropId = np.Value.AbsoluteId.Push(target.WeightPropertyName).ToPb(),
                                    Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { Constant = 1 } }
                                }
                            }
                        });
                    }

                    // Run the playback control
                    opc.op(new Operation()
                    {
                        UpdatePropertyValue = new OpUpdatePropertyValue()
                        {
                            V1 = new OpUpdatePropertyValue.Types.V1()
                            {
                                PropId = np.Value.AbsoluteId.Push("playbackTime").ToPb(),
                                Scalar = new ScalarPropertyAssignment() { Value = new ScalarPropertyValue() { PlaybackBasic = new ScalarPropertyPlaybackBasic() { Playing = true, SpeedWhilePlaying = 1, StartTime = 0 } } }
                            }
                        }
                    });
                }
            }
        }
    }
}
