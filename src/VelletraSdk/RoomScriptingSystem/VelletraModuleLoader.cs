/*
 * Maps import specifiers to unique per-load module names for Jint. PushUniqueModuleName appends a
 * numbered name to a per-module stack. Resolve turns a specifier into the newest name still on
 * that stack, and PopModuleNameMap removes a name when its load ends.
 * GetDynamicResolvedLoadedModuleNameFor exposes the same map entry as an observable setting.
 */
using Jint;
using Jint.Native;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Velletra.Base.Settings;
using Jint.Runtime.Environments;
using System.Linq;
using System.Collections.Generic;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public class VelletraModuleLoader : IModuleLoader
    {
        readonly ScriptingSystem ss;

        /// <summary>
        /// Keyed by module name as returned by ImportToModuleName. Entries are never removed, only
        /// their stacks shrink.
        /// </summary>
        NotifyDictionary<string, ModuleMapEntry> loadedModuleMap = new();

        public VelletraModuleLoader(ScriptingSystem ss)
        {
            this.ss = ss;
        }

        public ResolvedSpecifier Resolve(string referencingModuleLocation, ModuleRequest moduleRequest)
        {
            var moduleName = ImportToModuleName(moduleRequest.Specifier);

            // A missing entry and an emptied stack both fall back to the plain module name.
            if (!loadedModuleMap.TryGetValue(moduleName, out var entry) || entry.stack.Count == 0)
            {
                return new ResolvedSpecifier(moduleRequest, moduleName, null, SpecifierType.Bare); // Module not found
            }

            // Last() picks the most recent push. After pushing "foo" twice, "foo/x" resolves to
            // "foo-1".
            return new ResolvedSpecifier(moduleRequest, entry.stack.Last(), null, SpecifierType.Bare);
        }

        Module IModuleLoader.LoadModule(Engine engine, ResolvedSpecifier resolved) => LoadModule(engine, resolved);
        public Module LoadModule(Engine engine, ResolvedSpecifier resolved)
        {
            return null;
        }

        public string PushUniqueModuleName(string moduleName)
        {
            if (!loadedModuleMap.TryGetValue(moduleName, out var me))
            {
                me = new();
                loadedModuleMap.Add(moduleName, me);
            }

            // The counter only grows, so "foo-0" is never reissued even after it is popped.
            var newModuleName = $"{moduleName}-{me.uniqCount++}";
            me.stack.Add(newModuleName);

            return newModuleName;
        }

        public void PopModuleNameMap(string moduleName, string loadedAsName)
        {
            if (loadedModuleMap.TryGetValue(moduleName, out var me))
            {
                // Removes the first matching name. If "foo-1" is popped, Resolve goes back to
                // "foo-0".
                me.stack.Remove(loadedAsName);
            }
        }


        public IReadonlySetting<string> GetDynamicResolvedLoadedModuleNameFor(string moduleName)
        {
            // When no entry exists for the name, the inner setting holds null. Otherwise it is
            // built from that entry's stack.
            return new NotifyDictionaryValueSetting<string, ModuleMapEntry>(loadedModuleMap, moduleName)
                .SubSettingReadonly(m => m == null ? new Setting<string>(null) : (IReadonlySetting<string>)new NotifyListTailSetting<string>(m.stack));
        }

        public static string ImportToModuleName(string import)
        {
            // Keeps the text before the first slash: "lodash/fp" becomes "lodash". For
            // "@scope/pkg/sub", the second slash is used instead, giving "@scope/pkg".
            var nextSlash = import.IndexOf('/');
            if (nextSlash == -1) return import; // no slash found

            if (import.StartsWith("@")) // organization module found, gather additional slash
                nextSlash = import.IndexOf('/', nextSlash + 1);

            // "@scope/pkg" has no second slash and is returned whole.
            if (nextSlash == -1) return import; // no second slash found (organization name only avail specifier)
            return import.Substring(0, nextSlash);
        }

        /// <summary>
        /// Per-name state: a counter for numbering and the stack of names currently pushed.
        /// </summary>
        private class ModuleMapEntry
        {
            public int uniqCount;
            public NotifyList<string> stack = new();
        }
    }
}
