/*
 * Carries an optional channel id, an optional uint permission value and an optional flag. Each has
 * a nullable backing store, so the serializer and callers can tell unset fields from zero or
 * false.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"PermissionQuery")]
    public class PermissionQuery : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private uint? __pbn__ChannelId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ChannelId {
            // Through the getter, an absent ChannelId reads 0 and cannot be told from channel 0.
            // Use ShouldSerializeChannelId to check presence.
            get => __pbn__ChannelId ?? default;
            set => __pbn__ChannelId = value;
        }
        public bool ShouldSerializeChannelId() => __pbn__ChannelId != null;
        public void ResetChannelId() => __pbn__ChannelId = null;

        private uint? __pbn__Permissions;
        /// <summary>
        /// Permissions is a uint written as a varint. Small values take one byte, but a value with
        /// the top bit set, such as 0x80000000, takes five.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"permissions", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Permissions {
            get => __pbn__Permissions ?? default;
            set => __pbn__Permissions = value;
        }
        public bool ShouldSerializePermissions() => __pbn__Permissions != null;
        public void ResetPermissions() => __pbn__Permissions = null;

        private bool? __pbn__Flush;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"flush", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Flush {
            // Flush reads false when unset. ResetFlush returns it to absent rather than setting it
            // to false.
            get => __pbn__Flush ?? default;
            set => __pbn__Flush = value;
        }
        public bool ShouldSerializeFlush() => __pbn__Flush != null;
        public void ResetFlush() => __pbn__Flush = null;
    }
}
