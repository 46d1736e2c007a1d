// Stand-in for the platform's Velletra.Comm LiveTypes messages (plain enums, math conversions, protoc add-ons): written from src's callers.
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using Velletra.Base.Math;

namespace Velletra.Comm.Comm.LiveTypes
{
	public enum ObjectCategoryEnum { holo, image, pdf, video, script }
	public enum ObjectUsageEnum { standard, avatarBody, avatarHands, lighting, artracker, imageTag, texture, normalmap }
	public enum ObjectMemberAccess { None, Owner, Viewer }
	public enum ObjectMemberEntityType { User, Customer, System }

	public static class PbMathConversions
	{
		public static PbFloat2 ToPb(this Float2 v) => new PbFloat2 { X = v.X, Y = v.Y };
		public static PbFloat3 ToPb(this Float3 v) => new PbFloat3 { X = v.X, Y = v.Y, Z = v.Z };
		public static PbFloat4 ToPb(this Float4 v) => new PbFloat4 { X = v.X, Y = v.Y, Z = v.Z, W = v.W };
		public static PbColor4 ToPb(this Color4F v) => new PbColor4 { R = v.R, G = v.G, B = v.B, A = v.A };
		public static RepeatedField<PbFloat2> ToPb(this Float2[] v) => new RepeatedField<PbFloat2> { (v ?? new Float2[0]).Select(ToPb) };
		public static RepeatedField<PbFloat3> ToPb(this Float3[] v) => new RepeatedField<PbFloat3> { (v ?? new Float3[0]).Select(ToPb) };
		public static Float4 FromPb(this PbFloat4 v) => v == null ? new Float4() : new Float4(v.X, v.Y, v.Z, v.W);
		public static Color4F FromPb(this PbColor4 v) => v == null ? new Color4F() : new Color4F(v.R, v.G, v.B, v.A);
		internal static void Fill<T>(RepeatedField<T> f, IEnumerable<T> v) { if (ReferenceEquals(f, v)) return; f.Clear(); if (v != null) f.Add(v); }
	}

	public partial class PbFloat2
	{
		public static implicit operator PbFloat2(Float2 v) => v.ToPb();
	}

	public partial class OpLine2d
	{
		public static partial class Types
		{
			public partial class V1
			{
				public RepeatedField<PbFloat2> Points { get => PointsList; set => PbMathConversions.Fill(PointsList, value); }
			}
		}
	}

	public partial class OpLine3d
	{
		public static partial class Types
		{
			public partial class V1
			{
				public RepeatedField<PbFloat3> Points { get => PointsList; set => PbMathConversions.Fill(PointsList, value); }
				public RepeatedField<PbFloat3> Normals { get => NormalsList; set => PbMathConversions.Fill(NormalsList, value); }
			}
		}
	}

	public class OpUserAuthorityDataLive
	{
		readonly OpUserAuthorityData.Types.V1 Data;
		public OpUserAuthorityDataLive(OpUserAuthorityData op) => Data = op?.V1 ?? new OpUserAuthorityData.Types.V1();
		public OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum Event => Data.CoordinationEventType;
		public int Ordinal => Data.Ordinal;
		public UserAuthorityPayload Payload => Data.Payload;
		public string RequestorConnectionId => Data.RequestorConnectionId;
	}
}
