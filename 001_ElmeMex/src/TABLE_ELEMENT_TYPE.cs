/// <summary>
/// Kind of a table element: the first digit of its id, e.g. 509001 is 5. MAX is the count.
/// </summary>
public enum TABLE_ELEMENT_TYPE
{
	NONE = 0,
	OBJ_ENV = 1,
	BF_FISH = 2,
	BF_STAGE = 3,
	BF_STRING = 4,
	EQUIP = 5,
	DATA = 6,
	ACHIEVEMENT = 7,
	MAX = 8,

	STRING = BF_STRING,
}
