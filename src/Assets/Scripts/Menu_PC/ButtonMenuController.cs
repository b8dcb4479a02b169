using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class ButtonMenuController : MonoBehaviour
{
    public Color color_bt_on;
    public Color color_bt_off;

    //Donnees liees a l'UI
    public Text ButtonText;
    public InterfaceMenuController_PC menu_controller;
    //rappel du parent
    int menu_parent;
    //chaque bouton possede un objet "bouton de menu" quil doit utiliser pour de nombreuses actions
    Button_menu my_button;

    public Button_menu get_My_Button_menu()
    {
        return my_button;
    }

    public void SetText(string text)
    {
        ButtonText.text = text;
    }
    public void SetButtonMenu(Button_menu bt)
    {
        my_button = bt;
    }
    public void SetMenuParent(int parent)
    {
        menu_parent = parent;
    }

    //mise en forme des boutons
    public void Update_Button_screen()
    {
        //on met a jour le nom du button
        SetText(my_button.Text);
        ColorBlock cb = this.gameObject.GetComponent<Button>().colors;
        if(my_button.Type == 1 || my_button.Type == 3)
        {
            //on met a jour la couleur
            if (my_button.IsOn)
            {
                cb.normalColor = color_bt_on;                
            }
            else
            {
                cb.normalColor = color_bt_off;
            }
        }
        else
        {
            cb.normalColor = color_bt_off;
        }
        this.gameObject.GetComponent<Button>().colors = cb;
    }

    public void Button_Click()
    {
        my_button.SetIsOn(!my_button.IsOn);
        Update_Button_screen();
        menu_controller.ButtonClicked(my_button.Name, new Integer(menu_parent));//je rentre le nom du boutton en parametre

    }
}
