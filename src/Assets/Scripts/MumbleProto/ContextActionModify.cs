/*
 * Describes adding or removing a named action, with optional text, a context bit mask and an
 * operation. The two nested enums supply the values for those last two fields. Each optional field
 * keeps a nullable backing store, so an unset field can be told apart from one holding its
 * default.
 */
namespace MumbleProto {
    [global::ProtoBuf.ProtoContract(Name=@"ContextActionModify")]
    public class ContextActionModify : global::ProtoBuf.IExtensible {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Context values are powers of two, so they can be combined with OR into the uint context
        /// field. For example, Server|User gives 1|4 = 5.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"Context")]
        public enum Context
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"Server", Value=1)]
            Server = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Channel", Value=2)]
            Channel = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"User", Value=4)]
            User = 4
        }

        [global::ProtoBuf.ProtoContract(Name=@"Operation")]
        public enum Operation
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"Add", Value=0)]
            Add = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Remove", Value=1)]
            Remove = 1
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"action")]
        public string Action { get; set; }

        private string __pbn__Text;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Text {
            // Text reads as an empty string when unset. Assigning null through the setter clears
            // presence, just as ResetText does.
            get => __pbn__Text ?? "";
            set => __pbn__Text = value;
        }
        public bool ShouldSerializeText() => __pbn__Text != null;
        public void ResetText() => __pbn__Text = null;

        private uint? __pbn__context;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"context", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint context {
            get => __pbn__context ?? default;
            set => __pbn__context = value;
        }
        public bool ShouldSerializecontext() => __pbn__context != null;
        public void Resetcontext() => __pbn__context = null;

        private global::MumbleProto.ContextActionModify.Operation? __pbn__operation;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"operation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::MumbleProto.ContextActionModify.Operation.Add)]
        public global::MumbleProto.ContextActionModify.Operation operation {
            // An absent operation reads as Add (0), the same as an explicit Add.
            // ShouldSerializeoperation is the only way to tell them apart.
            get => __pbn__operation ?? Operation.Add;
            set => __pbn__operation = value;
        }
        public bool ShouldSerializeoperation() => __pbn__operation != null;
        public void Resetoperation() => __pbn__operation = null;
    }
}
