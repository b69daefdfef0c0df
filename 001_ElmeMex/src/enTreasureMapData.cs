/// <summary>
/// IDs step by 10 up to WHITE, then by 1. Map them to enTREASURE_BOX_TYPE by name, not by
/// arithmetic.
/// </summary>
public enum enTREASURE_BOX_ID
{
    BROWN   = 508010010,
    GRAY    = 508010020,
    WHITE   = 508010030,
    MAX     = 508010031, // too many treasure
    NONE    = 508010032, // no treasure
};

public enum enTREASURE_BOX_TYPE
{
    BROWN   = 0,
    GRAY    = 1,
    WHITE   = 2,
    MAX     = 3, // too many treasure
    NONE    = 4, // no treasure
};
