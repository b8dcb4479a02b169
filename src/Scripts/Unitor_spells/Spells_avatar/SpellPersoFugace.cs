using UnityEngine;

public class SpellPersoFugace : MonoBehaviour
{
}
