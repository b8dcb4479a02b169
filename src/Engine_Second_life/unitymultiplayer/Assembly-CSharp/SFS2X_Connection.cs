/*
 * Keeps one shared SmartFox client in a static field and makes sure a scene object named
 * "SmartFoxConnection" carries this component so its quit handler runs. Reading or setting
 * Connection first finds or creates that object while no instance is recorded.
 */
using UnityEngine;

public class SFS2X_Connection : MonoBehaviour 
{
	//The static Instance varible 
	public static SFS2X_Connection mInstance;
	private static Sfs2X.SmartFox sfs;

	public static GameObject SmartFoxConnection_object = null;

	//Static property to access this Instance anywhere.
	public static Sfs2X.SmartFox Connection
	{
	    get
	    {
			if (mInstance == null) {
				SmartFoxConnection_object = GameObject.Find ("SmartFoxConnection");
				if (SmartFoxConnection_object == null) {
					SmartFoxConnection_object = new GameObject ("SmartFoxConnection");
					mInstance = SmartFoxConnection_object.AddComponent (typeof(SFS2X_Connection)) as SFS2X_Connection;
				} else {
					// If the found object lacks this component, mInstance stays null, so the
					// lookup repeats on the next access.
					mInstance = SmartFoxConnection_object.GetComponent (typeof(SFS2X_Connection)) as SFS2X_Connection;
				}
			}
			// Returns null until a client has been assigned; IsInitialized reports this.
			return sfs;
	     
	    }
	    set
	    {
			if (mInstance == null) {
				SmartFoxConnection_object = GameObject.Find ("SmartFoxConnection");
				if (SmartFoxConnection_object == null) {
					SmartFoxConnection_object = new GameObject ("SmartFoxConnection");
					mInstance = SmartFoxConnection_object.AddComponent (typeof(SFS2X_Connection)) as SFS2X_Connection;
				} else {
					mInstance = SmartFoxConnection_object.GetComponent (typeof(SFS2X_Connection)) as SFS2X_Connection;
				}
			}
			sfs = value;
	    }
	}
	
	public static bool IsInitialized
	{ get { return (sfs != null); } }

	void OnApplicationQuit ()
	{
		// Disconnect and cleanup happen only in multiplayer mode while connected.
		if (!StaticSwitches.mode_monoplayer && sfs.IsConnected) {
			sfs.Disconnect ();
			GameObject smartfoxconnection = GameObject.Find ("SmartFoxConnection");
			DestroyImmediate (smartfoxconnection);
		}
	}
}
