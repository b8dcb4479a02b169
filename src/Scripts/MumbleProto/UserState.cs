/*
 * Declares the protobuf-net contract for a user's state. Every member is optional, so one message
 * can carry any subset of the fields. Each field keeps a nullable or reference backing value that
 * stays null until assigned. Getters fold null to 0, false or an empty string, except the
 * byte-array getters, which return null itself. ShouldSerialize methods tell the serializer which
 * fields to write, and Reset methods clear presence again. Receivers therefore need the
 * ShouldSerialize methods to learn what a message contained, since a getter alone cannot show it.
 */
using global::ProtoBuf;
using global::System.ComponentModel;
namespace MumbleProto
{
        [global::ProtoBuf.ProtoContract(Name=@"UserState")]
  public class UserState : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Holds fields the contract does not name. It is allocated only when the serializer asks for
    /// it.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Leaves every field unset, so a new instance serializes to nothing until properties are
    /// assigned.
    /// </summary>
    public UserState() {}

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// Session and Actor read 0 when unset. Use ShouldSerializeSession and ShouldSerializeActor to
    /// tell an absent number from an explicit 0.
    /// </summary>
    private uint? __pbn__Session;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Session
    {
      get { return __pbn__Session ?? default(uint); }
      set { __pbn__Session = value; }
    }
    public bool ShouldSerializeSession() => __pbn__Session != null;
    public void ResetSession() => __pbn__Session = default(uint?);
    
    private uint? __pbn__Actor;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"actor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Actor
    {
      get { return __pbn__Actor ?? default(uint); }
      set { __pbn__Actor = value; }
    }
    public bool ShouldSerializeActor() => __pbn__Actor != null;
    public void ResetActor() => __pbn__Actor = default(uint?);
    
