/*
 * Turns JS-bound match options into a string predicate, built once per nominal value.
 */
using Velletra.Base.Core;
using Velletra.Comm.Prop;
using System;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Selectors {
    [JsBindInterface]
    public class ViewSelectorStringMatchOptions {
        [JsBindProperty] public bool? allowNonExact { get; set; } = false;
        [JsBindProperty] public bool? ignoreCase { get; set; } = false;
    }

    public static class ViewSelectorStringMatchOptionsExtension {
        public static Func<string, bool> BuildStringMatcher(this ViewSelectorStringMatchOptions ops, string nominal) {
            // A null options object or a null flag counts as false, so null ops gives an exact,
            // case-sensitive match; every returned predicate rejects a null input.
            if (ops?.allowNonExact == true) {
                if (ops?.ignoreCase == true) {
                    // Lowered once here: with nominal "Door" and both flags set, "FrontDOOR"
                    // matches.
                    var nominalLowerInv = nominal.ToLowerInvariant();
                    return s => s != null && s.ToLowerInvariant().Contains(nominalLowerInv);
                }

                return s => s != null && s.Contains(nominal);
            }
            else {
                if (ops?.ignoreCase == true) {
                    var nominalLowerInv = nominal.ToLowerInvariant();
                    return s => s != null && s.ToLowerInvariant() == nominalLowerInv;
                }

                return s => s != null && s == nominal;
            }
        }
    }
}
