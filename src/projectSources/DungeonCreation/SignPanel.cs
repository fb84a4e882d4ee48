/// <summary>
/// Holds a sign's text and a flag marking the sign as a tag.
/// </summary>
public class SignPanel {

  public string text;
  public bool isATag;
}
