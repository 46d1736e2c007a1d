/*
 * Supplies a PropertySetManager context and maps a PropertyId against it.
 */
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public interface IContextualPropertyAccessor
    {
        PropertySetManager ContextualPropertyContext { get; }
        PropertyId ResolvePropertyId(PropertyId propId);
    }
}
