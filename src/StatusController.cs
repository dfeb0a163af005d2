using UnityEngine;

/// <summary>
/// The penguin status pop-up: the team's name, skill and picture.
/// </summary>
public class StatusController : MonoBehaviour {
	public UILabel teamName;
	public UILabel skillName;
	public UISprite picture;

	public void setPenguinData(int number) {
		PenguinsData data = PenguinsData.getInstance();
		teamName.text = data.getTeamName(number);
		skillName.text = data.getSkillName(number);
		picture.spriteName = data.PenguinSpriteName(number);
	}
}
