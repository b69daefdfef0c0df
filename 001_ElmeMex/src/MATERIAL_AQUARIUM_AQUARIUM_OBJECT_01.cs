/// <summary>
/// Animation index in AQUARIUM_OBJECT_01.ANI.
/// </summary>
public enum MATERIAL_AQUARIUM_AQUARIUM_OBJECT_01
{
	WaterDrops_Bubble_02_Spray_On = 0,
}
