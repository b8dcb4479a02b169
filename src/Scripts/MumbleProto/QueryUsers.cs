/*
 * Declares the protobuf-net contract for a lookup request holding numeric identifiers and names in
 * two repeated fields.
 */
using System.Collections.Generic;
using global::ProtoBuf;
using global::System.ComponentModel;
namespace MumbleProto
{
        [global::ProtoBuf.ProtoContract(Name=@"QueryUsers")]
  public class QueryUsers : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Names starts as an empty list, while Ids is an array that stays null until assigned or
    /// decoded.
    /// </summary>
    public QueryUsers()
    {
      Names = new List<string>();
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    [ProtoBuf.ProtoMember(1, Name="ids")]
    public uint[] Ids { get; set; }

    [global::ProtoBuf.ProtoMember(2, Name=@"names")]
    public List<string> Names { get; private set; }
  }

}
