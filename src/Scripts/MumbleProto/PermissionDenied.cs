/*
 * Declares the protobuf-net contract for a refusal message. It carries optional permission,
 * channel and session numbers, a reason text, a refusal kind and a name, each tracked with a
 * nullable or reference backing field. A getter returns 0, an empty string or DenyType.Text when
 * its field is unset. ShouldSerialize reports whether the field was assigned, so the serializer
 * writes only those fields, and Reset clears it. The nested enum maps each refusal kind to the
 * fixed number sent on the wire.
 */
using System;
using global::ProtoBuf;
using global::System.ComponentModel;

namespace MumbleProto
{
    [global::ProtoBuf.ProtoContract(Name=@"PermissionDenied")]
    public class PermissionDenied : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Permission, ChannelId and Session all read 0 when unset. A receiver must use the
        /// matching ShouldSerialize method to learn which of them the message actually carried.
        /// </summary>
        private uint? __pbn__Permission;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"permission", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Permission
        {
          get { return __pbn__Permission ?? default(uint); }
          set { __pbn__Permission = value; }
        }
        public bool ShouldSerializePermission() => __pbn__Permission != null;
        public void ResetPermission() => __pbn__Permission = default(uint?);

        private uint? __pbn__ChannelId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ChannelId
        {
          get { return __pbn__ChannelId ?? default(uint); }
          set { __pbn__ChannelId = value; }
        }
        public bool ShouldSerializeChannelId() => __pbn__ChannelId != null;
        public void ResetChannelId() => __pbn__ChannelId = default(uint?);

        private uint? __pbn__Session;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Session
        {
          get { return __pbn__Session ?? default(uint); }
          set { __pbn__Session = value; }
        }
        public bool ShouldSerializeSession() => __pbn__Session != null;
        public void ResetSession() => __pbn__Session = default(uint?);

        /// <summary>
        /// Unset Reason and Name read as empty strings. An explicit "" still counts as present and
        /// is written.
        /// </summary>
        private string __pbn__Reason;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Reason
        {
          get { return __pbn__Reason ?? ""; }
          set { __pbn__Reason = value; }
        }
        public bool ShouldSerializeReason() => __pbn__Reason != null;
        public void ResetReason() => __pbn__Reason = null;

        /// <summary>
        /// Nullable enum storage. An unset field reads as DenyType.Text, the member numbered 0, so
        /// a decoded message without field 5 is handled as Text.
        /// </summary>
        private DenyType? __pbn__Type;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(DenyType.Text)]
        public DenyType Type
        {
          get { return __pbn__Type ?? DenyType.Text; }
          set { __pbn__Type = value; }
        }
        /// <summary>
        /// Reports whether Type was assigned. Setting it to Text explicitly makes it present and
        /// written even though Text equals the fallback.
        /// </summary>
        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;

        private string __pbn__Name;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
          get { return __pbn__Name ?? ""; }
          set { __pbn__Name = value; }
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;
        
        /// <summary>
        /// The numbers are the values on the wire, so renumbering members changes what peers
        /// decode. The ProtoEnum names fix the contract's text names apart from the C# names, as
        /// H9k shows by differing in case from its contract name.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"DenyType")]
        public enum DenyType
        {      
            [global::ProtoBuf.ProtoEnum(Name=@"Text")]
            Text = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Permission")]
            Permission = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"SuperUser")]
            SuperUser = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"ChannelName")]
            ChannelName = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"TextTooLong")]
            TextTooLong = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"H9K")]
            H9k = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"TemporaryChannel")]
            TemporaryChannel = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"MissingCertificate")]
            MissingCertificate = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"UserName")]
            UserName = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"ChannelFull")]
            ChannelFull = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"NestingLimit")]
            NestingLimit = 10,
        }
    }
}
