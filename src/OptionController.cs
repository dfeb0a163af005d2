/*
 * Shows a pause or an option button during play and runs pausing and a three-second resume
 * countdown. GamePause freezes time through Time.timeScale and opens pausePanel. A Resume click
 * starts the countdown in Update, and GameResume restores time and closes the panel.
 * StartGameProcess must run before any pause, because it looks up resume_count and captures the
 * countdown step.
 */
using UnityEngine;

public class OptionController : MonoBehaviour {
	
	GameObject pause;
	GameObject option;
	
	public GameObject OptionPanel;
	UILabel resume_count;
	public GameObject pausePanel;
	public GameObject resumeButton;
	
	float u_time;
	float d_time;
	bool isResumeStart;

	void OnEnable () {
		pause = transform.FindChild("Pause").gameObject;
		
		option = transform.FindChild("Option").gameObject;
		
		// OnEnable runs on every activation, so the handlers are removed first to keep them from
		// stacking.
		UIEventListener.Get(pause).onClick-=ButtonAction;
		UIEventListener.Get(option).onClick-=ButtonAction;
		
		UIEventListener.Get(pause).onClick+=ButtonAction;
		UIEventListener.Get(option).onClick+=ButtonAction;
	}
	
	void StartGameProcess()
	{
		if(TempstaticMemory.isGameStart)
		{
			pause.SetActive(true);
			option.SetActive(false);
		}
		else
		{
			pause.SetActive(false);
			option.SetActive(true);
		}
		d_time = Time.deltaTime;
		resume_count = pausePanel.transform.FindChild("Count").GetComponent<UILabel>();
		
		pause.SetActive(true);
		option.SetActive(false);
	}
	
	void EndGameProcess()
	{
		pause.SetActive(false);
		option.SetActive(true);
	}
	
	void ButtonAction(GameObject go)											//UI 이벤트 리스너에서 사용되는 메소드 
	{
			switch(go.name)																//파라미터 GameObject 의 이름에 따라 별도의 코드 실행
			{
				case "Option":Debug.Log("Option Panel Open");OptionPanel.SetActive(true);break;
				case "Pause":GamePause();break;	
				case "Resume":isResumeStart=true;
				resumeButton.SetActive(false);
				resume_count.gameObject.SetActive(true);
				break;
			}
	}
	
	public void GamePause()
	{
		resumeButton.SetActive(true);
		resume_count.gameObject.SetActive(false);
		Time.timeScale=0;
		pausePanel.SetActive(true);
		TempstaticMemory.isGameStart = false;
		// The Resume handler is attached on each pause and detached again in GameResume.
		UIEventListener.Get(resumeButton).onClick+=ButtonAction;
	}
	
	void GameResume()
	{
		TempstaticMemory.isGameStart = true;
		Time.timeScale=1;
		pausePanel.SetActive(false);
		resume_count.gameObject.SetActive(false);
		UIEventListener.Get(resumeButton).onClick-=ButtonAction;
	}
	
	void Update()
	{
		if(isResumeStart)
		{
			// Time.deltaTime reads zero while timeScale is 0, so the countdown adds the fixed step
			// d_time captured in StartGameProcess. At a 60 fps step, about 180 frames pass before
			// u_time reaches 3 and play resumes.
			u_time+=d_time;
			
			if(u_time>=3)
			{
				GameResume();
				u_time=0;
				isResumeStart = false;
			}
			else
				resume_count.text=(3-u_time).ToString("#");
		}
	}
	
	void OnApplicationFocus()
	{	
		if(TempstaticMemory.isGameStart)
		{
			GamePause();
		}
	}
}
