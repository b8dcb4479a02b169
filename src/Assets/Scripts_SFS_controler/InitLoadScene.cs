using UnityEngine;

// Objet "LoadSceneInit" de la scene de base : emmene le joueur de la scene de base
// vers la scene de depart (SFS_Login.nom_scene), par le panneau de mot de passe si la scene en demande un.
public class InitLoadScene : MonoBehaviour
{
	public void charger_scene_initiale ()
	{
		GameObject globalinterfacectrlr_go = GameObject.FindWithTag ("GlobalInterfaceController");
		InterfaceMenuController IMCtrlr = globalinterfacectrlr_go.GetComponent<GlobalInterfaceController> ().current_interface_controller;
		IMCtrlr.acceder_a_scene_nom_scene_UNITY (SFS_Login.nom_scene);
	}
}
