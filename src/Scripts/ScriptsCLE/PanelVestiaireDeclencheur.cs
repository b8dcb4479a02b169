using UnityEngine;

public class PanelVestiaireDeclencheur : MonoBehaviour
{
    public string nom_vestiaire;

    private InterfaceMenuController imc;



    // Start is called before the first frame update
    void Start()
    {
        GameObject giController = GameObject.FindWithTag("GlobalInterfaceController");
        GlobalInterfaceController gic = giController.GetComponent<GlobalInterfaceController>();
        imc = gic.current_interface_controller;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

     void OnTriggerEnter(Collider other)
     {
        imc.ouvrir_vestiaire();

     }

     void OnTriggerExit(Collider other)
     {
        imc.fermer_vestiaire();
     }


}
