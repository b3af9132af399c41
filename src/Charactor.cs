/// <summary>
/// Who threw: Left is player one (PlayerLeft), Right is player two (PlayerRight).
/// </summary>
public enum Charactor
{
    Left,
    Right
}
