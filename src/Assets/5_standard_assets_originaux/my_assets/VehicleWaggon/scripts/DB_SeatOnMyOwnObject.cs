using UnityEngine;

public class DB_SeatOnMyOwnObject : MonoBehaviour
{
    public bool seatBusy;

    public bool siege_is_free(int no_siege)
    {
        return true;
    }

    public void attribuer_siege_localPlayer(int no_siege)
    {
    }
}
