// Stand-in for the MeleeWeaponTrail trail renderer: keeps whether it emits.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
    public bool Emit { get; set; }
}
