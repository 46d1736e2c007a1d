/*
 * Exposes host operations to Jint scripts as function-valued properties on a script object. Each
 * operation has a pair of getters. One wraps the matching FunctionImpl method in a ClrFunction
 * bound to this object's Engine. The other wraps that function in a PropertyDescriptor. Both
 * values are built on first read and stored in backing fields through ??=, so later reads return
 * the same instances. The operations come in families for strings, links, vectors, colors,
 * booleans and JSON, built from define, update, Gen, Assign and Interpolate forms.
 */
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Native.String;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using System.Collections.Concurrent;

using Velletra.Comm;

namespace Velletra.HoloScript.Runtime.Op
{
    public partial class OpContextProperties : ObjectInstance
    {
        #region Properties
        /// <summary>
        /// On the first read the backing field is null, so ??= builds a ClrFunction and stores it.
        /// On a second read the field is non-null and the stored object comes back, so each
        /// instance holds one wrapper per operation.
        /// </summary>
        private Function __updateStringGen
        {
            // The string argument is the name the function reports to scripts through its name
            // property. It is separate from the C# member name, so renaming this getter does not
            // change what scripts see.
            get => __updateStringGen_backingField ??= new ClrFunction(Engine, "updateStringGen", updateStringGenFunctionImpl);
        }
        /// <summary>
        /// Building the descriptor reads __updateStringGen. The descriptor and the function
        /// therefore share one cached ClrFunction rather than holding separate wrappers.
        /// </summary>
        private PropertyDescriptor __updateStringGen_property
        {
            // The flags are writable false, enumerable true and configurable true. A script's
            // plain assignment leaves the value unchanged, failing silently in sloppy mode and
            // throwing a TypeError in strict mode. The property still appears in enumeration and
            // can be deleted or redefined.
            get => __updateStringGen_property_backingField ??= new PropertyDescriptor(__updateStringGen, false, true, true);
        }

        private Function __updateStringAssign
        {
            // Engine is read on first access, not when the object is constructed, so each wrapper
            // binds to the engine the object holds at that moment.
            get => __updateStringAssign_backingField ??= new ClrFunction(Engine, "updateStringAssign", updateStringAssignFunctionImpl);
        }
        private PropertyDescriptor __updateStringAssign_property
        {
            get => __updateStringAssign_property_backingField ??= new PropertyDescriptor(__updateStringAssign, false, true, true);
        }

        /// <summary>
        /// The link family begins with defineLink and continues with plain, Gen and Assign update
        /// forms. Each pair follows the same cache-then-wrap steps as the string pair above.
        /// </summary>
        private Function __defineLink
        {
            get => __defineLink_backingField ??= new ClrFunction(Engine, "defineLink", defineLinkFunctionImpl);
        }
        private PropertyDescriptor __defineLink_property
        {
            get => __defineLink_property_backingField ??= new PropertyDescriptor(__defineLink, false, true, true);
        }

        private Function __updateLink
        {
            // A script call to updateLink reaches updateLinkFunctionImpl with the call's this
            // value and its argument array, and that method's return value becomes the script-side
            // result.
            get => __updateLink_backingField ??= new ClrFunction(Engine, "updateLink", updateLinkFunctionImpl);
        }
        private PropertyDescriptor __updateLink_property
        {
            get => __updateLink_property_backingField ??= new PropertyDescriptor(__updateLink, false, true, true);
        }

        private Function __updateLinkGen
        {
            get => __updateLinkGen_backingField ??= new ClrFunction(Engine, "updateLinkGen", updateLinkGenFunctionImpl);
        }
        private PropertyDescriptor __updateLinkGen_property
        {
            get => __updateLinkGen_property_backingField ??= new PropertyDescriptor(__updateLinkGen, false, true, true);
        }

        private Function __updateLinkAssign
        {
            get => __updateLinkAssign_backingField ??= new ClrFunction(Engine, "updateLinkAssign", updateLinkAssignFunctionImpl);
        }
        private PropertyDescriptor __updateLinkAssign_property
        {
            get => __updateLinkAssign_property_backingField ??= new PropertyDescriptor(__updateLinkAssign, false, true, true);
        }

        /// <summary>
        /// The vector family adds Interpolate forms to the plain, Gen and Assign updates. Each form
        /// has its own backing field and its own Impl method, so nothing is shared between them at
        /// this layer.
        /// </summary>
        private Function __defineVector
        {
            get => __defineVector_backingField ??= new ClrFunction(Engine, "defineVector", defineVectorFunctionImpl);
        }
        private PropertyDescriptor __defineVector_property
        {
            get => __defineVector_property_backingField ??= new PropertyDescriptor(__defineVector, false, true, true);
        }

