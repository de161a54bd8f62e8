/*
 * Keeps small named values per type in dictionaries saved through FileIO, one file per cache,
 * exposed as static caches for bools, floats, ints and dates. Each cache loads its file on first
 * access to Register and rewrites the whole file after every change. The float and int caches add
 * Add methods that accumulate instead of overwrite.
 */
using UnityEngine;
using LANTAVAN.Serializer;
using System.Collections.Generic;
using System;

public static class AnalyticCache
{
    public static Cache<bool> SavedBools = new Cache<bool>("AnalyticCache-Bool");
    public static CacheFloats SavedFloats = new CacheFloats("AnalyticCache-Float");
    public static CacheInts SavedInts = new CacheInts("AnalyticCache-Int");
    public static Cache<DateTime> SavedDates = new Cache<DateTime>("AnalyticCache-Dates");
}

public class Cache<T>
{
    private Dictionary<string, T> _register; 

    public Dictionary<string,T> Register
    {
        get
        {
            // The file is loaded on first use and the dictionary is kept for later calls; the file
            // is not read again.
            return _register ?? (_register = Load());
        }
    }
  
    private string fileName;

    public Cache(string fileName)
    {
        this.fileName = fileName;
    }

    private Dictionary<string,T> Load()
    {
        // When no file exists yet, an empty dictionary is returned and is written out on the first
        // save.
        if(FileIO.FileExists(fileName, string.Empty))
        {
           byte[] bytes = FileIO.ReadFromDisk<byte[]>(fileName, string.Empty);
           return FileIO.Deserialize<Dictionary<string,T>>(bytes, false);
        }

        return new Dictionary<string, T>();
    }
    
    public void SaveValue(string entry, T value)
    {
        if (Register.ContainsKey(entry))
            Register[entry] = value;
        else
            Register.Add(entry, value);

        Save();
    }


    public T Get(string entry)
    {
        if (Register.ContainsKey(entry))
            return Register[entry];
        // A missing entry gives default(T), that is false, 0 or DateTime.MinValue, which looks the
        // same as a stored default.
        return default(T);
    }

    protected void Save()
    {
         byte[] bytes = FileIO.SerializeToBytes(Register, false);
         FileIO.WriteToDisk(bytes, fileName,string.Empty);
    }
}

public class CacheFloats : Cache<float>
{
    public CacheFloats(string fileName)
        :base(fileName)
    {

    }

    public void Add(string entry, float val)
    {

        // Adds to the stored total: Add("x", 2.5f) followed by Add("x", 1f) leaves 3.5.
        if (Register.ContainsKey(entry))
            Register[entry] += val;
        else
            Register.Add(entry, val);

        Save();
    }
}

public class CacheInts : Cache<int>
{
    public CacheInts(string fileName) : base(fileName) { }

    public void Add(string entry, int val)
    {

        if (Register.ContainsKey(entry))
            Register[entry] += val;
        else
            Register.Add(entry, val);

        Save();
    }

    public void Increment(string entry)
    {
           // A new entry starts at 1.
           Add(entry, 1);
    }
}
