using System.Threading.Tasks;
using Xunit;
using Xunit.Abstractions;

namespace Velletra.HoloScript.Tests
{
    public class PropScratch
    {
        private readonly ITestOutputHelper log;
        public PropScratch(ITestOutputHelper log) { this.log = log; }

        [Fact]
        public async Task Scratch()
        {
            var t = new TestRoom();
            var lines = System.IO.File.ReadAllLines("/tmp/proptry/scratch.txt");
            foreach (var l in lines)
            {
                if (l.StartsWith("#adv ")) { t.Room.Advance(double.Parse(l.Substring(5))); log.WriteLine("advanced"); continue; }
                if (l.StartsWith("#playable ")) { var a=l.Split(' '); t.Room.PropertiesRoot.SearchForContainer(new Velletra.Comm.Prop.PropertyId(a[1])).AddContainerContext(new Velletra.Comm.Prop.ContainerContext.APlayableContainerContext(a.Length>2?a[2]:null, a.Length>3?a[3]:null)); continue; }
                if (l.StartsWith("#custom ")) { var a=l.Split(' '); var sp=(Velletra.Comm.Prop.IProperty<double>)t.Room.PropertiesRoot.SearchForScalarProperty(new Velletra.Comm.Prop.PropertyId(a[1]));
                    var subs=new System.Collections.Generic.List<Velletra.Comm.Prop.Gen.CustomGeneratorSubGenEntry>(); for(int i=3;i<a.Length;i++) subs.Add(new Velletra.Comm.Prop.Gen.CustomGeneratorSubGenEntry{generator=new Velletra.Comm.Prop.ScalarProp.ScalarGeneratorRef(new Velletra.Comm.Prop.PropertyId(a[i]))});
                    sp.UpdateValue("ui", 5, new Velletra.Comm.Prop.Gen.CustomFunctionGenerator<double>(a[2], subs)); continue; }
                if (l.StartsWith("#cs ")) { log.WriteLine(l); continue; }
                log.WriteLine("> " + l + "\n" + await t.Run(l));
            }
            log.WriteLine("OUTPUT:\n" + t.Output);
            log.WriteLine("JOURNAL:\n" + string.Join("\n", System.Linq.Enumerable.Select(t.Room.Journal.Operations, o => o.Id + " " + o.Op)));
        }
    }
}
