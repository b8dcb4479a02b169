using UnityEngine;

public class SeatOnMySeat : MonoBehaviour
{
    private DB_SeatOnMyOwnObject SeatOnMyOwnObject_script;

    public int no_siege = -1;

    void Awake()
    {
        SeatOnMyOwnObject_script = GetComponentInParent<DB_SeatOnMyOwnObject>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // While the button is held, each frame this casts a ray and sends OnMouseDown to any hit
        // collider tagged "pilotSeat".
        if (Input.GetMouseButton(0)) // click gauche
        {

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            { // analyser chaque collider du gameobject pour detecter quel container envoyer
                if (hit.collider.tag == "pilotSeat")
                {
                    hit.collider.SendMessage("OnMouseDown");
                }
            }

        }

    }


    public void OnMouseDown()
    {
        if (!SeatOnMyOwnObject_script.seatBusy)
        { //autoriser une seul pilot à la fois par voiture.
            // no_siege counts from 1 and the script takes a 0-based index: seat 1 gives index 0.
            // The default -1 never passes.
            if (SeatOnMyOwnObject_script.siege_is_free((no_siege - 1)) && no_siege > 0)
            { // emp+echer de prire a sa place un siege plus bas.
                SeatOnMyOwnObject_script.attribuer_siege_localPlayer((no_siege - 1)); //attendre les resultats du serveur avant d'accepter import.
            }
        }
    }


}
