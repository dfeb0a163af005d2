/*
 * Keeps the main UI off screen at (-3000,-3000) from Awake until SceneManager sends initUI, which
 * moves it back to the origin.
 */
using UnityEngine;

public class TotalUIManager : MonoBehaviour
{
    static TotalUIManager instance;

    public GameObject OriginUI;
    public GameObject GotchaUI;
    Vector3 SceneUI_Pos = Vector3.zero;
    Vector3 NonUI_Pos = new Vector3(-3000, -3000);

    /// <summary>
    /// Cached after the first lookup of TotalScene.
    /// </summary>
    public static TotalUIManager getInstance() {
		if (instance == null) {
			instance = GameObject.Find ("TotalScene").GetComponent<TotalUIManager> ();
		}
		
		return instance;
	}

	void Awake()
	{
        OriginUI.transform.localPosition = NonUI_Pos;
	}

    void initUI()
    {
        OriginUI.transform.localPosition = SceneUI_Pos;
    }
}
