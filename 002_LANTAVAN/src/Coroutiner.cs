using System;
using System.Collections;
using UnityEngine;

public class Coroutiner : MonoBehaviour
{
    // instance ==========
    private static Coroutiner _instance;

    // properties ==========
    private static Coroutiner _Instance
    {
        get
        {
            // Unity's null check also catches a destroyed host, for example after a scene load. A
            // new one is then created, and coroutines pending on the old host are lost.
            if ( _instance == null )
            {
                _instance = new GameObject( "Coroutiner", typeof( Coroutiner ) )
                    .GetComponent<Coroutiner>();
            }

            return _instance;
        }
    }

    // fake lambdas ==========================================
    #region fake lambdas
    /// <summary>
    /// Starts a coroutine that waits a frame, then performs an action.
    /// </summary>
    /// <param name="action"></param>
    public static void WaitFrameThenAction( Action action )
    {
        _Instance.StartCoroutine( _Instance._WaitFrameThenAction( action ) );
    }

    /// <summary>
    /// Starts a coroutine that performs an action after [time] seconds.
    /// </summary>
    /// <param name="action"></param>
    /// <param name="time"></param>
    public static void WaitTimeThenAction( Action action, float time )
    {
        _Instance.StartCoroutine( _Instance._WaitTimethenAction( action, time ) );
    }
    #endregion

    // enumerators ==========================================
    #region enumerators
    /// <summary>
    /// Waits a frame, then performs an action.
    /// </summary>
    /// <param name="action"></param>
    private IEnumerator _WaitFrameThenAction( Action action )
    {
        // Resumes on the next frame.
        yield return null;

        // A null action is allowed and just ends the wait silently.
        if ( action != null )
        {
            action();
        }
    }

    /// <summary>
    /// Performs an action after  a specified time.
    /// </summary>
    /// <param name="action">Action to perform.</param>
    /// <param name="time">Time to wait.</param>
    private IEnumerator _WaitTimethenAction( Action action, float time )
    {
        // Scaled time is used, so a timeScale of 0 stalls the action.
        yield return new WaitForSeconds( time );

        if ( action != null )
        {
            action();
        }
    }
    #endregion
}
