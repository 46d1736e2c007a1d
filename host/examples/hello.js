import { cav, out } from "@velletra/runtime";

cav.setup(() => ({ greeting: "hello" }), p => out.log(p.greeting + " from " + cav.runContext.currentPath), p => out.log("bye"), "hello");
cav.on({ synced: false }).valueScalar("counter").then(e => out.log("counter is now " + e.value));
cav.prop.declareScalarProperty("counter", { default: 0 });
