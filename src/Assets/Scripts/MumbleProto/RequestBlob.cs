/*
 * Lists three sets of uint identifiers. Each array is a repeated field, written one element per
 * entry with no presence flag, and an empty or null array writes nothing.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"RequestBlob")]
    public class RequestBlob : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// No constructor creates these arrays, so any of them may be null on a new instance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"session_texture", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint[] SessionTextures { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name=@"session_comment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint[] SessionComments { get; set; }

        [global::ProtoBuf.ProtoMember(3, Name=@"channel_description", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint[] ChannelDescriptions { get; set; }
    }
}
