namespace BasicUtility
{
    /// <summary>
    /// Named only in the alias <c>using SizeM = BasicUtility.SizeM;</c> of listViewItemComparer.cs, which
    /// nothing uses: a class with no members.
    /// </summary>
    public class SizeM
    {
    }
}
