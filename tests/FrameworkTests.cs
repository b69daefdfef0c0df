using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The play-object framework as the game's screens use it: a scene root, sprites and animations
// created from .ISP/.ANI files under it, stepped by the engine's fixed update.
public class FrameworkTests
{
	const string ISP = "BUTTON.ISP";
	const string ANI = "BUTTON.ANI";

	static string DataDir([CallerFilePath] string strSource = "")
	{
		return Path.Combine(Path.GetDirectoryName(strSource), "data", "framework");
	}

	// A fresh engine and framework, and the scene's root as a scene holds it, switched on as the
	// loading screens do.
	static PlayObjectRoot NewScene()
	{
		EngineHost.Reset();
		EngineHost.ResourcesPath = DataDir();
		foreach (string strField in new[] { "dicSprite", "dicAni" })
			((IDictionary)typeof(SprMotManager).GetField(strField, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		PlayObjectRoot.shared = PlayObjectRoot.prevShared = null;
		PlayObjectRoot.dicPlayEndDelegate.Clear();
		PlayObjectRootGUI.shared = PlayObjectRootGUI.prevShared = null;
		PlayObjectRootGUI.dicPlayEndDelegate.Clear();
		PlayObjectManager.equalLevelPlayObjectList.Clear();
		SEWebStreaming.shared = null;
		SESoundManager.shared = null;

		new GameObject("PlayObjectRoot").AddComponent<PlayObjectRootCreate>();
		PlayObjectRoot.shared.enabled = true;
		return PlayObjectRoot.shared;
	}

	static void Steps(int nCount)
	{
		for (int i = 0; i < nCount; i++)
			EngineHost.Step(Time.fixedDeltaTime);
	}

	[Fact]
	public void SpriteCollisionBoxIsHitInsideAndMissedOutside()
	{
		PlayObjectRoot root = NewScene();
		PlayObjectPanel panel = PlayObjectPanel.CreatePanel(root, "panel");
		panel.SetPosition(300, 200);
		panel.SetScale(2);
		SpritePlay spr = SpritePlay.CreateSpritePlay(panel, ISP, 0);
		spr.SetPosition(10, 0);
		Steps(1);

		// Box 1000 is 80x30 around the sprite: on screen x 240..400, y 170..230.
		Assert.Equal(1000, spr.checkCollisionWithPoint(new Vector2(395, 225)));
		Assert.Equal(1000, spr.checkCollisionWithPoint(new Vector2(245, 175)));
		Assert.Equal(-1, spr.checkCollisionWithPoint(new Vector2(405, 200)));
		Assert.Equal(-1, spr.checkCollisionWithPoint(new Vector2(320, 235)));
	}

	[Fact]
	public void AnimationPlayedOnceEndsAndCallsItsEndDelegate()
	{
		PlayObjectRoot root = NewScene();
		AnimationPlay ani = AnimationPlay.CreateAnimationPlay(root, ANI, 0);
		List<PlayObjectBase> ended = new List<PlayObjectBase>();
		ani.playEndDelegate = obj => ended.Add(obj);
		ani.SetMaxLoopCnt(1);

		Steps(3);
		Assert.Empty(ended);
		Assert.False(ani.bEndAnimation);

		Steps(30);
		Assert.Equal(new PlayObjectBase[] { ani }, ended);
		Assert.True(ani.bEndAnimation);
		Assert.True(ani.IsLastAnimation());
	}

	[Fact]
	public void TrackIsFoundByNameAndPlacedByItsKeys()
	{
		PlayObjectRoot root = NewScene();
		AnimationPlay ani = AnimationPlay.CreateAnimationPlay(root, ANI, 0);
		ani.SetPosition(200, 300);

		Assert.Equal(1, ani.GetAniTrackIndexForName("BUTTON"));
		SpritePlay balloon = ani.GetAniTrackPlayObjectBaseForName("AIR BALLOON") as SpritePlay;
		Assert.NotNull(balloon);
		Assert.Equal(1, balloon.GetMotionIndex());
		Assert.Null(ani.GetAniTrackPlayObjectBaseForName("NO SUCH TRACK"));

		// After 2 steps frame 2 is on show: the balloon is halfway to x 40, the button at x 100.
		Steps(2);
		Assert.Equal(new Vector2(220, 300), balloon.GetWorldPosition());
		Assert.Equal(5, ani.checkCollisionWithPoint(new Vector2(229, 309)));
		Assert.Equal(1000, ani.checkCollisionWithPoint(new Vector2(339, 314)));
		Assert.Equal(-1, ani.checkCollisionWithPoint(new Vector2(245, 300)));
	}

	[Fact]
	public void LoopLimitSetJustAsALoopWrapsCountsTheLoopOnShowAsTheFirst()
	{
		// An endless animation limited to one more loop (as the fish-school marker is hidden)
		// in the frame its loop has just wrapped: the loop on show is the last one.
		PlayObjectRoot root = NewScene();
		AnimationPlay ani = AnimationPlay.CreateAnimationPlay(root, ANI, 0);
		List<string> ends = new List<string>();
		ani.playEndDelegate = obj => ends.Add(ani.loopCnt + "/" + ani.IsWillAnimationEnd());
		// Five steps play frames 0..4: the first loop has ended and frame 0 is on show again.
		Steps(5);
		ani.SetMaxLoopCnt(1);

		// Ends: the loop that had ended, then the one limited.

		Steps(30);
		Assert.Equal(new[] { "0/True", "0/True" }, ends);
		Assert.True(ani.bEndAnimation);
	}

	[Fact]
	public void SpriteUnderAParentShrunkToNothingIsNotHit()
	{
		// Dialogs start at scale 0 and grow.
		PlayObjectRoot root = NewScene();
		PlayObjectPanel panel = PlayObjectPanel.CreatePanel(root, "panel");
		panel.SetPosition(300, 200);
		panel.SetScale(0);
		SpritePlay spr = SpritePlay.CreateSpritePlay(panel, ISP, 0);
		Steps(1);

		Assert.Equal(-1, spr.checkCollisionWithPoint(new Vector2(10, 10)));
		Assert.Equal(-1, spr.checkCollisionWithPoint(new Vector2(300, 250)));
	}
}
