/*
 * Holds a list of user records, each with a required id and an optional name, last-seen text and
 * last channel. The constructor creates the list, so code adds to it rather than replacing it.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"UserList")]
    public class UserList : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public UserList() {
            // Because the list is created here, Users is never null on a new instance. The private
            // setter keeps outside code from swapping in a different list.
            Users = new global::System.Collections.Generic.List<global::MumbleProto.UserList.User>();
        }

        [global::ProtoBuf.ProtoContract(Name=@"User")]
        public class User : global::ProtoBuf.IExtensible {
            private global::ProtoBuf.IExtension __pbn__extensionData;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            /// <summary>
            /// UserId is required, so it is written on every serialization, including when it is 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint UserId { get; set; }

            private string __pbn__Name;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Name {
                // Name and LastSeen read as empty strings when unset. Assigning null makes them
                // absent again, just as the Reset methods do.
                get => __pbn__Name ?? "";
                set => __pbn__Name = value;
            }
            public bool ShouldSerializeName() => __pbn__Name != null;
            public void ResetName() => __pbn__Name = null;

            private string __pbn__LastSeen;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"last_seen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string LastSeen {
                get => __pbn__LastSeen ?? "";
                set => __pbn__LastSeen = value;
            }
            public bool ShouldSerializeLastSeen() => __pbn__LastSeen != null;
            public void ResetLastSeen() => __pbn__LastSeen = null;

            private uint? __pbn__LastChannel;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"last_channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint LastChannel {
                // LastChannel reads 0 when absent, the same as channel 0.
                // ShouldSerializeLastChannel gives its presence.
                get => __pbn__LastChannel ?? default;
                set => __pbn__LastChannel = value;
            }
            public bool ShouldSerializeLastChannel() => __pbn__LastChannel != null;
            public void ResetLastChannel() => __pbn__LastChannel = null;
        }

        /// <summary>
        /// Each User in the list is written as its own embedded message under field 1, in list
        /// order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"users")]
        public global::System.Collections.Generic.List<global::MumbleProto.UserList.User> Users { get; private set; }
    }
}
