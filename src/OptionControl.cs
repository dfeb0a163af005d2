/*
 * Runs the options panel. Every button and toggle click goes to ButtonAction, which picks its
 * action by the clicked object's name. Sound, vibration and control mode are stored in PlayerPrefs
 * under "sound", "vibrate" and "touch" as TRUE or FALSE, and a missing key reads as TRUE.
 * ToggleChecker copies the stored values onto the toggles on each enable, and the credit sub-panel
 * is closed whenever this panel is enabled or disabled.
 */
using UnityEngine;

public class OptionControl : MonoBehaviour {
	private const int TRUE = 1;							private const int FALSE = 0;	
	public GameObject Okbutton;						
	
	public GameObject Credit_Back;
	public GameObject Credit_Close;
	public GameObject Credit_Website_Bulky;
	public GameObject Credit_Website_Ixnono;
	public GameObject Credit_Email;
	
	public UIToggle soundToggle;						public UIToggle vibrateToggle;			public UIToggle controlToggle;				//옵션에서 사용되는 토글버튼, 사운드, 진동, 조작체계 순서
	public GameObject CreditButton;
	public GameObject CreditPanel;
	public SoundChecker soundControl;					//사운드 조절을 위해 오디오 컴포넌트 얻어오기
	public TouchControl touchControl;	
	// Use this for initialization
	void Start () {
		// Each handler is removed before it is added, so a listener that is already attached is
		// not attached a second time.
		UIEventListener.Get(Okbutton).onClick-=ButtonAction;	//UI 이벤트 리스너를 이용해 이니셜라이져에서,Start에서 이벤트 삭제하고 추가
		
		UIEventListener.Get(soundToggle.gameObject).onClick-=ButtonAction;
		UIEventListener.Get(vibrateToggle.gameObject).onClick-=ButtonAction;
		UIEventListener.Get(controlToggle.gameObject).onClick-=ButtonAction;
		UIEventListener.Get(CreditButton).onClick-=ButtonAction;
		UIEventListener.Get(Credit_Back).onClick-=ButtonAction;	
		UIEventListener.Get(Credit_Close).onClick-=ButtonAction;
		UIEventListener.Get(Credit_Website_Bulky).onClick-=ButtonAction;
		UIEventListener.Get(Credit_Website_Ixnono).onClick-=ButtonAction;
		UIEventListener.Get(Credit_Email).onClick-=ButtonAction;
		
		UIEventListener.Get(Okbutton).onClick+=ButtonAction;
		
		UIEventListener.Get(soundToggle.gameObject).onClick+=ButtonAction;
		UIEventListener.Get(vibrateToggle.gameObject).onClick+=ButtonAction;
		UIEventListener.Get(controlToggle.gameObject).onClick+=ButtonAction;
		UIEventListener.Get(CreditButton).onClick+=ButtonAction;
		UIEventListener.Get(Credit_Back).onClick+=ButtonAction;	
		UIEventListener.Get(Credit_Close).onClick+=ButtonAction;
		UIEventListener.Get(Credit_Website_Bulky).onClick+=ButtonAction;
		UIEventListener.Get(Credit_Website_Ixnono).onClick+=ButtonAction;
		UIEventListener.Get(Credit_Email).onClick+=ButtonAction;
		
		transform.FindChild("Context").GetComponent<UILabel>().text = TempstaticMemory.Option_Setting_Name;
	}
	
	void OnEnable()
	{
		ToggleChecker();
		CreditPanel.SetActive(false);
	}
	
	void OnDisable()
	{
		CreditPanel.SetActive(false);
	}
	/// <summary>
	/// The case labels must match the scene object names exactly. A click from an object with any
	/// other name falls through and does nothing.
	/// </summary>
	void ButtonAction(GameObject go)											//UI 이벤트 리스너에서 사용되는 메소드 
	{
		switch(go.name)																//파라미터 GameObject 의 이름에 따라 별도의 코드 실행
		{
			case "okButton":gameObject.SetActive(false);break;
			case "Credit":CreditPanel.SetActive(true);break;
			case "Back":CreditPanel.SetActive(false);break;
			case "Close":gameObject.SetActive(false);break;
			case "Bulky":Debug.Log("BUlky");Application.OpenURL("http://www.publisher.example");break;
			case "Ixnono":Debug.Log("Rect");Application.OpenURL("http://game.developer.example/driftingpenguins");break;
			case "Email":Application.OpenURL("mailto:help@developer.example?subject=EmailSubject&body=  "); break;
			// Flips the stored value, so a missing value or 1 becomes 0 and a 0 becomes 1. The
			// value just written is read back, so turning sound off calls SoundControl(0).
			case "Sound":
				if(PlayerPrefs.GetInt("sound",TRUE)==FALSE)
				{	
					PlayerPrefs.SetInt("sound",TRUE);
					soundToggle.value = true;
					
				}
				else
				{
					PlayerPrefs.SetInt("sound",FALSE);	soundToggle.value = false;
				}
				soundControl.SoundControl(PlayerPrefs.GetInt("sound",FALSE));
				break;
			case "Vibrate":
				if(PlayerPrefs.GetInt("vibrate",TRUE)==FALSE)
				{	
					PlayerPrefs.SetInt("vibrate",TRUE);
					vibrateToggle.value = true;
					
				}
				else
				{
					PlayerPrefs.SetInt("vibrate",FALSE);	vibrateToggle.value = false;
				}
				TempstaticMemory.isVibrateOn = vibrateToggle.value;
				break;
			// This toggle is inverted against the stored value. When "touch" is 1 (touch
			// steering), the toggle is unchecked and its Background child is shown. When it is 0
			// (acceleration), the toggle is checked and Background is hidden. SendMessage does
			// nothing if no SwitchTouch receiver exists.
			case "Control":
				if(PlayerPrefs.GetInt("touch",TRUE)==FALSE)
				{
					PlayerPrefs.SetInt("touch",TRUE);	
					touchControl.SendMessage("SwitchTouch",true,SendMessageOptions.DontRequireReceiver);		//터치 조작체계 사용
					controlToggle.value = false;
					go.transform.FindChild("Background").gameObject.SetActive(true);
				}
				else	
				{
					PlayerPrefs.SetInt("touch",FALSE);
					touchControl.SendMessage("SwitchTouch",false,SendMessageOptions.DontRequireReceiver);		//Acceleration 사용
					controlToggle.value=true;
					go.transform.FindChild("Background").gameObject.SetActive(false);
				}break;														
		}
	}
	/// <summary>
	/// Runs from OnEnable, so the toggles match PlayerPrefs even if the stored values changed while
	/// the panel was hidden. A missing key counts as on, so a fresh install shows sound and
	/// vibration on and touch control selected, using the same inverted mapping as the Control
	/// case.
	/// </summary>
	void ToggleChecker()
	{
		soundToggle.value = false;
		if(PlayerPrefs.GetInt("sound",TRUE)==FALSE)
				{	
					soundToggle.value = false;
					
				}
				else
				{
					soundToggle.value = true;
				}
				
		if(PlayerPrefs.GetInt("vibrate",TRUE)==FALSE)
				{	
					vibrateToggle.value = false;
					
				}
				else
				{
					vibrateToggle.value = true;
				}
		
		if(PlayerPrefs.GetInt("touch",TRUE)==FALSE)
				{
					Debug.Log("Acceration");
					controlToggle.value = true;
					controlToggle.transform.FindChild("Background").gameObject.SetActive(false);
				}
				else	
				{
					Debug.Log("Touch");
					controlToggle.value=false;
					controlToggle.transform.FindChild("Background").gameObject.SetActive(true);
				}
	}
}
