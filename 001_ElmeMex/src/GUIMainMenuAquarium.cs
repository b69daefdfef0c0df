/// <summary>
/// On Awake it adds a loading animation at (480, 1120) under the current map's stage transform.
/// OnDestroy does no cleanup.
/// </summary>
public class GUIMainMenuAquarium : UnityEngine.MonoBehaviour
{
	private void Awake()
	{
		AnimationPlay obj = AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.BUILTIN + "LOADING/UI_LOADING.ANI", 1);
		obj.SetPosition(480f, 1120f);
		obj.bEndAnimation = true;
	}

	private void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}
	}
}
