/// <summary>
/// A team's special skill: skill_type 1 friction, 2 weight, 3 wind, 4 speed, with its amount.
/// </summary>
public class Penguin_Stat {
	public struct penguin_skill {
		public int skill_type;
		public float amount;
	}
}
