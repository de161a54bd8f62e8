/*
 * Callback types: one takes no arguments, the other receives an updated integer.
 */
using UnityEngine;



public delegate void Notification();
public delegate void IntUpdated(int num);
