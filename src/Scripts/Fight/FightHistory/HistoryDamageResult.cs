/// <summary>
/// Records one outcome within a fight history entry: the target, damage dealt, crit and parade
/// flags and the applied effect, plus invocation, resurrection and heal fields that the subclasses
/// below fill in.
/// </summary>
public class HistoryDamageResult
{
	public int damage {get; set;}

	public bool crit {get; set;}

	public bool parade {get; set;}

	public Fighter target;

	public Effect effect {get; set;}
    
    public int invocationId {get; set;}

	public int resurrectionId {get; set;}

	public int heal {get; set;}

	public HistoryDamageResult() {}
	
	public HistoryDamageResult(Fighter target, int damage, bool crit, bool parade, Effect effect) {
		this.target = target;
		this.damage = damage;
		this.crit = crit;
		this.parade = parade;
		this.effect = effect;
	}
}
