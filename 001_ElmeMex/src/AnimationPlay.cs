using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays one animation of an AnimationData. Each track of the current animation gets a child
/// object (a SpritePlay or a nested AnimationPlay) linked to it by linkTrackIndex; every step the
/// track's keys give aniMatrix_Tracks and aniColor_Tracks, through which the child and anything a
/// caller hangs on the track are placed. A loop ends on the last frame; playEndDelegate is queued
/// on the root at the end of every loop, and after maxLoopCnt loops (0 = endless) the animation
/// stops with bEndAnimation set (with a delegate, as the root calls it).
/// </summary>
public class AnimationPlay : PlayObjectBase, IPlayObjectManager
{
	static readonly Animation_ blankAnimation = new Animation_();

	public bool bAlwaysChildPlay;
	public bool bLoopEndToFirstFrame;
	public bool bLoopEndToResetAnimation;

	public int loopCnt;
	int maxLoopCnt;

	public Matrix2D[] aniMatrix_Tracks = new Matrix2D[] { Matrix2D.Identity };
	public Color[] aniColor_Tracks = new Color[] { Color.white };

	AnimationData aniData;
	Animation_ currAni = blankAnimation;
	int nCurrAniIdx;
	int nCurrentFrame;
	int nTotalFrame;
	// Set when a loop has ended and the next step starts the following one.
	bool bWrapPending;
	// Set when the last loop has ended and its play-end delegate waits on the root: bEndAnimation
	// is set as the root calls it, so a script that polls the flag sees the end no sooner than
	// the delegate does.
	bool bEndPending;

	Matrix2D[] trackLocalMatrix = new Matrix2D[0];
	Color[] trackLocalColor = new Color[0];
	bool[] bTrackVisible = new bool[0];
	// The key each track last gave its child's motion: what the code sets on a child stays until the next key.
	int[] trackAppliedKey = new int[0];
	List<PlayObjectBase> listTrackObject = new List<PlayObjectBase>();
	// Track objects the current animation uses; those past it are switched off.
	int nUsedTrackObject;

	static AnimationPlay()
	{
		blankAnimation.name = "";
		blankAnimation.aniTracks = new AniTrack[0];
		blankAnimation.events = new AnimationEventBase[0];
		blankAnimation.sortLinkTracks = new int[0];
	}

	public int CurrAniIdx		{ get { return nCurrAniIdx; } }
	public int CurrentFrame		{ get { return nCurrentFrame; } }
	public int TotalFrame		{ get { return nTotalFrame; } }

	public override enPlayObjectType GetPlayObjectType()
	{
		return enPlayObjectType.ANI;
	}

	//////////////////////////////////////////////////////////////////
	// Creation
	static T Create<T>(string strName, AnimationData data, int nAniIdx, PlayObjectBase parent) where T : AnimationPlay
	{
		GameObject go = new GameObject(strName);
		T ani = go.AddComponent<T>();
		ani.aniData = data;
		ani.SetAnimation(nAniIdx);

		if(parent != null)
			parent.playObjectManager.InsertToLast(ani);

		return ani;
	}

	static AnimationPlay Create(string strName, AnimationData data, int nAniIdx, PlayObjectBase parent)
	{
		return Create<AnimationPlay>(strName, data, nAniIdx, parent);
	}

