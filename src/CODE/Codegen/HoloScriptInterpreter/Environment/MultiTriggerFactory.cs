/*
 * Forwards each kind of trigger request to a list of factories in order, and returns the first
 * non-null trigger any of them builds, or null when none does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Jint;
using Jint.Runtime;
using Jint.Runtime.Interop;

using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Base.Math;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.Environment
{
    //Holds a list of ITriggerFactory objects,
    //and tries each in turn (if necessary) until one returns non-null, or the options are exhausted.
    public class MultiTriggerFactory : ITriggerFactory 
    {
        /// <summary>
        /// List order sets priority: a trigger from an earlier factory shadows every later one, and
        /// an empty list makes each method return null.
        /// </summary>
        public List<ITriggerFactory> Factories { get; set; } = new List<ITriggerFactory>();
		public ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger)
		{
			// Select is lazy, so FirstOrDefault stops at the first non-null result: with three
			// factories where the second answers, the third is never called.
			return Factories.Select(f => f.Timer(sys, trigger)).Where(t => t != null).FirstOrDefault();
		}

		public ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus)
		{
			return Factories.Select(f => f.Interaction(sys, trigger, focus)).Where(t => t != null).FirstOrDefault();
		}

		public ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false)
		{
			// The type argument and immediatelyFire go unchanged to each factory tried.
			return Factories.Select(f => f.Property<T>(sys, propId, immediatelyFire)).Where(t => t != null).FirstOrDefault();
		}

		public ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector)
		{
			return Factories.Select(f => f.SelectorSet(sys, trigger, selector)).Where(t => t != null).FirstOrDefault();
		}

		public ITrigger Intersection(ScriptingSystem sys, IntersectionTrigger trigger, ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB)
		{
			return Factories.Select(f => f.Intersection(sys, trigger, vsa, geoA, vsb, geoB)).Where(t => t != null).FirstOrDefault();
		}
	}
}
