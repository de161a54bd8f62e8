/*
 * Turns a TimeSpan into a compact countdown using its largest whole unit, for example 26h5m gives
 * "26H 5M", 45 minutes gives "45M", and anything under a minute gives whole seconds such as "30S".
 */
using System;
using UnityEngine;

public static class Formating{

    public static string FormatDateTime(TimeSpan time){

        int hours = (int)time.TotalHours;
        if(hours > 0)
        {
            return string.Format("{0}H {1}M",hours,time.Minutes);
        }
        int mins = (int)time.TotalMinutes;
        if(mins > 0)
        {
            return string.Format("{0}M",mins);
        }
        
        int secs = (int)time.TotalSeconds;
        return string.Format("{0}S",secs);
    }
	
}
