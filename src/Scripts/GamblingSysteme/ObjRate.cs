/// <summary>
/// Pairs a GamblingType with its weight. GamblingUtils.bet adds these weights cumulatively against
/// its roll.
/// </summary>
public class GamblingRate{
	
	public GamblingType type;
	public int rate;

	public GamblingRate (GamblingType type,int rate){
		this.type = type;
		this.rate = rate;
	}
		
}
