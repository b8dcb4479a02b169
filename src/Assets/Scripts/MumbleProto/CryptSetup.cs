/*
 * Holds three optional byte-array fields. Presence is simply whether each array is null; no
 * separate flag is stored.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"CryptSetup")]
    public class CryptSetup : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private byte[] __pbn__Key;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key")]
        public byte[] Key {
            // The getters return null when a field is absent and have no empty-array fallback, so
            // callers must check for null. An empty array that is not null counts as present, and
            // ShouldSerializeKey returns true for it.
            get => __pbn__Key;
            // The setter keeps the caller's array reference. Changing that array afterwards
            // changes what the message holds.
            set => __pbn__Key = value;
        }
        public bool ShouldSerializeKey() => __pbn__Key != null;
        public void ResetKey() => __pbn__Key = null;

        private byte[] __pbn__ClientNonce;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"client_nonce")]
        public byte[] ClientNonce {
            get => __pbn__ClientNonce;
            set => __pbn__ClientNonce = value;
        }
        public bool ShouldSerializeClientNonce() => __pbn__ClientNonce != null;
        public void ResetClientNonce() => __pbn__ClientNonce = null;

        private byte[] __pbn__ServerNonce;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"server_nonce")]
        public byte[] ServerNonce {
            get => __pbn__ServerNonce;
            set => __pbn__ServerNonce = value;
        }
        public bool ShouldSerializeServerNonce() => __pbn__ServerNonce != null;
        public void ResetServerNonce() => __pbn__ServerNonce = null;
    }
}
