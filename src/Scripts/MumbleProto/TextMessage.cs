/*
 * Declares the protobuf-net contract for a text message: an optional sender number, three repeated
 * target lists and a required message body.
 */
using global::ProtoBuf;
using global::System.ComponentModel;




namespace MumbleProto
{
    [global::ProtoBuf.ProtoContract(Name=@"TextMessage")]
    public class TextMessage : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// An unset Actor reads 0. ShouldSerializeActor is the only way to tell an absent field
        /// from an explicit 0.
        /// </summary>
        private uint? __pbn__Actor;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"actor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Actor
        {
          get { return __pbn__Actor ?? default(uint); }
          set { __pbn__Actor = value; }
        }
        public bool ShouldSerializeActor() => __pbn__Actor != null;
        public void ResetActor() => __pbn__Actor = default(uint?);

        /// <summary>
        /// The three target arrays have no initializer and read null until assigned or decoded, so
        /// callers must check each one for null.
        /// </summary>
        [ProtoBuf.ProtoMember(2, Name="session")]
        public uint[] Sessions { get; set; }

        [ProtoBuf.ProtoMember(3, Name="channel_id")]
        public uint[] ChannelIds { get; set; }

        [ProtoBuf.ProtoMember(4, Name="tree_id")]
        public uint[] TreeIds { get; set; }
        
        /// <summary>
        /// Required and held in a plain property with no fallback, so it reads null until assigned.
        /// </summary>
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name="message")]
        public string Message { get; set; }
    }
}
