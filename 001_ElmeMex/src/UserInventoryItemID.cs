/// <summary>
/// Converts between angler enum values and character table IDs, and tells whether a character is a
/// special one. The two lookup switches are inverses of each other. IsSpecialCharacter turns an
/// angler into its ID and checks that ID against the CHAR_SPECIAL_MIN to CHAR_SPECIAL_MAX range.
/// The Halloween anglers also get their own motion indexes for the inventory character tab.
/// </summary>
public class UserInventoryItemID
{
	public static uint GetCharacterTableIDByAnglerType(enANGLER type)
	{
		switch (type)
		{
		case enANGLER.ARIEL:
			return UserInventoryItemID.CHAR_ARIEL;
		case enANGLER.JOE:
			return UserInventoryItemID.CHAR_JOE;
		case enANGLER.BRANDEN:
			return UserInventoryItemID.CHAR_BRENDAN;
		case enANGLER.ARIEL_HALLOWEEN:
			return UserInventoryItemID.CHAR_ARIEL_HALLOWEEN;
		case enANGLER.JOE_HALLOWEEN:
			return UserInventoryItemID.CHAR_JOE_HALLOWEEN;
		case enANGLER.BRANDEN_HALLOWEEN:
			return UserInventoryItemID.CHAR_BRENDAN_HALLOWEEN;
		// An angler without a case yields 0, which lies below the special range.
		default:
			return 0u;
		}
	}

	public static enANGLER GetAnglerTypeByCharacterTableID(uint id)
	{
		switch (id)
		{
		// These literals repeat the CHAR_* field values, so a change to a field must be mirrored
		// here.
		case 501010020u:
			return enANGLER.ARIEL;
		case 501010030u:
			return enANGLER.JOE;
		case 501010010u:
			return enANGLER.BRANDEN;
		case 501010050u:
			return enANGLER.ARIEL_HALLOWEEN;
		case 501010060u:
			return enANGLER.JOE_HALLOWEEN;
		case 501010040u:
			return enANGLER.BRANDEN_HALLOWEEN;
		// An unknown ID falls back to JOE instead of failing.
		default:
			return enANGLER.JOE;
		}
	}

	public static bool IsSpecialCharacter(enANGLER angler)
	{
		return BF2Math.InRange((float)UserInventoryItemID.GetCharacterTableIDByAnglerType(angler), (float)UserInventoryItemID.CHAR_SPECIAL_MIN, (float)UserInventoryItemID.CHAR_SPECIAL_MAX);
	}

	public static bool IsSpecialCharacter(uint id)
	{
		return BF2Math.InRange((float)id, (float)UserInventoryItemID.CHAR_SPECIAL_MIN, (float)UserInventoryItemID.CHAR_SPECIAL_MAX);
	}

	public static int GetSpecialCharacterMotionInInventoryCharacterTab(enANGLER angler, bool bActive)
	{
		int motionIndex = 0;
		switch (angler)
		{
		case enANGLER.ARIEL_HALLOWEEN:
			motionIndex = 22;
			break;
		case enANGLER.JOE_HALLOWEEN:
			motionIndex = 20;
			break;
		case enANGLER.BRANDEN_HALLOWEEN:
			motionIndex = 24;
			break;
		}
		// The inactive motion sits one index after the active one. For example, JOE_HALLOWEEN
		// gives 20 when active and 21 when inactive, while a non-Halloween angler gives 0 or 1.
		if (!bActive)
		{
			motionIndex++;
		}
		return motionIndex;
	}

	public static uint CHAR_ARIEL = 501010020u;

	public static uint CHAR_JOE = 501010030u;

	public static uint CHAR_BRENDAN = 501010010u;

	public static uint CHAR_ARIEL_HALLOWEEN = 501010050u;

	public static uint CHAR_JOE_HALLOWEEN = 501010060u;

	public static uint CHAR_BRENDAN_HALLOWEEN = 501010040u;

	/// <summary>
	/// The special range runs from the BRENDAN_HALLOWEEN ID (501010040) to the JOE_HALLOWEEN ID
	/// (501010060). It spans the three Halloween IDs and leaves out the regular ones, 501010010 to
	/// 501010030.
	/// </summary>
	public static uint CHAR_SPECIAL_MIN = UserInventoryItemID.CHAR_BRENDAN_HALLOWEEN;

	public static uint CHAR_SPECIAL_MAX = UserInventoryItemID.CHAR_JOE_HALLOWEEN;

	public static uint WATERFALL = 502010010u;

	public static uint BLUFFS = 502010020u;

	public static uint LIGHTHOUSE = 502010030u;

	public static uint ICEBERG = 502010040u;

	public static uint SHARK_ZONE = 502010050u;

	public static uint BLUEHOLE = 502010060u;
}
