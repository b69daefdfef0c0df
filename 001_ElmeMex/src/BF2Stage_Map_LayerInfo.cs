/*
 * Describes one placed object in a map layer: its table IDs, tint, scale, position, angle and
 * start frame, read from a fixed-size binary record. CreateObject looks up the table entry, builds
 * a resource path from its name, and creates either a sprite or an animation player configured
 * from these fields. The created player is kept through a weak reference in pob, which the owning
 * layer checks when finding live objects by ID.
 */
using UnityEngine;
using System.IO;

public class BF2Stage_Map_LayerInfo 
{
	private uint	uiID;
	private uint	tableFolderType;
	private float	angle=0;
	private float	startFrame=0;
	private Color32	color = new Color32(255, 255, 255, 255);
	private Vector2	vScale = new Vector2(1, 1);
	private Vector2	vPos;
	/// <summary>
	/// Weak so this record does not keep the created player alive; IsAlive turns false once it is
	/// collected.
	/// </summary>
	public System.WeakReference pob;

	public uint UIID
	{
		get{ return this.uiID; }
		set{ this.uiID = value; }
	}

	public uint TableFolderType
	{
		get{ return this.tableFolderType; } set{ this.tableFolderType = value; }
	}

	public float Angle 
	{
		get{ return this.angle; } set{ this.angle = value; }
	}

	public float StartFrame
	{
		get{ return this.startFrame; }
		set{ this.startFrame = value; }
	}

	public Color32 Color_
	{
		get{ return this.color; } set{ this.color = value; }
	}
	public Vector2 VScale
	{
		get{ return this.vScale; } set{ this.vScale = value; }
	}

	public void Load( BinaryReader br )
	{
		// Each record is 40 bytes: three uints, four colour bytes, then six floats.
		uiID			=br.ReadUInt32();
		tableFolderType	=br.ReadUInt32();
		// Read only to advance the stream; the value is not kept.
		uint resType	=br.ReadUInt32();
		// Colour bytes are stored in blue, green, red, alpha order.
		color.b			=br.ReadByte();
		color.g			=br.ReadByte();
		color.r			=br.ReadByte();
		color.a			=br.ReadByte();
		vScale.x		=br.ReadSingle();
		vScale.y		=br.ReadSingle();
		vPos.x			=br.ReadSingle();
		vPos.y			=br.ReadSingle();
		angle			=br.ReadSingle();
		startFrame		=br.ReadSingle();
	}
	
	public void ApplyAttribute()
	{
	}
	
