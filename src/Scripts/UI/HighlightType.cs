/// <summary>
/// Two ways to highlight something: by scaling or by light.
/// </summary>
public enum HighlightType {
	Scaling,
	Light
}
