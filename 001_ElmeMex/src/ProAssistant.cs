/*
 * Singleton MonoBehaviour that builds the chosen assistant's animation player, exclamation effect
 * and speech bubble. It forwards fixed updates, animation end and event callbacks, and touches to
 * the action object for the current state. The actions array and all dispatchers are indexed by
 * the state's integer value, so slots 0 to 3 must match those values. Awake runs LoadResources
 * before Initialize_Action because the first StateOn drives animationPlay. The static Speech and
 * HideSpeech calls go through shared and do nothing while no assistant exists.
 */
using UnityEngine;


public class ProAssistant : MonoBehaviour
{
	protected internal enASSISTANT assistant;
	protected internal AnimationPlay animationPlay;
	

	internal AssistantActionBase[] actions = new AssistantActionBase[4];
	/// <summary>
	/// Starts in slot 0, so the first SetState calls StateOff on the base action.
	/// </summary>
	public enASSISTANT_ACTION_STATE state = 0;
	public GUIGlobalSpeech speech = new GUIGlobalSpeech();
	/// <summary>
	/// Seconds left before the bubble is hidden automatically. Zero means no countdown is running.
	/// </summary>
	float fSpeechShowTime = 0.0f;
	protected internal AnimationPlay aniExclamation;


	void Initialize_Action()
	{
		actions[0] = new AssistantActionBase( this );
		actions[1] = new AssistantActionStand( this );
		actions[2] = new AssistantActionMoveIn( this );
		actions[3] = new AssistantActionMoveOut( this );

		//튜토리얼 처음에는 Move In으로
		if(StageManager.shared.tableStage.UIID == 301010091)
			SetState(enASSISTANT_ACTION_STATE.MOVE_IN);
		else
			SetState(enASSISTANT_ACTION_STATE.STAND);


		// The delegates look up the current state at call time, so callbacks always reach
		// whichever action is active.
		animationPlay.playEndDelegate = new PlayEndDelegate(PlayEndDelegate);
		animationPlay.eventOccurDelegate = new EventOccurDelegate(EventOccurDelegate);
		animationPlay.bAlwaysChildPlay = true;
	}

