using UnityEngine;

/// <summary>
/// The tops of a world's foreground hills, one per hill; Map parents each under its hill.
/// </summary>
public class HillTops : MonoBehaviour
{
    public GameObject[] tops;
}
