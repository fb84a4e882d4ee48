/// <summary>
/// One month's arena reward, equal to another by year and month.
/// </summary>
public class ArenaReward {
	public int year;
	public int month;

	public ArenaReward(int year, int month) {
		this.year = year;
		this.month = month;
	}

	public override bool Equals(object other) {
		ArenaReward reward = other as ArenaReward;
		return reward != null && reward.year == year && reward.month == month;
	}

	public override int GetHashCode() {
		// Months 1 to 12 stay below 100, so each year and month pair gets its own code: year 7 and
		// month 3 give 703.
		return year * 100 + month;
	}
}
