/*
 * Carries statistics for one session. These include counters from client and server in two nested
 * Stats messages, packet counts, ping figures, certificates, a version message, codec version
 * numbers, an address, bandwidth, time counters and flags. Optional scalar fields use nullable
 * backing stores with ShouldSerialize and Reset methods: an absent value reads as 0 or false while
 * its presence stays visible. Message-typed and array fields use null for absence instead. The
 * constructor creates only the certificate list, so the other collections and nested messages
 * start out null.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"UserStats")]
    public class UserStats : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Fields this contract does not declare are stored in the extension object, which is
        /// created on demand here. This lets them survive a read-then-write round trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public UserStats() {
            // Certificates gets a list here because its setter is private and callers can only add
            // to it. CeltVersions and the nested messages get no such default.
            Certificates = new global::System.Collections.Generic.List<byte[]>();
        }

        /// <summary>
        /// Stats groups four uint counters, each with its own presence flag. In a partial report
        /// the missing counters read 0, while ShouldSerialize shows they were never sent.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"Stats")]
        public class Stats : global::ProtoBuf.IExtensible {
            private global::ProtoBuf.IExtension __pbn__extensionData;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            private uint? __pbn__Good;
            /// <summary>
            /// Counters are uint varints. Values under 128 take one byte, and the largest,
            /// 4294967295, takes five.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"good", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Good {
                get => __pbn__Good ?? default;
                set => __pbn__Good = value;
            }
            public bool ShouldSerializeGood() => __pbn__Good != null;
            /// <summary>
            /// ResetGood and the other Reset methods set the backing field to null. After that,
            /// ShouldSerialize returns false and the field is left out of the next serialization.
            /// </summary>
            public void ResetGood() => __pbn__Good = null;

            private uint? __pbn__Late;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"late", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Late {
                get => __pbn__Late ?? default;
                set => __pbn__Late = value;
            }
            public bool ShouldSerializeLate() => __pbn__Late != null;
            public void ResetLate() => __pbn__Late = null;

            private uint? __pbn__Lost;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Lost {
                get => __pbn__Lost ?? default;
                set => __pbn__Lost = value;
            }
            public bool ShouldSerializeLost() => __pbn__Lost != null;
            public void ResetLost() => __pbn__Lost = null;

            private uint? __pbn__Resync;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"resync", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Resync {
                get => __pbn__Resync ?? default;
                set => __pbn__Resync = value;
            }
            public bool ShouldSerializeResync() => __pbn__Resync != null;
            public void ResetResync() => __pbn__Resync = null;
        }
        private uint? __pbn__Session;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Session {
            // Session reads 0 when unset. Use ShouldSerializeSession to tell an absent session
            // from session 0.
            get => __pbn__Session ?? default;
            set => __pbn__Session = value;
        }
        public bool ShouldSerializeSession() => __pbn__Session != null;
        public void ResetSession() => __pbn__Session = null;

        private bool? __pbn__StatsOnly;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"stats_only", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool StatsOnly {
            // StatsOnly reads false both when unset and when set to false. Only
            // ShouldSerializeStatsOnly separates those two cases.
            get => __pbn__StatsOnly ?? default;
            set => __pbn__StatsOnly = value;
        }
        public bool ShouldSerializeStatsOnly() => __pbn__StatsOnly != null;
        public void ResetStatsOnly() => __pbn__StatsOnly = null;

        /// <summary>
        /// Each byte array in Certificates is written as its own length-delimited entry under field
        /// 3, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"certificates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<byte[]> Certificates { get; private set; }

        /// <summary>
        /// FromClient and FromServer are embedded Stats messages. Null means absent and is not
        /// written, and no fallback instance is created, so readers must check for null before
        /// reading counters.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"from_client", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::MumbleProto.UserStats.Stats FromClient { get; set; }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"from_server", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::MumbleProto.UserStats.Stats FromServer { get; set; }

        private uint? __pbn__UdpPackets;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"udp_packets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint UdpPackets {
            // Packet counts are uint varints and read 0 when absent.
            get => __pbn__UdpPackets ?? default;
            set => __pbn__UdpPackets = value;
        }
        public bool ShouldSerializeUdpPackets() => __pbn__UdpPackets != null;
        public void ResetUdpPackets() => __pbn__UdpPackets = null;

        private uint? __pbn__TcpPackets;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"tcp_packets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint TcpPackets {
            get => __pbn__TcpPackets ?? default;
            set => __pbn__TcpPackets = value;
        }
        public bool ShouldSerializeTcpPackets() => __pbn__TcpPackets != null;
        public void ResetTcpPackets() => __pbn__TcpPackets = null;

        private float? __pbn__UdpPingAvg;
        /// <summary>
        /// Ping values use FixedSize, so each float always takes four bytes on the wire, whatever
        /// its value. An absent one reads as 0f, which is also a valid value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"udp_ping_avg", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float UdpPingAvg {
            get => __pbn__UdpPingAvg ?? default;
            set => __pbn__UdpPingAvg = value;
        }
        public bool ShouldSerializeUdpPingAvg() => __pbn__UdpPingAvg != null;
        public void ResetUdpPingAvg() => __pbn__UdpPingAvg = null;

        private float? __pbn__UdpPingVar;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"udp_ping_var", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float UdpPingVar {
            // UdpPingVar and the two TCP ping fields use the same four-byte encoding. Each is
            // optional on its own, so one may arrive without the others.
            get => __pbn__UdpPingVar ?? default;
            set => __pbn__UdpPingVar = value;
        }
        public bool ShouldSerializeUdpPingVar() => __pbn__UdpPingVar != null;
        public void ResetUdpPingVar() => __pbn__UdpPingVar = null;

        private float? __pbn__TcpPingAvg;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"tcp_ping_avg", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float TcpPingAvg {
            get => __pbn__TcpPingAvg ?? default;
            set => __pbn__TcpPingAvg = value;
        }
        public bool ShouldSerializeTcpPingAvg() => __pbn__TcpPingAvg != null;
        public void ResetTcpPingAvg() => __pbn__TcpPingAvg = null;

        private float? __pbn__TcpPingVar;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"tcp_ping_var", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float TcpPingVar {
            get => __pbn__TcpPingVar ?? default;
            set => __pbn__TcpPingVar = value;
        }
        public bool ShouldSerializeTcpPingVar() => __pbn__TcpPingVar != null;
        public void ResetTcpPingVar() => __pbn__TcpPingVar = null;

        /// <summary>
        /// Version is an embedded message of type MumbleProto.Version, and it is null when absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::MumbleProto.Version Version { get; set; }

        /// <summary>
        /// CeltVersions is a repeated signed field using TwosComplement, so a negative entry such
        /// as -1 takes ten bytes. The array is not created in the constructor and may be null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, Name=@"celt_versions", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] CeltVersions { get; set; }

        private byte[] __pbn__Address;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"address", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] Address {
            // Address has no fallback and returns null when absent. The setter stores the caller's
            // array, not a copy.
            get => __pbn__Address;
            set => __pbn__Address = value;
        }
        public bool ShouldSerializeAddress() => __pbn__Address != null;
        public void ResetAddress() => __pbn__Address = null;

        private uint? __pbn__Bandwidth;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"bandwidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Bandwidth {
            // Bandwidth, Onlinesecs and Idlesecs all read 0 when unset. A reported 0 and a missing
            // value look the same except through their ShouldSerialize methods.
            get => __pbn__Bandwidth ?? default;
            set => __pbn__Bandwidth = value;
        }
        public bool ShouldSerializeBandwidth() => __pbn__Bandwidth != null;
        public void ResetBandwidth() => __pbn__Bandwidth = null;

        private uint? __pbn__Onlinesecs;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"onlinesecs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Onlinesecs {
            get => __pbn__Onlinesecs ?? default;
            set => __pbn__Onlinesecs = value;
        }
        public bool ShouldSerializeOnlinesecs() => __pbn__Onlinesecs != null;
        public void ResetOnlinesecs() => __pbn__Onlinesecs = null;

        private uint? __pbn__Idlesecs;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"idlesecs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Idlesecs {
            get => __pbn__Idlesecs ?? default;
            set => __pbn__Idlesecs = value;
        }
        public bool ShouldSerializeIdlesecs() => __pbn__Idlesecs != null;
        public void ResetIdlesecs() => __pbn__Idlesecs = null;

        private bool? __pbn__StrongCertificate;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"strong_certificate", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool StrongCertificate {
            // StrongCertificate and Opus read false when unset. ResetStrongCertificate and
            // ResetOpus clear presence instead of storing false.
            get => __pbn__StrongCertificate ?? default;
            set => __pbn__StrongCertificate = value;
        }
        public bool ShouldSerializeStrongCertificate() => __pbn__StrongCertificate != null;
        public void ResetStrongCertificate() => __pbn__StrongCertificate = null;

        private bool? __pbn__Opus;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"opus", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Opus {
            get => __pbn__Opus ?? default;
            set => __pbn__Opus = value;
        }
        public bool ShouldSerializeOpus() => __pbn__Opus != null;
        public void ResetOpus() => __pbn__Opus = null;
    }
}
