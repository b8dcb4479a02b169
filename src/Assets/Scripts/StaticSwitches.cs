/*
 * Static fields that hold the local player's session state and keep their values across scene
 * loads until code assigns them.
 */
using UnityEngine;

// Etat global du joueur local, partage entre les scenes
public static class StaticSwitches
{
    /// <summary>
    /// When true, the wagon seats without the server and the transform sender sends nothing.
    /// </summary>
    public static bool mode_monoplayer = false;
    public static bool multiscene_on = false;

    /// <summary>
    /// Compared with incoming player ids to tell the local player from remote ones.
    /// </summary>
    public static int sfs_id;
    public static string avatarName = string.Empty;
    public static string avatarType = string.Empty;
    public static string avatarGenre = string.Empty;
    public static string levelCode = string.Empty;
    public static string langue = string.Empty;

    public static bool LinkedToVehicule = false;
    /// <summary>
    /// Checked by NetworkController before a "StOff" message makes the player get off.
    /// </summary>
    public static bool LinkedToVessel = false;
    public static bool DrivingVessel = false;
    public static bool swimming = false;

    public static bool HitWebScreen = false;
    public static bool chatOnOff = false;
    public static bool webOnOff = false;
    public static bool display = true;
}
