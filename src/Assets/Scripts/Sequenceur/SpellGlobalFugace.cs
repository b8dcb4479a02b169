using UnityEngine;

public class SpellGlobalFugace : MonoBehaviour
{
	public float temps_fugace;
}
