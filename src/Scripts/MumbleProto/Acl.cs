/*
 * Defines the protobuf-net wire contract for a channel access message. It carries a required
 * channel number, an inheritance flag, a query flag and two repeated nested message types, groups
 * and entries. Optional scalars sit in nullable backing fields so that "never set" and "set to the
 * default" stay distinct. Each getter folds null to a fallback, each ShouldSerialize method
 * reports presence to the serializer, and each Reset method makes the field absent again. Fields
 * that the contract does not name are kept in the extension object during decoding so they can be
 * written back out.
 */
using System.Collections.Generic;
using global::ProtoBuf;
using global::System.ComponentModel;
namespace MumbleProto
{
        [global::ProtoBuf.ProtoContract(Name=@"ACL")]
  public class Acl : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Store for unknown fields. It stays null until GetExtensionObject is called with
    /// createIfMissing true, so messages with nothing unknown never allocate it.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Creates both lists up front so callers can add groups and entries straight away. The setters
    /// are private, so the lists are filled rather than replaced.
    /// </summary>
    public Acl()
    {
      Groups = new List<ChanGroup>();
      Acls = new List<ChanACL>();
    }

    /// <summary>
    /// Explicit interface member used by the serializer. It passes the field by reference so the
    /// library helper can allocate the store in place.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// Required and held in a plain property with no presence check, so it is written on every
    /// serialization, including when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ChannelId { get; set; }
    
    /// <summary>
    /// Null means never set or reset. A stored true counts as present, so assigning true explicitly
    /// puts field 2 on the wire even though it equals the fallback.
    /// </summary>
    private bool? __pbn__InheritAcls;
    [global::ProtoBuf.ProtoMember(2, Name=@"inherit_acls")]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool InheritAcls
    {
      // An unset value reads as true, matching the DefaultValue attribute, so a decoded message
      // that omits field 2 reads as inheriting.
      get { return __pbn__InheritAcls ?? true; }
      set { __pbn__InheritAcls = value; }
    }
    /// <summary>
    /// The serializer calls this to decide whether to write field 2. Callers can also use it to
    /// tell an absent field from an explicit true, which the getter alone cannot do.
    /// </summary>
    public bool ShouldSerializeInheritAcls() => __pbn__InheritAcls != null;
    public void ResetInheritAcls() => __pbn__InheritAcls = default(bool?);
    
    /// <summary>
    /// Repeated nested messages. An empty list writes nothing for field 3.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"groups")]
    public List<ChanGroup> Groups { get; private set; }

    [global::ProtoBuf.ProtoMember(4, Name=@"acls")]
    public List<ChanACL> Acls { get; private set; }

    /// <summary>
    /// Same presence pattern as InheritAcls, but the fallback is false. An unset Query reads the
    /// same as an explicit false; only ShouldSerializeQuery separates the two.
    /// </summary>
    private bool? __pbn__Query;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"query", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool Query
    {
      get { return __pbn__Query ?? false; }
      set { __pbn__Query = value; }
    }
    public bool ShouldSerializeQuery() => __pbn__Query != null;
    public void ResetQuery() => __pbn__Query = default(bool?);
    
      /// <summary>
      /// One group record. Name is required, while the three flags each fall back to true when
      /// absent and each has its own presence test and reset.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"ChanGroup")]
      public class ChanGroup : global::ProtoBuf.IExtensible
      {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Required string in a plain property with no fallback, so it reads null until assigned or
        /// decoded.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Inherited, Inherit and Inheritable share one shape: a nullable field, a getter folding
        /// null to true, a presence test and a reset. A decoded group that omits all three reads
        /// true for each.
        /// </summary>
        private bool? __pbn__Inherited;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"inherited", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool Inherited
        {
          get { return __pbn__Inherited ?? true; }
          set { __pbn__Inherited = value; }
        }
        public bool ShouldSerializeInherited() => __pbn__Inherited != null;
        public void ResetInherited() => __pbn__Inherited = default(bool?);
        
        private bool? __pbn__Inherit;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"inherit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool Inherit
        {
          get { return __pbn__Inherit ?? true; }
          set { __pbn__Inherit = value; }
        }
        public bool ShouldSerializeInherit() => __pbn__Inherit != null;
        public void ResetInherit() => __pbn__Inherit = default(bool?);
        
