/*
 * Picks the level background from the saved skin number. Awake copies the saved number into
 * TempstaticMemory with a default of 1. Start converts it to a 0-based index, and a saved 0 means
 * "pick a random owned skin". It then either instantiates a prefab background or sets a sprite on
 * bg_renderer. The final 1-based choice is written to TempstaticMemory.tempskinNumber for other
 * scripts to read.
 */
using UnityEngine;
using System.Collections;

public class BGControl : MonoBehaviour {
    private System.Collections.ArrayList ownskins;
	public GameObject In_bg_Effect;
	public SpriteRenderer bg_renderer;

    void Awake()
    {
        TempstaticMemory.skinNumber = PlayerPrefs.GetInt("skinNumber", 1);

    }

	void Start () {
        // Saved numbers are 1-based, so index -1 here means a stored 0, the random choice.
        int skinNumber = TempstaticMemory.skinNumber - 1;
        Vector3 temp_scale = bg_renderer.transform.localScale;
        Vector3 temp_pos = bg_renderer.transform.localPosition;
        Quaternion temp_rot = bg_renderer.transform.localRotation;

        ownskins = new System.Collections.ArrayList();
        if (skinNumber == -1)
        {
            // Each character of the string describes one skin, and '2' marks an owned skin. The
            // string needs at least totalskinCount characters. If no skin is owned, ownskins is
            // empty and indexing it throws.
            string temp_ownSkin = PlayerPrefs.GetString("ownSkin", TempstaticMemory.ownSkinDefault);
            char[] ownnums = temp_ownSkin.ToCharArray();
            for (int i = 0; i < TempstaticMemory.totalskinCount; i++)
            {
                if (ownnums[i] == '2')
                {
                    ownskins.Add(i);
                }
            }
            skinNumber = (int)ownskins[Random.Range(0, ownskins.Count)];
        }

        // These indexes use an animated prefab background and every other index uses a plain
        // sprite. Both resource paths add 1 and format it with "0#", so index 4 loads "bg05" and
        // index 11 loads "bg12".
        if ((skinNumber > 0 && skinNumber <= 6) || skinNumber == 11 || skinNumber == 13 || skinNumber == 14 || (skinNumber >= 16 && skinNumber < 22) || (skinNumber >= 23 && skinNumber <= 25)|| skinNumber == 26)
        {
            bg_renderer.enabled = false;
            
            GameObject bg = Resources.Load("005_IMG/location/location_prefab/bg" + (skinNumber + 1).ToString("0#")) as GameObject;
            bg = Instantiate(bg, Vector3.zero, Quaternion.identity) as GameObject;
            // The prefab goes under BackGroundImg and copies bg_renderer's local transform so it
            // takes the disabled renderer's place.
            bg.transform.parent = transform.FindChild("BackGroundImg");
            bg.transform.localScale = temp_scale;
            bg.transform.localPosition = temp_pos;
            bg.transform.localRotation = temp_rot;
        }
        else
        {
            bg_renderer.enabled = true;
            bg_renderer.sprite = Resources.Load<Sprite>("005_IMG/location/background_" + (skinNumber + 1).ToString("0#"));
        }
        // Stored 1-based again, so a random pick is fixed for the rest of the scene.
        TempstaticMemory.tempskinNumber = skinNumber + 1;
	}
    void OnDestroy()
    {
        bg_renderer = null;
        // Frees the background textures that were loaded through Resources once this object is
        // destroyed.
        Resources.UnloadUnusedAssets();
    }
}
