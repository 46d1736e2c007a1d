/*
 * Builds the default sub-generators of a script-defined custom generator function from a
 * JavaScript description, and passes sub-generator values back into script. The constructor reads
 * an object whose keys are scalar, string, link, vector, color, bool, json and transform. Each of
 * those holds named entries, and every valid entry becomes a generator entry with metadata and a
 * default generator. The entries are sorted by their order value and kept in two index-aligned
 * lists: generator entries and field names. BuildSubGensJsValue later uses those lists to evaluate
 * supplied or default sub-generators into a JS object keyed by field name. IsAssignable defers to
 * an optional predicate, and subclasses supply the function itself through AcquireFunction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.HoloScript.Runtime;
using Velletra.HoloScript.Runtime.PV;

using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Json;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Acts both as the factory and as the generator function, so one instance carries the parsed
    /// defaults and the assignability check.
    /// </summary>
    public abstract class AScriptedCustomGeneratorFunction<T, TMetadata> : 
        Velletra.Comm.Prop.Gen.ICustomGeneratorFunctionFactory<T, TMetadata>,
        Velletra.Comm.Prop.Gen.ICustomGeneratorFunction<T>
    {
        /// <summary>
        /// Its Engine converts JS values while parsing and creates the JS objects returned to
        /// script, so it must be set before either runs.
        /// </summary>
        protected ScriptingSystem sys;

        /// <summary>
        /// May be null, in which case every metadata value is accepted.
        /// </summary>
        private Func<TMetadata, bool> assignableFn;

        public List<CustomGeneratorSubGenEntry> DefaultGenerators { get { return defaultGenerators; } }
        /// <summary>
        /// Replaced as a whole by the constructor's parse; index i here always matches index i of
        /// subGeneratorFieldNames.
        /// </summary>
        protected List<CustomGeneratorSubGenEntry> defaultGenerators = new List<CustomGeneratorSubGenEntry>();
        /// <summary>
        /// Holds the JS property name for each default generator, in the same sorted order.
        /// </summary>
        protected List<string> subGeneratorFieldNames = new List<string>();

        public GeneratorTypeMetadata TypeMeta { get; }

        /// <summary>
        /// Subclasses hand out the concrete function through the ref parameter.
        /// </summary>
        public abstract void AcquireFunction(ref ICustomFunction<T> fn);

        public virtual IEnumerable<IGenerator> DefaultDependencies
        {
            get
            {
                // The projection is lazy, so each enumeration reads whatever list
                // defaultGenerators refers to at that moment.
                return defaultGenerators.Select(g => g.generator);
            }
        }

        public AScriptedCustomGeneratorFunction(
            ScriptingSystem sys, 
            Func<TMetadata, bool> assignableFn, 
            JsValue defaultGenerators,
            GeneratorTypeMetadata typeMeta)
        {
            // Assigned first because ConstructDefaultSubGensFromJs reads sys.Engine during
            // conversion.
            this.sys = sys;
            this.assignableFn = assignableFn;
            ConstructDefaultSubGensFromJs(defaultGenerators);
            TypeMeta = typeMeta;
        }

        /// <summary>
        /// The eight category blocks repeat one pattern. They read an own object property for the
        /// category, walk its string keys, drop values the matching converter rejects, and fill in
        /// metadata and a constant default when the script omits them.
        /// </summary>
        private void ConstructDefaultSubGensFromJs(JsValue depsv)
        {
            // Undefined, null or a primitive such as a number leaves both lists empty, so the
            // function has no sub-generators.
            if (depsv.IsUndefined())
                return;

            if (depsv.IsObject() == false)
                return;

            var depso = (ObjectInstance)depsv;

            // Each tuple holds the sort order, the JS field name and the built entry, so all three
            // stay together through sorting.
            var unordered = new List<Tuple<double, string, CustomGeneratorSubGenEntry>>();
            // A category that is missing, inherited or not an object is skipped without error.
            if (depso.HasOwnProperty("scalar") == true && depso.Get("scalar").IsObject())
            {
                var scalar = depso.Get("scalar").AsObject();
                // Keys are requested as strings, and the IsString check below still guards the
                // cast to a C# string.
                foreach (var k in scalar.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = scalar.Get(k);
                        // Entries that fail the shape check are dropped silently rather than
                        // reported.
                        if (ScriptedGeneratorScalarSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorScalarSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            // A missing order sorts as 0. Without metadata the key becomes the
                            // name, for example key "speed" gives Name "speed" and Description
                            // "Scalar Parameter 'speed'". Without a default value the generator is
                            // a constant 0.
                            unordered.Add(Tuple.Create(v2.order ?? 0, kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.ScalarProp.ScalarGeneratorMetadata { Name = kstr, Description = $"Scalar Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.ScalarProp.ScalarGeneratorConst(0) : Velletra.Comm.Prop.ScalarProp.ScalarPropertyConverter.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }
            // Same pattern as scalar. The fallback default is a constant empty string.
            if (depso.HasOwnProperty("string") == true && depso.Get("string").IsObject())
            {
                var str = depso.Get("string").AsObject();
                foreach (var k in str.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = str.Get(k);
                        if (ScriptedGeneratorStringSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorStringSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            unordered.Add(Tuple.Create(v2.order ?? 0, kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.StringProp.StringGeneratorMetadata { Name = kstr, Description = $"String Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.StringProp.StringGeneratorConst("") : Velletra.Comm.Prop.StringProp.StringPropertyConverter.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }
            // The fallback default links to a property id built from an empty string.
            if (depso.HasOwnProperty("link") == true && depso.Get("link").IsObject())
            {
                var link = depso.Get("link").AsObject();
                foreach (var k in link.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = link.Get(k);
                        if (ScriptedGeneratorLinkSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorLinkSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            unordered.Add(Tuple.Create(v2.order ?? 0, kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.LinkProp.LinkGeneratorMetadata { Name = kstr, Description = $"Link Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.LinkProp.LinkGeneratorConst(new Comm.Prop.PropertyId("")) : Velletra.Comm.Prop.LinkProp.LinkPropertyConverter.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }
            // The fallback default is a constant vector at Float4.Origin.
            if (depso.HasOwnProperty("vector") == true && depso.Get("vector").IsObject())
            {
                var vector = depso.Get("vector").AsObject();
                foreach (var k in vector.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = vector.Get(k);
                        if (ScriptedGeneratorVectorSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorVectorSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            unordered.Add(Tuple.Create(v2.order ?? 0, kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.VectorProp.VectorGeneratorMetadata { Name = kstr, Description = $"Vector Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.VectorProp.VectorGeneratorConst(Velletra.Base.Math.Float4.Origin) : Velletra.Comm.Prop.VectorProp.VectorPropertyConverter.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }
            // The fallback default is a constant black color.
            if (depso.HasOwnProperty("color") == true && depso.Get("color").IsObject())
            {
                var color = depso.Get("color").AsObject();
                foreach (var k in color.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = color.Get(k);
                        if (ScriptedGeneratorColorSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorColorSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            // The explicit double cast makes this tuple match the list's
                            // Tuple<double, string, entry> element type, which the other
                            // categories produce without a cast.
                            unordered.Add(Tuple.Create((double)(v2.order ?? 0), kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.ColorProp.ColorGeneratorMetadata { Name = kstr, Description = $"Color Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.ColorProp.ColorGeneratorConst(Velletra.Base.Math.Color4F.Black) : Velletra.Comm.Prop.ColorProp.ColorPropertyConverter.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }
            // The @ prefix lets the C# keyword bool serve as a local name.
            if (depso.HasOwnProperty("bool") == true && depso.Get("bool").IsObject())
            {
                var @bool = depso.Get("bool").AsObject();
                foreach (var k in @bool.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = @bool.Get(k);
                        if (ScriptedGeneratorBooleanSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorBooleanSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            unordered.Add(Tuple.Create(v2.order ?? 0, kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.BoolProp.BooleanGeneratorMetadata { Name = kstr, Description = $"Boolean Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.BoolProp.BooleanGeneratorConst(false) : Velletra.Comm.Prop.BoolProp.BooleanPropertyConverter.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }
            // The fallback default is a constant JSON text of an empty object.
            if (depso.HasOwnProperty("json") == true && depso.Get("json").IsObject())
            {
                var json = depso.Get("json").AsObject();
                foreach (var k in json.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = json.Get(k);
                        if (ScriptedGeneratorJsonSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorJsonSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            unordered.Add(Tuple.Create(v2.order ?? 0, kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.JsonProp.JsonGeneratorMetadata { Name = kstr, Description = $"Json Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.JsonProp.JsonGeneratorConst("{}") : Velletra.Comm.Prop.JsonProp.JsonPropertyConverter.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }
            // The fallback default is an SRT generator built from two constant origin vectors and
            // a uniform-or-vector generator of Float4.Ones.
            if (depso.HasOwnProperty("transform") == true && depso.Get("transform").IsObject())
            {
                var transform = depso.Get("transform").AsObject();
                foreach (var k in transform.GetOwnPropertyKeys(Types.String))
                {
                    if (k.IsString())
                    {
                        var kstr = k.AsString();
                        var v = transform.Get(k);
                        if (ScriptedGeneratorTransformSubDependency_AutoJsConversions.JsIs(v))
                        {
                            var v2 = ScriptedGeneratorTransformSubDependency_AutoJsConversions.FromJs(v, sys.Engine);
                            unordered.Add(Tuple.Create(v2.order ?? 0, kstr, new CustomGeneratorSubGenEntry
                            {
                                meta = v2.meta?.FromPb() ?? new Velletra.Comm.Prop.TransformProp.TransformGeneratorMetadata { Name = kstr, Description = $"Transform Parameter '{kstr}'" },
                                generator = v2.defaultValue == null ? new Velletra.Comm.Prop.TransformProp.TransformSetGeneratorSrt(new Velletra.Comm.Prop.VectorProp.VectorGeneratorConst(Velletra.Base.Math.Float4.Origin), new Velletra.Comm.Prop.VectorProp.VectorGeneratorConst(Velletra.Base.Math.Float4.Origin), Velletra.Comm.Prop.VectorProp.VectorGeneratorBuilder.VectorOrUniformGen(Velletra.Base.Math.Float4.Ones)) : Velletra.Comm.Prop.TransformProp.TransformSetGeneratorTranslator.ToGenerator(v2.defaultValue),
                            }));
                        }
                    }
                }
            }

            // OrderBy is a stable sort, so equal orders keep insertion order: category order first
            // (scalar through transform), then key order within a category. For example, scalar
            // "a" with no order, string "b" with order -1 and color "c" with order 2 sort as b, a,
            // c.
            var ordered = unordered.OrderBy(e => e.Item1).ToList();
            // Both lists come from the same sorted list, so their indices line up.
            // BuildSubGensJsValue relies on that alignment.
            this.defaultGenerators = ordered.Select(e => e.Item3).ToList();
            this.subGeneratorFieldNames = ordered.Select(e => e.Item2).ToList();
        }

        /// <summary>
        /// The result always has one property per default generator. Extra entries in subgens are
        /// ignored, and missing trailing ones fall back to defaults; for example, with 3 defaults
        /// and a subgens list of 1, index 0 comes from subgens and indices 1 and 2 from defaults.
        /// </summary>
        protected ObjectInstance BuildSubGensJsValue(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx)
        {
            var obj = new JsObject(sys.Engine);
            // The loop bound comes from the defaults, not from subgens, so a longer subgens list
            // cannot index past subGeneratorFieldNames.
            for (int i = 0; i < defaultGenerators.Count; ++i)
            {
                var gen = i < subgens.Count ? subgens[i] : defaultGenerators[i];
                var prop = subGeneratorFieldNames[i];
                // Each generator is evaluated against ctx and converted to a JS value. Passing
                // true asks Jint to throw instead of ignoring a failed property assignment.
                obj.Set(prop, Velletra.HoloScript.Runtime.PV.AnyPropertyValueToJson.GenerateToJs(gen.generator, ctx, sys.Engine), true);
            }
            return obj;
        }

        public bool IsAssignable(TMetadata meta)
        {
            // With no predicate every metadata value counts as assignable.
            if (this.assignableFn == null)
                return true;
            return this.assignableFn(meta);
        }
    }
}
