/*
 * Defines protobuf-net message contracts for a version report, a tunneled packet, login
 * credentials, ping statistics, a rejection, a session sync, channel removal and state, and user
 * removal. Most optional scalar and string fields keep their value in a nullable backing field so
 * that "never set" differs from "set to zero or empty". Getters fall back to a default,
 * ShouldSerializeX returns true once a value is stored, and ResetX returns the field to unset.
 * Members marked IsRequired use plain auto-properties with no presence tracking, and every class
 * keeps fields it does not declare in an extension object through IExtensible.
 */
namespace MumbleProto
{
	/// <summary>
	/// Reports a version number plus release, OS and OS version strings; each of the four members
	/// can be independently present or absent.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Version : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Extension storage for incoming field numbers this contract does not declare;
		/// GetExtensionObject creates it on demand when asked with createIfMissing true.
		/// </summary>
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// Null means the field was never set or was reset; the nullable type is what lets
		/// ShouldSerializeversion tell an explicit 0 from an absent value.
		/// </summary>
		private uint? __pbn__version;
		private string __pbn__Release;
		private string __pbn__Os;
		private string __pbn__OsVersion;

		[global::ProtoBuf.ProtoMember(1)]
		public uint version
		{
			// Example: on a new instance the backing field is null, so this returns 0 and
			// ShouldSerializeversion is false; after assigning 0 it still returns 0, but the field
			// is now written out.
			get { return __pbn__version ?? default(uint); }
			set { __pbn__version = value; }
		}
		/// <summary>
		/// protobuf-net looks up ShouldSerialize methods by member name, so renaming the property
		/// without renaming this method detaches the presence check.
		/// </summary>
		public bool ShouldSerializeversion() => __pbn__version != null;
		public void Resetversion() => __pbn__version = null;

