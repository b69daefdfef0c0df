/// <summary>
/// Scene names handed to the level loader.
/// </summary>
public static class SCENE_LEVEL_NAME
{
	/// <summary>
	/// Only this constant's value differs from its name: the intro scene is asked for as
	/// INTRO_PLAY. Because these are const, each value is compiled into its callers, so a changed
	/// value needs them rebuilt.
	/// </summary>
	public const string INTRO = "INTRO_PLAY";
	public const string MAIN_TITLE = "MAIN_TITLE";
	public const string CHARACTER_SELECT = "CHARACTER_SELECT";
	public const string WORLD_MAP = "WORLD_MAP";
	public const string STAGE = "STAGE";
	public const string TUTORIAL = "TUTORIAL";
	public const string AQUARIUM = "AQUARIUM";
	public const string SHOP_MAIN = "SHOP_MAIN";
	public const string SETTING = "SETTING";
	public const string USERINFO = "USERINFO";
	public const string WALL_OF_FISH = "WALL_OF_FISH";
	public const string PHOTO_STUDIO = "PHOTO_STUDIO";
	public const string PHOTO_TAKE_SHOT = "PHOTO_TAKE_SHOT";
	public const string PHOTO_PREVIEW = "PHOTO_PREVIEW";
	public const string AQUARIUM_PREVIEW = "AQUARIUM_PREVIEW";
	public const string STAGE_PREVIEW = "STAGE_PREVIEW";
}