        private Function __updateVector
        {
            get => __updateVector_backingField ??= new ClrFunction(Engine, "updateVector", updateVectorFunctionImpl);
        }
        private PropertyDescriptor __updateVector_property
        {
            get => __updateVector_property_backingField ??= new PropertyDescriptor(__updateVector, false, true, true);
        }

        private Function __updateVectorInterpolate
        {
            // Because the ClrFunction is cached, a script that keeps a reference to
            // updateVectorInterpolate still calls the same object after later reads of this
            // getter.
            get => __updateVectorInterpolate_backingField ??= new ClrFunction(Engine, "updateVectorInterpolate", updateVectorInterpolateFunctionImpl);
        }
        private PropertyDescriptor __updateVectorInterpolate_property
        {
            get => __updateVectorInterpolate_property_backingField ??= new PropertyDescriptor(__updateVectorInterpolate, false, true, true);
        }

        private Function __updateVectorGen
        {
            get => __updateVectorGen_backingField ??= new ClrFunction(Engine, "updateVectorGen", updateVectorGenFunctionImpl);
        }
        private PropertyDescriptor __updateVectorGen_property
        {
            get => __updateVectorGen_property_backingField ??= new PropertyDescriptor(__updateVectorGen, false, true, true);
        }

        private Function __updateVectorGenInterpolate
        {
            get => __updateVectorGenInterpolate_backingField ??= new ClrFunction(Engine, "updateVectorGenInterpolate", updateVectorGenInterpolateFunctionImpl);
        }
        private PropertyDescriptor __updateVectorGenInterpolate_property
        {
            // Reading this descriptor creates the Gen-interpolate function if nothing has read it
            // yet. The descriptor getter alone is enough to produce a usable property.
            get => __updateVectorGenInterpolate_property_backingField ??= new PropertyDescriptor(__updateVectorGenInterpolate, false, true, true);
        }

        private Function __updateVectorAssign
        {
            get => __updateVectorAssign_backingField ??= new ClrFunction(Engine, "updateVectorAssign", updateVectorAssignFunctionImpl);
        }
        private PropertyDescriptor __updateVectorAssign_property
        {
            get => __updateVectorAssign_property_backingField ??= new PropertyDescriptor(__updateVectorAssign, false, true, true);
        }

        private Function __updateVectorAssignInterpolate
        {
            get => __updateVectorAssignInterpolate_backingField ??= new ClrFunction(Engine, "updateVectorAssignInterpolate", updateVectorAssignInterpolateFunctionImpl);
        }
        private PropertyDescriptor __updateVectorAssignInterpolate_property
        {
            get => __updateVectorAssignInterpolate_property_backingField ??= new PropertyDescriptor(__updateVectorAssignInterpolate, false, true, true);
        }

        /// <summary>
        /// The color family matches the vector family one for one: define, update, Gen and Assign,
        /// each with an Interpolate twin.
        /// </summary>
        private Function __defineColor
        {
            get => __defineColor_backingField ??= new ClrFunction(Engine, "defineColor", defineColorFunctionImpl);
        }
        private PropertyDescriptor __defineColor_property
        {
            get => __defineColor_property_backingField ??= new PropertyDescriptor(__defineColor, false, true, true);
        }

        private Function __updateColor
        {
            get => __updateColor_backingField ??= new ClrFunction(Engine, "updateColor", updateColorFunctionImpl);
        }
        private PropertyDescriptor __updateColor_property
        {
            get => __updateColor_property_backingField ??= new PropertyDescriptor(__updateColor, false, true, true);
        }

        private Function __updateColorInterpolate
        {
            // The Interpolate form is a separate script function from updateColor, with its own
            // name string and Impl method, so scripts choose between the two by name.
            get => __updateColorInterpolate_backingField ??= new ClrFunction(Engine, "updateColorInterpolate", updateColorInterpolateFunctionImpl);
        }
        private PropertyDescriptor __updateColorInterpolate_property
        {
            get => __updateColorInterpolate_property_backingField ??= new PropertyDescriptor(__updateColorInterpolate, false, true, true);
        }

        private Function __updateColorGen
        {
            get => __updateColorGen_backingField ??= new ClrFunction(Engine, "updateColorGen", updateColorGenFunctionImpl);
        }
        private PropertyDescriptor __updateColorGen_property
        {
            get => __updateColorGen_property_backingField ??= new PropertyDescriptor(__updateColorGen, false, true, true);
        }

