/// <summary>
/// A static gold total starting at 0, and five hero levels starting at 1.
/// </summary>
public class StaticVarriables
{
    public static int gold = 0;
    public static int[] levelHero =
    {
        1,
        1,
        1,
        1,
        1
    };
}
