/*
 * Sends the game back to the Loader scene when no local user exists.
 */
using LANTAVAN.Server;
using UnityEngine;

public class loader : MonoBehaviour 
{

    void Awake()
    {
        if (UserAssistant.LocalUser == null) Application.LoadLevel("Loader");	
    }
}
