/*
 * Holds a protobuf-net message with two required int fields, a required flag and one optional
 * flag. Fields this contract does not declare go into the extension object, so they are kept when
 * a message is read and then written again.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"CodecVersion")]
    public class CodecVersion : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Required fields are written on every serialization, even when zero. With TwosComplement,
        /// a negative int such as -1 takes a full ten-byte varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"alpha", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Alpha { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"beta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Beta { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"prefer_alpha", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool PreferAlpha { get; set; }

        private bool? __pbn__Opus;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"opus", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Opus {
            // The getter reports false both when Opus is unset and when it is set to false. Only
            // ShouldSerializeOpus tells those two cases apart.
            get => __pbn__Opus ?? default;
            set => __pbn__Opus = value;
        }
        public bool ShouldSerializeOpus() => __pbn__Opus != null;
        public void ResetOpus() => __pbn__Opus = null;
    }
}
