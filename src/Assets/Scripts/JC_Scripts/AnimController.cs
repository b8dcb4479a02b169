using UnityEngine;

public class AnimController : MonoBehaviour
{
    // retourne l'indice de l'animation en cours
    public int get_no_current_anim_mvnt()
    {
        return no_current_anim_mvnt;
    }

    // retourne le nom de l'animation jouee avant l'actuelle animation
    public string get_last_anim()
    {
        return last_anim;
    }

    // retourne l'animation en cours
    protected string current_anim;
    // retourne le numero de l'animation en cours
    protected int no_current_anim_mvnt;

    // retourne le nom de l'animation jouee avant l'actuelle animation
    protected string last_anim;


    MoveController movectrlr;

    void Start()
    {
        movectrlr = GameObject.Find("LocalPlayer").GetComponent<MoveController>();
    }


    // METHODE INTERCHANGEABLE
    public virtual void playAnimation_remote(int no_anim)
    {
    }

    // lorsqu'on est intantie sur un objet on recupere le MoveController de l'objet pour interdire tout mouvement Magic
    public void setexternalanim()
    {
        // on active le parametre pour prendre le pas sur les mouvements Magic du Player
        movectrlr.externalAnims = true;
    }
}
