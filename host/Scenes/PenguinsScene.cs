using UnityEngine;

/// <summary>The Penguins scene.</summary>
public static class PenguinsScene
{
	public static void Create()
	{
	}
}
