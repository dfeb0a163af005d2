/*
 * Builds the Location screen in code: a UI Root with the main camera and a LocationUI whose fields
 * point at the duck count, pop-up and context parts. Under a skinController it then makes a list
 * of one free item and 28 lockable ones, followed by the alert and buy pop-ups, which the
 * controller and the buy pop-up reference in both directions.
 */
using UnityEngine;

/// <summary>The Location scene: the location list, its background, the not-yet and buy pop-ups, the duck count.</summary>
public static class LocationScene
{
	public static void Create()
	{
		// An inactive top-level holder for the bg_Atlas_2 atlas that the skin controller receives.
		Transform prefabs = Build.Obj("Prefabs", null, false).transform;

		GameObject root = Build.Obj("UI Root");
		// The scene's only camera, tagged MainCamera.
		Build.Camera("UICamera", root.transform, true);
		LocationUI ui = root.AddComponent<LocationUI>();
		ui.DuckUI = Build.Obj("DuckUI", root.transform).transform;
		ui.duckCount = Build.Label("duckCount", ui.DuckUI);
		ui.popupButton = Build.Button("Popup", root.transform);
		ui.popUpPanel = Build.Obj("PopupPanel", root.transform, false);
		ui.okButton = Build.Button("okButton", root.transform);
		ui.context = Build.Obj("context", root.transform).transform;
		ui.context1 = Build.Label("context1", ui.context);
		ui.context2 = Build.Label("context2", ui.context);
		ui.ice_berg1 = Build.Obj("ice_berg1", root.transform).transform;

		GameObject skinsObj = Build.Obj("Skins", root.transform);
		skinController skins = skinsObj.AddComponent<skinController>();
		skins.bg_Atlas_2 = Build.Add<UIAtlas>("bg_Atlas_2", prefabs);
		skins.changeSkinBack = Build.Sprite("changeSkinBack", root.transform);
		skins.skin_count = Build.Label("skin_count", root.transform);
		// The sky is never locked; its check mark shows only while it is chosen.
		Skin("Skin_00", skinsObj.transform, false);
		skins.skins = new GameObject[28];
		// i from 0 to 27 gives Skin_01 to Skin_28 with two digits each; Skin_00 is made above but
		// stays out of the array.
		for (int i = 0; i < skins.skins.Length; i++)
			skins.skins[i] = Skin("Skin_" + (i + 1).ToString("00"), skinsObj.transform, true);

		GameObject alert = Build.Obj("AlertPopup", root.transform, false);
		skinPopUpController alertController = alert.AddComponent<skinPopUpController>();
		alertController.bgSprite = Build.Sprite("bgSprite", alert.transform);
		alertController.stageName = Build.Label("stageName", alert.transform);
		skins.alertPopup = alert;

		GameObject buy = Build.Obj("BuyPopup", root.transform, false);
		buyController buyer = buy.AddComponent<buyController>();
		buyer.skinName = Build.Label("skinName", buy.transform);
		buyer.skinSprite = Build.Sprite("skinSprite", buy.transform);
		buyer.buyButton = Build.Button("buyButton", buy.transform);
		buyer.cancelButton = Build.Button("cancelButton", buy.transform);
		// The buy pop-up receives the whole Skins object, and the controller gets the pop-up back
		// through buyPopup.
		buyer.Skins = skinsObj;
		skins.buyPopup = buy;
	}

	/// <summary>One list item: clickable, centred on click, with its "Name" label and "lock" sprite.</summary>
	static GameObject Skin(string name, Transform parent, bool locked)
	{
		GameObject go = Build.Obj(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UICenterOnClick>();
		Build.Label("Name", go.transform);
		// The lock sprite is active only on locked items, so Skin_00's lock starts inactive.
		Build.Sprite("lock", go.transform, "", locked);
		return go;
	}
}
