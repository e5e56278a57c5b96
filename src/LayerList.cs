/// <summary>
/// Unity layer indices (0..31) that get their own camera cull distance.
/// </summary>
public enum LayerList
{
    Grid = 8,
    Parts = 9,
    Box = 10,
    CoinsYandex = 11
}
