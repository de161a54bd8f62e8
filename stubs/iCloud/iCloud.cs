// Stand-in for the iOS cloud plug-in (iCloudManager, ISN_Result, iCloudData): keeps data by key for the run
// and reports init and data received on the next frame, as the device answers later.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ISN_Result
{
    public ISN_Result(bool succeeded) { IsSucceeded = succeeded; }
    public bool IsSucceeded { get; private set; }
}

public class iCloudData
{
    public iCloudData(byte[] bytes)
    {
        bytesValue = bytes;
    }

    public byte[] bytesValue { get; private set; }
    public bool IsEmpty { get { return bytesValue == null || bytesValue.Length == 0; } }
}

public class iCloudManager : MonoBehaviour
{
    public static Action<ISN_Result> OnCloundInitAction = delegate { };
    public static Action<iCloudData> OnCloudDataReceivedAction = delegate { };

    static readonly Dictionary<string, byte[]> Data = new Dictionary<string, byte[]>();
    static iCloudManager _instance;

    public static iCloudManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("iCloudManager").AddComponent<iCloudManager>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }

    public void init() { StartCoroutine(NextFrame(() => OnCloundInitAction(new ISN_Result(true)))); }

    public void setData(string key, byte[] data)
    {
        Data[key] = (byte[])data.Clone();
        Debug.Log("iCloud: stored " + key + ", " + data.Length + " bytes");
    }

    public void requestDataForKey(string key)
    {
        // A copy, as the device hands out what it read: the game unscrambles the bytes in place.
        byte[] bytes;
        Data.TryGetValue(key, out bytes);
        StartCoroutine(NextFrame(() => OnCloudDataReceivedAction(new iCloudData(bytes == null ? null : (byte[])bytes.Clone()))));
    }
}