    /// <summary>
    /// An unset Name reads as an empty string. Assigning "" marks it present so it goes out as a
    /// zero-length string; ResetName is the way to omit it.
    /// </summary>
    private string __pbn__Name;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get { return __pbn__Name ?? ""; }
      set { __pbn__Name = value; }
    }
    public bool ShouldSerializeName() => __pbn__Name != null;
    public void ResetName() => __pbn__Name = null;
    
    /// <summary>
    /// UserId and ChannelId follow the same rule: they read 0 when unset, and presence shows only
    /// through their ShouldSerialize methods.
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

    private uint? __pbn__ChannelId;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ChannelId
    {
      get { return __pbn__ChannelId ?? default(uint); }
      set { __pbn__ChannelId = value; }
    }
    public bool ShouldSerializeChannelId() => __pbn__ChannelId != null;
    public void ResetChannelId() => __pbn__ChannelId = default(uint?);
    
    /// <summary>
    /// Mute, Deaf, Suppress, SelfMute and SelfDeaf read false when unset. Assigning false still
    /// marks a flag present, so a message can state that a flag is off, which differs on the wire
    /// from leaving it out.
    /// </summary>
    private bool? __pbn__Mute;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"mute", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Mute
    {
      get { return __pbn__Mute ?? default(bool); }
      set { __pbn__Mute = value; }
    }
    public bool ShouldSerializeMute() => __pbn__Mute != null;
    public void ResetMute() => __pbn__Mute = default(bool?);
    
    private bool? __pbn__Deaf;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"deaf", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Deaf
    {
      get { return __pbn__Deaf ?? default(bool); }
      set { __pbn__Deaf = value; }
    }
    public bool ShouldSerializeDeaf() => __pbn__Deaf != null;
    public void ResetDeaf() => __pbn__Deaf = default(bool?);
    
    private bool? __pbn__Suppress;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"suppress", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Suppress
    {
      get { return __pbn__Suppress ?? default(bool); }
      set { __pbn__Suppress = value; }
    }
    public bool ShouldSerializeSuppress() => __pbn__Suppress != null;
    public void ResetSuppress() => __pbn__Suppress = default(bool?);
    
    private bool? __pbn__SelfMute;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"self_mute", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool SelfMute
    {
      get { return __pbn__SelfMute ?? default(bool); }
      set { __pbn__SelfMute = value; }
    }
    public bool ShouldSerializeSelfMute() => __pbn__SelfMute != null;
    public void ResetSelfMute() => __pbn__SelfMute = default(bool?);
    
    private bool? __pbn__SelfDeaf;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"self_deaf", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool SelfDeaf
    {
      get { return __pbn__SelfDeaf ?? default(bool); }
      set { __pbn__SelfDeaf = value; }
    }
    public bool ShouldSerializeSelfDeaf() => __pbn__SelfDeaf != null;
    public void ResetSelfDeaf() => __pbn__SelfDeaf = default(bool?);
    
    /// <summary>
    /// Byte-array fields have no fallback, so the getter returns null when unset. Presence tests
    /// only for null, so an assigned empty array counts as present and goes out as a zero-length
    /// field, while ResetTexture drops it.
    /// </summary>
    private byte[] __pbn__Texture;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"texture", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] Texture
    {
      get { return __pbn__Texture; }
      set { __pbn__Texture = value; }
    }
    public bool ShouldSerializeTexture() => __pbn__Texture != null;
    public void ResetTexture() => __pbn__Texture = null;

    /// <summary>
    /// Same rule as Texture: null means absent, and any non-null array, empty or not, is written.
    /// </summary>
    private byte[] __pbn__PluginContext;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"plugin_context", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] PluginContext
    {
      get { return __pbn__PluginContext; }
      set { __pbn__PluginContext = value; }
    }
    public bool ShouldSerializePluginContext() => __pbn__PluginContext != null;
    public void ResetPluginContext() => __pbn__PluginContext = null;
    
    /// <summary>
    /// PluginIdentity, Comment and Hash read as empty strings when unset and follow the same rule
    /// as Name: an explicit "" is present and written.
    /// </summary>
    private string __pbn__PluginIdentity;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"plugin_identity", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string PluginIdentity
    {
      get { return __pbn__PluginIdentity ?? ""; }
      set { __pbn__PluginIdentity = value; }
    }
    public bool ShouldSerializePluginIdentity() => __pbn__PluginIdentity != null;
    public void ResetPluginIdentity() => __pbn__PluginIdentity = null;
    
    private string __pbn__Comment;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"comment", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Comment
    {
      get { return __pbn__Comment ?? ""; }
      set { __pbn__Comment = value; }
    }
    public bool ShouldSerializeComment() => __pbn__Comment != null;
    public void ResetComment() => __pbn__Comment = null;
    
    private string __pbn__Hash;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"hash", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Hash
    {
      get { return __pbn__Hash ?? ""; }
      set { __pbn__Hash = value; }
    }
    public bool ShouldSerializeHash() => __pbn__Hash != null;
    public void ResetHash() => __pbn__Hash = null;
    
    /// <summary>
    /// Unlike Hash, which is text, CommentHash and TextureHash are raw bytes and read null when
    /// unset.
    /// </summary>
    private byte[] __pbn__CommentHash;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"comment_hash", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] CommentHash
    {
      get { return __pbn__CommentHash; }
      set { __pbn__CommentHash = value; }
    }
    public bool ShouldSerializeCommentHash() => __pbn__CommentHash != null;
    public void ResetCommentHash() => __pbn__CommentHash = null;
    
    private byte[] __pbn__TextureHash;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"texture_hash", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] TextureHash
    {
      get { return __pbn__TextureHash; }
      set { __pbn__TextureHash = value; }
    }
    public bool ShouldSerializeTextureHash() => __pbn__TextureHash != null;
    public void ResetTextureHash() => __pbn__TextureHash = null;
    
    /// <summary>
    /// PrioritySpeaker and Recording follow the same flag rule: they read false when unset, but an
    /// explicit false is present and written.
    /// </summary>
    private bool? __pbn__PrioritySpeaker;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"priority_speaker", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool PrioritySpeaker
    {
      get { return __pbn__PrioritySpeaker ?? default(bool); }
      set { __pbn__PrioritySpeaker = value; }
    }
    public bool ShouldSerializePrioritySpeaker() => __pbn__PrioritySpeaker != null;
    public void ResetPrioritySpeaker() => __pbn__PrioritySpeaker = default(bool?);
    
    private bool? __pbn__Recording;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"recording", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Recording
    {
      get { return __pbn__Recording ?? default(bool); }
      set { __pbn__Recording = value; }
    }
    public bool ShouldSerializeRecording() => __pbn__Recording != null;
    public void ResetRecording() => __pbn__Recording = default(bool?);
  }
  }