	static AnimationData LoadData(string strPath)
	{
		return SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, strPath));
	}

	public static AnimationPlay CreateAnimationPlay(PlayObjectBase parent, string filePath, int aniIdx)
	{
		return Create(filePath, LoadData(filePath), aniIdx, parent);
	}

	public static AnimationPlay CreateAnimationPlay(PlayObjectBase parent, string strPath)
	{
		return Create(strPath, LoadData(strPath), 0, parent);
	}

	public static AnimationPlay CreateAnimationPlay(string strPath, int nAniIdx)
	{
		return Create(strPath, LoadData(strPath), nAniIdx, null);
	}

	public static T CreateAnimationPlay<T>(string strPath, int nAniIdx) where T : AnimationPlay
	{
		return Create<T>(strPath, LoadData(strPath), nAniIdx, null);
	}

	public static AnimationPlay CreateAnimationPlay(string strPath)
	{
		return Create(strPath, LoadData(strPath), 0, null);
	}

	/// <summary>
	/// Placed straight into the scene root at the given depth.
	/// </summary>
	public static AnimationPlay CreateAnimationPlay(string strPath, PlayObjectPanel.enPLAYORDER_DEPTH depth)
	{
		AnimationPlay ani = Create(strPath, LoadData(strPath), 0, null);
		PlayObjectRoot.PlayObjectInsert((int)depth, ani);
		return ani;
	}

	public static AnimationPlay CreateAnimationPlay(PlayObjectBase parent, AnimationData data)
	{
		return Create(data != null ? data.strPath : "AnimationPlay", data, 0, parent);
	}

	public static AnimationPlay CreateAnimationPlay(AnimationData data, int nAniIdx)
	{
		return Create(data != null ? data.strPath : "AnimationPlay", data, nAniIdx, null);
	}

	public static AnimationPlay CreateAnimationPlay(AnimationData data, int nAniIdx, string strName)
	{
		return Create(strName, data, nAniIdx, null);
	}

	/// <summary>
	/// nLayer is kept as the layer it is meant to take in a manager.
	/// </summary>
	public static AnimationPlay CreateAnimationPlay(AnimationData data, int nAniIdx, string strName, int nLayer)
	{
		AnimationPlay ani = Create(strName, data, nAniIdx, null);
		ani.SetLayerInManager(nLayer);
		return ani;
	}

	//////////////////////////////////////////////////////////////////
	// Data and tracks
	public AnimationData GetAnimationData()
	{
		return aniData;
	}

	public Animation_ GetAnimation()
	{
		return currAni;
	}

	public Animation_ GetAnimation(int nAniIdx)
	{
		Animation_ ani = (aniData != null) ? aniData.GetAniInfo(nAniIdx) : null;
		return (ani != null) ? ani : blankAnimation;
	}

	public int GetAniTrackIndexForName(string strName)
	{
		for(int i = 0; i < currAni.aniTracks.Length; i++)
		{
			if(currAni.aniTracks[i].name == strName)
				return i;
		}
		return -1;
	}

	public PlayObjectBase GetAniTrackPlayObjectBase(int nTrack)
	{
		if(nTrack < 0 || nTrack >= currAni.aniTracks.Length || nTrack >= listTrackObject.Count || listTrackObject[nTrack] == null)
			return null;
		return listTrackObject[nTrack];
	}

	public PlayObjectBase GetAniTrackPlayObjectBaseForName(string strName)
	{
		return GetAniTrackPlayObjectBase(GetAniTrackIndexForName(strName));
	}

	/// <summary>
	/// Like GetAniTrackPlayObjectBaseForName, but the search starts from the last track.
	/// </summary>
	public PlayObjectBase GetPlayObjectBaseBackTrackForName(string strName)
	{
		for(int i = currAni.aniTracks.Length - 1; i >= 0; i--)
		{
			if(currAni.aniTracks[i].name == strName)
				return GetAniTrackPlayObjectBase(i);
		}
		return null;
	}

	public SpritePlay GetAniTrackSpritePlay(int nTrack)
	{
		return GetAniTrackPlayObjectBase(nTrack) as SpritePlay;
	}

	public AnimationPlay GetAniTrackAnimationPlay(int nTrack)
	{
		return GetAniTrackPlayObjectBase(nTrack) as AnimationPlay;
	}

	SprMot GetLib(AniTrack track)
	{
		if(aniData == null || track.libIdx < 0 || track.libIdx >= aniData.aniLib.libSprMot.Length)
			return null;
		return aniData.aniLib.libSprMot[track.libIdx];
	}

	/// <summary>
	/// Gives every track of the current animation its child object. Objects are kept per track
	/// index across animations (so whatever hangs on a track stays), replaced only when the kind
	/// of library entry changes; spare ones are switched off.
	/// </summary>
	void BuildTrackObjects()
	{
		AniTrack[] tracks = currAni.aniTracks;
		int nCount = tracks.Length;

		trackLocalMatrix = new Matrix2D[nCount];
		trackLocalColor = new Color[nCount];
		bTrackVisible = new bool[nCount];
		trackAppliedKey = new int[nCount];

		for(int i = 0; i < nCount; i++)
		{
			trackLocalMatrix[i] = Matrix2D.Identity;
			trackLocalColor[i] = Color.white;
			trackAppliedKey[i] = -1;

			SprMot lib = GetLib(tracks[i]);
			bool bWantAni = (lib != null && lib.aniData != null);
			PlayObjectBase pob = (i < listTrackObject.Count) ? listTrackObject[i] : null;

			if(pob != null && (pob is AnimationPlay) != bWantAni)
			{
				(pob as IPlayObjectManager).GetPlayObjectManager().DestroyAllObject(true);
				pob = null;
			}

			if(pob == null)
			{
				if(bWantAni)
					pob = AnimationPlay.CreateAnimationPlay(lib.aniData, 0, tracks[i].name);
				else
					pob = SpritePlay.CreateSpritePlay(lib != null ? lib.sprData : null, -1, tracks[i].name);

				pob.linkTrackIndex = i;
				if(i < listTrackObject.Count)
					listTrackObject[i] = pob;
				else
					listTrackObject.Add(pob);
			}
			else
			{
				pob.gameObject.name = tracks[i].name;
				if(i >= nUsedTrackObject)
					pob.gameObject.SetActive(true);
			}

			if(bWantAni)
			{
				AnimationPlay aniChild = pob as AnimationPlay;
				if(aniChild.aniData != lib.aniData)
				{
					aniChild.aniData = lib.aniData;
					aniChild.SetAnimation(0);
				}
			}
			else
			{
				SpritePlay sprChild = pob as SpritePlay;
				SPRITE_DATA.SpriteData sprData = (lib != null) ? lib.sprData : null;
				if(sprChild.GetSpriteData() != sprData)
					sprChild.SetSpriteData(sprData);
			}
		}

		for(int i = nCount; i < listTrackObject.Count; i++)
		{
			if(listTrackObject[i] != null)
				listTrackObject[i].gameObject.SetActive(false);
		}
		nUsedTrackObject = nCount;

		// Children hang on tracks by index, so every object ever made for a track keeps a slot.
		aniMatrix_Tracks = new Matrix2D[Mathf.Max(listTrackObject.Count, 1)];
		aniColor_Tracks = new Color[aniMatrix_Tracks.Length];
		for(int i = 0; i < aniMatrix_Tracks.Length; i++)
		{
			aniMatrix_Tracks[i] = aniMatrix;
			aniColor_Tracks[i] = aniColor;
		}

		// Draw order: the sort list when the file gives one, else track order.
		for(int i = 0; i < nCount; i++)
		{
			int nLayer = i;
			for(int j = 0; j < currAni.sortLinkTracks.Length; j++)
			{
				if(currAni.sortLinkTracks[j] == i)
					nLayer = j;
			}

			PlayObjectBase pob = listTrackObject[i];
			IPlayObjectManager ipm = pob as IPlayObjectManager;
			if(pob == null)
				continue;
			if(pob.parentPlayObject == this)
			{
				if(ipm.GetLayerInManager() == nLayer)
					continue;
				playObjectManager.Remove(ipm);
			}
			playObjectManager.Insert(nLayer, ipm);
		}
	}

	/// <summary>
	/// Evaluates every track's keys at the current frame: the track's own matrix and colour, and
	/// on reaching a key the motion its child shows. Before its first key a track is hidden.
	/// </summary>
	void ApplyFrame()
	{
		AniTrack[] tracks = currAni.aniTracks;
		for(int i = 0; i < tracks.Length && i < listTrackObject.Count; i++)
		{
			AniTrack track = tracks[i];
			if(listTrackObject[i] == null)
				continue;
			int k = -1;
			for(int j = 0; j < track.GetKeyCnt(); j++)
			{
				if(track.listKey[j].frameIdx <= nCurrentFrame)
					k = j;
			}

			bTrackVisible[i] = (k >= 0);
			if(k < 0)
			{
				trackLocalColor[i] = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				continue;
			}

			AniKey key = track.listKey[k];
			AniKey next = track.GetKey(k + 1);
			Vector2 vPos = key.vPosition;
			float fRotate = key.fRotate;
			Vector2 vScale = key.vScale;
			Color color = key.color;
			if(next != null && key.bStep == false && next.frameIdx > key.frameIdx)
			{
				float t = (float)(nCurrentFrame - key.frameIdx) / (next.frameIdx - key.frameIdx);
				vPos = Vector2.Lerp(key.vPosition, next.vPosition, t);
				fRotate = Mathf.Lerp(key.fRotate, next.fRotate, t);
				vScale = Vector2.Lerp(key.vScale, next.vScale, t);
				color = Color.Lerp(key.color, next.color, t);
			}

			Matrix2D mR = Matrix2D.Identity;
			mR.SetRotate(fRotate);
			trackLocalMatrix[i] = new Matrix2D(vScale.x, 0, 0, vScale.y, 0, 0) * mR * new Matrix2D(1, 0, 0, 1, vPos.x, vPos.y);
			trackLocalColor[i] = color;

			if(trackAppliedKey[i] == k)
				continue;
			trackAppliedKey[i] = k;
			SpritePlay spr = listTrackObject[i] as SpritePlay;
			if(spr != null)
			{
				if(spr.GetMotionIndex() != key.motionIdx)
					spr.SetMotion(key.motionIdx);
			}
			else
			{
				AnimationPlay ani = listTrackObject[i] as AnimationPlay;
				if(ani != null && ani.nCurrAniIdx != key.motionIdx)
				{
					ani.SetAnimation(key.motionIdx);
					ani.bEndAnimation = false;
				}
			}
		}
	}

	/// <summary>
	/// False while the track waits for its first key; an index with no track in the current
	/// animation follows the animation itself and counts as shown.
	/// </summary>
	public bool IsTrackVisible(int nTrack)
	{
		if(nTrack < 0 || nTrack >= bTrackVisible.Length)
			return true;
		return bTrackVisible[nTrack];
	}

	//////////////////////////////////////////////////////////////////
	// Playing
	/// <summary>
	/// Starts animation nAniIdx from its first frame. bEndAnimation is left as it is, so a
	/// stopped animation stays stopped until the caller clears it.
	/// </summary>
	public void SetAnimation(int nAniIdx)
	{
		nCurrAniIdx = nAniIdx;
		currAni = GetAnimation(nAniIdx);
		nTotalFrame = currAni.GetTotalFrame();
		nCurrentFrame = 0;
		loopCnt = 0;
		bWrapPending = false;
		bEndPending = false;
		listEventOccurIdx.Clear();

		// Sounds bound to the old motion stop now, so those the new motion starts on its first
		// frame live on.
		if(SESoundManager.shared != null)
			SESoundManager.shared.OnPlayObjectDestroyed(this);

		BuildTrackObjects();
		ApplyFrame();
		UpdateAniMatrix();
	}

	public void SetResetAnimation()
	{
		SetAnimation(nCurrAniIdx);
		bEndAnimation = false;
	}

	/// <summary>
	/// Back to the first frame and playing again.
	/// </summary>
	public void SetFrameZero()
	{
		nCurrentFrame = 0;
		loopCnt = 0;
		bWrapPending = false;
		bEndAnimation = false;
		listEventOccurIdx.Clear();
		ApplyFrame();
		UpdateAniMatrix();
	}

	public void SeekFrameRandom()
	{
		nCurrentFrame = Random.Range(0, nTotalFrame + 1);
		ApplyFrame();
		UpdateAniMatrix();
	}

	/// <summary>
	/// 0 loops for ever. The loop count restarts, so the loop now playing is the first (also
	/// one that has only just wrapped to its first frame).
	/// </summary>
	public void SetMaxLoopCnt(int nMaxLoopCnt)
	{
		maxLoopCnt = nMaxLoopCnt;
		loopCnt = 0;
		bWrapPending = false;
	}

	/// <summary>
	/// Enough loops to cover fTime seconds at GAME_FRAME steps a second, and at least one.
	/// </summary>
	public void SetMaxLoopCntByTime(float fTime)
	{
		float fFrames = fTime * BF2Global.GAME_FRAME;
		SetMaxLoopCnt(Mathf.Max(1, Mathf.CeilToInt(fFrames / (nTotalFrame + 1))));
	}

	public int GetMaxLoopCnt()
	{
		return maxLoopCnt;
	}

	/// <summary>
	/// True while the loop now playing is the last one.
	/// </summary>
	public bool IsWillAnimationEnd()
	{
		return maxLoopCnt > 0 && loopCnt >= maxLoopCnt - 1;
	}

	public bool IsLastAnimation()
	{
		return nCurrentFrame >= nTotalFrame;
	}

	void SetbAnimationEndFalse()
	{
		bEndAnimation = false;
	}

	public void SetbAnimtionEndFalseWithDelay(float fDelay)
	{
		CancelInvoke("SetbAnimationEndFalse");
		Invoke("SetbAnimationEndFalse", fDelay);
	}

	/// <summary>
	/// Queues the play-end delegate on the root the object hangs under; the root calls it at the
	/// start of its next step, outside the tree walk.
	/// </summary>
	public static void QueuePlayEnd(PlayObjectBase pob)
	{
		if(pob.playEndDelegate == null)
			return;

		PlayEndDelegate dele = pob.playEndDelegate;
		AnimationPlay ani = pob as AnimationPlay;
		if(ani != null && ani.bEndPending)
		{
			PlayEndDelegate end = dele;
			dele = obj =>
			{
				// Ends now, unless the animation was set again in the meantime.
				if(ani.bEndPending)
				{
					ani.bEndPending = false;
					ani.bEndAnimation = true;
				}
				end(obj);
			};
		}

		PlayObjectBase top = pob;
		while(top.parentPlayObject != null)
			top = top.parentPlayObject;

		if(top is PlayObjectRootGUI)
			PlayObjectRootGUI.dicPlayEndDelegate[pob] = dele;
		else
			PlayObjectRoot.dicPlayEndDelegate[pob] = dele;
	}

	/// <summary>
	/// Plays the frame on show (its events fire) and moves to the next one, so n steps after
	/// SetAnimation frame n is on show. Playing the last frame ends the loop.
	/// </summary>
	void StepFrame()
	{
		if(bWrapPending)
		{
			bWrapPending = false;
			loopCnt++;
		}

		foreach(AnimationEventBase eventBase in currAni.events)
		{
			if(eventBase.frameIdx == nCurrentFrame)
				EventOccur(eventBase);
		}

		if(nCurrentFrame < nTotalFrame)
		{
			nCurrentFrame++;
			ApplyFrame();
			return;
		}

		// The loop count moves on only when the next loop starts, so the delegate, called at
		// the root's next step, still sees the loop that ended.
		if(maxLoopCnt > 0 && loopCnt >= maxLoopCnt - 1)
		{
			if(playEndDelegate != null)
				bEndPending = true;
			else
				bEndAnimation = true;
			if(bLoopEndToResetAnimation || bLoopEndToFirstFrame)
			{
				bLoopEndToResetAnimation = false;
				nCurrentFrame = 0;
				ApplyFrame();
			}
		}
		else
		{
			bWrapPending = true;
			nCurrentFrame = 0;
			ApplyFrame();
		}
		QueuePlayEnd(this);
	}

	public virtual void FixedPlay()
	{
		// A change flagged from outside while this was hidden has been seen by the sound manager.
		bMotionChangeOccur = false;

		bool bEnded = bEndAnimation || bEndPending;
		if(bEnded == false)
			StepFrame();

		UpdateAniMatrix();

		if(bEnded && bAlwaysChildPlay == false)
			playObjectManager.UpdateAnimationRecusively();
		else
			playObjectManager.FixedPlay();
	}

	/// <summary>
	/// Also recomputes the track matrices, since they hang on this object's matrix.
	/// </summary>
	public override void UpdateAniMatrix()
	{
		base.UpdateAniMatrix();

		for(int i = 0; i < aniMatrix_Tracks.Length; i++)
		{
			if(i < trackLocalMatrix.Length)
			{
				aniMatrix_Tracks[i] = trackLocalMatrix[i] * aniMatrix;
				aniColor_Tracks[i] = trackLocalColor[i] * aniColor;
			}
			else
			{
				aniMatrix_Tracks[i] = aniMatrix;
				aniColor_Tracks[i] = aniColor;
			}
		}
	}

	public void SetScalePixelByWidth(float fWidth)
	{
		SERect rc;
		if(GetBoundaryRectThisOnly(out rc, false) && rc.width != 0.0f)
			SetScale(fWidth / Mathf.Abs(rc.width));
	}

	public void SetZTest()
	{
		foreach(PlayObjectBase pob in listTrackObject)
		{
			if(pob == null)
				continue;
			if(pob is SpritePlay)
				(pob as SpritePlay).SetZTest();
			else if(pob is AnimationPlay)
				(pob as AnimationPlay).SetZTest();
		}
	}

	//////////////////////////////////////////////////////////////////
	// Bounds and hits
	/// <summary>
	/// Merges the pictures of the shown tracks, mapped by mat from this object's local space.
	/// </summary>
	internal bool MergeTrackBounds(Matrix2D mat, ref SERect rc, bool bAny)
	{
		for(int i = 0; i < currAni.aniTracks.Length && i < listTrackObject.Count; i++)
		{
			PlayObjectBase pob = listTrackObject[i];
			if(pob == null || bTrackVisible[i] == false || pob.gameObject.activeSelf == false)
				continue;

			Matrix2D m = pob.localMatrix * trackLocalMatrix[i] * mat;
			if(pob is SpritePlay)
				bAny = (pob as SpritePlay).MergePictureBounds(m, ref rc, bAny);
			else if(pob is AnimationPlay)
				bAny = (pob as AnimationPlay).MergeTrackBounds(m, ref rc, bAny);
		}
		return bAny;
	}

	public override bool GetBoundaryRectThisOnly(out SERect rc, bool bApplyAniMatrix)
	{
		Matrix2D mat = bApplyAniMatrix ? aniMatrix : Matrix2D.Identity;
		SERect rcBound = currAni.boundaryRect;
		if(rcBound.width != 0.0f || rcBound.height != 0.0f)
		{
			OrientedRect orc = new OrientedRect(rcBound);
			orc.MultiplyMatrix(mat);
			rc = orc.GetBoundaryRect();
			return true;
		}

		rc = new SERect(0.0f, 0.0f, 0.0f, 0.0f);
		return MergeTrackBounds(mat, ref rc, false);
	}

	/// <summary>
	/// This animation's own bounds; on screen (bApplyAniMatrix) whatever hangs on it counts too.
	/// </summary>
	public override bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
	{
		return GetBoundaryRectWithChildren(out rc, bApplyAniMatrix);
	}

	/// <summary>
	/// A track's object counts only while its track is shown.
	/// </summary>
	protected override bool IsChildInBounds(PlayObjectBase pob)
	{
		return pob.linkTrackIndex < 0 || listTrackObject.Contains(pob) == false || IsTrackVisible(pob.linkTrackIndex);
	}

	/// <summary>
	/// Id of the first collision box of a shown track under the point, or -1.
	/// </summary>
	public override int checkCollisionWithPoint(Vector2 vPos)
	{
		for(int i = 0; i < currAni.aniTracks.Length && i < listTrackObject.Count; i++)
		{
			PlayObjectBase pob = listTrackObject[i];
			if(pob == null || bTrackVisible[i] == false || pob.gameObject.activeSelf == false)
				continue;

			int nID = pob.checkCollisionWithPoint(vPos);
			if(nID != -1)
				return nID;
		}
		return -1;
	}

	/// <summary>
	/// The first box with the id among the tracks, in this object's local space, or on screen
	/// with bApplyAniMatrix.
	/// </summary>
	public override OrientedRect getCollisionBoxWithID(int id, bool bApplyAniMatrix)
	{
		for(int i = 0; i < currAni.aniTracks.Length && i < listTrackObject.Count; i++)
		{
			PlayObjectBase pob = listTrackObject[i];
			if(pob == null)
				continue;
			OrientedRect orc = pob.getCollisionBoxWithID(id, false);
			if(orc == null)
				continue;

			orc.MultiplyMatrix(pob.localMatrix * trackLocalMatrix[i]);
			if(bApplyAniMatrix)
				orc.MultiplyMatrix(aniMatrix);
			return orc;
		}
		return null;
	}
}
