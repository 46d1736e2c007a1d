/*
 * An interface for drawing debug spheres, planes, rays and textures at world positions, with
 * optional ids, a delete flag and a size.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.Environment
{
  public interface IDebugVisualizer
  {
    /// <summary>
    /// Here the id is required and delete defaults to true, unlike the other three methods.
    /// </summary>
    void DebugSphere(Float3 point, string id, Color4F color, bool delete = true, float size = 0.3f);
    void DebugPlane(Float3 point, Float3 normal, Color4F color, string id = null, bool delete = false, float size = 0.3f);
    void DebugRay(Float3 from, Float3 to, Color4F color, string id = null, bool delete = false, float size = 0.3f);
    void DebugDrawTexture(PropertyId textureContext, Float3 position, string id = null, bool delete = false, float size = 0.3f);
  }
}
