/// <summary>
/// The pulse a ConversionButton plays.
/// </summary>
public enum TypeConversionButton
{
    JellySin,
    JellyCos,
    BallSin,
    BallCos
}
