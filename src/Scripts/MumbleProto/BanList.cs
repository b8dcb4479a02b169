/*
 * Defines the protobuf-net contract for a list of bans plus a query flag. Each ban is a nested
 * message with a required address and mask and optional text and duration fields. The constructor
 * creates the outer list. Optional fields in both types use nullable backing storage: getters
 * return an empty string, false or 0 when unset, ShouldSerialize methods report presence to the
 * serializer, and Reset methods clear it. Unknown fields in either message are kept in that
 * message's extension object.
 */
using System.Collections.Generic;
using global::ProtoBuf;
using global::System.ComponentModel;




namespace MumbleProto
{
    [global::ProtoBuf.ProtoContract(Name=@"BanList")]
    public class BanList : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Bans is created here so it is never null on a new instance. The setter is private, so
        /// entries are added to this list instead of assigning a new one.
        /// </summary>
        public BanList()
        {
            Bans = new List<BanEntry>();
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, Name=@"bans", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BanEntry> Bans { get; private set; }

        /// <summary>
        /// An unset Query reads false. Only ShouldSerializeQuery tells an absent flag from an
        /// explicit false, and an explicit false is still written.
        /// </summary>
        private bool? __pbn__Query;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"query", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Query
        {
            get { return __pbn__Query ?? false; }
            set { __pbn__Query = value; }
        }
        public bool ShouldSerializeQuery() => __pbn__Query != null;
        public void ResetQuery() => __pbn__Query = default(bool?);

        [global::ProtoBuf.ProtoContract(Name=@"BanEntry")]
        public class BanEntry : global::ProtoBuf.IExtensible
        {
          private global::ProtoBuf.IExtension __pbn__extensionData;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            /// <summary>
            /// Required byte array in a plain property. It reads null until assigned or decoded,
            /// and this code puts no length rule on it.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"address")]
            public byte[] Address { get; set; }
            /// <summary>
            /// Required and plain, so Mask is written on every serialization, even when it is 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mask")]
            public uint Mask { get; set; }

            /// <summary>
            /// Name, Hash, Reason and Start share one shape. Unset reads as an empty string, so an
            /// explicit "" is present and written, while the matching Reset method returns the
            /// field to absent.
            /// </summary>
            private string __pbn__Name;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Name
            {
              get { return __pbn__Name ?? ""; }
              set { __pbn__Name = value; }
            }
            public bool ShouldSerializeName() => __pbn__Name != null;
            public void ResetName() => __pbn__Name = null;

            private string __pbn__Hash;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hash", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Hash
            {
              get { return __pbn__Hash ?? ""; }
              set { __pbn__Hash = value; }
            }
            public bool ShouldSerializeHash() => __pbn__Hash != null;
            public void ResetHash() => __pbn__Hash = null;

            private string __pbn__Reason;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Reason
            {
              get { return __pbn__Reason ?? ""; }
              set { __pbn__Reason = value; }
            }
            public bool ShouldSerializeReason() => __pbn__Reason != null;
            public void ResetReason() => __pbn__Reason = null;
            
            /// <summary>
            /// Start is carried as text rather than as a number, and this contract applies no
            /// format to it.
            /// </summary>
            private string __pbn__Start;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"start", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Start
            {
              get { return __pbn__Start ?? ""; }
              set { __pbn__Start = value; }
            }
            public bool ShouldSerializeStart() => __pbn__Start != null;
            public void ResetStart() => __pbn__Start = null;

            /// <summary>
            /// An unset Duration reads 0, so ShouldSerializeDuration is needed to tell an absent
            /// duration from an explicit 0.
            /// </summary>
            private uint? __pbn__Duration;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Duration
            {
              get { return __pbn__Duration ?? default(uint); }
              set { __pbn__Duration = value; }
            }
            public bool ShouldSerializeDuration() => __pbn__Duration != null;
            public void ResetDuration() => __pbn__Duration = default(uint?);
        }
    }

}
