using UnityEngine;

/// <summary>
/// The Penguins scene: the team list (penguinPanel), the status pop-up (StatusController), the check
/// sprite and the owned count.
/// </summary>
public static class PenguinsScene
{
	public static void Create()
	{
		Build.Camera("UICamera", null, true);
		GameObject ui = Build.Obj("PenguinsUI");

		// The status pop-up is filled by penguinPanel before anything is clicked.
		StatusController status = Build.Add<StatusController>("StatusPopUp", ui.transform);
		status.teamName = Build.Label("TeamName", status.transform);
		status.skillName = Build.Label("SkillName", status.transform);
		status.picture = Build.Sprite("Picture", status.transform);

		// Child 0 is the random special team (stored as -1); its "locked" stays off. Children 1..32 are
		// the teams, named with their number after '_', one cell apart in the scrolled list.
		penguinPanel panel = Build.Add<penguinPanel>("PenguinPanel");
		for (int i = 0; i <= 32; i++)
		{
			GameObject team = Build.Button("Penguin_" + i, panel.transform);
			team.transform.localPosition = new Vector3(i * 200, 0, 0);
			team.AddComponent<UICenterOnClick>();
			AudioSource sound = team.AddComponent<AudioSource>();
			sound.playOnAwake = false;
			sound.clip = GamePrefabs.Clip("scroll", 0.3f);
			Build.Label("Label", team.transform);
			if (i > 0) Build.Sprite("Image", team.transform);
			Build.Sprite("locked", team.transform, "", i > 0);
		}
		// Where the scrolled list's middle is: the team that scrolls into it plays its sound.
		BoxCollider middle = Build.Obj("ScrollSound", ui.transform).AddComponent<BoxCollider>();
		middle.isTrigger = true;
		middle.size = new Vector3(100, 100, 10);
		middle.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		middle.gameObject.AddComponent<ScrollSoundTrigger>();
		panel.penguinStatusPopUp = status.gameObject;
		panel.check = Build.Sprite("check", ui.transform);
		panel.countLabel = Build.Label("CountLabel", ui.transform);
	}
}
