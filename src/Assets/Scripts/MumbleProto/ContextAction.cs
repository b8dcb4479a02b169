/*
 * Carries a required action string plus two optional uint fields whose presence is tracked apart
 * from their values. A sender can name a session, a channel, both or neither.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"ContextAction")]
    public class ContextAction : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private uint? __pbn__Session;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Session {
            // Session reads 0 when unset, and 0 is also a value that can be set.
            // ShouldSerializeSession shows whether the field is present, and ResetSession makes it
            // absent again; ChannelId works the same way.
            get => __pbn__Session ?? default;
            set => __pbn__Session = value;
        }
        public bool ShouldSerializeSession() => __pbn__Session != null;
        public void ResetSession() => __pbn__Session = null;

        private uint? __pbn__ChannelId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ChannelId {
            get => __pbn__ChannelId ?? default;
            set => __pbn__ChannelId = value;
        }
        public bool ShouldSerializeChannelId() => __pbn__ChannelId != null;
        public void ResetChannelId() => __pbn__ChannelId = null;

        /// <summary>
        /// Action is a plain auto-property with no fallback, so it stays null until it is assigned
        /// or read from the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"action")]
        public string Action { get; set; }
    }
}