        private bool? __pbn__Inheritable;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"inheritable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool Inheritable
        {
          get { return __pbn__Inheritable ?? true; }
          set { __pbn__Inheritable = value; }
        }
        public bool ShouldSerializeInheritable() => __pbn__Inheritable != null;
        public void ResetInheritable() => __pbn__Inheritable = default(bool?);

        /// <summary>
        /// Adds, Removes and InheritedMembers are arrays with no initializer. Unlike the outer
        /// class's lists, each reads null until assigned or decoded, so callers must check for null
        /// before iterating.
        /// </summary>
        [ProtoBuf.ProtoMember(5, Name="add")]
        public uint[] Adds { get; set; }

        [ProtoBuf.ProtoMember(6, Name="remove")]
        public uint[] Removes { get; set; }

        [ProtoBuf.ProtoMember(7, Name="inherited_members")]
        public uint[] InheritedMembers { get; set; }
      }
  
      /// <summary>
      /// One access entry. ApplyHere, ApplySubs and Inherited fall back to true when absent;
      /// UserId, Grant and Deny fall back to 0, and Group falls back to an empty string.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"ChanACL")]
      public class ChanACL : global::ProtoBuf.IExtensible
      {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private bool? __pbn__ApplyHere;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"apply_here", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool ApplyHere
        {
          get { return __pbn__ApplyHere ?? true; }
          set { __pbn__ApplyHere = value; }
        }
        public bool ShouldSerializeApplyHere() => __pbn__ApplyHere != null;
        public void ResetApplyHere() => __pbn__ApplyHere = default(bool?);
        
        private bool? __pbn__ApplySubs;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"apply_subs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool ApplySubs
        {
          get { return __pbn__ApplySubs ?? true; }
          set { __pbn__ApplySubs = value; }
        }
        public bool ShouldSerializeApplySubs() => __pbn__ApplySubs != null;
        public void ResetApplySubs() => __pbn__ApplySubs = default(bool?);

        private bool? __pbn__Inherited;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"inherited", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool Inherited
        {
          get { return __pbn__Inherited ?? true; }
          set { __pbn__Inherited = value; }
        }
        public bool ShouldSerializeInherited() => __pbn__Inherited != null;
        public void ResetInherited() => __pbn__Inherited = default(bool?);

        /// <summary>
        /// An unset UserId reads 0, so ShouldSerializeUserId is the only way to tell an absent
        /// field from an explicit 0.
        /// </summary>
        private uint? __pbn__UserId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint UserId
        {
          get { return __pbn__UserId ?? default(uint); }
          set { __pbn__UserId = value; }
        }
        public bool ShouldSerializeUserId() => __pbn__UserId != null;
        public void ResetUserId() => __pbn__UserId = default(uint?);
        
        /// <summary>
        /// An unset Group reads as an empty string rather than null. Assigning "" still counts as
        /// present and is written, while ResetGroup removes it.
        /// </summary>
        private string __pbn__Group;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"group", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Group
        {
          get { return __pbn__Group ?? ""; }
          set { __pbn__Group = value; }
        }
        public bool ShouldSerializeGroup() => __pbn__Group != null;
        public void ResetGroup() => __pbn__Group = null;
        
        /// <summary>
        /// Grant and Deny are stored as plain unsigned numbers that this code does not interpret.
        /// Both read 0 when absent, so their ShouldSerialize methods are needed to see whether they
        /// were sent.
        /// </summary>
        private uint? __pbn__Grant;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"grant", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Grant
        {
          get { return __pbn__Grant ?? default(uint); }
          set { __pbn__Grant = value; }
        }
        public bool ShouldSerializeGrant() => __pbn__Grant != null;
        public void ResetGrant() => __pbn__Grant = default(uint?);
        
        private uint? __pbn__Deny;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"deny", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Deny
        {
          get { return __pbn__Deny ?? default(uint); }
          set { __pbn__Deny = value; }
        }
        public bool ShouldSerializeDeny() => __pbn__Deny != null;
        public void ResetDeny() => __pbn__Deny = default(uint?);
      }
  
  }

}
