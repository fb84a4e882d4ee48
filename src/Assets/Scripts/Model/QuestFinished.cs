/// <summary>
/// Record of a finished quest by id with its completion percentage; the id-only constructor sets 0.
/// </summary>
public class QuestFinished{
	public QuestFinished(){
	}

	public QuestFinished(int questId){
		this.questId = questId;
		this.pourcentAchieved = 0;
	}
	public QuestFinished(int questId, int pourcent){
		this.questId = questId;
		this.pourcentAchieved = pourcent;
	}

	public int questId{ 
		get; 
		set; 
	}
	public int pourcentAchieved{
		get ; 
		set ;
	}

}
