/*
 * Builds the user-info screen's main panel and turns vertical drags into scrolling of the stat
 * list. Awake runs as soon as GUIUserInfoCustum adds this component. It hangs the panel under that
 * stage, adds GUIUserInfo_Top, which parents itself to this panel through shared, and adds
 * GUIUserInfo_Scroll. It then slots the scroll panel into the background animation's layer stack.
 * Touches on the USERINFO input layer start a drag owned by one finger: TouchMove shifts the
 * scroll panel by each vertical delta through Scrolling, and TouchEnd ends the drag. Tapping the
 * character or the text under it opens the inventory.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIUserInfo : MonoBehaviour {
	public static GUIUserInfo shared = null;

	protected internal PlayObjectPanel		panel;

	AnimationPlay	aniBG;
	AnimationPlay	aniCharacter;

	
	SETextMesh_Play	invenText;

	//-------------------
	void Awake(){
		// Set before GUIUserInfo_Top is added below, because that component's Awake reads
		// shared.panel at once.
		shared = this;
		panel = PlayObjectPanel.CreatePanel(GUIUserInfoCustum.shared);
		panel.name = "GUIUserInfo";
		panel.SetPosition(480f, 320f);
		panel.UpdateAnimationRecursively();
		
		
		
		aniBG = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN + "UI/UI_CREDIT_TUTORIAL.ANI",0);
		aniBG.SetPosition(-BF2Screen.center);
		
		gameObject.AddComponent<GUIUserInfo_Top>();
		
		// The angler picks the file and frame. JOE uses frame 4, BRANDEN uses 1 and anything else
		// uses 7, and the Halloween variants take the same frames from the Halloween file.
		if( UserProfileInfo.shared.lastPlayedAngler == enANGLER.JOE ){
			aniCharacter = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_STATUS/UI_SELECT_CHR.ANI" , 4);
		}else if( UserProfileInfo.shared.lastPlayedAngler == enANGLER.BRANDEN ){
			aniCharacter = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_STATUS/UI_SELECT_CHR.ANI" , 1);
		}else if( UserProfileInfo.shared.lastPlayedAngler == enANGLER.JOE_HALLOWEEN ){
			aniCharacter = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_STATUS/UI_SELECT_CHR_HALLO.ANI" , 4);
		}else if( UserProfileInfo.shared.lastPlayedAngler == enANGLER.BRANDEN_HALLOWEEN ){
			aniCharacter = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_STATUS/UI_SELECT_CHR_HALLO.ANI" , 1);
		}else if( UserProfileInfo.shared.lastPlayedAngler == enANGLER.ARIEL_HALLOWEEN ){
			aniCharacter = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_STATUS/UI_SELECT_CHR_HALLO.ANI" , 7);
		}else{
			aniCharacter = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_STATUS/UI_SELECT_CHR.ANI" , 7);
		}
				
		aniCharacter.SetWorldPosition(125, 400); // Left, top
		aniCharacter.SetScale(0.8f);

		// Runs after the character's move and scale, and before its boundary rect is read to place
		// the text under it.
		panel.UpdateAnimationRecursively();

		SERect	rect;
		aniCharacter.GetBoundaryRect(out rect);
		float	cx = aniCharacter.GetWorldPosition().x;

		invenText = SETextMesh_Play.CreateTextMeshPlay(panel, (int)TID.UI_USER_DETAIL_0023);
		// Centred under the character: x is the character's world x, and y sits 10 below the
		// bottom of its rect.
		invenText.SetWorldPosition(new Vector2(cx, rect.bottom + 10));

		invenText.SetCenterUpAlignment();

		//---------------------------
		gameObject.AddComponent<GUIUserInfo_Scroll>();

		// The scroll panel is inserted into the background's play-object manager at the index just
		// after track 1's layer.
		aniBG.GetPlayObjectManager().Insert( aniBG.GetAniTrackPlayObjectBase(1).nLayerInManager + 1 , GUIUserInfo_Scroll.shared.panel );
		GUIUserInfo_Scroll.shared.panel.linkTrackIndex = -1;
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, (int)(enINPUT_LAYER.USERINFO));
		
		panel.UpdateAnimationRecursively();
 	}

	/// <summary>
	/// Drag state: fingerID owns the drag, vDragPrev is the last position seen, and fDragSpeed is
	/// the last vertical delta.
	/// </summary>
	int	fingerID;
	bool bDrag = false;
	Vector2	vDragPrev;
	float	fDragSpeed = 0f;

	/// <summary>
	/// Sign of the last nonzero drag delta, either +1 or -1.
	/// </summary>
	float	fScrollDir;
	//--------------------
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch){

		//통장 영역 아래쪽은 터치 침범.
		if(touch.GetLTScreenPositionRate().y < 172){
			// Touches with y under 172 are declined without starting a drag.
			return false;
		}
		// While one finger drags, touches from other fingers are claimed but ignored, so the drag
		// stays with the first finger.
		if(bDrag && fingerID != touch.fingerId ){
			return true;
		}
		
		fingerID = touch.fingerId;
		vDragPrev = touch.GetLTScreenPositionRate();

		fDragSpeed = 0;
		bDrag = true;

		//터치해서 인벤토리 버튼 부분 체크.
		SERect rt;
		aniCharacter.GetBoundaryRect(out rt);
		// A hit on the character or on the text below it opens the inventory for the last played
		// angler, and the drag still starts.
		if(rt.PtInRect(touch.GetLTScreenPositionRate())){
			GUIInventory.CreateInventory(UserProfileInfo.shared.lastPlayedAngler).Show();
		}

		invenText.GetBoundaryRect(out rt);
		if(rt.PtInRect(touch.GetLTScreenPositionRate()))
		{
			GUIInventory.CreateInventory(UserProfileInfo.shared.lastPlayedAngler).Show();
		}

		return true;
	}
	//--------------------
	public void	TouchMove(Vector2 vLTPos, BF2Touch touch){
		if(fingerID != touch.fingerId)
			return ;
			
		if(bDrag){
				
			// Example: vDragPrev.y of 300 and a touch at 288 give -12. The scroll panel moves 12
			// up, fDragSpeed becomes -12 and fScrollDir becomes -1.
			Scrolling(touch.GetLTScreenPositionRate().y - vDragPrev.y);
			
			fDragSpeed = touch.GetLTScreenPositionRate().y - vDragPrev.y;
			vDragPrev = touch.GetLTScreenPositionRate();
			
			if( fDragSpeed != 0f ){
				fScrollDir = fDragSpeed / Mathf.Abs( fDragSpeed);
			}
		}
	}
	//--------------------
	public void	TouchEnd(Vector2 vLTPos, BF2Touch touch){
			if(fingerID != touch.fingerId)
			return ;
			
			if(bDrag){
			
				// Keeps the stronger of the last move delta and this final delta in the final
				// delta's direction, then caps it at 10 either way. For example, fDragSpeed 4 with
				// a final delta of 15 becomes 15, then 10.
				float	fCurSpeed = touch.GetLTScreenPositionRate().y - vDragPrev.y;
				
				if(fCurSpeed < 0){
					fDragSpeed = Mathf.Min(fDragSpeed, fCurSpeed);
				}else{
					fDragSpeed = Mathf.Max(fDragSpeed, fCurSpeed);
				}
				
				if( Mathf.Abs(fDragSpeed) > 10){
					fDragSpeed = fDragSpeed/Mathf.Abs(fDragSpeed) * 10f;
				}
				
				if( fDragSpeed != 0f ){
					fScrollDir = fDragSpeed / Mathf.Abs( fDragSpeed);
				}
				
				bDrag = false;
			}
	}
	
	/// <summary>
	/// Moves the scroll panel vertically by fPos, clamping y between 0 (the top of the list) and
	/// 400 minus the panel height. With a height of 1000, a y of -580 plus -50 stops at -600.
	/// </summary>
	bool Scrolling(float fPos){
		Vector2 pos = GUIUserInfo_Scroll.shared.panel.GetPosition();
		float fDstPos = pos.y + fPos;
		
		if( fDstPos >0 ){
			fDstPos = 0;
		}
		else if( fDstPos <-GUIUserInfo_Scroll.shared.panel.GetSize().y + 400f ){
			fDstPos = -GUIUserInfo_Scroll.shared.panel.GetSize().y + 400f;
		}
		
		GUIUserInfo_Scroll.shared.panel.SetPosition( pos.x , fDstPos );
		
		
		GUIUserInfo_Scroll.shared.panel.UpdateAnimationRecursively();
		
		return true;
	}
	
	void Update(){
		if(bDrag){
			return ;
		}
		
		
	}
	

	void OnDestroy(){
		// Teardown is skipped while the application quits. Otherwise the static reference is
		// cleared and the USERINFO input layer is unregistered.
		if(BF2Global.bOnApplicationQuit)
			return ;

		shared = null;
		
		InputControl.shared.DEL_DelegateMethod(((int)enINPUT_LAYER.USERINFO));
	}
}
