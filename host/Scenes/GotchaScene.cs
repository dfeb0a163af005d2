using UnityEngine;

/// <summary>The Gotcha scene.</summary>
public static class GotchaScene
{
	public static void Create()
	{
	}
}
