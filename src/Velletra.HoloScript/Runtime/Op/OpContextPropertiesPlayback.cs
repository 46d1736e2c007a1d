/*
 * Gives scripts an object with two methods, play and playLayer, that turn a script argument into a
 * PropertySetManager and pass it to PlaybackActions together with the behavior and blend time
 * chosen for the other playables or layers. Jint reaches these methods through Get and
 * GetOwnProperty, which build and cache ClrFunction wrappers on first use. Each wrapper checks how
 * many arguments it got, converts any options object with its AutoJsConversions helper, and then
 * calls the public method. Scripts cannot change the object: Set returns false and SetOwnProperty
 * throws. Only the three-argument constructor sets opc and sys, which both methods use; the
 * instances registered by InitStatic and InitModule come from the engine-only constructor and
 * leave them unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Comm.ScriptCore;
using Velletra.Base.Collections;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Op;
using Velletra.HoloScript.Environment;

namespace Velletra.HoloScript.Runtime.Op
{
	[JsBindObject]
	public class OpContextPropertiesPlayback : ObjectInstance
	{
		#region JS >> C#

		/// <summary>
		/// opc is handed on to PlaybackActions, and sys is used to look up containers from property
		/// ids.
		/// </summary>
		public IOpOp opc { get; private set; }
		public IContextualPropertyAccessor sys { get; private set; }

		
		public OpContextPropertiesPlayback(IOpOp opc, IContextualPropertyAccessor ss, Engine engine) : this( engine )
		{
			
			this.sys = ss;
			this.opc = opc;
		}

		/// <summary>
		/// The context can be a value that JsIs accepts, which is turned into a property id whose
		/// MainId must be "playbackTime" before its container is looked up. It can also be a
		/// PropertyView, whose container is used as it is. Any other value, or a lookup that finds
		/// nothing, leaves playable null and leads to the ScriptException.
		/// </summary>
		[JsBindMethod]
		public void play(JsValue playableContext,
		                 OpContextPropertiesPlaybackOptions ops = null)
		{
			PropertySetManager playable = null;
			
			if(playableContext.JsIs()){
				
				var propId = playableContext.FromJs();
				
				if(propId.MainId() == "playbackTime"){
					playable = sys.ContextualPropertyContext.SearchForContainerForProperty(propId);
				}
			}else if(playableContext is PropertyView pv){
				playable = pv.cont;
			}
			
			if(playable == null){
				throw new ScriptException("playback.play(ctx, ops): ctx must be either a propertyId or a propertyView of a playable context.");
			}
			
			// Default to stopping when we blend in the new playable
			PlaybackActions.PlayLayerBehavior? otherPlayablesBehavior = Parse.ParseEnum<PlaybackActions.PlayLayerBehavior>(ops?.otherPlayablesOnLayerBehavior ?? OpContextPropertiesPlaybackOptions.LayerBehavior_Default);
			// Without options or without a blend time, the blend time is 0 seconds. For example, {
			// otherPlayablesOnLayerBehavior: "blend" } blends over 0f, whereas playLayer uses 1.0
			// by default.
			var otherPlayableBlendTime = ops?.otherPlayablesInLayerBlendTime;
			
			PlaybackActions.DoPlay(opc, playable,
			                       otherPlayablesBehavior,
			                       otherPlayableBlendTime ?? 0f);
		}
		
		[JsBindMethod]
		public void playLayer(JsValue objectContext,
		                      int layer,
		                      OpContextPropertiesPlayLayerOptions ops = null)
		{
			// first determine if we're getting a WatchedProp of a playback layer, or a PropertyView
			PropertySetManager layerParent = null;
			// The id is resolved with SearchForContainer and its MainId is not checked, so unlike
			// play, any container id is accepted here.
			if(objectContext.JsIs()){
				
				var layerId = objectContext.FromJs();
				layerParent = sys.ContextualPropertyContext.SearchForContainer(layerId);
				
			}else if(objectContext is PropertyView pv){
				
				layerParent = pv.cont;
			}
			
			if(layerParent == null){
				throw new ScriptException("playback.playLayer(ctx, ops): ctx must be either a propertyId or a propertyView.");
			}
			
			// Default to stopping this layer
			PlaybackActions.PlayLayerBehavior? otherLayerBehavior = Parse.ParseEnum<PlaybackActions.PlayLayerBehavior>(ops?.otherLayersBehavior ?? OpContextPropertiesPlayLayerOptions.PlayLayerBehavior_Default);
			// Missing options and a null otherLayersBlendTime both give a blend time of 1.0
			// seconds.
			float otherLayerBlendTime = ops?.otherLayersBlendTime ?? 1.0f;
			
			PlaybackActions.DoPlayLayer(
				opc, layerParent, layer, otherLayerBehavior, otherLayerBlendTime
			);
		}
		#endregion // JS >> C#
		
		/// <summary>
		/// Builds an instance without opc or sys. InitStatic and InitModule use this constructor.
		/// </summary>
		public OpContextPropertiesPlayback(Engine eng) : base( eng )
		{
		}

		public static void InitStatic(Engine e)
		{
			// Makes the instance reachable from scripts under the global name
			// OpContextPropertiesPlayback.
			e.SetValue<OpContextPropertiesPlayback>( "OpContextPropertiesPlayback", new OpContextPropertiesPlayback(e));
		}

		#region callable from CommonJS modules (source text modules)
		public static void InitModule(ModuleBuilder mb, Engine e)
		{
			// Exports the instance from a module, for source text modules, under the same name as
			// the global.
			mb.ExportValue("OpContextPropertiesPlayback", new OpContextPropertiesPlayback(e));
		}
		/// <summary>
		/// Each descriptor and function is created the first time it is read and then kept on this
		/// instance, so repeated reads of play return the same function object.
		/// </summary>
		private PropertyDescriptor __playLayer_property_backingField;
		private PropertyDescriptor __playLayer_property
		{
			get { return __playLayer_property_backingField ?? (__playLayer_property_backingField = new PropertyDescriptor( __playLayer, false, true, true)); }
		}
		private Function __playLayer_backingField;
		private Function __playLayer
		{
			get { return __playLayer_backingField ?? (__playLayer_backingField = new ClrFunction( Engine, "playLayer", playLayerFunctionImpl, 0, PropertyFlag.Configurable)); }
		}
		private PropertyDescriptor __play_property_backingField;
		private PropertyDescriptor __play_property
		{
			get { return __play_property_backingField ?? (__play_property_backingField = new PropertyDescriptor( __play, false, true, true)); }
		}
		private Function __play_backingField;
		private Function __play
		{
			get { return __play_backingField ?? (__play_backingField = new ClrFunction( Engine, "play", playFunctionImpl, 0, PropertyFlag.Configurable)); }
		}

		/// <summary>
		/// Only play, playLayer and toJSON are resolved here. toJSON returns the object itself, and
		/// every other name reads as undefined because the lookup never falls back to the base
		/// object or its prototype.
		/// </summary>
		public override JsValue Get(JsValue property, JsValue receiver)
		{
			if( property == "play" ) return __play;
			if( property == "playLayer" ) return __playLayer;
			if( property == "toJSON" ) return this; 
			return JsValue.Undefined;
		}


		public override bool Set(JsValue property, JsValue value, JsValue receiver)
		{
			return false;
		}

		public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if( property == "play" ) return __play_property;
			if( property == "playLayer" ) return __playLayer_property;
			return PropertyDescriptor.Undefined;
		}

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
		{
			throw new InvalidOperationException("Instance does not support setting new properties.");
		}
		private List<JsValue> keys;
		/// <summary>
		/// The key list is built once with the two method names, and the types filter has no effect
		/// on it.
		/// </summary>
		public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol )
		{
			return keys ?? (keys = new List<JsValue> {"play", "playLayer" });
		}
		#endregion
		
		/// <summary>
		/// Calling with no arguments throws ArgumentException. When a second argument is present it
		/// is converted to options; otherwise play gets null, and argumentCount only records which
		/// of the two cases happened.
		/// </summary>
		private JsValue playFunctionImpl(JsValue thisObject, JsValue[] arguments) {
			int argumentCount = 0;
			JsValue playableContext = null;
			argumentCount = 1;
			if( arguments.Length == 0) {
			    throw new ArgumentException(string.Format( "Insufficient Argument Count for function 'play(Jint.Native.JsValue,Velletra.HoloScript.Runtime.Op.OpContextPropertiesPlaybackOptions)' ({0} provided).", arguments.Length ));
			}
			playableContext = arguments[0];
			OpContextPropertiesPlaybackOptions ops = null;
			if( arguments.Length > 1 ) {
			    ops = OpContextPropertiesPlaybackOptions_AutoJsConversions.FromJs( arguments[1], Engine );
			    argumentCount = 2;
			}
			if( argumentCount == 1 ) {
			    play(playableContext, null);
			} else {
			    play(playableContext, ops);
			}
			return JsValue.Undefined;
		}
		private JsValue playLayerFunctionImpl(JsValue thisObject, JsValue[] arguments) {
			int argumentCount = 0;
			JsValue objectContext = null;
			argumentCount = 1;
			if( arguments.Length == 0) {
			    throw new ArgumentException(string.Format( "Insufficient Argument Count for function 'playLayer(Jint.Native.JsValue,int,Velletra.HoloScript.Runtime.Op.OpContextPropertiesPlayLayerOptions)' ({0} provided).", arguments.Length ));
			}
			objectContext = arguments[0];
			int layer = 0;
			argumentCount = 2;
			// Both the context and the layer are required, so a call with a single argument
			// throws.
			if( arguments.Length <= 1) {
			    throw new ArgumentException(string.Format( "Insufficient Argument Count for function 'playLayer(Jint.Native.JsValue,int,Velletra.HoloScript.Runtime.Op.OpContextPropertiesPlayLayerOptions)' ({0} provided).", arguments.Length ));
			}
			// AsNumber gives a double and the cast drops its fraction toward zero; for example,
			// 2.7 becomes layer 2 and -1.5 becomes -1.
			layer = (int)arguments[1].AsNumber();
			OpContextPropertiesPlayLayerOptions ops = null;
			if( arguments.Length > 2 ) {
			    ops = OpContextPropertiesPlayLayerOptions_AutoJsConversions.FromJs( arguments[2], Engine );
			    argumentCount = 3;
			}
			if( argumentCount == 2 ) {
			    playLayer(objectContext, layer, null);
			} else {
			    playLayer(objectContext, layer, ops);
			}
			return JsValue.Undefined;
		}
	}
}
