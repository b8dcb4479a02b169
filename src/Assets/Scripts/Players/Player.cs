/// <summary>
/// Holds five string values describing a player, all set by the constructor and changeable later
/// through public properties.
/// </summary>
public class Player {
	public string username { get; set; }
	public string sfs_ID   { get; set; }
	public string room_ID  { get; set; }
	public string type     { get; set; }
	public string genre    { get; set; }

	// Konstruktor um ein Objekt vom Typ Player direkt initialisieren zu können
	public Player( string username,  string sfs_ID, string room_ID, string type, string genre ) {
		this.username = username;
		this.sfs_ID   = sfs_ID;
		this.room_ID  = room_ID;
		this.type     = type;
		this.genre    = genre;
	}

    public override string ToString()
    {
        // Leaves out type and genre; for username "x", sfs_ID "7" and room_ID "3" this gives "x 7
        // 3".
        return string.Format("{0} {1} {2}", username, sfs_ID, room_ID);
    }

}
