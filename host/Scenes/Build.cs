/*
 * Factory helpers that the scene builders call to make a named GameObject under a parent,
 * optionally placed and inactive, and to attach a component, an NGUI label, sprite or button, or a
 * camera in one step. Every helper goes through the first Obj, so each object is parented before
 * its active state is set.
 */
using UnityEngine;

/// <summary>Short hands for the scene builders.</summary>
public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false the child keeps an identity local transform, so it starts
		// at the parent's origin; a null parent leaves it at the top level.
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		// The component is added after SetActive, so on an inactive object Unity holds back its
		// Awake until the object is first activated.
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static T Add<T>(string name, Transform parent, Vector3 localPosition, bool active = true) where T : Component
	{
		return Obj(name, parent, localPosition, active).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel>(name, parent, active);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName = "", bool active = true)
	{
		UISprite sprite = Add<UISprite>(name, parent, active);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>An NGUI button: a collider to be clicked, a UIButton and its "Background" sprite.</summary>
	public static GameObject Button(string name, Transform parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		Sprite("Background", go.transform);
		return go;
	}

	public static Camera Camera(string name, Transform parent, bool main)
	{
		Camera camera = Add<Camera>(name, parent);
		if (main) camera.tag = "MainCamera";
		return camera;
	}
}
