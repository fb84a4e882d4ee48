/// <summary>
/// Response shape holding only a result string, read through a property.
/// </summary>
public class GenericResponse
{
	public string result { get; set; }
	public GenericResponse(){}
}
