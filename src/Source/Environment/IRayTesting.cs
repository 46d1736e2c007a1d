/*
 * Scene intersection queries along a straight ray, or along a parabolic path given by a ray and an
 * acceleration.
 */
using Velletra.Base.Math;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Environment
{
  public interface IRayTesting
  {
    RayIntersection TestRay(Ray ray, RayTestOptions options);
    RayIntersection TestParabola(Ray ray, Float3 accel, RayTestOptions options);
  }
}
