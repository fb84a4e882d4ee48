/*
 * Plain data pair naming a toggle switch by its id and its switch type.
 */
namespace AssemblyCSharp
{
	public class ToggleSwitchAction
	{
		public int toggleSwitchId;
		public ToggleSwitchType toggleSwitchType;
		public ToggleSwitchAction ()
		{
				}
	}
}
