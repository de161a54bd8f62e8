/*
 * Serializable records for a framework entry and a library entry, each with a name, an optional
 * flag and an open flag, and for a plist variable keyed by DictKey. The plist variable keeps one
 * field for each value type next to its Type.
 */
using UnityEngine;

[System.Serializable]
public class ISD_Framework {
	public string Name;
	public bool IsOptional;
	public bool IsOpen = true;	
}

[System.Serializable]
public class ISD_Lib {
	public string Name;
	public bool IsOptional;
	public bool IsOpen = true;
}

[System.Serializable]
public class ISD_VariableListed {
	public string DictKey = "";
	public ISD_PlistValueTypes Type;
	public string StringValue = "";
	public int IntegerValue = 0;
	public float FloatValue = 0;
	public bool BooleanValue = true;
	public bool IsOpen = true;
}