	void LoadResources()
	{
		string path = "";
		speech.Set(enGUI_GLOBAL_SPEECH_TYPE.NORMAL, enGUI_GLOBAL_SPEECH_POINT.BOTTOM_LEFT, 0.3f);
		if( assistant == enASSISTANT.ELECTRA )
		{
			// y is measured downward from 640. With a stage ratio of 1, the bubble sits at (345,
			// 525).
			speech.SetPosition(new Vector2(345 * StageManager.shared.GetfStageRatio(), 640-115*StageManager.shared.GetfStageRatio()));
			path = BF2FilePath.CHARACTER + "ELECTRA/ELECTRA_MOTION.ANI";
		}
		else if( assistant == enASSISTANT.AL )
		{
			path = BF2FilePath.CHARACTER + "AL/AL_MOTION.ANI";
			speech.SetPosition(new Vector2(360 * StageManager.shared.GetfStageRatio(), 640-140*StageManager.shared.GetfStageRatio()));
		}

		animationPlay = AnimationPlay.CreateAnimationPlay(path);
		// Only x is scaled by the stage ratio; y stays at 640.
		animationPlay.SetPosition(Vector2.right * 330 * StageManager.shared.GetfStageRatio() + Vector2.up * 640);
		animationPlay.SetScale(StageManager.shared.GetfStageRatio());

		animationPlay.gameObject.name = "ProAssistant";


		//감정표현 
		aniExclamation = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "EFFECT_EMOTION.ANI");
		aniExclamation.gameObject.SetActive(false);
		aniExclamation.SetPlayEnd_InActivate();
		if( assistant == enASSISTANT.AL )
		{
			// The effect is offset from the body position, so it must be placed after
			// animationPlay is positioned.
			aniExclamation.SetPosition(animationPlay.GetPosition() + new Vector2(0, -145));
		}
		else if (assistant == enASSISTANT.ELECTRA)
		{
			aniExclamation.SetPosition(animationPlay.GetPosition() + new Vector2(0, -120));
		}
		BF2Stage_Map_Layer stageLayerMap = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);
		stageLayerMap.stageTransform.playObjectManager.InsertToLast(aniExclamation);


		if(StageManager.shared.tableStage.UIID == 301010091)
		{
			//애니메이션을 transformRoot에 넣어버리면, StageLayerMap의 Scale 부분과 안맞는다.
			PlayObjectRoot.shared.playObjectManager.InsertToLastBefore(animationPlay);
			PlayObjectRoot.shared.playObjectManager.InsertToLastBefore( speech.GetPanel());
		}
		else
		{
			// On other stages, the body and the bubble share layer C with the exclamation effect.
			stageLayerMap.stageTransform.playObjectManager.InsertToLast(animationPlay);
			speech.TextMeshPlay.SetAnchor(TextAnchor.MiddleCenter);
			stageLayerMap.stageTransform.playObjectManager.InsertToLast( speech.GetPanel());
		}


		// Left-handed play mirrors the bubble text.
		if (StageManager.shared.bRightHand == false)
			speech.textMeshPlay.bXFlip = true;
	}
	
	
	public static ProAssistant shared = null;
	void Awake()
	{
		shared = this;
		assistant = StageManager.shared.assistant;

		LoadResources();
		Initialize_Action();

		// The same key, 224, is removed in OnDestroy.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, 224);
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) { return actions[(int)state].TouchBegin(vLTPos, touch); }
	public void TouchMove(Vector2 vLTPos, BF2Touch touch) { }
	public void TouchEnd(Vector2 vLTPos, BF2Touch touch) { }


	/// <summary>
	/// StateOff runs on the old action and StateOn on the new one before state changes. While
	/// StateOn runs, state still holds the previous value.
	/// </summary>
	public void SetState(enASSISTANT_ACTION_STATE newState)
	{
		actions[(int)state].StateOff(newState);
		actions[(int)newState].StateOn(state);
		state = newState;
	}
	

	void FixedUpdate()
	{
		//Pause 상태에서는 ProAngler도 Pause 상태이다.
		if(BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0) return;

		actions[(int)state].FixedUpdate();
		// Clipping and the auto-hide countdown run only while the bubble panel is visible.
		if(speech != null && speech.GetPanel().gameObject.activeSelf == true)
		{
			if( StageManager.shared.bRightHand == true )
			{
				// The clip rectangle is given in screen units and brought into stage space through
				// the inverse stage matrix.
				SERect clipBoundary = new SERect(300,0, 760,640);
				clipBoundary.MultplyMatrix(BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse);
				speech.ClipScale(clipBoundary);
			}
			else
			{
				SERect clipBoundary = new SERect(200,0, 660,640);
				clipBoundary.MultplyMatrix(BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse);
				// In the left-handed layout, the edges are swapped after the transform and before
				// clipping.
				BF2Math.Swap(ref clipBoundary.right, ref clipBoundary.left);
				speech.ClipScale(clipBoundary);
			}

			// The timer counts down by frame time inside the fixed step. For example, 4 seconds
			// lasts until the sum of those deltas reaches 4.
			if(fSpeechShowTime > 0.0f)
			{
				fSpeechShowTime -= Time.deltaTime;
				if(fSpeechShowTime <= 0.0f)
				{
					HideSpeech();
				}
			}
		}
	}

	public bool IsSpeechOn()
	{
		if(speech == null) return false;
		if(speech.GetPanel().gameObject.activeSelf == true)
			return true;
		return false;
	}
	public static void HideSpeech()
	{
		if(shared == null) return;
		shared.PrivateHideSpeech();
	}
	
	void PrivateHideSpeech()
	{
		if(speech == null) return;
		// Returns early if the bubble is already hidden, so a repeated call leaves the timer and
		// the scale animation alone.
		if(speech.GetPanel().gameObject.activeSelf == false) return;

		fSpeechShowTime = 0.0f;

		speech.Hide_ScaleDOWN(0.5f);
	}

	/// <summary>
	/// Unlike IsSpeechOn, this asks the bubble's own bIsON rather than whether its panel is active.
	/// </summary>
	public static bool IsSpeechON()
	{
		if(shared == null) return false;
		return shared.speech.bIsON();
	}

	public static void Speech(uint tableID)
	{
		if(shared == null) return;
		shared.PrivateSpeech(tableID);
	}
	
	public static void Speech(uint tableID, float fShowTime)
	{
		if(shared == null) return;
		shared.PrivateSpeech(tableID, fShowTime);
	}
	
	void PrivateSpeech(uint tableID)
	{
		// Defaults to 4 seconds by going back through the static overload.
		Speech(tableID, 4.0f);
	}
	void PrivateSpeech(uint tableID, float fShowTime)
	{
		if(speech == null) return;

		// ELECTRA prefers the string at the next ID when one exists. For example, 1000 becomes
		// 1001 if 1001 is in the table.
		if(assistant == enASSISTANT.ELECTRA)
		{
			//엘렌트라 고유의 대사가 있으면.. 먼저 엘렌트라 고유의 대사를 꺼냄
			if(BF2Table.shared.GetElement_STRING(tableID + 1) != null)
				tableID ++;
		}

		// The timer is reset before the duplicate check, so asking again for text already on
		// screen extends its display time.
		fSpeechShowTime = fShowTime;

		if(speech.TextMeshPlay.GetTable() != null &&
			speech.TextMeshPlay.GetTable().UIID == tableID &&
		    this.speech.GetPanel().gameObject.activeSelf == true)
		{
			//이미 보여진 것이라면..
			return;
		}
		speech.TextMeshPlay.SetTable(tableID);
		speech.UpdateTRS();
		this.speech.GetPanel().gameObject.SetActive(true);
		speech.Show_ScaleUP(0.5f);
	}


	/// <summary>
	/// Samples the line's bezier from 0 to the last control index in steps of 0.3, testing each
	/// segment against the assistant's stage-space bounds. With four control points, the samples
	/// are 0, 0.3, and so on up to 2.7, then the clamped 3.0, and the loop ends because 3.0 is not
	/// below 2.95.
	/// </summary>
	void CheckFishingGutIntersection()
	{
		SERect world;
		animationPlay.GetBoundaryRect(out world, true);
		world.MultplyMatrix(BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse);


		//getboundary
		bool bCollHappning = false;
		float fCurve = 0.0f;
		float fLast = WellMadeFishingGut.shared.bezierRender.GetControlPointCount()-1;
		Vector2 vecPos = Vector2.zero;
		//first line
		WellMadeFishingGut.shared.bezierRender.GetCurvePoint(fCurve, ref vecPos);
		do
		{
			fCurve += 0.3f;
			if(fCurve > fLast)
			{
				fCurve = fLast;
			}
			Vector2 recentPos = Vector2.zero;
			WellMadeFishingGut.shared.bezierRender.GetCurvePoint(fCurve, ref recentPos);
			
			if (world.IntersectionLine(vecPos, recentPos) == true)
			{
				bCollHappning = true;
				break;
			}
			
			vecPos = recentPos;
		} while (fCurve < fLast - 0.05f);


		//알파도는 부분은 슬슬 빼도록한다.
		float fAlpha = animationPlay.GetColor().a;
		if( bCollHappning == true )
		{
			// Alpha moves by half per second, so fading from 1 to the 0.1 floor takes about 1.8
			// seconds.
			fAlpha -= Time.deltaTime/2.0f;
			if(fAlpha <= 0.1f)
				fAlpha = 0.1f;
		}
		else
		{
			fAlpha += Time.deltaTime/2.0f;
			if(fAlpha >= 1.0f)
				fAlpha = 1.0f;
		}
		animationPlay.SetColor(new Color(1,1,1,fAlpha));
	}


	void LateUpdate()
	{
	}

	void PlayEndDelegate(PlayObjectBase obj)
	{
		actions[(int)state].PlayEnd();
	}
	void EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		actions[(int)state].EventOccur(eventBase);
	}

	/// <summary>
	/// Skipped while the application is quitting. Otherwise it clears the singleton and unregisters
	/// the touch handlers added in Awake.
	/// </summary>
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true) return;

		shared = null;
		InputControl.shared.DEL_DelegateMethod(224);
	}
}
