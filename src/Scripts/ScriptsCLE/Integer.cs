/// <summary>
/// Holds an int in a mutable reference type, so every holder shares one value.
/// </summary>
public class Integer
{
    public int nb;

    public Integer(int n)
    {
        nb = n;
    }
}
