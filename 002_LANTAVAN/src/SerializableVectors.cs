/// <summary>
/// Plain float-field copies of Unity's Vector2 and Vector3, with constructors from the Unity types
/// and Convert methods back to them.
/// </summary>
public struct Vector2Serializable
{
	public float x;
	public float y;

	public Vector2Serializable(UnityEngine.Vector2 input)
	{
		x = input.x;
		y = input.y;
	}

	static public UnityEngine.Vector2 Convert(Vector2Serializable input)
	{
		return new UnityEngine.Vector2(input.x,input.y);
	}
}

/// <summary>
/// Follows the same pattern, with a z field for Vector3.
/// </summary>
public struct Vector3Serializable
{
	public float x;
	public float y;
	public float z;

	public Vector3Serializable(UnityEngine.Vector3 input)
	{
		x = input.x;
		y = input.y;
		z = input.z;
	}

	static public UnityEngine.Vector3 Convert(Vector3Serializable input)
	{
		return new UnityEngine.Vector3(input.x,input.y, input.z);
	}
}
