/// <summary>
/// Receives the id a picker selected, along with its image path.
/// </summary>
public interface PickerInterface {
  void select(string id, string imagePath);
}
