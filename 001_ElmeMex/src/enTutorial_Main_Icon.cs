/// <summary>
/// Main-screen guide and tutorial icons, with implicit values 0 to 3 in order.
/// </summary>
public enum enTutorial_Main_Icon
{
    GUIDE_ARCADE,
    GUIDE_SIMUL,
    TUTORIAL_ARCADE,
    TUTORIAL_SIMUL
}
