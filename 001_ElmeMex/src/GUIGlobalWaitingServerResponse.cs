/*
 * Shows a global wait overlay while replies are pending. Callers push an ID before a request and
 * pop it when the reply arrives, and the IDs are kept in four lists by kind. Each push tries to
 * build or fade in the overlay, but each pop fades it out only once every list is empty; the
 * fade-out's end callback then destroys the overlay's parts. FixedUpdate counts fWaitingTime up to
 * 3 seconds before darkening the screen, and while no overlay exists it keeps retrying creation. A
 * disconnect clears the server waits, and TouchBegin returns true while anything is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ElmeMex.Game.BigFish2;



public class GUIGlobalWaitingServerResponse : BFPacketHandler
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; callers read it through Shared().
    /// </summary>
    private static GUIGlobalWaitingServerResponse shared;        

    /// <summary>
    /// Lists allow duplicates, so pushing the same ID twice needs two pops, because Remove deletes
    /// one occurrence. Popping an absent ID changes nothing but still calls DestroyUI.
    /// </summary>
    private List<enCUSTUM_RESPONSE_ID> listCustumResponseID = new List<enCUSTUM_RESPONSE_ID>();
    private List<NOTIFY_EVENT_CODE> listServerResponseID = new List<NOTIFY_EVENT_CODE>();
    private List<enFACEBOOK_REPONSE_ID> listFacebookResponseID = new List<enFACEBOOK_REPONSE_ID>();
    private List<enIAP_RESPONSE_ID> listIAPResponseID = new List<enIAP_RESPONSE_ID>();

    /// <summary>
    /// Seconds counted up to 3 while the overlay exists, before the dark block fades in. While no
    /// overlay exists it counts down to 0, and after that CreateUI is retried on every fixed step.
    /// </summary>
    private float fWaitingTime;

    private SpritePlay sprEntireBlock;
    private AnimationPlay aniLoading;
    private SETextMesh_Play text;
        

    public static GUIGlobalWaitingServerResponse Shared()
    {
        // Until the global object exists, nothing is created and callers get null.
        if (BF2Global.shared == null) return null;

        if (shared == null)
        {
            // AddComponent runs Awake on the new component, which sets shared, so the return below
            // already sees the instance.
            GameObject goInst = new GameObject("GUIGlobalWaitingServerResponse");
            goInst.AddComponent<GUIGlobalWaitingServerResponse>();
        }
        return shared;
    }

    // 응답대기를 추가하고 뷰를 갱신해준다.
    public void PushResponse(enCUSTUM_RESPONSE_ID eventCode)
    {
        listCustumResponseID.Add(eventCode);

        Debug.Log("PushResponse " + eventCode);

        CreateUI();
    }

    // 응답대기를 지우고 뷰를 갱신해준다.
    public void PopResponse(enCUSTUM_RESPONSE_ID eventCode)
    {
        listCustumResponseID.Remove(eventCode);

        Debug.Log("PopResponse " + eventCode );

        DestroyUI();
    }

    // 응답대기를 추가하고 뷰를 갱신해준다.
    public void PushResponse(NOTIFY_EVENT_CODE eventCode)
    {
        listServerResponseID.Add(eventCode);

        Debug.Log("PushResponse " + eventCode);

        CreateUI();
    }

    // 응답대기를 지우고 뷰를 갱신해준다.
    public void PopResponse(NOTIFY_EVENT_CODE eventCode)
    {
        listServerResponseID.Remove(eventCode);

        Debug.Log("PopResponse " + eventCode );

        DestroyUI();
    }

    // 서버 응답대기를 모두 지우고 뷰를 갱신해준다.
    private void PopAllNotifyEventCodeResponse()
    {
        Debug.Log("PopAllNotifyEventCodeResponse" );

        listServerResponseID.Clear();

        DestroyUI();
    }

    // 응답대기를 추가하고 뷰를 갱신해준다.
    public void PushResponse(enFACEBOOK_REPONSE_ID messageID)
    {
        listFacebookResponseID.Add(messageID);

        // Starting at 3 makes FixedUpdate darken the screen on its next step once the overlay
        // exists, instead of after 3 seconds.
        fWaitingTime = 3f;
        CreateUI();
    }

    // 응답대기를 지우고 뷰를 갱신해준다.
    public void PopResponse(enFACEBOOK_REPONSE_ID messageID)
    {
        listFacebookResponseID.Remove(messageID);

        DestroyUI();
    }

    // 응답대기를 추가하고 뷰를 갱신해준다.
    public void PushResponse(enIAP_RESPONSE_ID messageID)
    {
        listIAPResponseID.Add(messageID);

        fWaitingTime = 3f;
        CreateUI();
    }

    // 응답대기를 지우고 뷰를 갱신해준다.
    public void PopResponse(enIAP_RESPONSE_ID messageID)
    {
        listIAPResponseID.Remove(messageID);

        DestroyUI();
    } 

    public bool IsWaiting()
    {
        // No wait is reported during the intro, or while loading out of the intro scene, even with
        // IDs pending. In those cases no overlay is built and TouchBegin returns false.
        if (IntroManager.shared != null)
        {
            return false;
        }

        if (LoadingManager.shared != null && BF2SceneLevel.shared.PrevScene.Equals(SCENE_LEVEL_NAME.INTRO))
        {
            return false;
        }

        if (listFacebookResponseID.Count > 0)
        {
            return true;
        }

        if (listServerResponseID.Count > 0)
        {
            return true;
        }

        if (listIAPResponseID.Count > 0)
        {
            return true;
        }

        if (listCustumResponseID.Count > 0)
        {
            return true;
        }

        return false;
    }

    void CreateUI()
    {
		// Builds nothing while nothing is pending, while loading, or in scene 0. FixedUpdate
		// retries later.
		if (IsWaiting() == false) return;
        if (LoadingManager.shared != null) return;
        if (Application.loadedLevel == 0) return;
		
        // All three parts start fully transparent, under the GUI root if it exists and otherwise
        // under the play root.
        if (sprEntireBlock == null)
        {
			if(PlayObjectRootGUI.shared != null)
			{
		        sprEntireBlock = SpritePlay.CreateEntireImage(PlayObjectRootGUI.shared);
		        sprEntireBlock.SetColor(new Color(0, 0, 0, 0));
		        sprEntireBlock.UpdateAnimationRecursively();
		
		        aniLoading = AnimationPlay.CreateAnimationPlay(PlayObjectRootGUI.shared, BF2FilePath.BUILTIN + "EFFECT/LOADING.ANI");
		        aniLoading.SetWorldPosition(480f, 320f);
		        aniLoading.SetColor(new Color(1, 1, 1, 0));
		        aniLoading.UpdateAnimationRecursively();
		
		        text = SETextMesh_Play.CreateTextMeshPlay(PlayObjectRootGUI.shared, 401020090);        
                text.SetCenterAlignment();
		        text.SetWorldPosition(480f, 480f);
		        text.SetColor(new Color(1, 1, 1, 0));
		        text.UpdateAnimationRecursively();
			}
			else
			{
				sprEntireBlock = SpritePlay.CreateEntireImage(PlayObjectRoot.shared);
		        sprEntireBlock.SetColor(new Color(0, 0, 0, 0));
		        sprEntireBlock.UpdateAnimationRecursively();
		
		        aniLoading = AnimationPlay.CreateAnimationPlay(PlayObjectRoot.shared, BF2FilePath.BUILTIN + "EFFECT/LOADING.ANI");
		        aniLoading.SetWorldPosition(480f, 320f);
		        aniLoading.SetColor(new Color(1, 1, 1, 0));
		        aniLoading.UpdateAnimationRecursively();
		
		        text = SETextMesh_Play.CreateTextMeshPlay(PlayObjectRoot.shared, 401020090);
                text.SetCenterAlignment();
		        text.SetWorldPosition(480f, 480f);
		        text.SetColor(new Color(1, 1, 1, 0));
		        text.UpdateAnimationRecursively();
			}
        }
        else
        {
            // The overlay already exists and may be fading out, so cancel the running fades
            // before fading it back in.
            PlayObjectTransitionManager.shared.Remove(sprEntireBlock);
            PlayObjectTransitionManager.shared.Remove(text);
            PlayObjectTransitionManager.shared.Remove(aniLoading);
        }
		// Under the GUI root, the animation and text are moved to the origin, replacing the
		// positions 480,320 and 480,480 set at creation.
		if(sprEntireBlock.parentPlayObject == PlayObjectRootGUI.shared)
		{
			aniLoading.SetWorldPosition(Vector2.zero);
			text.SetWorldPosition(Vector2.zero);
		}
        
        // Fade-in time shrinks with the current alpha: alpha 0 gives 0.5 s, and an animation
        // already at 0.3 gives 0.2 s.
        float durationTime = 0.5f - aniLoading.GetColor().a;
        PlayObjectTransitionColor.CreateTransition(aniLoading, new Color(1, 1, 1, 1), durationTime);
    }

    void DestroyUI()
    {
        if (IsWaiting() == true) return;

        if (sprEntireBlock != null)
        {
            PlayObjectTransitionManager.shared.Remove(sprEntireBlock);
            PlayObjectTransitionManager.shared.Remove(aniLoading);
            PlayObjectTransitionManager.shared.Remove(text);

            // The fade-out lasts as long as the block's alpha, so at 0.5 it takes 0.5 s, and a
            // block never darkened fades out at once. Only this transition carries the hide
            // callback. A push arriving before it ends removes the transition in CreateUI, so the
            // overlay is not destroyed.
            PlayObjectTransitionColor.CreateTransition(sprEntireBlock, new Color(0, 0, 0, 0), sprEntireBlock.GetColor().a, 0, PlayObjectTransitionEndDelegate_Hide);

            PlayObjectTransitionColor.CreateTransition(aniLoading, new Color(1, 1, 1, 0), sprEntireBlock.GetColor().a);
            PlayObjectTransitionColor.CreateTransition(text, new Color(1, 1, 1, 0), sprEntireBlock.GetColor().a);
        }
    }

    public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        sprEntireBlock.Destroy();
        sprEntireBlock = null;

        text.Destroy();
        text = null;

        aniLoading.Destroy();
        aniLoading = null;
    }

    protected override void Awake()
    {
        base.Awake();
        shared = this;
    }


    void FixedUpdate()
    {
        if (sprEntireBlock != null)
        {
            // 3초 기다린후 블럭 이미지를 활성화 한다.
            if (fWaitingTime < 3f)
            {
                // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step length.
                fWaitingTime += Time.deltaTime;
            }
            // IsContain being false means no fade is running on the block, so a running fade-out
            // or fade-in is not overridden here.
            if (fWaitingTime >= 3f && IsWaiting() && PlayObjectTransitionManager.shared.IsContain(sprEntireBlock) == false)
            {
                // 풀블락에 아직 활성화되지 않았다면 활성화 한다.
                if (sprEntireBlock.GetColor().a != 1.0f)
                {
                    // For example, from alpha 0 the block reaches half-black and the text reaches
                    // full opacity in 0.5 s.
                    float durationTime = 0.5f - sprEntireBlock.GetColor().a;
                    PlayObjectTransitionColor.CreateTransition(sprEntireBlock, new Color(0, 0, 0, 0.5f), durationTime);
                    PlayObjectTransitionColor.CreateTransition(text, new Color(1, 1, 1, 1), durationTime);
                }
            }
        }
        else
        {
            // Counting down and then clamping at 0 makes CreateUI run on every fixed step while no
            // overlay exists. This catches pushes that arrived while creation was refused, such as
            // during loading.
            fWaitingTime -= Time.deltaTime;
            if (fWaitingTime <= 0f)
            {
                fWaitingTime = 0f;

                CreateUI();
            }
        }
    }

    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (IsWaiting())
        {
            return true;
        }
        return false;
    }

    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code)
        {
            // 연결 끊기 클리어
            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
                {
			        PopAllNotifyEventCodeResponse();
                    // The login check wait is dropped as well. This PopResponse call runs
                    // DestroyUI a second time, after the one in PopAllNotifyEventCodeResponse.
                    PopResponse(enCUSTUM_RESPONSE_ID.LOGIN_CHECK);
                }
                break;
        }
    }

    public bool IsHide()
    {
        return (sprEntireBlock == null);
    }

    protected override void OnDestroy()
    {
        // While the application quits, base cleanup is skipped and shared stays set.
        if (BF2Global.bOnApplicationQuit) return;

        base.OnDestroy();
        shared = null;
    }
}
