/// <summary>
/// The four face buttons of a controller: A, B, X and Y.
/// </summary>
public enum ControllerButtonType
{
    A,
    B,
    X,
    Y
}
