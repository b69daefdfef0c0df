/*
 * Loads a stage from a binary resource and holds it as one stage-info block plus an array of maps,
 * one of which is current. SetInitStage is the entry point: it creates a single "BF2Stage"
 * GameObject on first use or unloads the previous stage, then loads, prepares the current map's
 * resources and optionally picks background music. UnLoad destroys each map's play objects and
 * drops the array, so GetCurrentMap returns null until the next Load succeeds. Two debug routines
 * draw a fixed cell grid, and CELL_COUNT holds static cell dimensions.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("_Scripts/SE/Common/Stage")]
public class BF2Stage : MonoBehaviour
{
	BF2Stage_Info	stageInfo = new BF2Stage_Info();
	
	BF2Stage_Map[] maps;

	int			currentMapIndex;
	
	public bool viewCell = false;

	public static BF2Stage shared = null;

	void Awake()
	{
	}

    public BF2Stage_Cell GetCellInfo()
    {
        BF2Stage_GameData data =GetMap(currentMapIndex).GetGameData();
        return data.GetCell();
    }

	public static BF2Stage SetInitStage(string strStageName)
	{
		return SetInitStage(strStageName, false);
	}
	
	/// <summary>
	/// Returns null when the stage has no map, which happens when the resource is not found,
	/// because the earlier UnLoad has already set maps to null.
	/// </summary>
	public static BF2Stage SetInitStage(string strStageName, bool nonSetBGM)
	{
		// The component lives on a GameObject created here the first time; on later calls the same
		// instance is reused after its previous stage is unloaded.
		if (shared == null)
		{
			GameObject go = new GameObject("BF2Stage");
			
			shared = go.AddComponent<BF2Stage>();
		}
		else
		{
			shared.UnLoad();
		}
		
		shared.Load(strStageName);
		
		if (shared.GetCurrentMap() == null)
		{
			shared.UnLoad();
			
			return null;
		}
		
		// Resources are set up only for the current map, which Load has just reset to index 0.
		shared.GetCurrentMap().SetupResource();
		
		if (nonSetBGM != true)
		{
			shared.SetBGM();
		}
		
		return shared;
	}
	
	public string GetBGMName()
	{
		if (GetCurrentMap().GetBGM().GetBGMInfoCount() > 0)
		{
			string	strFileName = GetCurrentMap().GetBGM().GetBGMInfo(0).FileName;
			
			// A name with a dot has its last four characters removed, so "THEME.ogg" becomes
			// "THEME".
			if (strFileName.Contains(".")) strFileName = strFileName.Remove(strFileName.Length-4, 4);


			return	strFileName;
		}
		
		return	null;
	}
	
	public void SetBGM()
	{
		if (BGMScript.shared != null)
		{
			if (shared.GetCurrentMap().GetBGM().GetBGMInfoCount() > 0)
			{
				string	strFileName = GetBGMName();

				// The clip is first looked up among built-in resources; if none is found, it is
				// taken from web streaming under DATA/BGM/<name>/<name>. When the map lists no
				// BGM, the clip is cleared.
				BGMScript.shared.audio.clip = Resources.Load("DATA-BUILTIN/BGM/" + strFileName) as AudioClip;
				
				if (BGMScript.shared.audio.clip == null)
				{
					BGMScript.shared.audio.clip = (AudioClip)SEWebStreaming.shared.GetResource("DATA/BGM/" + strFileName + "/" + strFileName);
				}
			}
			else
			{
				BGMScript.shared.audio.clip = null;
			}
		}
	}
	
	public BF2Stage_Info GetStageInfo()
	{
		return	stageInfo;
	}
	
	public BF2Stage_Map GetMap(int mapIndex)
	{
		return maps[mapIndex];
	}
	
	public BF2Stage_Map GetCurrentMap()
	{
		// Returns null only when no map array is loaded.
		if( maps == null ) return null;
		return maps[currentMapIndex];
	}
	
	public bool SetCurrentMap(int currMapIndex)
	{
		// Valid indices run from 0 to maps.Length-1; anything outside them leaves the current map
		// unchanged and returns false.
		if (currMapIndex < 0 || currMapIndex >= maps.Length)
			return false;
		
		currentMapIndex = currMapIndex;
		
		return true;
	}
	
	/// <summary>
	/// Reads only the header of a stage file into the given info, skipping the leading version
	/// integer and never touching maps. It returns silently when the resource is missing.
	/// </summary>
	public static void LoadStageInfo(string stageName, BF2Stage_Info stageinfo)
	{
		SEBinaryReader file = SEBinaryReader.GetBinaryReaderFromResources(stageName);
		if(file == null )
			return;

		int version = file.ReadInt32();
		
		stageinfo.Load(file);
	}
	
	/// <summary>
	/// Every map that has a stageTransform gets all its play objects destroyed, and maps without
	/// one are skipped. Afterwards stageInfo is a fresh empty object and maps is null.
	/// </summary>
	public void UnLoad()
	{
		stageInfo = new BF2Stage_Info();
		
		if (maps != null)
		{
			for (int i=0; i<maps.Length; ++i)
			{
				if (maps[i].stageTransform == null)
					continue;
				
				maps[i].stageTransform.playObjectManager.DestroyAllObject(true);
			}
		}
		
		maps = null;
	}
	
	public void Load(string stageFileName)
	{
		Load(stageFileName, false);
	}
	
	/// <summary>
	/// The file layout is read in this order: an int32 version, the stage info, an int32 map count,
	/// and then each map in turn from the same reader. The order must match the file. When the
	/// resource is missing, the method returns and leaves maps as it was.
	/// </summary>
	public void Load(string stageFileName, bool bDontCreateHierarchy)
	{
		SEBinaryReader file = SEBinaryReader.GetBinaryReaderFromResources(stageFileName);
		if(file == null )
			return;

		int version = file.ReadInt32();
		
		stageInfo.Load(file);
		int mapCount = file.ReadInt32();
		
		maps = new BF2Stage_Map[mapCount];
		
		for(int i=0; i<mapCount; i++)
		{
			// Each map constructor consumes its own bytes from the shared reader, so maps must be
			// read in index order.
			maps[i] = new BF2Stage_Map(file, bDontCreateHierarchy);
			maps[i].MapIndex = i;
		}
		
		currentMapIndex = 0;
	}
	void Start()
	{
	}
	void Update()
	{
	}
	void CELL_DRAWVIEW()
	{
		if(viewCell)
		{
			BF2Stage_Cell c = GetCellInfo();
			float l = 120f;
			float b = 60f;
	
			float rl = 300f;
	
			float r = l+840;
			float t = b+420;
			
			for( int i = 0 ; i < 9 ; i++ )
			{
				Vector2 ls = new Vector2(l, b+i*30);
				Vector2 rs = new Vector2(r, b+i*30);
				Debug.DrawLine(ls, rs);
			}
			for( int i = 0 ; i < 13 ; i++ )
			{
				Vector2 ls = new Vector2(l, rl+i*15);
				Vector2 rs = new Vector2(r, rl+i*15);
				Debug.DrawLine(ls, rs);
			}
			for( int i = 0 ; i < 29 ; i++ )
			{
				Vector2 ls = new Vector2(l+i*30, b);
				Vector2 rs = new Vector2(l+i*30, t);
				Debug.DrawLine(ls, rs);
			}
		}
	}

	/// <summary>
	/// Draws the same three line sets as CELL_DRAWVIEW, but in red with width 1 through the Drawing
	/// helper.
	/// </summary>
	void CELL_DRAWVIEW_GUI()
	{
		if( viewCell )
		{
			BF2Stage_Cell c = GetCellInfo();
			float l = 120f;
			float b = 60f;
	
			float rl = 300f;
	
			float r = l+840;
			float t = b+420;
			
			Vector2 ls = Vector2.zero;
			Vector2 rs = Vector2.zero;
			
			for( int i = 0 ; i < 9 ; i++ )
			{
				ls = new Vector2(l, b+i*30);
				rs = new Vector2(r, b+i*30);
				Drawing.DrawLine_(ls, rs, Color.red, 1f );
			}
			for( int i = 0 ; i < 13 ; i++ )
			{
				ls = new Vector2(l, rl+i*15);
				rs = new Vector2(r, rl+i*15);
				Drawing.DrawLine_(ls, rs, Color.red, 1f );
			}
			for( int i = 0 ; i < 29 ; i++ )
			{
				ls = new Vector2(l+i*30, b);
				rs = new Vector2(l+i*30, t);
				Drawing.DrawLine_(ls, rs, Color.red, 1f );
			}
		}
	}
}


public class CELL_COUNT
{
	public static int WIDTH = 32;
	public static int HEIGHT = 45;
	public static int LEFT = 4;
	public static int BOTTOM = 2;
	/// <summary>
	/// FARLINE (10) and TOP (22) are computed once, at type initialization, from BOTTOM's starting
	/// value of 2; changing BOTTOM later does not move them.
	/// </summary>
	public static int FARLINE = BOTTOM+8;
	public static int TOP = BOTTOM+20;
	
	public static int RIGHT = 32;
}
