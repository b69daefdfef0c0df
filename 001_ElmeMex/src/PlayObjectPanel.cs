/*
 * Panel play object that draws nothing itself and only groups children, implementing
 * IPlayObjectManager over the base manager. Each CreatePanel variant makes a new GameObject
 * carrying the component and, when given a parent, appends it one layer above the parent's last
 * child. FixedPlay refreshes this panel's matrix and then runs its children, and the panel's
 * bounds come only from its children.
 */
using UnityEngine;

public class PlayObjectPanel : PlayObjectBase, IPlayObjectManager
{
	public bool bApplyParentColor = true;

	/// <summary>
	/// Layers of the scene root; the GUI screens sit at 100000.
	/// </summary>
	public enum enPLAYORDER_DEPTH
	{
		INTERFACE = 100000,
	}
	
	public PlayObjectPanel()
	{
	}

	public static PlayObjectPanel CreatePanel(string name)
	{
		GameObject goNew = new GameObject(name);
		
		PlayObjectPanel pop = goNew.AddComponent<PlayObjectPanel>();
		
		return pop;
	}

	public static PlayObjectPanel CreatePanel()
	{
		GameObject goNew = new GameObject("PlayObjectPanel");
		
		PlayObjectPanel pop = goNew.AddComponent<PlayObjectPanel>();
		
		return pop;
	}

	public static PlayObjectPanel CreatePanel(PlayObjectBase parent)
	{
		return CreatePanel(parent, "PlayObjectPanel");
	}


	/// <summary>
	/// Unlike the non-generic overloads that take a parent, this one allows a null parent and then
	/// simply skips the insertion.
	/// </summary>
	public static T CreatePanel<T>(PlayObjectBase parent, string name) where T : PlayObjectPanel
	{
		GameObject goNew = new GameObject(name);
		
		T pop = goNew.AddComponent<T>();
		
		if(parent != null)
			parent.playObjectManager.InsertToLast(pop);
		
		return pop;
	}

	public static PlayObjectPanel CreatePanel(PlayObjectBase parent, string name)
	{
		GameObject goNew = new GameObject(name);
		
		PlayObjectPanel pop = goNew.AddComponent<PlayObjectPanel>();
		
		parent.playObjectManager.InsertToLast(pop);
		
		return pop;
	}

	public static PlayObjectPanel CreatePanel_Template<T>(PlayObjectBase parent, string name) where T : PlayObjectPanel
	{
		GameObject goNew = new GameObject(name);
		
		PlayObjectPanel pop = goNew.AddComponent<T>();
		parent.playObjectManager.InsertToLast(pop);
		
		return pop;
	}

	/// <summary>
	/// Updates this panel's matrix before recursing, so the children compose with this frame's
	/// result.
	/// </summary>
	public virtual void FixedPlay()
	{
		UpdateAniMatrix();
		
		// Drops the inherited color; children multiply by this aniColor, so the whole subtree
		// loses any ancestor tint.
		if (!bApplyParentColor)
			aniColor = localColor;
		
		playObjectManager.FixedPlay();
	}
	
	public override void UpdateAnimationRecursively()
	{
		UpdateAniMatrix();
		
		if (!bApplyParentColor)
			aniColor = localColor;
		
		foreach (IPlayObjectManager childPlayObject in playObjectManager.listPlayObjectManager)
		{
			PlayObjectBase pob = childPlayObject as PlayObjectBase;
			if( pob != null )
			{
				pob.UpdateAnimationRecursively();
			}
		}
	}


	protected override void OnDestroy()
	{
		base.OnDestroy();
	}


	public override bool GetBoundaryRectThisOnly(out SERect rc, bool bApplyAniMatrix)
	{
		// Inverted sentinel rect: left never changes, so this always returns false and the panel
		// adds no bounds of its own.
		rc.left = 100000.0f;
		rc.right = -100000.0f;
		rc.top = 100000.0f;
		rc.bottom = -100000.0f;
		
		return !(rc.left == 100000.0f);
	}
	
	public override bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
	{
		rc.left = 100000.0f;
		rc.right = -100000.0f;
		rc.top = 100000.0f;
		rc.bottom = -100000.0f;
		
		// Each child must be a PlayObjectBase; the result counts as found only when merging has
		// moved left off the sentinel.
		foreach (PlayObjectBase pob in playObjectManager.listPlayObjectManager)
		{
			SERect rcTemp;
			if(pob.GetBoundaryRect(out rcTemp, bApplyAniMatrix))
			{
				rc.MergeRect(rcTemp);
			}
		}
		
		return !(rc.left == 100000.0f);
	}

	// IPlayObjectManager impllemnts
	public GameObject GetGameObject()
	{
		return gameObject;
	}
	
	public PlayObjectManager GetPlayObjectManager()
	{
		return playObjectManager;
	}
	
	public void SetLayerInManager(int nLayer)
	{
		nLayerInManager = nLayer;
	}

	public int GetLayerInManager()
	{
		return nLayerInManager;
	}

	public override enPlayObjectType GetPlayObjectType()
	{
		return enPlayObjectType.GUI_CUSTUM;
	}

	public void Destroy()
	{
		GetPlayObjectManager().DestroyAllObject(true);
	}
}
