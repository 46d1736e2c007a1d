using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.TransformProp;
using Jint.Native.Function;
using System;

namespace Velletra.HoloScript.Runtime.Prop
{
    public partial class RuntimeProperties : Jint.Native.Object.ObjectInstance
    {
    }
}
