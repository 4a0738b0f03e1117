namespace Kali.Library
{
    /// <summary>
    /// Marks a map cell as carrying a decoration tile (see Ground.LayoutDecoration).
    /// </summary>
    public class Decoration
    {
    }
}
