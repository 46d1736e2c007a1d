using Velletra.Comm.ScriptCore;
using Velletra.Base.Collections;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Runtime.Op
{
	/// <summary>
	/// Options for playing a layer, i.e. a container whose child containers each represent
	/// some clip or animation range within a track.
	/// </summary>
	[JsBindInterface]
	public class OpContextPropertiesPlayLayerOptions
	{
		public OpContextPropertiesPlayLayerOptions()
		{
		}
		/// <summary>How do we treat OTHER child clips within a layer ('s context).
		/// Defaults to "stop"; other provided behaviors: "ignore" and "blend".</summary>
		[JsBindProperty]
		public string otherLayersBehavior { get; set; }
		public const string PlayLayerBehavior_Ignore = "ignore";
		public const string PlayLayerBehavior_Stop = "stop";
		public const string PlayLayerBehavior_Blend = "blend";
		public const string PlayLayerBehavior_Default = PlayLayerBehavior_Stop;
		
		/// <summary>Blend time in seconds applied to the other clips within the layer. Defaults to 1.0f.</summary>
		[JsBindProperty]
		public float? otherLayersBlendTime { get; set; }
	}
}