		[global::ProtoBuf.ProtoMember(2, Name = @"release")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Release
		{
			// Unset reads as "" rather than null, so callers can use the value directly; assigning
			// null puts the field back to unset.
			get { return __pbn__Release ?? ""; }
			set { __pbn__Release = value; }
		}
		public bool ShouldSerializeRelease() => __pbn__Release != null;
		public void ResetRelease() => __pbn__Release = null;

		[global::ProtoBuf.ProtoMember(3, Name = @"os")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Os
		{
			get { return __pbn__Os ?? ""; }
			set { __pbn__Os = value; }
		}
		public bool ShouldSerializeOs() => __pbn__Os != null;
		public void ResetOs() => __pbn__Os = null;

		[global::ProtoBuf.ProtoMember(4, Name = @"os_version")]
		[global::System.ComponentModel.DefaultValue("")]
		public string OsVersion
		{
			get { return __pbn__OsVersion ?? ""; }
			set { __pbn__OsVersion = value; }
		}
		public bool ShouldSerializeOsVersion() => __pbn__OsVersion != null;
		public void ResetOsVersion() => __pbn__OsVersion = null;
		/// <summary>
		/// Implemented explicitly, so the extension hook is reachable only through an IExtensible
		/// reference, not as a public member of the message.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Wraps one opaque packet as a byte array so it can travel inside this message stream.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class UDPTunnel : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;

		/// <summary>
		/// Required, so there is no nullable backing field or ShouldSerialize method; a null array
		/// here is not treated as absent by this class.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name = @"packet", IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.Default)]
		public byte[] Packet { get; set; }

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Carries login details: name, password, a list of tokens, supported codec versions and a flag
	/// for one codec.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Authenticate : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		private string __pbn__Username;
		private string __pbn__Password;

		/// <summary>
		/// Tokens has a private setter, so it is created here; deserialization and callers add to
		/// this list instead of replacing it.
		/// </summary>
		public Authenticate()
		{
			Tokens = new global::System.Collections.Generic.List<string>();
		}

		[global::ProtoBuf.ProtoMember(1, Name = @"username")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Username
		{
			get { return __pbn__Username ?? ""; }
			set { __pbn__Username = value; }
		}
		public bool ShouldSerializeUsername() => __pbn__Username != null;
		public void ResetUsername() => __pbn__Username = null;

		[global::ProtoBuf.ProtoMember(2, Name = @"password")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Password
		{
			get { return __pbn__Password ?? ""; }
			set { __pbn__Password = value; }
		}
		public bool ShouldSerializePassword() => __pbn__Password != null;
		public void ResetPassword() => __pbn__Password = null;

		/// <summary>
		/// Each string in the list is written as a separate entry under field 3; an empty list
		/// writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, Name = @"tokens")]
		public global::System.Collections.Generic.List<string> Tokens { get; private set; }

		/// <summary>
		/// Repeated integers held as an array that stays null until something assigns it; the rest
		/// of the class applies no presence check to it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name = @"celt_versions")]
		public int[] CeltVersions { get; set; }

		/// <summary>
		/// The nullable field sits next to its property instead of with the other backing fields,
		/// but it behaves the same way: null means absent.
		/// </summary>
		private bool? __pbn__Opus;
		[global::ProtoBuf.ProtoMember(5, Name = @"opus", IsRequired = false)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Opus
		{
			// Unset reads as false, so ShouldSerializeOpus is the only way to tell an explicit
			// false from absence.
			get { return __pbn__Opus ?? default(bool); }
			set { __pbn__Opus = value; }
		}
		public bool ShouldSerializeOpus() => __pbn__Opus != null;
		public void ResetOpus() => __pbn__Opus = null;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Carries a timestamp, packet counters and latency statistics; each of the eleven fields is
	/// tracked separately, so a sender can fill only a subset.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Ping : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// A 64-bit timestamp, while the counters below use 32-bit unsigned values.
		/// </summary>
		private ulong? __pbn__Timestamp;
		private uint? __pbn__Good;
		private uint? __pbn__Late;
		private uint? __pbn__Lost;
		private uint? __pbn__Resync;
		private uint? __pbn__UdpPackets;
		private uint? __pbn__TcpPackets;
		private float? __pbn__UdpPingAvg;
		private float? __pbn__UdpPingVar;
		private float? __pbn__TcpPingAvg;
		private float? __pbn__TcpPingVar;

		[global::ProtoBuf.ProtoMember(1, Name = @"timestamp")]
		public ulong Timestamp
		{
			get { return __pbn__Timestamp ?? default(ulong); }
			set { __pbn__Timestamp = value; }
		}
		public bool ShouldSerializeTimestamp() => __pbn__Timestamp != null;
		public void ResetTimestamp() => __pbn__Timestamp = null;

		/// <summary>
		/// Counters read as 0 when absent, so a missing field and an actual count of zero look the
		/// same unless ShouldSerializeGood is checked.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name = @"good")]
		public uint Good
		{
			get { return __pbn__Good ?? default(uint); }
			set { __pbn__Good = value; }
		}
		public bool ShouldSerializeGood() => __pbn__Good != null;
		public void ResetGood() => __pbn__Good = null;

		[global::ProtoBuf.ProtoMember(3, Name = @"late")]
		public uint Late
		{
			get { return __pbn__Late ?? default(uint); }
			set { __pbn__Late = value; }
		}
		public bool ShouldSerializeLate() => __pbn__Late != null;
		public void ResetLate() => __pbn__Late = null;

		[global::ProtoBuf.ProtoMember(4, Name = @"lost")]
		public uint Lost
		{
			get { return __pbn__Lost ?? default(uint); }
			set { __pbn__Lost = value; }
		}
		public bool ShouldSerializeLost() => __pbn__Lost != null;
		public void ResetLost() => __pbn__Lost = null;

		[global::ProtoBuf.ProtoMember(5, Name = @"resync")]
		public uint Resync
		{
			get { return __pbn__Resync ?? default(uint); }
			set { __pbn__Resync = value; }
		}
		public bool ShouldSerializeResync() => __pbn__Resync != null;
		public void ResetResync() => __pbn__Resync = null;

		[global::ProtoBuf.ProtoMember(6, Name = @"udp_packets")]
		public uint UdpPackets
		{
			get { return __pbn__UdpPackets ?? default(uint); }
			set { __pbn__UdpPackets = value; }
		}
		public bool ShouldSerializeUdpPackets() => __pbn__UdpPackets != null;
		public void ResetUdpPackets() => __pbn__UdpPackets = null;

		[global::ProtoBuf.ProtoMember(7, Name = @"tcp_packets")]
		public uint TcpPackets
		{
			get { return __pbn__TcpPackets ?? default(uint); }
			set { __pbn__TcpPackets = value; }
		}
		public bool ShouldSerializeTcpPackets() => __pbn__TcpPackets != null;
		public void ResetTcpPackets() => __pbn__TcpPackets = null;

		/// <summary>
		/// The average and variance fields are single-precision floats; absent values read as 0.0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, Name = @"udp_ping_avg")]
		public float UdpPingAvg
		{
			get { return __pbn__UdpPingAvg ?? default(float); }
			set { __pbn__UdpPingAvg = value; }
		}
		public bool ShouldSerializeUdpPingAvg() => __pbn__UdpPingAvg != null;
		public void ResetUdpPingAvg() => __pbn__UdpPingAvg = null;

		[global::ProtoBuf.ProtoMember(9, Name = @"udp_ping_var")]
		public float UdpPingVar
		{
			get { return __pbn__UdpPingVar ?? default(float); }
			set { __pbn__UdpPingVar = value; }
		}
		public bool ShouldSerializeUdpPingVar() => __pbn__UdpPingVar != null;
		public void ResetUdpPingVar() => __pbn__UdpPingVar = null;

		[global::ProtoBuf.ProtoMember(10, Name = @"tcp_ping_avg")]
		public float TcpPingAvg
		{
			get { return __pbn__TcpPingAvg ?? default(float); }
			set { __pbn__TcpPingAvg = value; }
		}
		public bool ShouldSerializeTcpPingAvg() => __pbn__TcpPingAvg != null;
		public void ResetTcpPingAvg() => __pbn__TcpPingAvg = null;

		[global::ProtoBuf.ProtoMember(11, Name = @"tcp_ping_var")]
		public float TcpPingVar
		{
			get { return __pbn__TcpPingVar ?? default(float); }
			set { __pbn__TcpPingVar = value; }
		}
		public bool ShouldSerializeTcpPingVar() => __pbn__TcpPingVar != null;
		public void ResetTcpPingVar() => __pbn__TcpPingVar = null;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Carries a rejection category and a reason text; both are optional.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Reject : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// The enum is nullable so that absence differs from an explicit None.
		/// </summary>
		private RejectType? __pbn__Type;
		private string __pbn__Reason;

		[global::ProtoBuf.ProtoMember(1, Name = @"type")]
		[global::System.ComponentModel.DefaultValue(RejectType.None)]
		public RejectType Type
		{
			// Absent reads as None, which is 0, matching the DefaultValue attribute above.
			get { return __pbn__Type ?? RejectType.None; }
			set { __pbn__Type = value; }
		}
		public bool ShouldSerializeType() => __pbn__Type != null;
		public void ResetType() => __pbn__Type = null;

		[global::ProtoBuf.ProtoMember(2, Name = @"reason")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Reason
		{
			get { return __pbn__Reason ?? ""; }
			set { __pbn__Reason = value; }
		}
		public bool ShouldSerializeReason() => __pbn__Reason != null;
		public void ResetReason() => __pbn__Reason = null;

		/// <summary>
		/// Values are the numbers written on the wire, so reordering or renumbering members changes
		/// what peers decode.
		/// </summary>
		[global::ProtoBuf.ProtoContract()]
		public enum RejectType
		{
			/// <summary>
			/// Zero is the fallback value that Type returns when nothing was set.
			/// </summary>
			None = 0,
			WrongVersion = 1,
			InvalidUsername = 2,
			WrongUserPW = 3,
			WrongServerPW = 4,
			UsernameInUse = 5,
			ServerFull = 6,
			NoCertificate = 7,
			AuthenticatorFail = 8
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Carries a session number, a bandwidth limit, a welcome text and a permission value for the
	/// connection.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class ServerSync : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		private uint? __pbn__Session;
		private uint? __pbn__MaxBandwidth;
		private string __pbn__WelcomeText;
		/// <summary>
		/// Permissions is a 64-bit unsigned value; the getter returns 0 when absent.
		/// </summary>
		private ulong? __pbn__Permissions;

		[global::ProtoBuf.ProtoMember(1, Name = @"session")]
		public uint Session
		{
			get { return __pbn__Session ?? default(uint); }
			set { __pbn__Session = value; }
		}
		public bool ShouldSerializeSession() => __pbn__Session != null;
		public void ResetSession() => __pbn__Session = null;

		[global::ProtoBuf.ProtoMember(2, Name = @"max_bandwidth")]
		public uint MaxBandwidth
		{
			get { return __pbn__MaxBandwidth ?? default(uint); }
			set { __pbn__MaxBandwidth = value; }
		}
		public bool ShouldSerializeMaxBandwidth() => __pbn__MaxBandwidth != null;
		public void ResetMaxBandwidth() => __pbn__MaxBandwidth = null;

		[global::ProtoBuf.ProtoMember(3, Name = @"welcome_text")]
		[global::System.ComponentModel.DefaultValue("")]
		public string WelcomeText
		{
			get { return __pbn__WelcomeText ?? ""; }
			set { __pbn__WelcomeText = value; }
		}
		public bool ShouldSerializeWelcomeText() => __pbn__WelcomeText != null;
		public void ResetWelcomeText() => __pbn__WelcomeText = null;

		[global::ProtoBuf.ProtoMember(4, Name = @"permissions")]
		public ulong Permissions
		{
			get { return __pbn__Permissions ?? default(ulong); }
			set { __pbn__Permissions = value; }
		}
		public bool ShouldSerializePermissions() => __pbn__Permissions != null;
		public void ResetPermissions() => __pbn__Permissions = null;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Holds only the identifier of the channel to remove.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class ChannelRemove : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Kept for unknown fields even though the message declares just one member.
		/// </summary>
		private global::ProtoBuf.IExtension __pbn__extensionData;

		// Remove a channel

		[global::ProtoBuf.ProtoMember(1, Name = @"channel_id", IsRequired = true)]
		public uint ChannelId { get; set; }
		/// <summary>
		/// Same explicit extension hook as the other messages.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Describes a channel: identifier, parent, name, description, link lists, flags, ordering, a
	/// description hash and a user limit, each optional.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class ChannelState : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// ChannelId is optional here, unlike in ChannelRemove, so an absent ID reads as 0.
		/// </summary>
		private uint? __pbn__ChannelId;
		private uint? __pbn__Parent;
		private string __pbn__Name;
		private string __pbn__Description;
		private bool? __pbn__Temporary;
		private int? __pbn__Position;
		private byte[] __pbn__DescriptionHash;
		private uint? __pbn__MaxUsers;

		[global::ProtoBuf.ProtoMember(1, Name = @"channel_id")]
		public uint ChannelId
		{
			get { return __pbn__ChannelId ?? default(uint); }
			set { __pbn__ChannelId = value; }
		}
		public bool ShouldSerializeChannelId() => __pbn__ChannelId != null;
		public void ResetChannelId() => __pbn__ChannelId = null;

		[global::ProtoBuf.ProtoMember(2, Name = @"parent")]
		public uint Parent
		{
			get { return __pbn__Parent ?? default(uint); }
			set { __pbn__Parent = value; }
		}
		public bool ShouldSerializeParent() => __pbn__Parent != null;
		public void ResetParent() => __pbn__Parent = null;

		[global::ProtoBuf.ProtoMember(3, Name = @"name")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Name
		{
			get { return __pbn__Name ?? ""; }
			set { __pbn__Name = value; }
		}
		public bool ShouldSerializeName() => __pbn__Name != null;
		public void ResetName() => __pbn__Name = null;

		/// <summary>
		/// Three separate link arrays are kept: the full set, additions and removals; each stays
		/// null until assigned and none depends on the others.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name = @"links")]
		public uint[] Links { get; set; }

		[global::ProtoBuf.ProtoMember(5, Name = @"description")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Description
		{
			get { return __pbn__Description ?? ""; }
			set { __pbn__Description = value; }
		}
		public bool ShouldSerializeDescription() => __pbn__Description != null;
		public void ResetDescription() => __pbn__Description = null;

		[global::ProtoBuf.ProtoMember(6, Name = @"links_add")]
		public uint[] LinksAdds { get; set; }

		[global::ProtoBuf.ProtoMember(7, Name = @"links_remove")]
		public uint[] LinksRemoves { get; set; }

		/// <summary>
		/// Unset reads as false; only ShouldSerializeTemporary shows whether the flag was sent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, Name = @"temporary")]
		[global::System.ComponentModel.DefaultValue(false)]
		public bool Temporary
		{
			get { return __pbn__Temporary ?? default(bool); }
			set { __pbn__Temporary = value; }
		}
		public bool ShouldSerializeTemporary() => __pbn__Temporary != null;
		public void ResetTemporary() => __pbn__Temporary = null;

		/// <summary>
		/// Signed, unlike the other numeric channel fields; absent reads as 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, Name = @"position")]
		[global::System.ComponentModel.DefaultValue(0)]
		public int Position
		{
			get { return __pbn__Position ?? default(int); }
			set { __pbn__Position = value; }
		}
		public bool ShouldSerializePosition() => __pbn__Position != null;
		public void ResetPosition() => __pbn__Position = null;

		/// <summary>
		/// byte[] is already nullable, so there is no fallback: the getter returns null when
		/// absent, unlike the string properties, which return "".
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, Name = @"description_hash")]
		public byte[] DescriptionHash
		{
			get { return __pbn__DescriptionHash; }
			set { __pbn__DescriptionHash = value; }
		}
		public bool ShouldSerializeDescriptionHash() => __pbn__DescriptionHash != null;
		public void ResetDescriptionHash() => __pbn__DescriptionHash = null;

		/// <summary>
		/// Absent reads as 0, so check ShouldSerializeMaxUsers before reading 0 as a real limit.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, Name = @"max_users")]
		public uint MaxUsers
		{
			get { return __pbn__MaxUsers ?? default(uint); }
			set { __pbn__MaxUsers = value; }
		}
		public bool ShouldSerializeMaxUsers() => __pbn__MaxUsers != null;
		public void ResetMaxUsers() => __pbn__MaxUsers = null;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}

	/// <summary>
	/// Identifies a removed user session, with an optional actor, reason text and ban flag.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class UserRemove : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		private uint? __pbn__Actor;
		private string __pbn__Reason;
		private bool? __pbn__Ban;

		/// <summary>
		/// Required, so it is a plain auto-property; a new instance holds 0 here until it is
		/// assigned.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name = @"session", IsRequired = true)]
		public uint Session { get; set; }

		/// <summary>
		/// Actor uses the same presence pattern; an absent actor reads as 0, which looks the same
		/// as an explicit 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name = @"actor")]
		public uint Actor
		{
			get { return __pbn__Actor ?? default(uint); }
			set { __pbn__Actor = value; }
		}
		public bool ShouldSerializeActor() => __pbn__Actor != null;
		public void ResetActor() => __pbn__Actor = null;

		[global::ProtoBuf.ProtoMember(3, Name = @"reason")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Reason
		{
			get { return __pbn__Reason ?? ""; }
			set { __pbn__Reason = value; }
		}
		public bool ShouldSerializeReason() => __pbn__Reason != null;
		public void ResetReason() => __pbn__Reason = null;

		/// <summary>
		/// This flag carries no DefaultValue attribute, unlike Temporary, but presence still comes
		/// from the nullable backing field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name = @"ban")]
		public bool Ban
		{
			get { return __pbn__Ban ?? default(bool); }
			set { __pbn__Ban = value; }
		}
		public bool ShouldSerializeBan() => __pbn__Ban != null;
		public void ResetBan() => __pbn__Ban = null;
		/// <summary>
		/// Field numbers in the ProtoMember attributes define the wire format, so changing them
		/// breaks exchange with peers that use the existing numbers.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}
}
