using UnityEngine;

/// <summary>The Location scene.</summary>
public static class LocationScene
{
	public static void Create()
	{
	}
}
