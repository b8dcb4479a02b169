using UnityEngine;

public class NetworkTransform
{
}
