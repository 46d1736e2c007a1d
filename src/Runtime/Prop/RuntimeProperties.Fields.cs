/*
 * Holds the per-instance caches behind the script-facing functions of RuntimeProperties. Every
 * function name has exactly two private fields, a Function and its PropertyDescriptor, and both
 * start null. The fields cover 27 names in five families: declaring properties, undeclaring one,
 * unregistering a custom generator, registering a custom generator, and registering a stateful
 * custom generator. Because the fields are instance fields, each RuntimeProperties object keeps
 * its own set.
 */
using Jint.Native.Function;
using Jint.Runtime.Descriptors;

namespace Velletra.HoloScript.Runtime.Prop
{
    public partial class RuntimeProperties
    {
        /// <summary>
        /// The declare family: one generic declareProperty plus one typed variant for each of eight
        /// value types (scalar, vector, string, color, boolean, link, JSON and transform).
        /// </summary>
        private Function __declareProperty_backingField;
        private PropertyDescriptor __declareProperty_property_backingField;
        private Function __declareScalarProperty_backingField;
        private PropertyDescriptor __declareScalarProperty_property_backingField;
        private Function __declareVectorProperty_backingField;
        private PropertyDescriptor __declareVectorProperty_property_backingField;
        private Function __declareStringProperty_backingField;
        private PropertyDescriptor __declareStringProperty_property_backingField;
        private Function __declareColorProperty_backingField;
        private PropertyDescriptor __declareColorProperty_property_backingField;
        private Function __declareBooleanProperty_backingField;
        private PropertyDescriptor __declareBooleanProperty_property_backingField;
        private Function __declareLinkProperty_backingField;
        private PropertyDescriptor __declareLinkProperty_property_backingField;
        private Function __declareJsonProperty_backingField;
        private PropertyDescriptor __declareJsonProperty_property_backingField;
        private Function __declareTransformProperty_backingField;
        private PropertyDescriptor __declareTransformProperty_property_backingField;
        /// <summary>
        /// A single undeclare entry that covers every declared type.
        /// </summary>
        private Function __undeclareProperty_backingField;
        private PropertyDescriptor __undeclareProperty_property_backingField;
        /// <summary>
        /// A single unregister entry that covers both generator families below.
        /// </summary>
        private Function __unregisterCustomGenerator_backingField;
        private PropertyDescriptor __unregisterCustomGenerator_property_backingField;
        /// <summary>
        /// The plain custom-generator family, with one register entry for each of the same eight
        /// value types used by the typed declare entries.
        /// </summary>
        private Function __registerScalarCustomGenerator_backingField;
        private PropertyDescriptor __registerScalarCustomGenerator_property_backingField;
        private Function __registerVectorCustomGenerator_backingField;
        private PropertyDescriptor __registerVectorCustomGenerator_property_backingField;
        private Function __registerColorCustomGenerator_backingField;
        private PropertyDescriptor __registerColorCustomGenerator_property_backingField;
        private Function __registerStringCustomGenerator_backingField;
        private PropertyDescriptor __registerStringCustomGenerator_property_backingField;
        private Function __registerLinkCustomGenerator_backingField;
        private PropertyDescriptor __registerLinkCustomGenerator_property_backingField;
        private Function __registerBooleanCustomGenerator_backingField;
        private PropertyDescriptor __registerBooleanCustomGenerator_property_backingField;
        private Function __registerJsonCustomGenerator_backingField;
        private PropertyDescriptor __registerJsonCustomGenerator_property_backingField;
        private Function __registerTransformCustomGenerator_backingField;
        private PropertyDescriptor __registerTransformCustomGenerator_property_backingField;
        /// <summary>
        /// The stateful family covers the same eight value types as the plain family, only in a
        /// different order. Keep both families in step when a value type is added.
        /// </summary>
        private Function __registerScalarStatefulCustomGenerator_backingField;
        private PropertyDescriptor __registerScalarStatefulCustomGenerator_property_backingField;
        private Function __registerStringStatefulCustomGenerator_backingField;
        private PropertyDescriptor __registerStringStatefulCustomGenerator_property_backingField;
        private Function __registerLinkStatefulCustomGenerator_backingField;
        private PropertyDescriptor __registerLinkStatefulCustomGenerator_property_backingField;
        private Function __registerVectorStatefulCustomGenerator_backingField;
        private PropertyDescriptor __registerVectorStatefulCustomGenerator_property_backingField;
        private Function __registerColorStatefulCustomGenerator_backingField;
        private PropertyDescriptor __registerColorStatefulCustomGenerator_property_backingField;
        private Function __registerBooleanStatefulCustomGenerator_backingField;
        private PropertyDescriptor __registerBooleanStatefulCustomGenerator_property_backingField;
        private Function __registerJsonStatefulCustomGenerator_backingField;
        private PropertyDescriptor __registerJsonStatefulCustomGenerator_property_backingField;
        private Function __registerTransformStatefulCustomGenerator_backingField;
        /// <summary>
        /// This is the last pair; each pair keeps the Function field directly above its descriptor
        /// field.
        /// </summary>
        private PropertyDescriptor __registerTransformStatefulCustomGenerator_property_backingField;
    }
}
