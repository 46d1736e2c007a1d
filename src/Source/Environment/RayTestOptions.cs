using System;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;

namespace Velletra.HoloScript.Environment
{
  /// <summary>
  /// These are options that help prioritize which parts of the scene we test. For instance, we may only want to test for solid surfaces.
  /// </summary>
  public class RayTestOptions
  {
    /// <summary>
    /// Defines whether the Raytest is being performed for a Solid surface or any surface (ie, default)
    /// </summary>
    public bool? onlySolidSurfaces;
  }
}
