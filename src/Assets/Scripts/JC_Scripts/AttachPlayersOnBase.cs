using UnityEngine;

public class AttachPlayersOnBase : MonoBehaviour
{
    public Vector3 onDiskPositionOffset;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Parenting makes the player follow the base as it moves. The offset is added in world space
    /// on every entry.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            print("je suis attache à la base");
            // we attach the player to the base
            other.transform.parent = transform;

            // we move the avatar a little on the top of the base
            other.transform.position = other.transform.position + onDiskPositionOffset;
        }
    }

    /// <summary>
    /// With no parent the player goes back to the scene root and keeps its world position.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            print("je suis detache à la base");
            // we detach the player from its base
            other.transform.parent = null;
        }
    }
}
