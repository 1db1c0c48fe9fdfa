// A double-precision 3D vector (x, y, z) that the Parsers fill from text.
public struct PreciseVector3
{
    public double x;
    public double y;
    public double z;

    public PreciseVector3(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}
