/*
 * Turns input into penguin movement and object taps while TempstaticMemory.isGameStart is set. In
 * touch mode, a touch either taps the object a ray from thisCamera hits on its first frame, or
 * steers by screen side. In tilt mode, touches only tap and the accelerometer steers.
 * ObjectTouchProcess handles taps by transform name, updating counters, labels and the mission.
 * For fish and ducks it also shows a pooled click effect at the touch point mapped through the UI
 * camera.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour {
	
	private const string UFOName = "UFOTest";
	private const string FishName = "Fish";
	public Camera thisCamera;
    public Camera _UICamera;
    public GameObject Penguins;
	public PlayerControl player;
	public addPenguinCount addCountLabel;
	public addPenguinCount addTimeLabel;
	public addPenguinCount addDuckLabel;
	public ScoreDisplay QuestTime;
	
	MissionControl mission;
	
	bool isTouchControl;

    public TrackerControl trackAnimate;
	
	void Start () {
		mission = GetComponent<MissionControl> ();
		// Touch mode is the default when no touch preference was saved; SwitchTouch changes only
		// the setting held in memory.
		isTouchControl = PlayerPrefs.GetInt ("touch", 1) == 1;
	}
	
	void SwitchTouch(bool _switch)
	{
		isTouchControl = _switch;
	}
	
	void Update (){
		if(TempstaticMemory.isGameStart){
			if(isTouchControl)
			{
				if(Input.touchCount != 0)
				{
					if(Input.touchCount >= 1){
						RaycastHit hitobject;
						foreach(Touch tp in Input.touches)
						{
							// A touch over an object taps it only on its Began frame; on later
							// frames it falls through to steering.
							if(Physics.Raycast(thisCamera.ScreenPointToRay(tp.position), out hitobject) && tp.phase == TouchPhase.Began) 
							{
                                ObjectTouchProcess(hitobject, _UICamera.ScreenToWorldPoint(tp.position));
							}
							else
							{
								// Stationary counts as well, so a finger held still sends a move
								// every frame, while a frame in the Moved phase sends nothing.
								if (tp.phase == TouchPhase.Began || tp.phase == TouchPhase.Stationary) {
									Vector3 pos = thisCamera.ScreenToViewportPoint(tp.position);
									// The band from 0.45 to 0.55 of the screen width is a dead
									// zone. Each touch is handled, so fingers on both sides send
									// both messages in one frame.
									if(pos.x < 0.45f)
									{
										TempstaticMemory.isFirstTouch = true;
										player.SendMessage("leftPenguinsMove", SendMessageOptions.DontRequireReceiver);
									}
									else if(pos.x > 0.55f)
									{
										TempstaticMemory.isFirstTouch = true;
										player.SendMessage("rightPenguinsMove", SendMessageOptions.DontRequireReceiver);
									}
								}
							}

						}
					}
				}
				else
					return;
			}
			else
			{
				if (Input.touchCount >= 1) {
					RaycastHit hitobject;
					foreach(Touch tp in Input.touches)
					{
						if(Physics.Raycast(thisCamera.ScreenPointToRay(tp.position), out hitobject)) 
						{
							if(tp.phase == TouchPhase.Began)
							{
                                ObjectTouchProcess(hitobject, _UICamera.ScreenToWorldPoint(tp.position));
							}
						}
					}
				}
				// Tilt beyond ±0.45 on x steers every frame, whether or not a touch is present.
				if ( Input.acceleration.x < -0.45f )
				{
					TempstaticMemory.isFirstTouch = true;
					player.SendMessage("leftPenguinsMove", SendMessageOptions.DontRequireReceiver);
				}
				else if(Input.acceleration.x > 0.45f) 
				{
					TempstaticMemory.isFirstTouch = true;
					player.SendMessage("rightPenguinsMove", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	/// <summary>
	/// Compares the hit transform's exact name; a name that matches no branch does nothing.
	/// </summary>
	void ObjectTouchProcess(RaycastHit hitobject, Vector3 CreatePos){
		string ObjectName = hitobject.transform.name;
		if (ObjectName.Equals ("Gift")) {
			GiftControl temp = hitobject.transform.GetComponent<GiftControl> ();
			// The label takes the gift's penguin count before Present_Penguin is sent to the gift.
			addCountLabel.setCount(temp.getGiftPenguin);
			temp.SendMessage("Present_Penguin", SendMessageOptions.DontRequireReceiver);
		}
		else if(ObjectName.Equals(FishName)){
			// Counts the fish, tells the mission, plays its touch and returns it to its pool, then
			// shows the fish click effect.
			TempstaticMemory.fishValue ++;
			mission.SendMessage("Touch_Fish" , SendMessageOptions.DontRequireReceiver);
			hitobject.transform.GetComponent<FishMove>().Touch();
			hitobject.transform.GetComponent<FishMove>().ForcedPool();
            TrackingItem(CreatePos, hitobject.transform.name);
		}
		else if(ObjectName.Equals("Duck")){
			GiftControl temp = hitobject.transform.GetComponent<GiftControl> ();
			temp.SendMessage("Present_Penguin", SendMessageOptions.DontRequireReceiver);
			addDuckLabel.setCount(1);
			// The stored duck total is read from encrypted storage, incremented and written back,
			// and TempstaticMemory keeps the new value.
			TempstaticMemory.DuckValue = EncryptIO.GetIntData("duck", EncryptIO.secretKey);
			TempstaticMemory.DuckValue++;
			EncryptIO.SetIntData("duck",TempstaticMemory.DuckValue,EncryptIO.secretKey);
            TrackingItem(CreatePos, hitobject.transform.name);
		}
		else if(ObjectName.Equals(UFOName))
		{
			// Both UFOTest and UFO receive Touched; only UFO is reported to the mission.
			hitobject.transform.gameObject.GetComponent<UFOControl>().SendMessage("Touched");
		}
		else if(ObjectName.Equals("Mine"))
		{
			MineMove temp = hitobject.transform.GetComponent<MineMove>();
			mission.SendMessage("Touch_Mine", SendMessageOptions.DontRequireReceiver);
			temp.FallDown();
		}
		else if(ObjectName.Equals("UFO"))
		{
			hitobject.transform.GetComponent<UFOControl>().SendMessage("Touched");
            mission.SendMessage("Touch_UFO", SendMessageOptions.DontRequireReceiver);
		}
	}

    void TrackingItem(Vector3 pos, string name)
    {
        // Only Duck and Fish have effects. A pooled Click_Effect under track_parent gets its
        // matching icon child turned on, is moved to the UI-camera point and is passed to
        // trackAnimate.
        switch (name)
        {
            case "Duck":
                GameObject Duck = ObjectPool.getInstance().GetObjectWithType("Click_Effect", trackAnimate.track_parent);
                Duck.transform.FindChild("duck").gameObject.SetActive(true);
                Duck.transform.position = pos;
                trackAnimate.Click_Obj_Effect(Duck, name);
                break;
            case FishName:
                GameObject Fish = ObjectPool.getInstance().GetObjectWithType("Click_Effect", trackAnimate.track_parent);
                Fish.transform.FindChild("fish").gameObject.SetActive(true);
                Fish.transform.position = pos;
                trackAnimate.Click_Obj_Effect(Fish, name);
                break;
            default:
                break;
        }
    }
}