	public IPlayObjectManager CreateObject(int zLayer)
	{
		BF2TableElement element=BF2Table.shared.GetElement(tableFolderType, uiID);
		// A missing table entry or a non-resource entry yields null, and no object is created.
		if(element==null)
		{
			Debug.Log("CreateObject can't find table"+uiID);
			return null;
		}
		if(element.IsResType() == false)
		{
			return null;
		}
		BF2TableResElement resTableElement=(BF2TableResElement)element;
		
		string resPath;
		const string PathWorldMap = "DATA/01_WORLDMAP/PRESENT/";
		const string PathPreWorldMap = "DATA/01_WORLDMAP/PREHISTORIC/";
		const string PathFish = "DATA/04_FISH/";
		const string PathAquarium = "DATA/05_AQUARIUM/";
		const string PathMiniGame = "DATA/06_MINIGAME/";
		const string PathShop = "DATA-BUILTIN/SHOP/SHOP_MAIN/";
		const string PathShopGacha = "DATA-BUILTIN/SHOP/GACHA_ROBOT/";
		const string PathShopDog = "DATA-BUILTIN/SHOP/TIMEMACHINE_DOG/";
		const string PathOutGame = "DATA-BUILTIN/UI_SPLIT/MAIN/";

		string path;
		// PRE_WORLDMAP is tested before WORLDMAP because it contains that text. Earlier tests win,
		// so a name with several markers takes the first matching branch.
		if (resTableElement.GetResName().IndexOf("PRE_WORLDMAP") > -1)
		{
			path = PathPreWorldMap;
		}
		else if (resTableElement.GetResName().IndexOf("WORLDMAP") > -1)
		{
			path = PathWorldMap;
		}
		else if (resTableElement.GetResName().IndexOf("LOCAL_") > -1)
		{
			// Local resources take their folder from the stage table by the element's ID rather
			// than from a fixed constant.
			path = BF2TableElementStage.GetLocalResPath(resTableElement.UIID);
		}
		else if (resTableElement.GetResName().IndexOf("FISH_") > -1)
		{
			path = PathFish;
		}
		else if (resTableElement.GetResName().IndexOf("AQUARIUM_") > -1)
		{
			path = PathAquarium;
		}
		else if (resTableElement.GetResName().IndexOf("MINI_") > -1)
		{
			path = PathMiniGame;
		}
		else if (resTableElement.GetResName().IndexOf("SHOP_") > -1)
		{
			// Among shop names, the gacha and dog markers pick their own folders, and any other
			// shop name uses the main shop folder.
			if (resTableElement.GetResName().IndexOf("SHOP_GACHA") > -1)
			{//자판기
				path = PathShopGacha;
			}
			else if (resTableElement.GetResName().IndexOf("SHOP_TIMEMACHINE_DOG") > -1)
			{//상점강아지
				path = PathShopDog;
			}
			else
			{//상점메인
				path = PathShop;
			}
		}
		else
		{
			// Names matching no marker fall back to the out-game UI folder.
			path = PathOutGame;
		}
		resPath = path + resTableElement.GetResName();


		int motionIndex = resTableElement.GetMotionIndex();

		int spriteDataIndex=SprMotManager.GetSpriteDataIdx(0,resPath);
		int animationDataIndex=SprMotManager.GetAniDataIdx(0, resPath);
		// Sprite data takes precedence; animation data is used only when no sprite data is
		// registered for the path.
		if(spriteDataIndex!=-1)
		{
			SpritePlay spritePlay=SpritePlay.CreateSpritePlay(SprMotManager.GetSprPtr(0,spriteDataIndex),motionIndex, resTableElement.GetResName());
			if(spritePlay!=null)
			{
				spritePlay.SetbAnimationEnd(false);
				// For sprites startFrame is passed straight through, while the animation branch
				// below treats it as a fraction of the total frames.
				spritePlay.CreateMotionSetFrame(startFrame);
				spritePlay.SetColor(color);
				spritePlay.SetTRS(vPos, angle, vScale);
				spritePlay.custumData = element.UIID;

				pob = new System.WeakReference(spritePlay);
				return spritePlay;
			}
		}
		else if(animationDataIndex!=-1)
		{
			// Higher layer numbers give a lower value here, e.g. layer 3 becomes 7.
			AnimationPlay aniPlay=AnimationPlay.CreateAnimationPlay(SprMotManager.GetAniDataPtr(0,animationDataIndex), motionIndex,resTableElement.GetResName(), 10-zLayer);
			
			if(aniPlay!=null)
			{
				aniPlay.SetColor(color);
				aniPlay.SetTRS(vPos, angle, vScale);
				aniPlay.custumData = element.UIID;
				if(startFrame!=0)
				{
					// Fast-forwards by ticking: TotalFrame 60 with startFrame 0.5 runs 30
					// FixedPlay calls. The cast truncates, so 0.51 of 60 (30.6) still gives 30.
					int frames=(int)(aniPlay.TotalFrame*startFrame);
					for(int i=0;i<frames;i++)
						aniPlay.FixedPlay();
				}

				pob = new System.WeakReference(aniPlay);
				return aniPlay;
			}
		}
		// Reached when the player factory returns null or neither data index was found.
		return null;
	}
	
	
	public void CreateSpr( BF2TableElement element )	//sprite
	{
		Vector2 pivotPos=new Vector2(Screen.width,Screen.height);
		uint	resID=element.UIID;
	}
    
	public void CreateAni( BF2TableElement element )	//animation
	{
		Vector2 pivotPos=new Vector2(Screen.width,Screen.height);
		uint	resID=element.UIID;
		
		CreateAni_Default(element);
	}

	public void CreateAni_Default( BF2TableElement ele )
	{
		Vector2 pivotPos=new Vector2(Screen.width,Screen.height);
		ApplyAttribute();
	}
}
