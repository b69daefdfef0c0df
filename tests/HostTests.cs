using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ElmeMex.Game.BigFish2;
using UnityEngine;
using Xunit;

public class HostTests
{
	// The host's own start, in-process: BF2BeginScript, the intro, the title's account popup (a
	// new guest from the game server), character select with a name, the world map, then back
	// to the main title, where the guest is logged in.
	[Fact]
	public void StartReachesMainTitleWithLoggedInGuest()
	{
		foreach (string strField in new[] { "dicSprite", "dicAni" })
			((IDictionary)typeof(SprMotManager).GetField(strField, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		if (ProxyServer.Instance.IsInitialized)
			ProxyServer.Instance.Uninitialize(out _);
		StageCustumMainMenuTitle.bFirstEnterMainTitle = true;
		GUIGlobalLoginCheck.bProgressLoginCheck = false;
		GUIGlobalLoginCheck.bLastResult = false;
		string strDir = Path.Combine(Path.GetTempPath(), "host-test-" + Path.GetRandomFileName());

		List<string> listScenes = new List<string>();
		bool bGuestOnTitle = false;
		// The game's log: no step of the start may throw or report an error.
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		// Guest button, "connect?" yes, the left angler, confirm, a name, its check, the world
		// map's welcome, back.
		Program.Run(strDir, 1200, new List<string> { "600,400@300", "388,337@350", "230,320@420", "840,580@450", "type:Anna@480",
			"360,384@520", "480,337@680", "key:Escape@720" }, 10, () =>
		{
			if (Application.loadedLevelName.Length > 0 && (listScenes.Count == 0 || listScenes[listScenes.Count - 1] != Application.loadedLevelName))
				listScenes.Add(Application.loadedLevelName);
			bGuestOnTitle = Application.loadedLevelName == SCENE_LEVEL_NAME.MAIN_TITLE && MainMenuManager.shared != null
				&& AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST && BFProxyServer.shared.Server.IsLogin;
			return bGuestOnTitle;
		});
		System.Console.SetOut(console);
		ProxyServer.Instance.Uninitialize(out _);
		Directory.Delete(strDir, true);

		Assert.True(bGuestOnTitle, string.Join(" ", listScenes));
		Assert.Equal(new[] { "BEGIN", "INTRO_PLAY", "LOADING", "MAIN_TITLE", "LOADING", "CHARACTER_SELECT", "LOADING", "WORLD_MAP", "LOADING", "MAIN_TITLE" }, listScenes.ToArray());
		Assert.Equal("Anna", UserProfileInfo.shared.GetUserName());
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", log.ToString());
	}
}
