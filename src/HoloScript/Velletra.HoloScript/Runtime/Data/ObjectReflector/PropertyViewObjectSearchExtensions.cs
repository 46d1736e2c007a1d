/*
 * Extension methods for walking a PropertySetManager tree: they locate the objects, users and
 * assets containers and yield the children that carry a given context type, pair or filter such
 * sequences by string properties, attach change hooks to property values, and answer
 * transform-hierarchy questions by following "parent" link properties between containers. The
 * sequence methods are lazy and chain, for example AllObjects().OfObjectType(...), so no lookup
 * runs until enumeration. Every string and link read goes through GetStringOf or GetLinkOf, which
 * turn a missing or errored value into null. The transform queries resolve each parent link with
 * SearchForContainer from the node that holds the link.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Data
{
    public static class PropertyViewObjectSearchExtensions
    {
        /// <summary>
        /// Climbs to PropertyId.Root first, so any manager in the tree works as the starting point;
        /// as an iterator, neither lookup runs until the first MoveNext.
        /// </summary>
        public static IEnumerable<PropertySetManager> AllObjects(this PropertySetManager from)
        {
            PropertySetManager root = from.SearchForContainer(PropertyId.Root);
            PropertySetManager objects = root.SearchForContainer(JournalInterop.PropertyDefs.ObjectsContainer);

            // ToList copies the children into a separate list, so the loop does not enumerate
            // AllChildren itself even if the caller's handling of a yielded child changes it.
            foreach (PropertySetManager child in objects.AllChildren.Values.ToList())
                if (child.HasContextOfType<RootObjectPropertyContainerContext>())
                    yield return child;
        }

        /// <summary>
        /// Unlike AllObjects and AllAssets, this looks up UsersGlobals directly from the given
        /// manager rather than from the root, and it is called as a plain static method.
        /// </summary>
        public static IEnumerable<PropertySetManager> AllUsers(PropertySetManager from)
        {
            PropertySetManager usersGlob = from.SearchForContainer(JournalInterop.PropertyDefs.UsersGlobals);

            foreach (PropertySetManager child in usersGlob.AllChildren.Values.ToList())
                if (child.HasContextOfType<UserPropertyContainerContext>())
                    yield return child;
        }

        public static IEnumerable<PropertySetManager> AllAssets(this PropertySetManager from)
        {
            PropertySetManager root = from.SearchForContainer(PropertyId.Root);
            PropertySetManager assetsPropSetMan = root.SearchForContainer(JournalInterop.PropertyDefs.AssetsContainer);

            // The filter is an interface context, so any asset context implementing
            // IBaseAssetPropertyContext qualifies.
            foreach (PropertySetManager child in assetsPropSetMan.AllChildren.Values.ToList())
                if (child.HasContextOfType<IBaseAssetPropertyContext>())
                    yield return child;
        }

        /// <summary>
        /// The With methods pair each view with one string property, and the Of methods filter on
        /// it; in both, the string is null when the property is missing or errored, so predicates
        /// must accept null.
        /// </summary>
        public static IEnumerable<(PropertySetManager, string)> WithName(this IEnumerable<PropertySetManager> pvs)
        {
            return pvs.Select(pv => (pv, pv.GetName()));
        }

        public static IEnumerable<PropertySetManager> OfName(this IEnumerable<PropertySetManager> pvs, Predicate<string> pred)
        {
            return pvs.Where(pv => pred(pv.GetName()));
        }

        public static IEnumerable<(PropertySetManager, string)> WithType(this IEnumerable<PropertySetManager> pvs)
        {
            return pvs.Select(pv => (pv, pv.GetPropPathType()));
        }

        public static IEnumerable<PropertySetManager> OfType(this IEnumerable<PropertySetManager> pvs, Predicate<string> pred)
        {
            return pvs.Where(pv => pred(pv.GetPropPathType()));
        }

        public static IEnumerable<(PropertySetManager, string)> WithObjectType(this IEnumerable<PropertySetManager> pvs)
        {
            return pvs.Select(pv => (pv, pv.GetObjectType()));
        }

        public static IEnumerable<PropertySetManager> OfObjectType(this IEnumerable<PropertySetManager> pvs, Predicate<string> pred)
        {
            return pvs.Where(pv => pred(pv.GetObjectType()));
        }

        public static IEnumerable<(PropertySetManager, string)> WithPartType(this IEnumerable<PropertySetManager> pvs)
        {
            return pvs.Select(pv => (pv, pv.GetPartType()));
        }

        public static IEnumerable<PropertySetManager> OfPartType(this IEnumerable<PropertySetManager> pvs, Predicate<string> pred)
        {
            return pvs.Where(pv => pred(pv.GetPartType()));
        }

        /// <summary>
        /// Yields the direct children whose "type" string equals "part": a child typed "part" is
        /// yielded, while one typed "object" or with no type property is skipped; this reads the
        /// current value directly rather than through GetStringOf.
        /// </summary>
        public static IEnumerable<PropertySetManager> AllComponentsOf(this PropertySetManager ob)
        {
            PropertySetManager contBlockPropMan = ob;

            foreach (PropertySetManager child in contBlockPropMan.AllChildren.Values.ToList())
            {
                IStringProperty fld = child.GetStringProperty("type");
                if (fld != null && fld.Current.Value.Value == "part")
                    yield return child;
            }
        }

        /// <summary>
        /// Each property name gets a cached relative PropertyId shared by its getter and its hook
        /// method, so both always address the same property.
        /// </summary>
        private static PropertyId relNamePropId = new PropertyId("name");
        public static string GetName(this PropertySetManager pv)
        {
            return pv.GetStringOf(relNamePropId);
        }
        public static IDisposable HookName(this PropertySetManager pv, Action hook)
        {
            return pv.HookProp(relNamePropId, hook);
        }

        private static PropertyId typeNamePropId = new PropertyId("type");
        public static string GetPropPathType(this PropertySetManager pv)
        {
            return pv.GetStringOf(typeNamePropId);
        }
        public static IDisposable HookPropPathType(this PropertySetManager pv, Action hook)
        {
            return pv.HookProp(typeNamePropId, hook);
        }

        private static PropertyId objectTypeNamePropId = new PropertyId("objecttype");
        public static string GetObjectType(this PropertySetManager pv)
        {
            return pv.GetStringOf(objectTypeNamePropId);
        }
        public static IDisposable HookObjectType(this PropertySetManager pv, Action hook)
        {
            return pv.HookProp(objectTypeNamePropId, hook);
        }

        private static PropertyId partTypeNamePropId = new PropertyId("parttype");
        public static string GetPartType(this PropertySetManager pv)
        {
            return pv.GetStringOf(partTypeNamePropId);
        }
        public static IDisposable HookPartType(this PropertySetManager pv, Action hook)
        {
            return pv.HookProp(partTypeNamePropId, hook);
        }

        private static PropertyId parentPropId = new PropertyId("parent");
        /// <summary>
        /// The result is a PropertyId path to the transform parent, not a container; callers
        /// compare its last segment or resolve it with SearchForContainer.
        /// </summary>
        public static PropertyId GetParentId(this PropertySetManager cont)
        {
            return cont.GetLinkOf(parentPropId);
        }
        public static IDisposable HookParentId(this PropertySetManager pv, Action hook)
        {
            return pv.HookProp(parentPropId, hook);
        }

        /// <summary>
        /// Returns null in two cases, no string value found or a current value carrying an Error,
        /// and otherwise the stored string.
        /// </summary>
        public static string GetStringOf(this PropertySetManager pv, PropertyId pid)
        {
            var val_val = pv.SearchForStringValue(pid).Value;
            if (val_val == null)
                return null;

            if (val_val.Current.Value.Error != null)
                return null;

            return val_val.Current.Value.Value;
        }
        /// <summary>
        /// Same null rules as GetStringOf, applied to a link value.
        /// </summary>
        public static PropertyId GetLinkOf(this PropertySetManager pv, PropertyId pid)
        {
            var val_val = pv.SearchForLinkValue(pid).Value;
            if (val_val == null)
                return null;

            if (val_val.Current.Value.Error != null)
                return null;

            return val_val.Current.Value.Value;
        }

        public static IDisposable HookProp(this PropertySetManager pv, string prop, Action hook)
        {
            // The string overload builds a relative id from the name, then defers to
            // HookPropertyValue on the generic value that BindSubHook supplies.
            return pv.SearchForGenericValue(PropertyId.FromRelativeStack(prop)).BindSubHook(gv => gv.HookPropertyValue(hook));
        }

        public static IDisposable HookProp(this PropertySetManager pv, PropertyId pid, Action hook)
        {
            return pv.SearchForGenericValue(pid).BindSubHook(gv => gv.HookPropertyValue(hook));
        }


        /// <summary>
        /// Dispatches on the value's element type so the typed Current can be hooked; eight types
        /// are handled, and any other type returns null instead of a subscription.
        /// </summary>
        public static IDisposable HookPropertyValue(this IPropertyValue pv, Action hook)
        {
            if (pv is IPropertyValue<double> floatVal)
            {
                return floatVal.Current.Hook(hook);
            }
            else if (pv is IPropertyValue<string> strVal)
            {
                return strVal.Current.Hook(hook);
            }
            else if (pv is IPropertyValue<PropertyId> linkVal)
            {
                return linkVal.Current.Hook(hook);
            }
            else if (pv is IPropertyValue<Base.Math.Float4> vecVal)
            {
                return vecVal.Current.Hook(hook);
            }
            else if (pv is IPropertyValue<Base.Math.Color4F> colorVal)
            {
                return colorVal.Current.Hook(hook);
            }
            else if (pv is IPropertyValue<bool> boolVal)
            {
                return boolVal.Current.Hook(hook);
            }
            else if (pv is IPropertyValue<TransformComplete> tcVal)
            {
                return tcVal.Current.Hook(hook);
            }
            else if (pv is IPropertyValue<System.Text.Json.Nodes.JsonObject> jsonVal)
            {
                return jsonVal.Current.Hook(hook);
            }

            return null;
        }

        /// <summary>
        /// Compares only the last segment of the parent link with maybeParent's Id: a link ending
        /// in C matches a parent whose Id is C, whatever the earlier segments are; a null link
        /// gives false.
        /// </summary>
        public static bool IsViewATransformChildOf(this PropertySetManager query, PropertySetManager maybeParent)
        {
            PropertyId parStack = query.GetParentId();
            return !Equals(parStack, null) && parStack.Last() == maybeParent.Id;
        }

        /// <summary>
        /// The first fast path checks the container hierarchy, not the link, and the second makes
        /// every view count as a descendant of itself.
        /// </summary>
        public static bool IsViewATransformDescendentOf(this PropertySetManager query, PropertySetManager maybeAncestor)
        {
            // Fast path, if the view parent IS the container, that's trivially true
            if (query.Parent == maybeAncestor)
                return true; //quick outtie

            // Computed once before the loop, because each step of the walk compares against it.
            PropertyId maybeAncestorId = maybeAncestor.AbsoluteId;

            // Other fast path, see if the absolute id matches the container
            if (query.AbsoluteId == maybeAncestorId)
                return true;

            //Otherwise, we have a dirty one we've gotta walk up the chain to find out..
            PropertySetManager currTrac = query;
            PropertyId currTracParStack = currTrac.GetParentId();
            // The walk ends at a null or Empty parent link and returns false there. Example: Q
            // links to P and P links to R; with R as the ancestor, the first step finds P, no
            // match, and the second finds R and returns true.
            while (!Equals(currTracParStack, null) && !Equals(currTracParStack, PropertyId.Empty))
            {
                // The link is resolved relative to the current node, so each hop's link path is
                // read from that node.
                PropertySetManager currParent = currTrac.SearchForContainer(currTracParStack);
                if (currParent.AbsoluteId == maybeAncestorId)
                    return true;

                currTrac = currParent;
                currTracParStack = currTrac.GetParentId();
            }

            return false;
        }

        /// <summary>
        /// Takes any view that represents a part of an object, and locates the container that is the root of that object.
        /// </summary>
        public static PropertySetManager FindObjectRoot(this PropertySetManager from)
        {
            //Find the component that has our object root..
            PropertySetManager foundObCont = (from.GetPropPathType() == "part") ? from.Parent : from; // Go to from's parent if from is a part

            // Only one step is taken: a part maps to its Parent, and any other view is returned
            // unchanged however deeply it is nested.
            return foundObCont;
        }

        public static PropertySetManager FindTransformParent(this PropertySetManager from)
        {
            PropertyId parStack = from.GetParentId();
            // A null link and an Empty link both mean no transform parent and yield null.
            if (Equals(parStack, null) || Equals(parStack, PropertyId.Empty))
                return null;

            return from.SearchForContainer(parStack);
        }

        public static IEnumerable<PropertySetManager> FindTransformChildren(this PropertySetManager from, Func<PropertySetManager, bool> preFilter)
        {
            // Candidates are the part components of from's object root; a null preFilter accepts
            // all, and it runs before the link test, so it can skip that test for rejected parts.
            return FindObjectRoot(from)
                        .AllComponentsOf()
                        .Where(comp => preFilter?.Invoke(comp) ?? true)
                        .Where(comp => comp.IsViewATransformChildOf(from));
        }

        public static IEnumerable<PropertySetManager> FindTransformDescendents(this PropertySetManager from, Func<PropertySetManager, bool> preFilter)
        {
            // Each surviving candidate may walk its own parent chain. Through the fast paths, a
            // part whose container Parent is from always matches, and from itself matches when it
            // is one of the parts.
            return FindObjectRoot(from)
                        .AllComponentsOf()
                        .Where(comp => preFilter?.Invoke(comp) ?? true)
                        .Where(comp => comp.IsViewATransformDescendentOf(from));
        }
    }
}
