/*
 * Keeps GameObjects alive across scene loads and records each one once in a static list, so that
 * DestroyAll can remove them together. A second static list marks objects for destruction as one
 * batch by destroy_list__objects_to_destroy. Because both lists are static, every instance shares
 * them and they outlive scenes.
 */
using System.Collections.Generic;
using UnityEngine;

// Garde des objets d'une scene a l'autre et se souvient d'eux.
// Pose sur un objet de la scene de base, il garde cet objet des son Awake.
public class DontDestroyOnLoadManager : MonoBehaviour
{
    private static List<GameObject> objets_gardes = new List<GameObject>();
    private static List<GameObject> objects_to_destroy = new List<GameObject>();

    void Awake()
    {
        // Calls this class's own static method, which hides Unity's, so the object is recorded as
        // well as kept.
        DontDestroyOnLoad(gameObject);
    }

    public static void DontDestroyOnLoad(GameObject objet)
    {
        // Qualified with Object to reach Unity's method, because an unqualified call would recurse
        // into this one.
        Object.DontDestroyOnLoad(objet);
        if (!objets_gardes.Contains(objet))
        {
            objets_gardes.Add(objet);
        }
    }

    public static void DestroyAll()
    {
        foreach (GameObject objet in objets_gardes)
        {
            if (objet != null)
            {
                Destroy(objet);
            }
        }
        objets_gardes.Clear();
        objects_to_destroy.Clear();
    }

    public static void add_to_list__objects_to_destroy(GameObject objet)
    {
        if (!objects_to_destroy.Contains(objet))
        {
            objects_to_destroy.Add(objet);
        }
    }

    public static void remove_from_list__objects_to_destroy(GameObject objet)
    {
        objects_to_destroy.Remove(objet);
    }

    public static void destroy_list__objects_to_destroy()
    {
        foreach (GameObject objet in objects_to_destroy)
        {
            if (objet != null)
            {
                // Removed from the kept list too, so DestroyAll no longer meets it.
                objets_gardes.Remove(objet);
                Destroy(objet);
            }
        }
        objects_to_destroy.Clear();
    }
}
