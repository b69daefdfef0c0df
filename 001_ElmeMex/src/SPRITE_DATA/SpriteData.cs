using UnityEngine;
using System.Collections.Generic;

namespace SPRITE_DATA
{
	// A sprite file (.ISP): textures, the pictures cut from them and the motions that play them.
	// The file is text, one entry per line; '#' starts a comment and a name with spaces goes in
	// double quotes:
	//   texture <width> <height> <resource path>   a texture, loaded by Resources.Load (blank if absent)
	//   sprite <texture> <x> <y> <w> <h>           a picture: pixel rect in that texture, y from the top
	//   box <id> <left> <top> <right> <bottom>      a collision box of the picture above, around its centre
	//   motion [name]                              starts a motion
	//   frame <sprite> <moveX> <moveY> [steps]     a frame of that motion: picture, centre offset, steps shown
	// Without any motion line, motion i shows picture i. A missing file gives a blank placeholder.
	public class SpriteData
	{
		static readonly SpriteInfo blankSpriteInfo = new SpriteInfo();

		public string strPath = "";
		public Texture2D[] textures = new Texture2D[0];
		public SpriteInfo[] sprInfos = new SpriteInfo[0];
		public SpriteMotion[] motions = new SpriteMotion[0];
		public int refCount;

		public SpriteInfo GetSpriteInfo(int idx)
		{
			if(idx < 0 || idx >= sprInfos.Length)
				return blankSpriteInfo;
			return sprInfos[idx];
		}

		public Texture2D GetTexture(int idx)
		{
			if(idx < 0 || idx >= textures.Length)
				return null;
			return textures[idx];
		}

		public SpriteMotion GetMotion(int idx)
		{
			if(idx < 0 || idx >= motions.Length)
				return null;
			return motions[idx];
		}

		public void Retain()
		{
			refCount++;
		}

		public void Release()
		{
			if(refCount > 0)
				refCount--;
		}

		public void Load(List<string[]> lines)
		{
			List<Texture2D> listTexture = new List<Texture2D>();
			List<Vector2> listTextureSize = new List<Vector2>();
			List<SpriteInfo> listInfo = new List<SpriteInfo>();
			List<CollisionBox> listBox = null;
			List<SpriteMotion> listMotion = new List<SpriteMotion>();
			List<FrameSet> listFrame = null;

			foreach(string[] t in lines)
			{
				switch(t[0].ToLowerInvariant())
				{
				case "texture":
					{
						int w = SprMotManager.ToInt(t, 1), h = SprMotManager.ToInt(t, 2);
						Texture2D tex = (t.Length > 3) ? Resources.Load(t[3]) as Texture2D : null;
						if(tex == null)
							tex = new Texture2D(Mathf.Max(w, 1), Mathf.Max(h, 1));
						listTexture.Add(tex);
						listTextureSize.Add(new Vector2(Mathf.Max(w, 1), Mathf.Max(h, 1)));
					}
					break;
				case "sprite":
					{
						SpriteInfo info = new SpriteInfo();
						info.currentSprByTextureIdx = SprMotManager.ToInt(t, 1);
						Vector2 vTex = (info.currentSprByTextureIdx >= 0 && info.currentSprByTextureIdx < listTextureSize.Count)
							? listTextureSize[info.currentSprByTextureIdx] : Vector2.one;
						float x = SprMotManager.ToFloat(t, 2), y = SprMotManager.ToFloat(t, 3);
						info.originWidth = SprMotManager.ToFloat(t, 4);
						info.originHeight = SprMotManager.ToFloat(t, 5);
						info.halfWidth = info.originWidth * 0.5f;
						info.halfHeight = info.originHeight * 0.5f;
						info.textureX_U = x / vTex.x;
						info.textureY_V = y / vTex.y;
						info.textureWidth_U = info.originWidth / vTex.x;
						info.textureHeight_V = info.originHeight / vTex.y;
						FinishBoxes(listInfo, listBox);
						listInfo.Add(info);
						listBox = new List<CollisionBox>();
					}
					break;
				case "box":
					if(listBox != null)
					{
						CollisionBox box = new CollisionBox();
						box.colType = SprMotManager.ToInt(t, 1);
						box.left = SprMotManager.ToFloat(t, 2);
						box.top = SprMotManager.ToFloat(t, 3);
						box.right = SprMotManager.ToFloat(t, 4);
						box.bottom = SprMotManager.ToFloat(t, 5);
						listBox.Add(box);
					}
					break;
				case "motion":
					{
						FinishFrames(listMotion, listFrame);
						SpriteMotion motion = new SpriteMotion();
						motion.name = (t.Length > 1) ? t[1] : "";
						listMotion.Add(motion);
						listFrame = new List<FrameSet>();
					}
					break;
				case "frame":
					if(listFrame != null)
					{
						FrameSet frame = new FrameSet();
						frame.sprIdx = SprMotManager.ToInt(t, 1);
						frame.moveX = SprMotManager.ToFloat(t, 2);
						frame.moveY = SprMotManager.ToFloat(t, 3);
						frame.iDelay = Mathf.Max(1, (t.Length > 4) ? SprMotManager.ToInt(t, 4) : 1);
						listFrame.Add(frame);
					}
					break;
				}
			}
			FinishBoxes(listInfo, listBox);
			FinishFrames(listMotion, listFrame);

			// Without motions, each picture is a one-frame motion of its own.
			if(listMotion.Count == 0)
			{
				for(int i = 0; i < listInfo.Count; i++)
				{
					SpriteMotion motion = new SpriteMotion();
					FrameSet frame = new FrameSet();
					frame.sprIdx = i;
					motion.frames = new FrameSet[] { frame };
					listMotion.Add(motion);
				}
			}

			textures = listTexture.ToArray();
			sprInfos = listInfo.ToArray();
			motions = listMotion.ToArray();
		}

		static void FinishBoxes(List<SpriteInfo> listInfo, List<CollisionBox> listBox)
		{
			if(listBox != null && listInfo.Count > 0)
				listInfo[listInfo.Count - 1].collisionBox = listBox.ToArray();
		}

		static void FinishFrames(List<SpriteMotion> listMotion, List<FrameSet> listFrame)
		{
			if(listFrame != null && listMotion.Count > 0)
				listMotion[listMotion.Count - 1].frames = listFrame.ToArray();
		}
	}
}
