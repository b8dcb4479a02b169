/// <summary>
/// Linear search by string value; a null array gives false, and a null element matches a null
/// valeur.
/// </summary>
public static class ArrayExtention
{
    public static bool Contains(string[] tableau, string valeur)
    {
        if (tableau == null)
            return false;
        foreach (string element in tableau)
        {
            if (element == valeur)
                return true;
        }
        return false;
    }
}
