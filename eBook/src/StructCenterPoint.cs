/// <summary>
/// Pairs an identifier and formatter type with a box and its center coordinates.
/// </summary>
public struct StructCenterPoint
{
    public string Identifier;
    public string FormatterType;
    public double X;
    public double Y;
    public double W;
    public double H;
    public double CenterX;
    public double CenterY;
}
