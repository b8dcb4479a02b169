/*
 * Groups an optional id with a list of Target entries, each naming sessions, a channel, a group
 * text and two flags. The outer constructor creates the Targets list, while each Target leaves its
 * Sessions array null until it is set. Optional scalar fields keep nullable backing stores, so
 * absence can be told from 0, an empty string or false.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"VoiceTarget")]
    public class VoiceTarget : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public VoiceTarget() {
            // Targets is created here because its setter is private. Callers add entries to this
            // list instead of assigning a new one.
            Targets = new global::System.Collections.Generic.List<global::MumbleProto.VoiceTarget.Target>();
        }

        [global::ProtoBuf.ProtoContract(Name=@"Target")]
        public class Target : global::ProtoBuf.IExtensible {
            private global::ProtoBuf.IExtension __pbn__extensionData;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            /// <summary>
            /// Sessions is a repeated uint field written one entry per element. It has no presence
            /// flag, and a null or empty array writes nothing.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint[] Sessions { get; set; }

            private uint? __pbn__ChannelId;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint ChannelId {
                // ChannelId reads 0 when unset. A Target with no channel and one naming channel 0
                // differ only in ShouldSerializeChannelId.
                get => __pbn__ChannelId ?? default;
                set => __pbn__ChannelId = value;
            }
            public bool ShouldSerializeChannelId() => __pbn__ChannelId != null;
            public void ResetChannelId() => __pbn__ChannelId = null;

            private string __pbn__Group;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"group", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Group {
                // Group reads as an empty string when unset. Assigning null through the setter has
                // the same effect as ResetGroup.
                get => __pbn__Group ?? "";
                set => __pbn__Group = value;
            }
            public bool ShouldSerializeGroup() => __pbn__Group != null;
            public void ResetGroup() => __pbn__Group = null;

            private bool? __pbn__Links;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"links", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool Links {
                // Links and Children read false when unset and are independent of each other and
                // of ChannelId. Nothing here checks that they are set only together with a
                // channel.
                get => __pbn__Links ?? default;
                set => __pbn__Links = value;
            }
            public bool ShouldSerializeLinks() => __pbn__Links != null;
            public void ResetLinks() => __pbn__Links = null;

            private bool? __pbn__Children;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"children", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool Children {
                get => __pbn__Children ?? default;
                set => __pbn__Children = value;
            }
            public bool ShouldSerializeChildren() => __pbn__Children != null;
            public void ResetChildren() => __pbn__Children = null;
        }
        private uint? __pbn__Id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Id {
            // Id reads 0 when unset. ShouldSerializeId tells an explicit 0 apart from an absent
            // id.
            get => __pbn__Id ?? default;
            set => __pbn__Id = value;
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        /// <summary>
        /// Each Target is written as an embedded message under field 2, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"targets")]
        public global::System.Collections.Generic.List<global::MumbleProto.VoiceTarget.Target> Targets { get; private set; }
    }
}
