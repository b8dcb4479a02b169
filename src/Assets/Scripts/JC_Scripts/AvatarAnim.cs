/*
 * Plain data holder for an avatar's animation state: the one constructor sets all six values, and
 * public setters let callers change them afterwards.
 */
using UnityEngine;
public class AvatarAnim
{
    public AvatarAnim(float NoPAnim, float NoDanse, bool Grounded, bool Lotus, bool sit_on, float no_sit)
    {
        this.NoPAnim = NoPAnim;
        this.NoDanse = NoDanse;
        this.Grounded = Grounded;
        this.Lotus = Lotus;
        // The sit_on and no_sit parameters are stored in Sit and NoSit.
        this.Sit = sit_on;
        this.NoSit = no_sit;
    }

    public float NoPAnim { get; set; }
    public float NoDanse { get; set; }
    public bool Grounded { get; set; }
    public bool Lotus { get; set; }

    public bool Sit { get; set; }

    public float NoSit { get; set; }

}
