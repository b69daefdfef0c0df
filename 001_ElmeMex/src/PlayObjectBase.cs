/*
 * Base component for a tree of 2D play objects. Each object holds a local matrix and color that
 * callers set, and UpdateAniMatrix combines them with the parent's results, or with one track of a
 * parent animation, into aniMatrix and aniColor. Children live in the PlayObjectManager created in
 * Awake, and the recursive methods walk that list to update, show, silence or destroy a subtree.
 * Bounds, collision boxes and point tests are virtual and return empty results here. Animation
 * events reach EventOccur, which plays or adjusts sound and then calls eventOccurDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayObjectBase : MonoBehaviour
{
	public bool bXFlip;
	public bool bMotionChangeOccur;
	public bool bEndAnimation;
	public bool bActiveReserved;
	public bool bSoundDisable;

	public PlayObjectBase parentPlayObject;
	/// <summary>
	/// Frame indices of non-looping events already fired; EventOccur checks this list so each such
	/// frame fires once, and nothing in this class clears it.
	/// </summary>
	public List<int> listEventOccurIdx = new List<int>();
	/// <summary>
	/// Used only when the parent is an ANI-type object: a value of 0 or more picks the parent track
	/// this object follows, and a negative value falls back to the parent's own aniMatrix.
	/// </summary>
	public int linkTrackIndex;
	public object custumData;

	public int nLayerInManager;

	public PlayObjectManager playObjectManager;

	///////////////////////// DELEGATES ////////////////////////
	public PlayEndDelegate playEndDelegate;
	public EventOccurDelegate eventOccurDelegate;
	////////////////////////////////////////////////////////////

	public GameObject chachedGameObject	{ get { return gameObject; } }

	/// <summary>
	/// Callers write localMatrix and localColor; UpdateAniMatrix writes aniMatrix and aniColor. In
	/// localMatrix, _31/_32 hold the translation and _11/_22 the scale.
	/// </summary>
	public Matrix2D aniMatrix = Matrix2D.Identity;
	public Matrix2D localMatrix = Matrix2D.Identity;
	public Color localColor = new Color(1.0f,1.0f,1.0f,1.0f);
	public Color aniColor = new Color(1.0f,1.0f,1.0f,1.0f);

	
	public virtual enPlayObjectType GetPlayObjectType()	{	return enPlayObjectType.NONE;	}
	public virtual void PlayRenderObject()				{}
	///////////////////////////////////////////
	protected virtual void Awake()
	{
		// The child list exists only after Awake, so the recursive walks, CreateText and Destroy
		// need Awake to have run first.
		playObjectManager = new PlayObjectManager(this);
	}

	//////////////////////////////////////////////////////////////////
	//
	// 기본 충돌 함수
	//
	public virtual bool checkCollisionWithObject(PlayObjectBase pob)
	{
		SERect rect1, rect2;

		// Compares the two axis-aligned boundary rects with the ani matrix applied; with the base
		// GetBoundaryRect both are zero rects, so a real result needs an override.
		GetBoundaryRect(out rect1);
		pob.GetBoundaryRect(out rect2);

		return rect1.IntersectionRect(rect2);
	}

	public virtual bool checkBoundaryRectWithPoint(Vector2 vPos)
	{
		SERect rect;
		GetBoundaryRect(out rect);

		return rect.PtInRect(vPos);
	}

	public virtual int checkCollisionWithPoint(Vector2 vPos)
	{
		return -1;
	}

	public virtual OrientedRect getCollisionBoxWithID(int id)
	{
		return getCollisionBoxWithID(id, true);
	}

	public virtual OrientedRect getCollisionBoxWithID(int id, bool bApplyAniMatrix)
	{
		return null;
	}

	public virtual OrientedRect getCollisionBoxWithIndex(int index, bool bApplyAniMatrix)
	{
		return null;
	}

	public void SetWorldPosition(float fX, float fY)
	{
		SetWorldPosition(new Vector2(fX, fY));
	}
	public void SetWorldPosition(Vector2 vWorldPos)
	{
		// Maps the world point into the parent's space with the inverse of the parent's aniMatrix
		// and stores it as the local translation; parentPlayObject must not be null here.
		Vector2 target = parentPlayObject.aniMatrix.inverse().MultiplyVector2(vWorldPos);
		SetPosition(target);
	}
	////////////////////////////////////////////////////////////////
	//
	// PlayObjectBase가 가지고 있는 2D tranform 관련
	//
	public void SetTransformFromObject(PlayObjectBase pob)
	{
		localMatrix = pob.localMatrix;
	}

	public void SetTRS(Vector2 vTranslate, float fRotate, Vector2 vScale)
	{
		Matrix2D mT = new Matrix2D(1.0f, 0.0f, 0.0f, 1.0f, vTranslate.x, vTranslate.y);
		Matrix2D mR = Matrix2D.Identity;
		mR.SetRotate(fRotate);
		Matrix2D mS = new Matrix2D(vScale.x, 0, 0, vScale.y, 0, 0);

		// Replaces the whole local matrix; with this product order a point is scaled, then
		// rotated, then moved: scale (2,2), rotation 0 and translation (10,0) map (1,0) to (12,0).
		localMatrix = mS * mR * mT;
	}

	public void SetRotate(float fRotate)
	{
		localMatrix.SetRotate(fRotate);
	}

	public void SetPosition(float fx, float fy)
	{
		localMatrix._31 = fx;
		localMatrix._32 = fy;
	}

	public void SetPosition_ApplyStageMatrix(float fx, float fy)
	{
		localMatrix._31 = fx;
		localMatrix._32 = fy;

		// The current map's stage matrix is multiplied in after the translation is set, so the
		// stored local matrix already contains the stage transform.
		localMatrix = localMatrix * BF2Stage.shared.GetCurrentMap().stageTransform.localMatrix;
	}

	public void SetPosition(Vector2 vPos)
	{
		localMatrix._31 = vPos.x;
		localMatrix._32 = vPos.y;
	}

	public Vector2 GetSize()
	{
		SERect rect;
		GetBoundaryRect(out rect);

		return new Vector2(rect.width, rect.height);
	}

	public Vector3 GetUIPositionWithZ(float fZ)
	{
		// Moves the origin by (480, 320) and flips y: local (480, 320) gives (0, 0), and local (0,
		// 0) gives (-480, 320).
		return new Vector3(localMatrix._31 - 480.0f, -localMatrix._32 + 320.0f, fZ);
	}

	public Vector2 GetUIPosition()
	{
		return new Vector2(localMatrix._31 - 480.0f, -localMatrix._32 + 320.0f);
	}

	public Vector2 GetWorldPosition()
	{
		// The origin run through aniMatrix, so this reflects the last UpdateAniMatrix call and not
		// later localMatrix edits.
		return aniMatrix.MultiplyVector2(Vector2.zero);
	}

	public Vector2 GetPosition()
	{
		return new Vector2(localMatrix._31, localMatrix._32);
	}

	public void SetScale(float fx, float fy)
	{
		localMatrix._11 = fx;
		localMatrix._22 = fy;
	}

	public void SetScale(float fScale)
	{
		localMatrix._11 = fScale;
		localMatrix._22 = fScale;
	}
	
	public void SetScale(Vector2 vScale)
	{
		localMatrix._11 = vScale.x;
		localMatrix._22 = vScale.y;
	}

	public Vector2 GetScale()
	{
		return new Vector2(localMatrix._11, localMatrix._22);
	}

	public virtual void SetColor(Color color)
	{
		localColor = color;
	}
	public virtual Color GetColor()
	{
		return localColor;
	}

	///////////////////////////////////////////
	public virtual void UpdateAniMatrix()
	{
		// A root takes its local values as they are. Otherwise the local values are multiplied by
		// the parent's result, so the parent must be updated first in the same frame, as the
		// recursive walks do.
		if(parentPlayObject == null)
		{
			aniMatrix = localMatrix;
			aniColor = localColor;
		}
		else if(parentPlayObject.GetPlayObjectType() == enPlayObjectType.ANI && linkTrackIndex >= 0)
		{
			// Follows one track of the parent animation instead of the whole animation;
			// linkTrackIndex must be a valid index into aniMatrix_Tracks and aniColor_Tracks.
			aniMatrix = localMatrix * ((parentPlayObject as AnimationPlay).aniMatrix_Tracks[linkTrackIndex]);
			aniColor = localColor * ((parentPlayObject as AnimationPlay).aniColor_Tracks[linkTrackIndex]);
		}
		else
		{
			aniMatrix = localMatrix * parentPlayObject.aniMatrix;
			aniColor = localColor * parentPlayObject.aniColor;
		}

		if( bXFlip )
		{
			aniMatrix = Matrix2D.XFlip * aniMatrix;
		}
	}

	public void Active()
	{
		// An already active object is left alone. Otherwise the matrix is refreshed before
		// showing, so the first shown frame uses the current transform.
		if( gameObject.activeSelf )
			return;
		UpdateAniMatrix();

		gameObject.SetActive(true);
	}

	public void InActive()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	public bool SwitchActive()
	{
		if( !gameObject.activeSelf )
			UpdateAniMatrix();

		gameObject.SetActive(!gameObject.activeSelf);
		return gameObject.activeSelf;
	}

	public void SetSoundDisableRecursively(bool bDisable_)
	{
		bSoundDisable = bDisable_;

		foreach(IPlayObjectManager childPlayObject in playObjectManager.listPlayObjectManager)
		{
			// Children that are not PlayObjectBase are skipped, and their subtrees keep their old
			// setting.
			PlayObjectBase pob = childPlayObject as PlayObjectBase;
			if(pob != null)
				pob.SetSoundDisableRecursively(bDisable_);
		}
	}

	public virtual void UpdateAnimationRecursively()
	{
		UpdateAniMatrix();
		foreach(IPlayObjectManager childPlayObject in playObjectManager.listPlayObjectManager)
		{
			PlayObjectBase pob = childPlayObject as PlayObjectBase;
			if(pob != null)
			pob.UpdateAnimationRecursively();
		}
	}

	public void EventOccur(AnimationEventBase eventBase)
	{
		// Non-looping events are keyed by frame index alone, so a later non-looping event on a
		// frame that has already fired is dropped, even when it has another type; looping events
		// always pass.
		if(!eventBase.bLoop)
		{
			if(listEventOccurIdx.Contains(eventBase.frameIdx) == true)
			{
				return;
			}

			listEventOccurIdx.Add(eventBase.frameIdx);
		}

		switch (eventBase.GetEventType())
		{
			case enANI_EVENT_TYPE.SOUND:
				{
					if(bSoundDisable == false && SESoundManager.shared != null)
						SESoundManager.shared.PlayClip((eventBase as AnimationEventSound).soundInfo, this);
				}
				break;

			case enANI_EVENT_TYPE.VOLUME_CHANGE:
				{
					AnimationEventVolumeChange eventVolume = (eventBase as AnimationEventVolumeChange);

					if(SESoundManager.shared != null)
						SESoundManager.shared.SetVolume(eventVolume.soundInfo, eventVolume.fVolume);
				}
				break;
		}
		
		if(eventOccurDelegate != null)
			eventOccurDelegate(this, eventBase);
	}

	protected virtual void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;

		// Unhooks this object from its parent's child list, the end-delegate table, the sound and
		// transition managers, and any pending delayed Activate.
		Detach();

		PlayObjectRoot.dicPlayEndDelegate.Remove(this);

		if(SESoundManager.shared != null)
			SESoundManager.shared.OnPlayObjectDestroyed(this);

		if(PlayObjectTransitionManager.shared != null)
			PlayObjectTransitionManager.shared.Remove(this);

		if(bActiveReserved == true)
			CancelInvoke("Activate");
	}

	public void Detach()
	{
		if(parentPlayObject != null)
		{
			gameObject.transform.parent = null;
			IPlayObjectManager parentManager = parentPlayObject as IPlayObjectManager;
			// When this object does not implement IPlayObjectManager, the cast gives null, Remove
			// returns at once and parentPlayObject stays set; otherwise Remove also clears it.
			if(parentManager != null)
				parentManager.GetPlayObjectManager().Remove(this as IPlayObjectManager);
		}
	}


	public bool GetBoundaryRectThisOnly(out SERect rc)
	{
		return GetBoundaryRectThisOnly(out rc, true);
	}

	public virtual bool GetBoundaryRectThisOnly(out SERect rc, bool bApplyAniMatrix)
	{
		rc = new SERect(0.0f, 0.0f, 0.0f, 0.0f);
		return false;
	}

	public bool GetBoundaryRect(out SERect rc)
	{
		return GetBoundaryRect(out rc, true);
	}

	public virtual bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
	{
		rc = new SERect(0.0f, 0.0f, 0.0f, 0.0f);
		return false;
	}


	public SETextMesh_Play CreateText(uint tableID)
	{
		// Reuses the first TEXT child when there is one and only swaps its table, keeping its
		// anchor; a new text child is created centered.
		SETextMesh_Play textPlay = GetTextMesh_Play();

		if(textPlay == null)
		{
			textPlay = SETextMesh_Play.CreateTextMeshPlay(this, tableID);

			textPlay.textMesh.SetAnchor(TextAnchor.MiddleCenter);
			textPlay.textMesh.SetAlignment(TextAlignment.Center);
		}
		else
		{
			textPlay.textMesh.SetTable(tableID);
		}

		return textPlay;
	}

	/// <summary>
	/// Called by name through Invoke and CancelInvoke, so its name must stay "Activate".
	/// </summary>
	void Activate()
	{
		gameObject.SetActive(true);
		bActiveReserved = false;
	}

	public void SetActiavteWithDelay(float fDelay)
	{
		// A pending call is cancelled first, so only the latest delay takes effect.
		if(bActiveReserved == true)
			CancelInvoke("Activate");

		Invoke("Activate", fDelay);
		bActiveReserved = true;
	}

	public void CancelActivateWithDelay()
	{
		if(bActiveReserved == true)
			CancelInvoke("Activate");

		bActiveReserved = false;
	}

	public void SetActiveRecursively(bool bActive)
	{
		gameObject.SetActive(bActive);

		foreach(IPlayObjectManager childPlayObject in playObjectManager.listPlayObjectManager)
		{
			PlayObjectBase pob = childPlayObject as PlayObjectBase;
			if(pob != null)
				pob.SetActiveRecursively(bActive);
		}
	}

	public SETextMesh_Play GetTextMesh_Play()
	{
		// foreach casts every child to PlayObjectBase, so each entry must be one.
		foreach(PlayObjectBase pob in playObjectManager.listPlayObjectManager)
		{
			if(pob.GetPlayObjectType() == enPlayObjectType.TEXT)
			{
				return pob as SETextMesh_Play;
			}
		}
		return null;
	}


	void PlayEndDelegate_InActivate(PlayObjectBase obj)
	{
		obj.gameObject.SetActive(false);
	}

	public void SetPlayEnd_InActivate()
	{
		this.playEndDelegate = new PlayEndDelegate(PlayEndDelegate_InActivate);
	}

	/// <summary>
	/// GetBoundaryRect of the play objects that draw: their own bounds, and on screen
	/// (bApplyAniMatrix) those of their shown children merged in.
	/// </summary>
	protected bool GetBoundaryRectWithChildren(out SERect rc, bool bApplyAniMatrix)
	{
		bool bAny = GetBoundaryRectThisOnly(out rc, bApplyAniMatrix);
		// Children are merged only in ani-matrix space; with bApplyAniMatrix false, only this
		// object's own rect is returned.
		if(bApplyAniMatrix == false)
			return bAny;

		foreach(IPlayObjectManager ipm in playObjectManager.listPlayObjectManager)
		{
			PlayObjectBase pob = ipm as PlayObjectBase;
			SERect rcChild;
			// A child counts when it is active, passes IsChildInBounds and reports a rect; the
			// first one replaces rc if this object had no rect of its own, and later ones are
			// merged in.
			if(pob != null && pob.gameObject.activeSelf && IsChildInBounds(pob) && pob.GetBoundaryRect(out rcChild, true))
			{
				if(bAny)
					rc.MergeRect(rcChild);
				else
					rc = rcChild;
				bAny = true;
			}
		}
		return bAny;
	}

	/// <summary>
	/// Hook for subclasses to leave children out of the merged bounds; the base accepts every
	/// child.
	/// </summary>
	protected virtual bool IsChildInBounds(PlayObjectBase pob)
	{
		return true;
	}

	//////////////////////////////////////////////////////////////////
	// IPlayObjectManager, for the play objects that don't write their own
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

	public void Destroy()
	{
		GetPlayObjectManager().DestroyAllObject(true);
	}
}
