/*
 * Exposes a ViewSelector to Jint scripts, turning the property paths it currently yields into
 * PropertyView objects. Each call resolves the paths again against the scripting system's
 * contextual property context. The plain and Editable variants differ only in whether an OpContext
 * is handed to each view. The user filters work only when the wrapped selector is a
 * ViewSelectorSourceUsers. Each one wraps the filtered selector in a new adapter, so filters can
 * be chained before resolving.
 */
using System;
using System.Linq;
using Velletra.Comm.Prop;
using Velletra.Comm;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Op;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Modules;
using System.Text.Json.Serialization;

namespace Velletra.HoloScript.Runtime.Selectors
{
    [JsBindObject]
    public partial class ViewSelectorJsAdapterUsers : ObjectInstance, IViewSelectorJs
    {
        /// <summary>
        /// Supplies the Jint engine and the runtime's contextual property context used on every
        /// resolve.
        /// </summary>
        private readonly ScriptingSystem ss;
        private readonly ViewSelector impl;
        public ViewSelector Impl => impl;

        /// <summary>
        /// Chains to the engine-taking constructor so this object belongs to the same Jint engine
        /// that builds the views.
        /// </summary>
        public ViewSelectorJsAdapterUsers(ScriptingSystem ss, ViewSelector impl) : this(ss.Engine)
        {
            this.ss = ss;
            this.impl = impl;
        }

        [JsBindMethod]
        public PropertyView[] computeViews()
        {
            // Alias of resolve(), so both script names return the same result.
            return resolve();
        }

        [JsBindMethod]
        public PropertyView[] resolve()
        {
            // Builds views without an OpContext, unlike resolveEditable. An empty enumeration
            // gives an empty array, not null.
            return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new PropertyView(psm, ss.Engine)).ToArray();
        }

        [JsBindMethod]
        public PropertyView[] resolveEditable(OpContext ops)
        {
            // Every view shares the one OpContext passed in by the script.
            return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new PropertyView(psm, ops, ss.Engine)).ToArray();
        }

        [JsBindMethod]
        public PropertyView first()
        {
            var path = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
            // Returns null to the script when the selector currently yields no path.
            return path == null ? null : new PropertyView(path, ss.Engine);
        }

        [JsBindMethod]
        public PropertyView firstEditable(OpContext ops)
        {
            var path = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
            return path == null ? null : new PropertyView(path, ops, ss.Engine);
        }

        [JsBindMethod]
        public ViewSelectorJsAdapterUnknownType map(Func<PropertyView, PropertyView[]> mapper, PropertyId[] trackedProperties = null)
        {
            // Delegates to the factory, because the mapper may return views that are not users, so
            // the result has an unknown type.
            return ViewSelectorJsFactory.map(ss, impl, mapper, trackedProperties);
        }
        /// <summary>
        /// Allows filtering of _ViewSelector_ results by their name.
        /// </summary>
        /// <exception cref="NotImplementedException">Only works on results from asUsers() with no other filters/operations.</exception>
        [JsBindMethod]
        public ViewSelectorJsAdapterUsers byName(string name, ViewSelectorStringMatchOptions ops = null)
        {
            // Filtering needs the bare source-users selector; any other selector, including one
            // produced by map(), throws instead.
            return impl is ViewSelectorSourceUsers sourceUsers ? new ViewSelectorJsAdapterUsers(ss, sourceUsers.WithByName(ops.BuildStringMatcher(name))) : throw new NotImplementedException("byName() not available on non source users. asUser() cannot be filtered as such.");
        }
        /// <summary>
        /// Allows filtering of _ViewSelector_ results by their user ID.
        /// </summary>
        /// <exception cref="NotImplementedException">Only works on results from asUsers() with no other filters/operations.</exception>
        [JsBindMethod]
        public ViewSelectorJsAdapterUsers byUserId(string id)
        {
            return impl is ViewSelectorSourceUsers sourceUsers ? new ViewSelectorJsAdapterUsers(ss, sourceUsers.WithByUserId(id)) : throw new NotImplementedException("byUserId() not available on non source users. asUser() cannot be filtered as such.");
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterUsers byConnectionId(string id)
        {
            return impl is ViewSelectorSourceUsers sourceUsers ? new ViewSelectorJsAdapterUsers(ss, sourceUsers.WithByConnectionId(id)) : throw new NotImplementedException("byConnectionId() not available on non source users. asUser() cannot be filtered as such.");
        }

        [JsBindMethod]
        public ViewSelectorJsAdapterUsers when(Func<PropertyView, bool> predicate, PropertyId[] trackedProperties = null)
        {
            // The predicate sees each path wrapped as a PropertyView. When trackedProperties is
            // null, no hooks are registered. Otherwise each listed property is hooked and one
            // disposable is returned per hook.
            return impl is ViewSelectorSourceUsers sourceUsers ? new ViewSelectorJsAdapterUsers(ss, sourceUsers.WithFilter(psm => predicate(new PropertyView(psm, ss.Engine)), (psm, hook) => trackedProperties?.Select(tp => psm.HookProp(tp, hook)) ?? Enumerable.Empty<IDisposable>())) : throw new NotImplementedException("when() not available on non source users. asUser() cannot be filtered as such.");
        }
    }
}
