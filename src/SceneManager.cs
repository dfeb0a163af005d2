/*
 * Switches views by moving one main camera to positions from CameraPosManager. TransactionScene
 * also tells TotalUIManager to show its UI, while TransactionGameScene switches to depth-only
 * clearing and turns on the game scene.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	enum SceneName{FISH,PENGUIN,LOCATION, GOTCHA};

	public GameObject LoadingScene,GameScene;
	public GameObject[] OtherScene;
	public Camera MainCamera;

	CameraPosManager cameraPos;
	public TotalUIManager TotalUIManager;
	static SceneManager instance;
	
	/// <summary>
	/// Cached after the first lookup of the TotalScene object.
	/// </summary>
	public static SceneManager getInstance() {
		if (instance == null) {
			instance = GameObject.Find ("TotalScene").GetComponent<SceneManager> ();
		}
		
		return instance;
	}
	

	void Awake()
	{
		cameraPos = new CameraPosManager ();
		MainCamera.transform.localPosition = cameraPos.GetCameraPos("Loading");
	}


	public void SendMessageToUI(string sceneName)
	{
	}

	public void TransactionScene(string sceneName)
	{
		TotalUIManager.SendMessage ("initUI", SendMessageOptions.DontRequireReceiver);
		// Menu views clear to a solid color; TransactionGameScene uses depth-only clearing
		// instead.
		MainCamera.clearFlags = CameraClearFlags.SolidColor;
		MainCamera.transform.localPosition = cameraPos.GetCameraPos (sceneName);
	}

	public void TransactionGameScene()
	{
		MainCamera.clearFlags = CameraClearFlags.Depth;
		MainCamera.transform.localPosition = cameraPos.GetCameraPos ("Game");
		GameScene.SetActive (true);
	}
}