        private Function __updateColorGenInterpolate
        {
            get => __updateColorGenInterpolate_backingField ??= new ClrFunction(Engine, "updateColorGenInterpolate", updateColorGenInterpolateFunctionImpl);
        }
        private PropertyDescriptor __updateColorGenInterpolate_property
        {
            get => __updateColorGenInterpolate_property_backingField ??= new PropertyDescriptor(__updateColorGenInterpolate, false, true, true);
        }

        private Function __updateColorAssign
        {
            get => __updateColorAssign_backingField ??= new ClrFunction(Engine, "updateColorAssign", updateColorAssignFunctionImpl);
        }
        private PropertyDescriptor __updateColorAssign_property
        {
            get => __updateColorAssign_property_backingField ??= new PropertyDescriptor(__updateColorAssign, false, true, true);
        }

        private Function __updateColorAssignInterpolate
        {
            get => __updateColorAssignInterpolate_backingField ??= new ClrFunction(Engine, "updateColorAssignInterpolate", updateColorAssignInterpolateFunctionImpl);
        }
        private PropertyDescriptor __updateColorAssignInterpolate_property
        {
            get => __updateColorAssignInterpolate_property_backingField ??= new PropertyDescriptor(__updateColorAssignInterpolate, false, true, true);
        }

        /// <summary>
        /// The boolean family has no Interpolate forms, only define, update, Gen and Assign.
        /// </summary>
        private Function __defineBoolean
        {
            get => __defineBoolean_backingField ??= new ClrFunction(Engine, "defineBoolean", defineBooleanFunctionImpl);
        }
        private PropertyDescriptor __defineBoolean_property
        {
            get => __defineBoolean_property_backingField ??= new PropertyDescriptor(__defineBoolean, false, true, true);
        }

        private Function __updateBoolean
        {
            get => __updateBoolean_backingField ??= new ClrFunction(Engine, "updateBoolean", updateBooleanFunctionImpl);
        }
        private PropertyDescriptor __updateBoolean_property
        {
            // Like every descriptor here, this one is non-writable but configurable. A script
            // cannot overwrite updateBoolean by assignment, but it can still replace it by
            // deleting or redefining the property.
            get => __updateBoolean_property_backingField ??= new PropertyDescriptor(__updateBoolean, false, true, true);
        }

        private Function __updateBooleanGen
        {
            get => __updateBooleanGen_backingField ??= new ClrFunction(Engine, "updateBooleanGen", updateBooleanGenFunctionImpl);
        }
        private PropertyDescriptor __updateBooleanGen_property
        {
            get => __updateBooleanGen_property_backingField ??= new PropertyDescriptor(__updateBooleanGen, false, true, true);
        }

        private Function __updateBooleanAssign
        {
            get => __updateBooleanAssign_backingField ??= new ClrFunction(Engine, "updateBooleanAssign", updateBooleanAssignFunctionImpl);
        }
        private PropertyDescriptor __updateBooleanAssign_property
        {
            get => __updateBooleanAssign_property_backingField ??= new PropertyDescriptor(__updateBooleanAssign, false, true, true);
        }

        /// <summary>
        /// The JSON family follows the same define, update and Gen naming as the families above.
        /// </summary>
        private Function __defineJson
        {
            get => __defineJson_backingField ??= new ClrFunction(Engine, "defineJson", defineJsonFunctionImpl);
        }
        private PropertyDescriptor __defineJson_property
        {
            get => __defineJson_property_backingField ??= new PropertyDescriptor(__defineJson, false, true, true);
        }

        private Function __updateJson
        {
            // This cache works like the others. The first read after construction creates the
            // wrapper, and every later read returns that one instance.
            get => __updateJson_backingField ??= new ClrFunction(Engine, "updateJson", updateJsonFunctionImpl);
        }
        private PropertyDescriptor __updateJson_property
        {
            get => __updateJson_property_backingField ??= new PropertyDescriptor(__updateJson, false, true, true);
        }

        /// <summary>
        /// This is the last entry of the region. Its wrapper is cached the same way, so a script
        /// call to updateJsonGen reaches updateJsonGenFunctionImpl with the call's this value and
        /// arguments.
        /// </summary>
        private Function __updateJsonGen
        {
            get => __updateJsonGen_backingField ??= new ClrFunction(Engine, "updateJsonGen", updateJsonGenFunctionImpl);
        }
        #endregion
    }
}
