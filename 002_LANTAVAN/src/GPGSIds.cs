/// <summary>
/// const values are copied into callers at compile time, so changing them needs a rebuild of the
/// code that uses them.
/// </summary>
public static class GPGSIds
{
    public const string achievement_collector = "ACHIEVEMENT_ID_PLACEHOLDER";
    public const string package_name = "com.lanvavia.hammertime";
}
