/*
 * Plays a one-shot effect when the score of the current minigame climbs into a higher tier of its
 * data table. Each FixedUpdate reads the active minigame's score and counts the rows whose iMin it
 * meets. The best count reached is kept, and the effect plays when a new best of at least 2 is
 * reached. For SHARK the score stays at 0.
 */
using UnityEngine;

public class GUIStageMinigameGoodEffect : MonoBehaviour {
	
	public static GUIStageMinigameGoodEffect shared;
	
	AnimationPlay aniGoodEffect;
	
	private int resultIndex = 0;
	
	private float fShowTime = 0;
	
	public GUIStageMinigameGoodEffect() {
	}
	
	void Awake() {
		shared = this;
		
		aniGoodEffect = AnimationPlay.CreateAnimationPlay( GUIStageCustum.shared, BF2FilePath.BUILTIN + "EFFECT/MINI_GOOD.ANI", 0 );
		aniGoodEffect.SetPosition( BF2Screen.center );
		
		aniGoodEffect.gameObject.SetActive( false );
		
		aniGoodEffect.playEndDelegate = this.PlayEndDelegate;
	}
	
	public void PlayEndDelegate( PlayObjectBase obj ) {
		aniGoodEffect.gameObject.SetActive( false );
	}
	
	void FixedUpdate() {
		BF2TableElementData data = null;
		float fAchivement = 0;
		switch ( StageManager.shared.minigameType ) {
		case enMINIGAME_TYPE.LONGCAST:
			data = BF2Table.shared.GetElement_DATA( 601000020u );
			fAchivement = GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord();
			break;
		case enMINIGAME_TYPE.TREASURE:
			data = BF2Table.shared.GetElement_DATA( 601000060u );
			fAchivement = GUIStageMinigameTreasure.shared.GetPoint();
			break;
		case enMINIGAME_TYPE.CASTING:
			data = BF2Table.shared.GetElement_DATA( 601000010u );
			fAchivement = GUIStageMinigameCasting.shared.GetPoint();
			break;
		case enMINIGAME_TYPE.SHARK:
			data = BF2Table.shared.GetElement_DATA( 601000130u );
			break;
		}

    int testResultIndex = 0;
    foreach ( TableElementDataRangeInt item in data.datas ) {
      int nValue = item.iMin;
      if ( fAchivement < nValue ) {
        break;
      }
      testResultIndex++;
    }
    // resultIndex only grows, so each tier triggers once. For example, with iMin values 100, 200
    // and 300, a score of 250 gives 2 and plays the effect, and reaching 300 plays it again.
    if ( resultIndex < testResultIndex ) {
      resultIndex = testResultIndex;
	
			//[2] 혹은 [3] 에 도달했을때만 이펙트 발생한다.
      if ( testResultIndex >= 2 ) {
				Show();
			}
    }
  }
	
  /// <summary>
  /// Reactivates the hidden animation, clears its end flag and plays it once from the start;
  /// PlayEndDelegate hides it again afterwards.
  /// </summary>
  public void Show() {
    aniGoodEffect.gameObject.SetActive( true );
    aniGoodEffect.bEndAnimation = false;
    aniGoodEffect.SetAnimation( 0 );
    aniGoodEffect.SetMaxLoopCnt( 1 );
  }

  void OnDestroy() {
    if ( BF2Global.bOnApplicationQuit ) {
      return;
    }
    shared = null;
  }
}
