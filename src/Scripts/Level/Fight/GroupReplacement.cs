/// <summary>
/// Pairs a group with a condition. Only HAS_CHAR is checked, by calling the player model's hasChar
/// with conditionValue; any other condition gives false.
/// </summary>
public class GroupReplacement
{
	public Group group;

	public GroupReplacementConditon condition = GroupReplacementConditon.HAS_CHAR;
	
	public int conditionValue;
	

	public bool doesPlayerRespectCondition() {

		switch(condition) {
			case GroupReplacementConditon.HAS_CHAR:
				return PlayerModel.Instance.hasChar(conditionValue);
		}
				
		return false;
	}
}
