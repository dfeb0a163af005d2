/*
 * A debug panel: each object in buttons is routed by name to show the test UFO, send FlowUFO to
 * the player, or turn on gm's snow, rain or storm flag.
 */
using UnityEngine;

public class ButtonTest : MonoBehaviour
{
	public GameObject[] buttons;
	
	public GameManager gm;
	
	public PlayerControl player;

	public GameObject testUFO;

	void Start ()
	{
		for(int i=0; i < buttons.Length; i++)
		{
			UIEventListener.Get(buttons[i]).onClick += ButtonClick;
		}
	}
	
	private void ButtonClick(GameObject go)
	{
		switch(go.name)
		{
		case "ClickButton1":
			testUFO.SetActive(true);
			break;
		case "ClickButton2":
			player.SendMessage("FlowUFO");
			break;
		case "ClickButton3":
			gm.snow = true;
			break;
		case "ClickButton4":
			gm.rain = true;
			break;
		case "ClickButton5":
			gm.storm = true;
			break;
		}
	}

	void Update ()
	{
	
	}
}
