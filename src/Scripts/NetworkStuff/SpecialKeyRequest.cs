/// <summary>
/// Payload whose single public string is set by the constructor.
/// </summary>
public class SpecialKeyRequest
{
	public string specialKeyValue;

	public SpecialKeyRequest(string specialKey){
		specialKeyValue = specialKey;
	}
}
