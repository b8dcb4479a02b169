/*
 * Holds one avatar outfit: two body materials and a garment prefab.
 */
using UnityEngine;

[System.Serializable]
public class Costume_avatar
{
    public Material costume_lower_mat;
    public Material costume_upper_mat;
    public GameObject habit;
    
}
