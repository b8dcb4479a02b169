/*
 * Drives a dashboard button that asks DashboardController to activate the spell named nom;
 * fleeting buttons only fire, others also toggle their colour and On/Off label. init must run
 * first, since it sets the label and starts the colour state at off.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class ButtonDashboardController : MonoBehaviour
{
    public Color color_bt_on;
    public Color color_bt_off;
    Color couleur_courante;
    public bool is_on;
    public DashboardController global_spells_ctrlr;
    public Text ButtonText;
    public string nom;
    private bool est_fugace;
    private void Awake()
    {
    }

    public void init(string nom, bool fugace)
    {
        this.nom = nom;
        est_fugace = fugace;
        if (est_fugace)
        {
            ButtonText.text = nom;
        }
        else
        {
            ButtonText.text = nom + " On";
        }
        couleur_courante = color_bt_off;
    }

    public void Button_Click()
    {
        global_spells_ctrlr.activer_spell(nom);
        if (!est_fugace)
        {
            Update_Button_screen();
        }
    }

    public void Update_Button_screen()
    {
        // ColorBlock is a struct, so the changed copy has to be written back to the Button below.
        ColorBlock cb = gameObject.GetComponent<Button>().colors;
        string aux;
        // The label names what the next click does: turning on shows Off, turning off shows On.
        if (couleur_courante == color_bt_off)
        {
            cb.normalColor = color_bt_on;
            couleur_courante = color_bt_on;
            aux = "  Off";
            is_on = true;
        }
        else
        {
            cb.normalColor = color_bt_off;
            couleur_courante = color_bt_off;
            aux = "  On";
            is_on = false;
        }
        gameObject.GetComponent<Button>().colors = cb;
        ButtonText.text = nom + aux;
    }

}
