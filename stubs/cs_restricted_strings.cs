// Stand-in for cs_restricted_strings, where the product keeps the strings that it hides from a
// reader. It holds none of them: each is left empty, and nothing here decodes anything.
public static class cs_restricted_strings
{
    public static readonly string pg_ML008 = string.Empty;
    public static readonly string vn_1_0_0_0 = string.Empty;
}
