/*
 * Exposes a fixed set of type-test predicates to the Jint script engine as a host object named
 * "PropertyValue", either as a global (InitStatic) or as a module export (InitModule). Script code
 * reads a name such as valueIsColor; Get maps that name to a ClrFunction built on first use and
 * cached per instance. Calling that function runs a *FunctionImpl wrapper, which checks the
 * argument count, forwards the first argument to the matching public bool method and returns
 * JsBoolean.True or False. The value* predicates test the raw script value, while the view*
 * predicates first require a PropertyView and then either read strings such as "type", "parttype"
 * or "shader" from its cont or compare its AbsoluteId with fixed ids. Script cannot change the
 * object: Set refuses writes and SetOwnProperty throws. Apart from toJSON, Get, GetOwnProperty and
 * GetOwnPropertyKeys must list the same names, so they have to be edited together.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using TransformProp = Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.Runtime.Data;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;

namespace Velletra.HoloScript.Runtime.PV
{
    /// <summary>
    /// A host object rather than a plain JS object: it overrides the ObjectInstance property
    /// protocol instead of storing properties, and the code here never puts anything in the base
    /// property table, so every lookup goes through the overrides below.
    /// </summary>
    [JsBindObject(JsName = "PropertyValue")]
    public class PropertyViewAnyPropertyValue : ObjectInstance
    {
        /// <summary>
        /// Lazily built list of exposed names handed out by GetOwnPropertyKeys; it stays null until
        /// the first enumeration and is then reused for the instance's lifetime.
        /// </summary>
        private List<JsValue> keys { get; set; }
        /// <summary>
        /// Each exposed name follows the same pair pattern: a Function getter that creates a
        /// ClrFunction on first read and stores it in its backing field, and a PropertyDescriptor
        /// getter that wraps that same function. Because the first instance is kept, repeated
        /// script reads return the identical function object, so PropertyValue.valueIsNumber ===
        /// PropertyValue.valueIsNumber holds. The string given to ClrFunction is the name the
        /// function carries in script.
        /// </summary>
        private Function __valueIsNumber
        {
            get => __valueIsNumber_backingField = __valueIsNumber_backingField ?? new ClrFunction(Engine, "valueIsNumber", valueIsNumberFunctionImpl);
        }

        /// <summary>
        /// Null until the getter above first runs and never reset afterwards, so the cached
        /// function lives as long as this instance.
        /// </summary>
        private Function __valueIsNumber_backingField;

        /// <summary>
        /// Descriptor returned by GetOwnProperty: non-writable, enumerable and configurable. Its
        /// value comes from __valueIsNumber, so the descriptor and Get share one function object.
        /// </summary>
        private PropertyDescriptor __valueIsNumber_property
        {
            // The descriptor getter reads the function getter, so asking for the descriptor before
            // any Get also creates and caches the function.
            get => __valueIsNumber_property_backingField = __valueIsNumber_property_backingField ?? new PropertyDescriptor(__valueIsNumber, writable: false, enumerable: true, configurable: true);
        }

        /// <summary>
        /// Null until the descriptor getter above runs once; it then holds that descriptor for the
        /// life of the instance.
        /// </summary>
        private PropertyDescriptor __valueIsNumber_property_backingField;
        /// <summary>
        /// The script name "valueIsString" must match the literal tested in Get, GetOwnProperty and
        /// the key list, since nothing but the string ties these places together.
        /// </summary>
        private Function __valueIsString
        {
            get => __valueIsString_backingField = __valueIsString_backingField ?? new ClrFunction(Engine, "valueIsString", valueIsStringFunctionImpl);
        }

        private Function __valueIsString_backingField;

        private PropertyDescriptor __valueIsString_property
        {
            get => __valueIsString_property_backingField = __valueIsString_property_backingField ?? new PropertyDescriptor(__valueIsString, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsString_property_backingField;
        private Function __valueIsBoolean
        {
            get => __valueIsBoolean_backingField = __valueIsBoolean_backingField ?? new ClrFunction(Engine, "valueIsBoolean", valueIsBooleanFunctionImpl);
        }

        private Function __valueIsBoolean_backingField;

        private PropertyDescriptor __valueIsBoolean_property
        {
            get => __valueIsBoolean_property_backingField = __valueIsBoolean_property_backingField ?? new PropertyDescriptor(__valueIsBoolean, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsBoolean_property_backingField;
        /// <summary>
        /// Cached function for the vector test; created with the Engine inherited from
        /// ObjectInstance, which is why the constructor has to pass the engine to the base class.
        /// </summary>
        private Function __valueIsVector
        {
            get => __valueIsVector_backingField = __valueIsVector_backingField ?? new ClrFunction(Engine, "valueIsVector", valueIsVectorFunctionImpl);
        }

        private Function __valueIsVector_backingField;

        private PropertyDescriptor __valueIsVector_property
        {
            get => __valueIsVector_property_backingField = __valueIsVector_property_backingField ?? new PropertyDescriptor(__valueIsVector, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsVector_property_backingField;
        /// <summary>
        /// Color predicate slot; same lazy pattern, so the ClrFunction is built only if a script
        /// actually reads PropertyValue.valueIsColor or asks for its descriptor.
        /// </summary>
        private Function __valueIsColor
        {
            get => __valueIsColor_backingField = __valueIsColor_backingField ?? new ClrFunction(Engine, "valueIsColor", valueIsColorFunctionImpl);
        }

        private Function __valueIsColor_backingField;

        private PropertyDescriptor __valueIsColor_property
        {
            get => __valueIsColor_property_backingField = __valueIsColor_property_backingField ?? new PropertyDescriptor(__valueIsColor, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsColor_property_backingField;
        private Function __valueIsTransform
        {
            get => __valueIsTransform_backingField = __valueIsTransform_backingField ?? new ClrFunction(Engine, "valueIsTransform", valueIsTransformFunctionImpl);
        }

        private Function __valueIsTransform_backingField;

        private PropertyDescriptor __valueIsTransform_property
        {
            get => __valueIsTransform_property_backingField = __valueIsTransform_property_backingField ?? new PropertyDescriptor(__valueIsTransform, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsTransform_property_backingField;
        /// <summary>
        /// Function slot for valueIsJson; the delegate valueIsJsonFunctionImpl is bound to this
        /// instance, so a detached copy of the function still tests through this object.
        /// </summary>
        private Function __valueIsJson
        {
            get => __valueIsJson_backingField = __valueIsJson_backingField ?? new ClrFunction(Engine, "valueIsJson", valueIsJsonFunctionImpl);
        }

        private Function __valueIsJson_backingField;

        private PropertyDescriptor __valueIsJson_property
        {
            get => __valueIsJson_property_backingField = __valueIsJson_property_backingField ?? new PropertyDescriptor(__valueIsJson, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsJson_property_backingField;
        /// <summary>
        /// Link predicate slot; renaming the ClrFunction name here without updating Get would leave
        /// Get and the function's own name out of step.
        /// </summary>
        private Function __valueIsLink
        {
            get => __valueIsLink_backingField = __valueIsLink_backingField ?? new ClrFunction(Engine, "valueIsLink", valueIsLinkFunctionImpl);
        }

        private Function __valueIsLink_backingField;

        private PropertyDescriptor __valueIsLink_property
        {
            get => __valueIsLink_property_backingField = __valueIsLink_property_backingField ?? new PropertyDescriptor(__valueIsLink, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsLink_property_backingField;
        private Function __valueIsError
        {
            get => __valueIsError_backingField = __valueIsError_backingField ?? new ClrFunction(Engine, "valueIsError", valueIsErrorFunctionImpl);
        }

        private Function __valueIsError_backingField;

        private PropertyDescriptor __valueIsError_property
        {
            get => __valueIsError_property_backingField = __valueIsError_property_backingField ?? new PropertyDescriptor(__valueIsError, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsError_property_backingField;
        /// <summary>
        /// Last of the value-level slots; every view* predicate builds on the method behind it,
        /// valueIsView.
        /// </summary>
        private Function __valueIsView
        {
            get => __valueIsView_backingField = __valueIsView_backingField ?? new ClrFunction(Engine, "valueIsView", valueIsViewFunctionImpl);
        }

        private Function __valueIsView_backingField;

        private PropertyDescriptor __valueIsView_property
        {
            get => __valueIsView_property_backingField = __valueIsView_property_backingField ?? new PropertyDescriptor(__valueIsView, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __valueIsView_property_backingField;


        /// <summary>
        /// Start of the object-family slots; each one lazily wraps a predicate that first requires
        /// viewIsObject to pass.
        /// </summary>
        private Function __viewIsObject
        {
            get => __viewIsObject_backingField = __viewIsObject_backingField ?? new ClrFunction(Engine, "viewIsObject", viewIsObjectFunctionImpl);
        }

        private Function __viewIsObject_backingField;

        private PropertyDescriptor __viewIsObject_property
        {
            get => __viewIsObject_property_backingField = __viewIsObject_property_backingField ?? new PropertyDescriptor(__viewIsObject, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObject_property_backingField;
        /// <summary>
        /// Whiteboard slot; like every other slot, the backing field below starts null, so nothing
        /// is allocated for names that scripts never read.
        /// </summary>
        private Function __viewIsObjectWhiteboard
        {
            get => __viewIsObjectWhiteboard_backingField = __viewIsObjectWhiteboard_backingField ?? new ClrFunction(Engine, "viewIsObjectWhiteboard", viewIsObjectWhiteboardFunctionImpl);
        }

        private Function __viewIsObjectWhiteboard_backingField;

        private PropertyDescriptor __viewIsObjectWhiteboard_property
        {
            get => __viewIsObjectWhiteboard_property_backingField = __viewIsObjectWhiteboard_property_backingField ?? new PropertyDescriptor(__viewIsObjectWhiteboard, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectWhiteboard_property_backingField;
        private Function __viewIsObjectStreamboard
        {
            get => __viewIsObjectStreamboard_backingField = __viewIsObjectStreamboard_backingField ?? new ClrFunction(Engine, "viewIsObjectStreamboard", viewIsObjectStreamboardFunctionImpl);
        }

        private Function __viewIsObjectStreamboard_backingField;

        private PropertyDescriptor __viewIsObjectStreamboard_property
        {
            get => __viewIsObjectStreamboard_property_backingField = __viewIsObjectStreamboard_property_backingField ?? new PropertyDescriptor(__viewIsObjectStreamboard, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectStreamboard_property_backingField;
        private Function __viewIsObjectUserboard
        {
            get => __viewIsObjectUserboard_backingField = __viewIsObjectUserboard_backingField ?? new ClrFunction(Engine, "viewIsObjectUserboard", viewIsObjectUserboardFunctionImpl);
        }

        private Function __viewIsObjectUserboard_backingField;

        private PropertyDescriptor __viewIsObjectUserboard_property
        {
            get => __viewIsObjectUserboard_property_backingField = __viewIsObjectUserboard_property_backingField ?? new PropertyDescriptor(__viewIsObjectUserboard, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectUserboard_property_backingField;
        private Function __viewIsObjectTextboard
        {
            get => __viewIsObjectTextboard_backingField = __viewIsObjectTextboard_backingField ?? new ClrFunction(Engine, "viewIsObjectTextboard", viewIsObjectTextboardFunctionImpl);
        }

        private Function __viewIsObjectTextboard_backingField;

        private PropertyDescriptor __viewIsObjectTextboard_property
        {
            get => __viewIsObjectTextboard_property_backingField = __viewIsObjectTextboard_property_backingField ?? new PropertyDescriptor(__viewIsObjectTextboard, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectTextboard_property_backingField;
        private Function __viewIsObjectHolo
        {
            get => __viewIsObjectHolo_backingField = __viewIsObjectHolo_backingField ?? new ClrFunction(Engine, "viewIsObjectHolo", viewIsObjectHoloFunctionImpl);
        }

        private Function __viewIsObjectHolo_backingField;

        private PropertyDescriptor __viewIsObjectHolo_property
        {
            get => __viewIsObjectHolo_property_backingField = __viewIsObjectHolo_property_backingField ?? new PropertyDescriptor(__viewIsObjectHolo, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectHolo_property_backingField;
        private Function __viewIsObjectImage
        {
            get => __viewIsObjectImage_backingField = __viewIsObjectImage_backingField ?? new ClrFunction(Engine, "viewIsObjectImage", viewIsObjectImageFunctionImpl);
        }

        private Function __viewIsObjectImage_backingField;

        private PropertyDescriptor __viewIsObjectImage_property
        {
            get => __viewIsObjectImage_property_backingField = __viewIsObjectImage_property_backingField ?? new PropertyDescriptor(__viewIsObjectImage, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectImage_property_backingField;
        private Function __viewIsObjectPdf
        {
            get => __viewIsObjectPdf_backingField = __viewIsObjectPdf_backingField ?? new ClrFunction(Engine, "viewIsObjectPdf", viewIsObjectPdfFunctionImpl);
        }

        private Function __viewIsObjectPdf_backingField;

        private PropertyDescriptor __viewIsObjectPdf_property
        {
            get => __viewIsObjectPdf_property_backingField = __viewIsObjectPdf_property_backingField ?? new PropertyDescriptor(__viewIsObjectPdf, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectPdf_property_backingField;
        private Function __viewIsObjectVideo
        {
            get => __viewIsObjectVideo_backingField = __viewIsObjectVideo_backingField ?? new ClrFunction(Engine, "viewIsObjectVideo", viewIsObjectVideoFunctionImpl);
        }

        private Function __viewIsObjectVideo_backingField;

        private PropertyDescriptor __viewIsObjectVideo_property
        {
            get => __viewIsObjectVideo_property_backingField = __viewIsObjectVideo_property_backingField ?? new PropertyDescriptor(__viewIsObjectVideo, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectVideo_property_backingField;
        private Function __viewIsObjectArTracker
        {
            get => __viewIsObjectArTracker_backingField = __viewIsObjectArTracker_backingField ?? new ClrFunction(Engine, "viewIsObjectArTracker", viewIsObjectArTrackerFunctionImpl);
        }

        private Function __viewIsObjectArTracker_backingField;

        private PropertyDescriptor __viewIsObjectArTracker_property
        {
            get => __viewIsObjectArTracker_property_backingField = __viewIsObjectArTracker_property_backingField ?? new PropertyDescriptor(__viewIsObjectArTracker, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectArTracker_property_backingField;
        private Function __viewIsObjectScript
        {
            get => __viewIsObjectScript_backingField = __viewIsObjectScript_backingField ?? new ClrFunction(Engine, "viewIsObjectScript", viewIsObjectScriptFunctionImpl);
        }

        private Function __viewIsObjectScript_backingField;

        private PropertyDescriptor __viewIsObjectScript_property
        {
            get => __viewIsObjectScript_property_backingField = __viewIsObjectScript_property_backingField ?? new PropertyDescriptor(__viewIsObjectScript, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectScript_property_backingField;


        /// <summary>
        /// Start of the part-family slots, whose predicates all go through viewIsPart before
        /// reading "parttype".
        /// </summary>
        private Function __viewIsPart
        {
            get => __viewIsPart_backingField = __viewIsPart_backingField ?? new ClrFunction(Engine, "viewIsPart", viewIsPartFunctionImpl);
        }

        private Function __viewIsPart_backingField;

        private PropertyDescriptor __viewIsPart_property
        {
            get => __viewIsPart_property_backingField = __viewIsPart_property_backingField ?? new PropertyDescriptor(__viewIsPart, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPart_property_backingField;
        private Function __viewIsPartTransform
        {
            get => __viewIsPartTransform_backingField = __viewIsPartTransform_backingField ?? new ClrFunction(Engine, "viewIsPartTransform", viewIsPartTransformFunctionImpl);
        }

        private Function __viewIsPartTransform_backingField;

        private PropertyDescriptor __viewIsPartTransform_property
        {
            get => __viewIsPartTransform_property_backingField = __viewIsPartTransform_property_backingField ?? new PropertyDescriptor(__viewIsPartTransform, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartTransform_property_backingField;
        private Function __viewIsPartMesh
        {
            get => __viewIsPartMesh_backingField = __viewIsPartMesh_backingField ?? new ClrFunction(Engine, "viewIsPartMesh", viewIsPartMeshFunctionImpl);
        }

        private Function __viewIsPartMesh_backingField;

        private PropertyDescriptor __viewIsPartMesh_property
        {
            get => __viewIsPartMesh_property_backingField = __viewIsPartMesh_property_backingField ?? new PropertyDescriptor(__viewIsPartMesh, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartMesh_property_backingField;
        private Function __viewIsPartLight
        {
            get => __viewIsPartLight_backingField = __viewIsPartLight_backingField ?? new ClrFunction(Engine, "viewIsPartLight", viewIsPartLightFunctionImpl);
        }

        private Function __viewIsPartLight_backingField;

        private PropertyDescriptor __viewIsPartLight_property
        {
            get => __viewIsPartLight_property_backingField = __viewIsPartLight_property_backingField ?? new PropertyDescriptor(__viewIsPartLight, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartLight_property_backingField;
        private Function __viewIsPartHoloRoot
        {
            get => __viewIsPartHoloRoot_backingField = __viewIsPartHoloRoot_backingField ?? new ClrFunction(Engine, "viewIsPartHoloRoot", viewIsPartHoloRootFunctionImpl);
        }

        private Function __viewIsPartHoloRoot_backingField;

        private PropertyDescriptor __viewIsPartHoloRoot_property
        {
            get => __viewIsPartHoloRoot_property_backingField = __viewIsPartHoloRoot_property_backingField ?? new PropertyDescriptor(__viewIsPartHoloRoot, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartHoloRoot_property_backingField;
        private Function __viewIsPartImportTransform
        {
            get => __viewIsPartImportTransform_backingField = __viewIsPartImportTransform_backingField ?? new ClrFunction(Engine, "viewIsPartImportTransform", viewIsPartImportTransformFunctionImpl);
        }

        private Function __viewIsPartImportTransform_backingField;

        private PropertyDescriptor __viewIsPartImportTransform_property
        {
            get => __viewIsPartImportTransform_property_backingField = __viewIsPartImportTransform_property_backingField ?? new PropertyDescriptor(__viewIsPartImportTransform, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartImportTransform_property_backingField;
        private Function __viewIsPartMaterial
        {
            get => __viewIsPartMaterial_backingField = __viewIsPartMaterial_backingField ?? new ClrFunction(Engine, "viewIsPartMaterial", viewIsPartMaterialFunctionImpl);
        }

        private Function __viewIsPartMaterial_backingField;

        private PropertyDescriptor __viewIsPartMaterial_property
        {
            get => __viewIsPartMaterial_property_backingField = __viewIsPartMaterial_property_backingField ?? new PropertyDescriptor(__viewIsPartMaterial, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartMaterial_property_backingField;
        /// <summary>
        /// Shader-based material slots begin here; their predicates read "shader" only after
        /// viewIsPartMaterial has passed.
        /// </summary>
        private Function __viewIsPartMaterialLit
        {
            get => __viewIsPartMaterialLit_backingField = __viewIsPartMaterialLit_backingField ?? new ClrFunction(Engine, "viewIsPartMaterialLit", viewIsPartMaterialLitFunctionImpl);
        }

        private Function __viewIsPartMaterialLit_backingField;

        private PropertyDescriptor __viewIsPartMaterialLit_property
        {
            get => __viewIsPartMaterialLit_property_backingField = __viewIsPartMaterialLit_property_backingField ?? new PropertyDescriptor(__viewIsPartMaterialLit, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartMaterialLit_property_backingField;
        private Function __viewIsPartMaterialUnlit
        {
            get => __viewIsPartMaterialUnlit_backingField = __viewIsPartMaterialUnlit_backingField ?? new ClrFunction(Engine, "viewIsPartMaterialUnlit", viewIsPartMaterialUnlitFunctionImpl);
        }

        private Function __viewIsPartMaterialUnlit_backingField;

        private PropertyDescriptor __viewIsPartMaterialUnlit_property
        {
            get => __viewIsPartMaterialUnlit_property_backingField = __viewIsPartMaterialUnlit_property_backingField ?? new PropertyDescriptor(__viewIsPartMaterialUnlit, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartMaterialUnlit_property_backingField;
        private Function __viewIsPartMaterialGlass
        {
            get => __viewIsPartMaterialGlass_backingField = __viewIsPartMaterialGlass_backingField ?? new ClrFunction(Engine, "viewIsPartMaterialGlass", viewIsPartMaterialGlassFunctionImpl);
        }

        private Function __viewIsPartMaterialGlass_backingField;

        private PropertyDescriptor __viewIsPartMaterialGlass_property
        {
            get => __viewIsPartMaterialGlass_property_backingField = __viewIsPartMaterialGlass_property_backingField ?? new PropertyDescriptor(__viewIsPartMaterialGlass, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartMaterialGlass_property_backingField;
        private Function __viewIsPartMaterialParticleUnlit
        {
            get => __viewIsPartMaterialParticleUnlit_backingField = __viewIsPartMaterialParticleUnlit_backingField ?? new ClrFunction(Engine, "viewIsPartMaterialParticleUnlit", viewIsPartMaterialParticleUnlitFunctionImpl);
        }

        private Function __viewIsPartMaterialParticleUnlit_backingField;

        private PropertyDescriptor __viewIsPartMaterialParticleUnlit_property
        {
            get => __viewIsPartMaterialParticleUnlit_property_backingField = __viewIsPartMaterialParticleUnlit_property_backingField ?? new PropertyDescriptor(__viewIsPartMaterialParticleUnlit, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartMaterialParticleUnlit_property_backingField;
        /// <summary>
        /// Texture slot; its predicate accepts two parttype values, unlike the single-value part
        /// tests around it.
        /// </summary>
        private Function __viewIsPartTexture
        {
            get => __viewIsPartTexture_backingField = __viewIsPartTexture_backingField ?? new ClrFunction(Engine, "viewIsPartTexture", viewIsPartTextureFunctionImpl);
        }

        private Function __viewIsPartTexture_backingField;

        private PropertyDescriptor __viewIsPartTexture_property
        {
            get => __viewIsPartTexture_property_backingField = __viewIsPartTexture_property_backingField ?? new PropertyDescriptor(__viewIsPartTexture, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartTexture_property_backingField;
        private Function __viewIsPartVideoTexture
        {
            get => __viewIsPartVideoTexture_backingField = __viewIsPartVideoTexture_backingField ?? new ClrFunction(Engine, "viewIsPartVideoTexture", viewIsPartVideoTextureFunctionImpl);
        }

        private Function __viewIsPartVideoTexture_backingField;

        private PropertyDescriptor __viewIsPartVideoTexture_property
        {
            get => __viewIsPartVideoTexture_property_backingField = __viewIsPartVideoTexture_property_backingField ?? new PropertyDescriptor(__viewIsPartVideoTexture, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartVideoTexture_property_backingField;
        private Function __viewIsPartParticles
        {
            get => __viewIsPartParticles_backingField = __viewIsPartParticles_backingField ?? new ClrFunction(Engine, "viewIsPartParticles", viewIsPartParticlesFunctionImpl);
        }

        private Function __viewIsPartParticles_backingField;

        private PropertyDescriptor __viewIsPartParticles_property
        {
            get => __viewIsPartParticles_property_backingField = __viewIsPartParticles_property_backingField ?? new PropertyDescriptor(__viewIsPartParticles, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartParticles_property_backingField;
        private Function __viewIsPartAnimation
        {
            get => __viewIsPartAnimation_backingField = __viewIsPartAnimation_backingField ?? new ClrFunction(Engine, "viewIsPartAnimation", viewIsPartAnimationFunctionImpl);
        }

        private Function __viewIsPartAnimation_backingField;

        private PropertyDescriptor __viewIsPartAnimation_property
        {
            get => __viewIsPartAnimation_property_backingField = __viewIsPartAnimation_property_backingField ?? new PropertyDescriptor(__viewIsPartAnimation, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartAnimation_property_backingField;
        private Function __viewIsPartAudio
        {
            get => __viewIsPartAudio_backingField = __viewIsPartAudio_backingField ?? new ClrFunction(Engine, "viewIsPartAudio", viewIsPartAudioFunctionImpl);
        }

        private Function __viewIsPartAudio_backingField;

        private PropertyDescriptor __viewIsPartAudio_property
        {
            get => __viewIsPartAudio_property_backingField = __viewIsPartAudio_property_backingField ?? new PropertyDescriptor(__viewIsPartAudio, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsPartAudio_property_backingField;


        /// <summary>
        /// Asset slot; the only asset-level predicate exposed.
        /// </summary>
        private Function __viewIsAsset
        {
            get => __viewIsAsset_backingField = __viewIsAsset_backingField ?? new ClrFunction(Engine, "viewIsAsset", viewIsAssetFunctionImpl);
        }

        private Function __viewIsAsset_backingField;

        private PropertyDescriptor __viewIsAsset_property
        {
            get => __viewIsAsset_property_backingField = __viewIsAsset_property_backingField ?? new PropertyDescriptor(__viewIsAsset, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsAsset_property_backingField;


        /// <summary>
        /// Start of the id-based slots: Root, Room and the three collection tests compare container
        /// ids rather than type strings.
        /// </summary>
        private Function __viewIsRoot
        {
            get => __viewIsRoot_backingField = __viewIsRoot_backingField ?? new ClrFunction(Engine, "viewIsRoot", viewIsRootFunctionImpl);
        }

        private Function __viewIsRoot_backingField;

        private PropertyDescriptor __viewIsRoot_property
        {
            get => __viewIsRoot_property_backingField = __viewIsRoot_property_backingField ?? new PropertyDescriptor(__viewIsRoot, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsRoot_property_backingField;
        private Function __viewIsRoom
        {
            get => __viewIsRoom_backingField = __viewIsRoom_backingField ?? new ClrFunction(Engine, "viewIsRoom", viewIsRoomFunctionImpl);
        }

        private Function __viewIsRoom_backingField;

        private PropertyDescriptor __viewIsRoom_property
        {
            get => __viewIsRoom_property_backingField = __viewIsRoom_property_backingField ?? new PropertyDescriptor(__viewIsRoom, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsRoom_property_backingField;
        private Function __viewIsUsersCollection
        {
            get => __viewIsUsersCollection_backingField = __viewIsUsersCollection_backingField ?? new ClrFunction(Engine, "viewIsUsersCollection", viewIsUsersCollectionFunctionImpl);
        }

        private Function __viewIsUsersCollection_backingField;

        private PropertyDescriptor __viewIsUsersCollection_property
        {
            get => __viewIsUsersCollection_property_backingField = __viewIsUsersCollection_property_backingField ?? new PropertyDescriptor(__viewIsUsersCollection, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsUsersCollection_property_backingField;
        private Function __viewIsObjectsCollection
        {
            get => __viewIsObjectsCollection_backingField = __viewIsObjectsCollection_backingField ?? new ClrFunction(Engine, "viewIsObjectsCollection", viewIsObjectsCollectionFunctionImpl);
        }

        private Function __viewIsObjectsCollection_backingField;

        private PropertyDescriptor __viewIsObjectsCollection_property
        {
            get => __viewIsObjectsCollection_property_backingField = __viewIsObjectsCollection_property_backingField ?? new PropertyDescriptor(__viewIsObjectsCollection, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsObjectsCollection_property_backingField;
        private Function __viewIsAssetsCollection
        {
            get => __viewIsAssetsCollection_backingField = __viewIsAssetsCollection_backingField ?? new ClrFunction(Engine, "viewIsAssetsCollection", viewIsAssetsCollectionFunctionImpl);
        }

        private Function __viewIsAssetsCollection_backingField;

        private PropertyDescriptor __viewIsAssetsCollection_property
        {
            get => __viewIsAssetsCollection_property_backingField = __viewIsAssetsCollection_property_backingField ?? new PropertyDescriptor(__viewIsAssetsCollection, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsAssetsCollection_property_backingField;
        /// <summary>
        /// User slot; despite sitting with the id-based slots, its predicate reads the "type"
        /// string.
        /// </summary>
        private Function __viewIsUser
        {
            get => __viewIsUser_backingField = __viewIsUser_backingField ?? new ClrFunction(Engine, "viewIsUser", viewIsUserFunctionImpl);
        }

        private Function __viewIsUser_backingField;

        private PropertyDescriptor __viewIsUser_property
        {
            get => __viewIsUser_property_backingField = __viewIsUser_property_backingField ?? new PropertyDescriptor(__viewIsUser, writable: false, enumerable: true, configurable: true);
        }

        private PropertyDescriptor __viewIsUser_property_backingField;


        /// <summary>
        /// Tests only the engine's type tag of the value: a primitive number such as 3 or 0.5 gives
        /// true, while the string "3" gives false; no conversion is attempted.
        /// </summary>
        [JsBindMethod]
        public bool valueIsNumber(JsValue v) { return v.IsNumber(); }

        /// <summary>
        /// True for script string values; a number like 42 gives false, since only the value's own
        /// type is checked and nothing is coerced.
        /// </summary>
        [JsBindMethod]
        public bool valueIsString(JsValue v) { return v.IsString(); }

        /// <summary>
        /// True for true and false themselves; truthy or falsy values such as 1, 0 or "" give
        /// false, because no boolean conversion happens here.
        /// </summary>
        [JsBindMethod]
        public bool valueIsBoolean(JsValue v) { return v.IsBoolean(); }

        /// <summary>
        /// The decision is delegated entirely to the Float4 conversion helper's JsIs test; nothing
        /// else is checked here.
        /// </summary>
        [JsBindMethod]
        public bool valueIsVector(JsValue v) { return Velletra.Base.Math.Float4_AutoJsConversions.JsIs(v); }

        /// <summary>
        /// Delegates to the Color4F conversion helper's JsIs. Whether a value accepted as a vector
        /// also passes here depends only on those two helpers.
        /// </summary>
        [JsBindMethod]
        public bool valueIsColor(JsValue v) { return Velletra.Base.Math.Color4F_AutoJsConversions.JsIs(v); }

        /// <summary>
        /// Uses TransformCompleteConverters through the TransformProp alias declared at the top, so
        /// the result follows that converter's JsIs test.
        /// </summary>
        [JsBindMethod]
        public bool valueIsTransform(JsValue v) { return TransformProp.TransformCompleteConverters.JsIs(v); }

        /// <summary>
        /// Any value the engine classifies as an object passes, and no structure is examined, so
        /// this is broader than a JSON check; the PropertyValue object itself passes. Primitives
        /// such as numbers and strings give false.
        /// </summary>
        [JsBindMethod]
        public bool valueIsJson(JsValue v) { return v.IsObject(); }

        /// <summary>
        /// Delegates to PropertyIdConverters.JsIs, so a value counts as a link exactly when that
        /// converter's test accepts it.
        /// </summary>
        [JsBindMethod]
        public bool valueIsLink(JsValue v) { return PropertyIdConverters.JsIs(v); }

        /// <summary>
        /// Delegated to the error-state conversion helper; the result is whatever its JsIs test
        /// returns.
        /// </summary>
        [JsBindMethod]
        public bool valueIsError(JsValue v) { return PropertyViewValueErrorState_AutoJsConversions.JsIs(v); }

        /// <summary>
        /// A CLR type test rather than a script-level check: true only when the JsValue instance is
        /// a PropertyView or a subclass of it, and false for a null reference because the is
        /// operator never matches null. Every view* predicate below starts from this test, and that
        /// is what makes their later casts to PropertyView valid.
        /// </summary>
        [JsBindMethod]
        public bool valueIsView(JsValue v) { return v is PropertyView; }




        /// <summary>
        /// Reads the view's "type" string only after valueIsView has succeeded, because &amp;&amp;
        /// short-circuits, so a number or undefined returns false without touching cont. Example: a
        /// view whose type is "object" gives true, and one whose type is "part" gives false.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObject(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.GetStringProperty("type").Current.Value.Value == "object"; }

        /// <summary>
        /// Two-step test: viewIsObject must hold first, then "objecttype" must equal "whiteboard".
        /// A view with objecttype "whiteboard" but type "asset" therefore gives false, and
        /// objecttype is never read for non-objects.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectWhiteboard(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "whiteboard"; }

        /// <summary>
        /// Same chain as the whiteboard test with the literal "streamboard"; for a matching object,
        /// type is read once inside viewIsObject and objecttype once here, two GetStringProperty
        /// calls per test.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectStreamboard(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "streamboard"; }

        /// <summary>
        /// The object subtypes exclude one another: each compares the same "objecttype" value with
        /// a different literal, so for one view at most one of the board, holo, image, pdf, video,
        /// artracker and script tests can be true.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectUserboard(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "userboard"; }

        /// <summary>
        /// Compares against "textboard"; if the stored objecttype string for text boards changes,
        /// this literal must change with it, since no shared constant is used.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectTextboard(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "textboard"; }

        /// <summary>
        /// True for object views whose objecttype is "holo"; this is separate from
        /// viewIsPartHoloRoot, which tests a part's parttype instead.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectHolo(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "holo"; }

        /// <summary>
        /// Example: type "object" with objecttype "image" gives true here and false for
        /// viewIsObjectPdf and viewIsObjectVideo.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectImage(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "image"; }

        /// <summary>
        /// Matches objecttype "pdf" through a plain == on the stored value, so any other spelling
        /// of that value gives false.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectPdf(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "pdf"; }

        /// <summary>
        /// Object-level video test that never looks at parts, so it is unrelated to
        /// viewIsPartVideoTexture, which checks parttype on a part view.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectVideo(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "video"; }

        /// <summary>
        /// The literal is "artracker", all lower case unlike the method name, and the stored
        /// objecttype must equal it.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectArTracker(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "artracker"; }

        /// <summary>
        /// Last of the object subtypes; like the others it returns false rather than throwing when
        /// the argument is not a view.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectScript(JsValue v) { return viewIsObject(v) && ((PropertyView)v).cont.GetStringProperty("objecttype").Current.Value.Value == "script"; }




        /// <summary>
        /// Root of the part family: same shape as viewIsObject but expecting type "part". Every
        /// viewIsPart* predicate calls this first, so parttype is only consulted on views already
        /// known to be parts.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPart(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.GetStringProperty("type").Current.Value.Value == "part"; }

        /// <summary>
        /// The stored literal is "transformpart", not "transform"; a part whose parttype is
        /// "transform" gives false.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartTransform(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "transformpart"; }

        /// <summary>
        /// Literal "meshpart"; as with the transform test, the suffix is part of the stored value.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartMesh(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "meshpart"; }

        /// <summary>
        /// Literal "light", without the "part" suffix used by the mesh and transform literals.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartLight(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "light"; }

        /// <summary>
        /// True for part views whose parttype is "holoroot"; object views never reach the parttype
        /// read.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartHoloRoot(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "holoroot"; }

        /// <summary>
        /// Separate from viewIsPartTransform: "importtransform" and "transformpart" are different
        /// strings, so a view satisfies at most one of the two.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartImportTransform(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "importtransform"; }




        /// <summary>
        /// Gatekeeper for the shader checks below: parttype must be "material" before any shader
        /// string is read.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartMaterial(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "material"; }

        /// <summary>
        /// Chain of four tests: valueIsView, type "part", parttype "material", then shader
        /// "Velletra/Lit". Example: a part with parttype "material" and shader "Velletra/Glass"
        /// gives viewIsPartMaterial true, this test false and viewIsPartMaterialGlass true.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartMaterialLit(JsValue v) { return viewIsPartMaterial(v) && ((PropertyView)v).cont.GetStringProperty("shader").Current.Value.Value == "Velletra/Lit"; }

        /// <summary>
        /// Matches only the exact shader path "Velletra/Unlit". The particle shader
        /// "Velletra/Internal/Particles/Unlit" also ends in Unlit but fails here, because the whole
        /// string is compared.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartMaterialUnlit(JsValue v) { return viewIsPartMaterial(v) && ((PropertyView)v).cont.GetStringProperty("shader").Current.Value.Value == "Velletra/Unlit"; }

        /// <summary>
        /// Shader test for "Velletra/Glass". A material with a shader string other than the four
        /// literals gives false for all four shader predicates while viewIsPartMaterial stays true.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartMaterialGlass(JsValue v) { return viewIsPartMaterial(v) && ((PropertyView)v).cont.GetStringProperty("shader").Current.Value.Value == "Velletra/Glass"; }

        /// <summary>
        /// Compares the full nested path "Velletra/Internal/Particles/Unlit"; a shorter path with
        /// the same ending does not match.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartMaterialParticleUnlit(JsValue v) { return viewIsPartMaterial(v) && ((PropertyView)v).cont.GetStringProperty("shader").Current.Value.Value == "Velletra/Internal/Particles/Unlit"; }




        /// <summary>
        /// Accepts two parttype values, "texture" or "videotexture", so every view that passes
        /// viewIsPartVideoTexture also passes this test, but not the reverse. The parttype string
        /// is fetched again for the second comparison, so a part matching neither value costs three
        /// property reads: type plus two parttype reads.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartTexture(JsValue v) { return viewIsPart(v) && (((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "texture" || ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "videotexture"); }

        /// <summary>
        /// Narrower than viewIsPartTexture because only "videotexture" matches. Example: parttype
        /// "texture" gives true there and false here.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartVideoTexture(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "videotexture"; }

        /// <summary>
        /// Part-level test on parttype "particles"; it never inspects the shader, so it is
        /// independent of viewIsPartMaterialParticleUnlit.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartParticles(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "particles"; }

        /// <summary>
        /// True for part views with parttype "animation"; object and asset views fail at the type
        /// check before parttype is read.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartAnimation(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "animation"; }

        /// <summary>
        /// True for part views with parttype "audio"; this is the last of the parttype comparisons.
        /// </summary>
        [JsBindMethod]
        public bool viewIsPartAudio(JsValue v) { return viewIsPart(v) && ((PropertyView)v).cont.GetStringProperty("parttype").Current.Value.Value == "audio"; }




        /// <summary>
        /// Single-level check on type "asset"; no asset subtype predicates exist, so assets are
        /// told apart only from objects, parts and users.
        /// </summary>
        [JsBindMethod]
        public bool viewIsAsset(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.GetStringProperty("type").Current.Value.Value == "asset"; }




        /// <summary>
        /// An identity test rather than a content test: it compares the container's AbsoluteId with
        /// PropertyId.Root and never reads "type", so a view can pass it whatever its type string
        /// holds.
        /// </summary>
        [JsBindMethod]
        public bool viewIsRoot(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.AbsoluteId == PropertyId.Root; }

        /// <summary>
        /// True only for a view whose container id equals PropertyDefs.RoomGlobals; any other view
        /// gives false, whatever its contents.
        /// </summary>
        [JsBindMethod]
        public bool viewIsRoom(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.AbsoluteId == PropertyDefs.RoomGlobals; }

        /// <summary>
        /// Matches the container whose id is PropertyDefs.UsersGlobals. Individual user views are
        /// recognised by viewIsUser through their type string instead.
        /// </summary>
        [JsBindMethod]
        public bool viewIsUsersCollection(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.AbsoluteId == PropertyDefs.UsersGlobals; }

        /// <summary>
        /// Compares AbsoluteId with PropertyDefs.ObjectsContainer. viewIsObject looks at the type
        /// string instead, so the two tests are evaluated independently.
        /// </summary>
        [JsBindMethod]
        public bool viewIsObjectsCollection(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.AbsoluteId == PropertyDefs.ObjectsContainer; }

        /// <summary>
        /// Id comparison against PropertyDefs.AssetsContainer, evaluated independently of
        /// viewIsAsset, which reads the type string.
        /// </summary>
        [JsBindMethod]
        public bool viewIsAssetsCollection(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.AbsoluteId == PropertyDefs.AssetsContainer; }

        /// <summary>
        /// Unlike the collection tests just above, this reads the "type" string and expects "user",
        /// so it recognises any user view rather than one fixed id.
        /// </summary>
        [JsBindMethod]
        public bool viewIsUser(JsValue v) { return valueIsView(v) && ((PropertyView)v).cont.GetStringProperty("type").Current.Value.Value == "user"; }




        /// <summary>
        /// Passes the engine to ObjectInstance so the lazy ClrFunction getters can reach it later
        /// through Engine. Nothing else is set up; functions, descriptors and the key list are all
        /// built on first use.
        /// </summary>
        public PropertyViewAnyPropertyValue(Engine eng) : base(eng)
        {
        }

        /// <summary>
        /// Installs a fresh instance as the global PropertyValue on the given engine. A second call
        /// replaces the first instance, and the first instance's cached functions are then no
        /// longer reachable through that global.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertyValue", new PropertyViewAnyPropertyValue(e));
        }

        /// <summary>
        /// Module counterpart of InitStatic. It exports a separate instance under the same name, so
        /// a script that has both the import and the global sees two distinct objects, each with
        /// its own caches.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertyValue", new PropertyViewAnyPropertyValue(e));
        }

        /// <summary>
        /// Resolves a property name through a linear chain of equality tests in declaration order
        /// and returns the cached ClrFunction for a match. The receiver is ignored and the
        /// prototype chain is never consulted, so names such as toString or hasOwnProperty read as
        /// undefined on this object.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            // Names later in the chain pay for every earlier comparison; viewIsUser, the last
            // predicate, is reached only after every other name has been compared.
            if (property == "valueIsNumber")
            {
                return __valueIsNumber;
            }

            if (property == "valueIsString")
            {
                return __valueIsString;
            }

            if (property == "valueIsBoolean")
            {
                return __valueIsBoolean;
            }

            if (property == "valueIsVector")
            {
                return __valueIsVector;
            }

            if (property == "valueIsColor")
            {
                return __valueIsColor;
            }

            if (property == "valueIsTransform")
            {
                return __valueIsTransform;
            }

            if (property == "valueIsJson")
            {
                return __valueIsJson;
            }

            if (property == "valueIsLink")
            {
                return __valueIsLink;
            }

            if (property == "valueIsError")
            {
                return __valueIsError;
            }

            if (property == "valueIsView")
            {
                return __valueIsView;
            }


            // Object-family lookups start here. Branch order affects only lookup cost, not the
            // result, because every name in the chain is distinct.
            if (property == "viewIsObject")
            {
                return __viewIsObject;
            }

            if (property == "viewIsObjectWhiteboard")
            {
                return __viewIsObjectWhiteboard;
            }

            if (property == "viewIsObjectStreamboard")
            {
                return __viewIsObjectStreamboard;
            }

            if (property == "viewIsObjectUserboard")
            {
                return __viewIsObjectUserboard;
            }

            if (property == "viewIsObjectTextboard")
            {
                return __viewIsObjectTextboard;
            }

            if (property == "viewIsObjectHolo")
            {
                return __viewIsObjectHolo;
            }

            if (property == "viewIsObjectImage")
            {
                return __viewIsObjectImage;
            }

            if (property == "viewIsObjectPdf")
            {
                return __viewIsObjectPdf;
            }

            if (property == "viewIsObjectVideo")
            {
                return __viewIsObjectVideo;
            }

            if (property == "viewIsObjectArTracker")
            {
                return __viewIsObjectArTracker;
            }

            if (property == "viewIsObjectScript")
            {
                return __viewIsObjectScript;
            }


            // Part-family lookups. Like every branch, each one returns through the lazy getter, so
            // the first read of a name also allocates its function.
            if (property == "viewIsPart")
            {
                return __viewIsPart;
            }

            if (property == "viewIsPartTransform")
            {
                return __viewIsPartTransform;
            }

            if (property == "viewIsPartMesh")
            {
                return __viewIsPartMesh;
            }

            if (property == "viewIsPartLight")
            {
                return __viewIsPartLight;
            }

            if (property == "viewIsPartHoloRoot")
            {
                return __viewIsPartHoloRoot;
            }

            if (property == "viewIsPartImportTransform")
            {
                return __viewIsPartImportTransform;
            }

            if (property == "viewIsPartMaterial")
            {
                return __viewIsPartMaterial;
            }

            if (property == "viewIsPartMaterialLit")
            {
                return __viewIsPartMaterialLit;
            }

            if (property == "viewIsPartMaterialUnlit")
            {
                return __viewIsPartMaterialUnlit;
            }

            if (property == "viewIsPartMaterialGlass")
            {
                return __viewIsPartMaterialGlass;
            }

            if (property == "viewIsPartMaterialParticleUnlit")
            {
                return __viewIsPartMaterialParticleUnlit;
            }

            if (property == "viewIsPartTexture")
            {
                return __viewIsPartTexture;
            }

            if (property == "viewIsPartVideoTexture")
            {
                return __viewIsPartVideoTexture;
            }

            if (property == "viewIsPartParticles")
            {
                return __viewIsPartParticles;
            }

            if (property == "viewIsPartAnimation")
            {
                return __viewIsPartAnimation;
            }

            if (property == "viewIsPartAudio")
            {
                return __viewIsPartAudio;
            }


            // The asset name is checked between the part family and the id-based names; moving it
            // would change only how many comparisons precede it.
            if (property == "viewIsAsset")
            {
                return __viewIsAsset;
            }


            // Id-based predicates and viewIsUser close the predicate chain.
            if (property == "viewIsRoot")
            {
                return __viewIsRoot;
            }

            if (property == "viewIsRoom")
            {
                return __viewIsRoom;
            }

            if (property == "viewIsUsersCollection")
            {
                return __viewIsUsersCollection;
            }

            if (property == "viewIsObjectsCollection")
            {
                return __viewIsObjectsCollection;
            }

            if (property == "viewIsAssetsCollection")
            {
                return __viewIsAssetsCollection;
            }

            if (property == "viewIsUser")
            {
                return __viewIsUser;
            }


            // toJSON resolves to the instance itself rather than to a function. GetOwnPropertyKeys
            // does not list it and GetOwnProperty has no descriptor for it, so it shows up only
            // through direct reads.
            if (property == "toJSON")
            {
                return this;
            }

            // Every unmatched name, including symbols, reads as undefined.
            return Undefined;
        }

        /// <summary>
        /// Rejects every assignment by reporting failure. Under ECMAScript rules a strict-mode
        /// assignment then throws a TypeError and a sloppy-mode one does nothing; either way no
        /// state here changes.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Mirrors Get name for name but returns the cached descriptors, whose value is the same
        /// function instance Get returns. Object.keys checks each key from GetOwnPropertyKeys
        /// against this method and skips any name for which it returns an undefined descriptor.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "valueIsNumber")
            {
                return __valueIsNumber_property;
            }

            if (property == "valueIsString")
            {
                return __valueIsString_property;
            }

            if (property == "valueIsBoolean")
            {
                return __valueIsBoolean_property;
            }

            if (property == "valueIsVector")
            {
                return __valueIsVector_property;
            }

            if (property == "valueIsColor")
            {
                return __valueIsColor_property;
            }

            if (property == "valueIsTransform")
            {
                return __valueIsTransform_property;
            }

            if (property == "valueIsJson")
            {
                return __valueIsJson_property;
            }

            if (property == "valueIsLink")
            {
                return __valueIsLink_property;
            }

            if (property == "valueIsError")
            {
                return __valueIsError_property;
            }

            if (property == "valueIsView")
            {
                return __valueIsView_property;
            }


            // Object-family descriptors; each one is built on its first request and reused
            // afterwards.
            if (property == "viewIsObject")
            {
                return __viewIsObject_property;
            }

            if (property == "viewIsObjectWhiteboard")
            {
                return __viewIsObjectWhiteboard_property;
            }

            if (property == "viewIsObjectStreamboard")
            {
                return __viewIsObjectStreamboard_property;
            }

            if (property == "viewIsObjectUserboard")
            {
                return __viewIsObjectUserboard_property;
            }

            if (property == "viewIsObjectTextboard")
            {
                return __viewIsObjectTextboard_property;
            }

            if (property == "viewIsObjectHolo")
            {
                return __viewIsObjectHolo_property;
            }

            if (property == "viewIsObjectImage")
            {
                return __viewIsObjectImage_property;
            }

            if (property == "viewIsObjectPdf")
            {
                return __viewIsObjectPdf_property;
            }

            if (property == "viewIsObjectVideo")
            {
                return __viewIsObjectVideo_property;
            }

            if (property == "viewIsObjectArTracker")
            {
                return __viewIsObjectArTracker_property;
            }

            if (property == "viewIsObjectScript")
            {
                return __viewIsObjectScript_property;
            }


            // Part-family descriptors, in the same order as the Get chain.
            if (property == "viewIsPart")
            {
                return __viewIsPart_property;
            }

            if (property == "viewIsPartTransform")
            {
                return __viewIsPartTransform_property;
            }

            if (property == "viewIsPartMesh")
            {
                return __viewIsPartMesh_property;
            }

            if (property == "viewIsPartLight")
            {
                return __viewIsPartLight_property;
            }

            if (property == "viewIsPartHoloRoot")
            {
                return __viewIsPartHoloRoot_property;
            }

            if (property == "viewIsPartImportTransform")
            {
                return __viewIsPartImportTransform_property;
            }

            if (property == "viewIsPartMaterial")
            {
                return __viewIsPartMaterial_property;
            }

            if (property == "viewIsPartMaterialLit")
            {
                return __viewIsPartMaterialLit_property;
            }

            if (property == "viewIsPartMaterialUnlit")
            {
                return __viewIsPartMaterialUnlit_property;
            }

            if (property == "viewIsPartMaterialGlass")
            {
                return __viewIsPartMaterialGlass_property;
            }

            if (property == "viewIsPartMaterialParticleUnlit")
            {
                return __viewIsPartMaterialParticleUnlit_property;
            }

            if (property == "viewIsPartTexture")
            {
                return __viewIsPartTexture_property;
            }

            if (property == "viewIsPartVideoTexture")
            {
                return __viewIsPartVideoTexture_property;
            }

            if (property == "viewIsPartParticles")
            {
                return __viewIsPartParticles_property;
            }

            if (property == "viewIsPartAnimation")
            {
                return __viewIsPartAnimation_property;
            }

            if (property == "viewIsPartAudio")
            {
                return __viewIsPartAudio_property;
            }


            if (property == "viewIsAsset")
            {
                return __viewIsAsset_property;
            }


            // Id-based predicates and viewIsUser; as above, each descriptor is non-writable and
            // enumerable.
            if (property == "viewIsRoot")
            {
                return __viewIsRoot_property;
            }

            if (property == "viewIsRoom")
            {
                return __viewIsRoom_property;
            }

            if (property == "viewIsUsersCollection")
            {
                return __viewIsUsersCollection_property;
            }

            if (property == "viewIsObjectsCollection")
            {
                return __viewIsObjectsCollection_property;
            }

            if (property == "viewIsAssetsCollection")
            {
                return __viewIsAssetsCollection_property;
            }

            if (property == "viewIsUser")
            {
                return __viewIsUser_property;
            }


            // Unknown names, toJSON among them, yield PropertyDescriptor.Undefined, which the
            // engine treats as an absent own property.
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Any engine path that tries to create or redefine an own property on this object ends
        /// here and raises InvalidOperationException, so such paths fail with that exception rather
        /// than storing anything.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new System.InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Returns the cached list of string names whatever the types argument asks for. The list
        /// holds no symbol keys, and every call after the first returns the same List instance.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Order here sets the enumeration order seen by script, for example in Object.keys and
            // for-in. Every entry needs matching branches in Get and GetOwnProperty, and toJSON is
            // absent from this list.
            return (keys = keys ?? new List<JsValue>
            {
                "valueIsNumber",
                "valueIsString",
                "valueIsBoolean",
                "valueIsVector",
                "valueIsColor",
                "valueIsTransform",
                "valueIsJson",
                "valueIsLink",
                "valueIsError",
                "valueIsView",

                "viewIsObject",
                "viewIsObjectWhiteboard",
                "viewIsObjectStreamboard",
                "viewIsObjectUserboard",
                "viewIsObjectTextboard",
                "viewIsObjectHolo",
                "viewIsObjectImage",
                "viewIsObjectPdf",
                "viewIsObjectVideo",
                "viewIsObjectArTracker",
                "viewIsObjectScript",

                "viewIsPart",
                "viewIsPartTransform",
                "viewIsPartMesh",
                "viewIsPartLight",
                "viewIsPartHoloRoot",
                "viewIsPartImportTransform",

                "viewIsPartMaterial",
                "viewIsPartMaterialLit",
                "viewIsPartMaterialUnlit",
                "viewIsPartMaterialGlass",
                "viewIsPartMaterialParticleUnlit",

                "viewIsPartTexture",
                "viewIsPartVideoTexture",
                "viewIsPartParticles",
                "viewIsPartAnimation",
                "viewIsPartAudio",

                "viewIsAsset",

                "viewIsRoot",
                "viewIsRoom",
                "viewIsUsersCollection",
                "viewIsObjectsCollection",
                "viewIsAssetsCollection",
                "viewIsUser"
            });
        }



        /// <summary>
        /// Adapter between the engine's call convention and the typed predicate: the engine passes
        /// the this value and an argument array, and this method checks and unpacks them and turns
        /// the bool result into a script boolean.
        /// </summary>
        private JsValue valueIsNumberFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // __this is just this; thisObject is ignored. A detached call such as const f =
            // PropertyValue.valueIsNumber; f(1) still works, because the delegate was bound to
            // this instance when the ClrFunction was created.
            var __this = this;
            // Starts null and is assigned before any use, because the zero-argument case throws
            // first.
            JsValue v = null;

            // Only a call with no arguments at all throws. Passing undefined explicitly counts as
            // an argument, so valueIsNumber(undefined) returns false instead of throwing.
            if (arguments.Length == 0)
            {
                // The message interpolates the argument count, which is always 0 on this path.
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsNumber(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            // Only the first argument is used; valueIsNumber(1, "x") returns true and ignores "x".
            v = arguments[0];

            // Returns the static JsBoolean.True and JsBoolean.False instances rather than
            // allocating new values for each call.
            if (!__this.valueIsNumber(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Same adapter shape for valueIsString: valueIsString("a") yields true, valueIsString(1)
        /// yields false, and valueIsString() throws the argument-count exception.
        /// </summary>
        private JsValue valueIsStringFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsString(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsString(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsBoolean; valueIsBoolean(false) yields true because the test is on the
        /// value's type, not on whether it is truthy.
        /// </summary>
        private JsValue valueIsBooleanFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsBoolean(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsBoolean(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsVector; the Float4 helper's answer passes straight through, and the
        /// wrapper adds only the argument-count check.
        /// </summary>
        private JsValue valueIsVectorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsVector(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsVector(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsColor; arguments[0] is read only after the length check, so an empty
        /// call never indexes the array.
        /// </summary>
        private JsValue valueIsColorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsColor(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsColor(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsTransform; the engine's this value plays no part in the result.
        /// </summary>
        private JsValue valueIsTransformFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsTransform(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsTransform(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsJson; valueIsJson({}) yields true, while valueIsJson("{}") yields
        /// false, because a JSON text held in a string is not an object.
        /// </summary>
        private JsValue valueIsJsonFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsJson(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsJson(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsLink; PropertyIdConverters makes the decision, and this wrapper only
        /// checks the argument count and wraps the result.
        /// </summary>
        private JsValue valueIsLinkFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsLink(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsLink(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsError; no try block is present, so any exception thrown during the
        /// test propagates to the calling script.
        /// </summary>
        private JsValue valueIsErrorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsError(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsError(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for valueIsView; valueIsView(null) and valueIsView(undefined) both give false,
        /// since neither engine value is a PropertyView.
        /// </summary>
        private JsValue valueIsViewFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueIsView(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.valueIsView(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }



        /// <summary>
        /// Adapter for viewIsObject; a non-view argument short-circuits to false inside
        /// viewIsObject, so the cast to PropertyView there is never tried on such input.
        /// </summary>
        private JsValue viewIsObjectFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObject(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObject(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectWhiteboard; exceptions from reading the view's properties are
        /// not caught here and reach the script.
        /// </summary>
        private JsValue viewIsObjectWhiteboardFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectWhiteboard(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectWhiteboard(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectStreamboard; nothing is cached between calls, so each call
        /// re-reads type and objecttype from the view's current state.
        /// </summary>
        private JsValue viewIsObjectStreamboardFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectStreamboard(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectStreamboard(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectUserboard; extra arguments are ignored, so
        /// viewIsObjectUserboard(view, true) behaves like viewIsObjectUserboard(view).
        /// </summary>
        private JsValue viewIsObjectUserboardFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectUserboard(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectUserboard(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectTextboard; the exception message embeds the signature text,
        /// which tells a script author which predicate was called without an argument.
        /// </summary>
        private JsValue viewIsObjectTextboardFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectTextboard(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectTextboard(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectHolo; a part view with parttype "holoroot" returns false here,
        /// because the object chain fails at the type check.
        /// </summary>
        private JsValue viewIsObjectHoloFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectHolo(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectHolo(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectImage; a number or string argument returns false after a single
        /// CLR type test.
        /// </summary>
        private JsValue viewIsObjectImageFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectImage(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectImage(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectPdf; within this class, this wrapper is the only caller of
        /// viewIsObjectPdf.
        /// </summary>
        private JsValue viewIsObjectPdfFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectPdf(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectPdf(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectVideo; like every wrapper here, it returns JsBoolean.True or
        /// JsBoolean.False and never undefined.
        /// </summary>
        private JsValue viewIsObjectVideoFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectVideo(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectVideo(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectArTracker; script calls it by its mixed-case name, while the
        /// compared value is the lower-case "artracker".
        /// </summary>
        private JsValue viewIsObjectArTrackerFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectArTracker(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectArTracker(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectScript, the last of the object-subtype wrappers; it uses the
        /// same argument handling as the others.
        /// </summary>
        private JsValue viewIsObjectScriptFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectScript(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectScript(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }



        /// <summary>
        /// Adapter for viewIsPart; an object view returns false, since type must be "part".
        /// </summary>
        private JsValue viewIsPartFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPart(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPart(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartTransform; three conditions are checked in order (is a view, type
        /// "part", parttype "transformpart"), and the first one that fails ends the evaluation.
        /// </summary>
        private JsValue viewIsPartTransformFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartTransform(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartTransform(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartMesh; viewIsPartMesh(view) is true only when the view's parttype
        /// reads "meshpart" at call time.
        /// </summary>
        private JsValue viewIsPartMeshFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartMesh(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartMesh(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartLight; a non-part view costs at most one "type" read before false
        /// is returned.
        /// </summary>
        private JsValue viewIsPartLightFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartLight(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartLight(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartHoloRoot; viewIsObjectHolo on the same view gives false whenever
        /// this gives true, since the two require different type strings.
        /// </summary>
        private JsValue viewIsPartHoloRootFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartHoloRoot(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartHoloRoot(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartImportTransform; calling it with no argument throws, while calling
        /// it with a non-view value returns false.
        /// </summary>
        private JsValue viewIsPartImportTransformFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartImportTransform(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartImportTransform(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartMaterial; true for any material part, whichever of the four shader
        /// predicates also holds.
        /// </summary>
        private JsValue viewIsPartMaterialFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartMaterial(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartMaterial(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartMaterialLit, the deepest chain in this class: up to four checks
        /// and three string reads before true is returned.
        /// </summary>
        private JsValue viewIsPartMaterialLitFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartMaterialLit(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartMaterialLit(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartMaterialUnlit; a particle-unlit material returns false here and
        /// true from viewIsPartMaterialParticleUnlit.
        /// </summary>
        private JsValue viewIsPartMaterialUnlitFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartMaterialUnlit(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartMaterialUnlit(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartMaterialGlass; the shader string is read only for views that
        /// already passed the material test.
        /// </summary>
        private JsValue viewIsPartMaterialGlassFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartMaterialGlass(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartMaterialGlass(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartMaterialParticleUnlit; it is unrelated to viewIsPartParticles,
        /// which tests parttype rather than shader.
        /// </summary>
        private JsValue viewIsPartMaterialParticleUnlitFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartMaterialParticleUnlit(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartMaterialParticleUnlit(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartTexture; for a view with parttype "videotexture" this returns
        /// true, and so does viewIsPartVideoTexture.
        /// </summary>
        private JsValue viewIsPartTextureFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartTexture(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartTexture(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartVideoTexture; for parttype "texture" this returns false while
        /// viewIsPartTexture returns true.
        /// </summary>
        private JsValue viewIsPartVideoTextureFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartVideoTexture(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartVideoTexture(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartParticles; true only for part views whose parttype is "particles".
        /// </summary>
        private JsValue viewIsPartParticlesFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartParticles(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartParticles(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartAnimation; the argument is forwarded unchanged and the bool result
        /// is mapped to a script boolean.
        /// </summary>
        private JsValue viewIsPartAnimationFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartAnimation(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartAnimation(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsPartAudio, the last of the part-family wrappers.
        /// </summary>
        private JsValue viewIsPartAudioFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsPartAudio(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsPartAudio(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }



        /// <summary>
        /// Adapter for viewIsAsset; assets at any id pass, unlike viewIsAssetsCollection, which
        /// matches one container id.
        /// </summary>
        private JsValue viewIsAssetFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsAsset(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsAsset(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }



        /// <summary>
        /// Adapter for viewIsRoot; for the root view this returns true without any type string
        /// being read.
        /// </summary>
        private JsValue viewIsRootFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsRoot(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsRoot(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsRoom; any view other than the one at PropertyDefs.RoomGlobals returns
        /// false.
        /// </summary>
        private JsValue viewIsRoomFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsRoom(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsRoom(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsUsersCollection; the comparison is on AbsoluteId, so the contents of
        /// the view are never inspected.
        /// </summary>
        private JsValue viewIsUsersCollectionFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsUsersCollection(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsUsersCollection(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsObjectsCollection; an object view returns false here unless its id
        /// also equals PropertyDefs.ObjectsContainer.
        /// </summary>
        private JsValue viewIsObjectsCollectionFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsObjectsCollection(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsObjectsCollection(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsAssetsCollection; like the other id-based wrappers, it depends only on
        /// the container id of the view passed in.
        /// </summary>
        private JsValue viewIsAssetsCollectionFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsAssetsCollection(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsAssetsCollection(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }

        /// <summary>
        /// Adapter for viewIsUser, the last predicate; a user view passes here but fails
        /// viewIsUsersCollection unless its id equals PropertyDefs.UsersGlobals.
        /// </summary>
        private JsValue viewIsUserFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var __this = this;
            JsValue v = null;

            if (arguments.Length == 0)
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'viewIsUser(Jint.Native.JsValue)' ({arguments.Length} provided).");
            }

            v = arguments[0];

            if (!__this.viewIsUser(v))
            {
                return JsBoolean.False;
            }
            else
            {
                return JsBoolean.True;
            }
        }



    }
}
