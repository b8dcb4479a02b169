/*
 * Holds an owner code and name as public fields on the component.
 */
using UnityEngine;

public class MA_CardOwner : MonoBehaviour
{
	public int ownerCode;
	public string ownerName;
}
