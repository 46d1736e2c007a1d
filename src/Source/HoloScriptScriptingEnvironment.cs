/*
 * Bundles the host services a script runtime uses into one interface: triggers, notifications,
 * network requests, ray tests, link following, loading status, debug drawing, policy evaluation,
 * UI and role upkeep.
 */
using Velletra.Base.Settings;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Environment
{
  public interface IScriptingEnvironment
  {
    ITriggerFactory TriggerFactory { get; }
    INotifyCommunicationData NotifySystem { get; }
    INetworkRequestImplementation NetworkRequestImpl { get; }
    IRayTesting RayTest { get; }
    ILinkFollower LinkFollower { get; }
    ILoadingStatus LoadingStatus { get; }
    IDebugVisualizer DebugVisualizer { get; }
    IPolicyEvaluator PolicyEvaluator { get; }
    IUiConnector UiConnector { get; }
    LiveContextualRolesMaintainer RolesMaintainer { get; }
  }
}
