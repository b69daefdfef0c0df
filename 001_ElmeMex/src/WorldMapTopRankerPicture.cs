/*
 * Shows the top ranker's profile picture for one stage on the world map, with a speech bubble
 * listing up to three rankers. The constructor places a hidden 50 pixel picture at a spot fixed
 * per stage ID and requests ranking data. Result picks global or friend rankings, requests the
 * first ranker's Facebook picture and builds the bubble, and FacebookProfilePictureLoaded then
 * sets bLoaded. The owner calls ScaleUP, which pops the picture in once it is loaded and the
 * stage's float animation allows it.
 */
using UnityEngine;
using System.Collections.Generic;
using IFacebook;
using CyleDor.Ranking.Prilevik;
using Comm2Prilevik = CyleDor.Ranking.Prilevik.Comm2Prilevik;

public class WorldMapTopRankerPicture :
	StageRanking_RequestInterface,
	Facebook_ProfilePictureLoadInterface
{
	public StageRankingData stageRankingData;
	public uint stageID;
	public string facebookID;
	public SpritePlay sprPicture;
	public AnimationPlay aniFrame;
	public bool bLoaded;
	/// <summary>
	/// Set when there are no global entries and no friend score above 0; such pictures never pop in
	/// or get a bubble.
	/// </summary>
	public bool bFailed;
	/// <summary>
	/// Set once ScaleUP starts the pop-in; TouchBegin opens bubbles only for such pictures.
	/// </summary>
	public bool bScaleUP;
	/// <summary>
	/// The 50 pixel scale, saved by ScaleUP as the target after the 60 pixel overshoot.
	/// </summary>
	public Vector2 vToScale;
	/// <summary>
	/// True when the shown ranking came from the friend list; passed on to the full ranking view.
	/// </summary>
	public bool bFriend;
	/// <summary>
	/// Null until Result finds at least one ranker.
	/// </summary>
	public GUIGlobalSpeech speech;
	enGUI_GLOBAL_SPEECH_POINT speechPoint;

	public WorldMapTopRankerPicture ( uint stageID_, PlayObjectPanel panel ) {
		stageID = stageID_;
		sprPicture = SpritePlay.CreateEntireImage( panel );
		// Starts fully transparent; ScaleUP makes it opaque.
		sprPicture.SetColor( new Color( 1f, 1f, 1f, 0f ) );
		sprPicture.SetScalePixel( 50f, 50f );
		aniFrame = AnimationPlay.CreateAnimationPlay( sprPicture, 
			BF2FilePath.BUILTIN + "UI/PROFILE_PICTURE_FRAME.ANI", 1 );
		// The inverse scale cancels the parent's 50 pixel scaling for the frame.
		aniFrame.SetScale( 1f / sprPicture.GetScale().x,
			1f / sprPicture.GetScale().y );

		// Stage IDs not listed leave the position and speechPoint at their defaults.
		switch ( stageID ) {
		case 301010010: sprPicture.SetPosition( 584f, 255f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 301010020: sprPicture.SetPosition( 623f, 505f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 301010030: sprPicture.SetPosition( 900f, 385f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN; break;
		case 301010040: sprPicture.SetPosition( 338f, 155f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 301010050: sprPicture.SetPosition( 268f, 477f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 301010060: sprPicture.SetPosition(  98f, 115f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 301010070: sprPicture.SetPosition( 143f, 275f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 301010080: sprPicture.SetPosition( 520f,  85f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 301010090: sprPicture.SetPosition( 775f, 110f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN; break;

		case 302010010: sprPicture.SetPosition( 585f, 255f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 302010020: sprPicture.SetPosition( 900f, 380f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN; break;
		case 302010030: sprPicture.SetPosition( 265f, 475f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 302010040: sprPicture.SetPosition( 183f, 210f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		case 302010050: sprPicture.SetPosition( 445f, 240f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN; break;
		case 302010060: sprPicture.SetPosition( 735f, 420f ); speechPoint = enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN; break;
		}

		// Result is called back on this object.
		UserStageRankingInfo.shared.RequestStageRankingData( stageID, false, 3, this );
	}

	public void Result(
		bool bFromServer,
		StageRankingData stageRankingData_
	)
	{
		stageRankingData = stageRankingData_;
		Comm2Prilevik.UserRankingInfo[] targetInfo;
		int friendExistCnt = 0;
		// Counts friend entries with a score above 0.
		for ( int i=0; i<stageRankingData.friendRankInfo.Length; i++ ) {
			if ( stageRankingData.friendRankInfo[i].m_score > 0 ) {
				friendExistCnt++;
			}
		}
		if ( stageRankingData.rankInfo.Length == 0 && friendExistCnt == 0 ) {
			bFailed = true;
			return;
		}
		// Global rankings are used when present and friend rankings otherwise; e.g. 0 global
		// entries and 2 scored friends give bFriend true.
		if ( stageRankingData.rankInfo.Length != 0 ) {
			targetInfo = stageRankingData.rankInfo;
			bFriend = false;
		} else {
			targetInfo = stageRankingData.friendRankInfo;
			bFriend = true;
		}
		if ( targetInfo.Length == 0 ) {
			SEFacebook.shared.requestFacebookProfilePicture( "0", this );
		} else {
			SEFacebook.shared.requestFacebookProfilePicture( targetInfo[0].m_param1, this );
			if ( bFriend ) {
				// Frame animation 0 marks the top entry as the player's own record.
				if ( stageRankingData.friendMyInfo != null && targetInfo[0] == stageRankingData.friendMyInfo ) {
					aniFrame.SetAnimation(0);
				}
			} else {
				if ( stageRankingData.myInfo != null && targetInfo[0] == stageRankingData.myInfo ) {
					aniFrame.SetAnimation(0);
				}
			}
		}
		float maxSpeechWidth = 0f;
		List<GUIGlobalProfilePicture> listPicture = new List<GUIGlobalProfilePicture>();
		// One row per ranker, at most 3, 30 pixels apart from y -42: rank number left of a small
		// picture, score right of it. The widest row plus 24 pixels sets the bubble width.
		for ( int i=0; i<3 && i<targetInfo.Length; i++ ) {
			GUIGlobalProfilePicture pic = GUIGlobalProfilePicture.Create( targetInfo[i].m_param1, null, false, 27f );
			pic.SetPosition( 65f, -42f + 30f*i );
			SETextMesh_Play txRank = SETextMesh_Play.CreateTextMeshPlay( pic, 401050050 );
			txRank.SetPosition( -20f, 0f );
			txRank.SetRightCenterAlignment();
			txRank.textMesh.SetText( (i+1).ToString() );
			SETextMesh_Play txScore = SETextMesh_Play.CreateTextMeshPlay( pic, 401050060 );
			txScore.SetPosition( 20f, 0f );
			txScore.SetLeftCenterAlignment();
			txScore.textMesh.SetText( targetInfo[i].m_score.ToString("n0") );
			listPicture.Add( pic );
			pic.UpdateAnimationRecursively();
			maxSpeechWidth = Mathf.Max( maxSpeechWidth, pic.GetSize().x );
		}
		if ( listPicture.Count > 0 ) {
			speech = new GUIGlobalSpeech( maxSpeechWidth + 24f, 100f );
			speech.Set( enGUI_GLOBAL_SPEECH_TYPE.NORMAL, speechPoint, 0.3f );
			// The bubble is placed 30 pixels right of the picture for a LEFT_DOWN tail and 30
			// pixels left otherwise.
			if ( speech.tailPos == enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN ) {
				speech.SetPosition( sprPicture.GetPosition() + new Vector2( 30f, 0f ) );
			} else {
				speech.SetPosition( sprPicture.GetPosition() + new Vector2( -30f, 0f ) );
			}
			speech.TextMeshPlay.SetTable(0);
			speech.TextMeshPlay.SetAlignment( TextAlignment.Center );
			speech.UpdateTRS();
			// The bubble panel joins the picture's parent panel, and the rows join the bubble
			// panel.
			sprPicture.parentPlayObject.playObjectManager.InsertToLast( speech.GetPanel() );
			for ( int i=0; i<listPicture.Count; i++ ) {
				speech.GetPanel().playObjectManager.InsertToLast( listPicture[i] );
				// Rows are mirrored for RIGHT_DOWN bubbles: x becomes -maxSpeechWidth + 63 - x,
				// e.g. width 100 and x 65 give -102.
				if ( speech.tailPos == enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN ) {
					Vector2 vOldPos = listPicture[i].GetPosition();
					listPicture[i].SetPosition( new Vector2( -maxSpeechWidth + 63f - vOldPos.x, vOldPos.y ) );
				}
			}
		}
	}

	public void FacebookProfilePictureLoaded ( string id, Texture tex )
	{
		// Applies the loaded texture, sets the 50 pixel scale again and marks the picture ready
		// for ScaleUP.
		tex.filterMode = FilterMode.Bilinear;
		sprPicture.renderer.material.mainTexture = tex;
		sprPicture.SetScalePixel( 50f, 50f );
		bLoaded = true;
	}

	/// <summary>
	/// Returns true only when the pop-in starts: the picture must be loaded and not yet scaled up,
	/// and the stage must either be missing from WorldMapSelect.dicStageFloat or have a float
	/// animation whose max loop count is 0.
	/// </summary>
	public bool ScaleUP()
	{
		if ( !bLoaded ) {
			return false;
		}
		if ( bScaleUP ) {
			return false;
		}
		BF2TableElementStage element = BF2Table.shared.GetElement_STAGE( stageID );
		if ( !WorldMapSelect.shared.dicStageFloat.ContainsKey( element )
		  || WorldMapSelect.shared.dicStageFloat[element] .GetMaxLoopCnt() == 0
		) {
			// Saves the 50 pixel scale, computes the 60 pixel scale as the overshoot, then grows
			// from 0 to it over 0.1 s.
			vToScale = sprPicture.GetScale();
			sprPicture.SetScalePixel( 60f, 60f );
			Vector2 vFromScale = sprPicture.GetScale();
			sprPicture.SetScale( 0f, 0f );
			sprPicture.SetColor( new Color( 1f, 1f, 1f, 1f ) );
			PlayObjectTransitionScale.CreateTransition( sprPicture, vFromScale, 0.1f, 0, 
				PlayObjectTransitionEndDelegate_ScaleUpEnd
			);
			bScaleUP = true;
			SESoundManager.shared.PlayClip( enSoundType.ETC, 15 );
			return true;
		}
		return false;
	}

	public void PlayObjectTransitionEndDelegate_ScaleUpEnd (
		enPLAYOBJECT_TRANSITION transitionType,
		PlayObjectBase playObjectBase
	)
	{
		// After the overshoot, settles to the saved 50 pixel scale over 0.033 s.
		PlayObjectTransitionScale.CreateTransition( sprPicture, vToScale, 0.033f, 0, 
			PlayObjectTransitionEndDelegate_ScaleUpEnd
		);
	}
}
