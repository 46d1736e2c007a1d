/*
 * Turns a scripted property declaration into a live property definition on the container in the
 * scripting system's property tree that holds the declaration's resolved id. Initialize defines
 * the property once and keeps the returned disposable as the hook. UpdateDeclaration disposes that
 * hook and defines the property again from the new declaration. Shutdown disposes the hook and
 * clears it.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using System;
using System.Text.Json.Nodes;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.Decls
{
    public class ScriptedPropertyDeclaration : IScriptLiveComponent
    {
        private readonly ScriptingSystem sys;
        /// <summary>
        /// Stored already resolved, so AppliesToPropertyId resolves its argument too before
        /// comparing the two ids.
        /// </summary>
        private readonly PropertyId propId;
        private AnyPropertyDeclaration decl;

        /// <summary>
        /// Disposable returned by the container's Define call; null means nothing has been
        /// established yet, which Initialize checks.
        /// </summary>
        private IDisposable declarationHook;
        
        public ScriptedPropertyDeclaration(ScriptingSystem sys, PropertyId propId, AnyPropertyDeclaration decl)
        {
            this.sys = sys;
            this.decl = decl;

            this.propId = sys.ResolvePropertyId(propId);
        }
        
        
        
        public bool AppliesToPropertyId(PropertyId pid)
        {
            return propId == sys.ResolvePropertyId(pid);
        }

        public void Initialize(ILiveScript scriptContext)
        {
            // Repeated Initialize calls return here, so the property is not defined a second time.
            if (declarationHook != null)
                return;
            
            DoEstablishDeclaration();
        }

        private void DoEstablishDeclaration()
        {
            // The container is looked up again on every call, so a redefinition goes to whichever
            // container currently holds the id.
            var container = sys.PropertiesRoot.SearchForContainerForProperty(propId);
            
            switch (decl.ValueTypeCase)
            {
                case AnyPropertyDeclaration.ValueTypeOneofCase.Scalar:
                    declarationHook = container.DefineScalarProperty(propId.MainId(),
                        decl.Scalar.Default,
                        decl.Scalar.Meta.FromPb());
                    break;
                case AnyPropertyDeclaration.ValueTypeOneofCase.String:
                    declarationHook = container.DefineStringProperty(propId.MainId(),
                        decl.String.Default,
                        decl.String.Meta.FromPb());
                    break;
                case AnyPropertyDeclaration.ValueTypeOneofCase.Link:
                    declarationHook = container.DefineLinkProperty(propId.MainId(),
                        new PropertyId(decl.Link.Default),
                        decl.Link.Meta.FromPb());
                    break;
                case AnyPropertyDeclaration.ValueTypeOneofCase.Vector:
                    declarationHook = container.DefineVectorProperty(propId.MainId(),
                        decl.Vector.Default.FromPb(),
                        decl.Vector.Meta.FromPb());
                    break;
                case AnyPropertyDeclaration.ValueTypeOneofCase.Color:
                    declarationHook = container.DefineColorProperty(propId.MainId(),
                        decl.Color.Default.FromPb(),
                        decl.Color.Meta.FromPb());
                    break;
                // Preset declarations define no property here and leave the hook unassigned.
                case AnyPropertyDeclaration.ValueTypeOneofCase.Preset:
                    break;
                case AnyPropertyDeclaration.ValueTypeOneofCase.Boolean:
                    declarationHook = container.DefineBooleanProperty(propId.MainId(),
                        decl.Boolean.Default,
                        decl.Boolean.Meta.FromPb());
                    break;
                case AnyPropertyDeclaration.ValueTypeOneofCase.Json:
                    // If the default JSON fails to convert, the property is still defined, with a
                    // null default, rather than the whole declaration failing.
                    JsonObject jsonObj;
                    try
                    {
                        jsonObj = decl.Json.DefaultJson.ToJson();
                    }
                    catch (Exception) //Protect against parse issues
                    {
                        jsonObj = null;
                    }
                    declarationHook = container.DefineJsonProperty(propId.MainId(), jsonObj,
                        decl.Json.Meta.FromPb());
                    break;
                case AnyPropertyDeclaration.ValueTypeOneofCase.Transform:
                    // The transform is defined with no default; the declared default is then
                    // applied as an ordinary value update at content-assigned priority, using a
                    // generator translated from the declaration.
                    declarationHook = container.DefineTransformProperty(propId.MainId(), null, decl.Transform.Meta.FromPb());
                    var defValProp = container.GetTransformProperty(propId.MainId());
                    defValProp.UpdateValue(WellKnownAssignmentIds.ContentAssigned,
                        WellKnownAssignmentIds.ContentAssignedPriority, TransformSetGeneratorTranslator.ToGenerator(decl.Transform.Default));
                    break;
                default:
                    break;
            }
        }

        
        /// <summary>
        /// Leaves the definition in place; only Shutdown and UpdateDeclaration dispose it.
        /// </summary>
        public void Terminate()
        {
        }
        
        public void Shutdown()
        {
            declarationHook?.Dispose();
            // Clearing the hook lets a later Initialize establish the declaration again.
            declarationHook = null;
        }

        
        public void UpdateDeclaration(AnyPropertyDeclaration anyPropertyDeclaration)
        {
            // Disposes the current definition before redefining. A null hook is skipped, so
            // calling this before Initialize simply establishes the property.
            declarationHook?.Dispose();
            decl = anyPropertyDeclaration;
            
            //Re-assert all component hooks
            DoEstablishDeclaration();
        }
    }
}
