/*
 * Opens a dialog grid of national flags and passes the picked flag to a callback. Open stores the
 * callback in a static field and adds this component to a new GameObject, whose Awake builds the
 * dialog and hooks its touch and back handlers. Flag sprite frame i is taken as enNATIONAL_FLAG
 * value i.
 */
using System;
using UnityEngine;

public class GUIUserCountry_Dialog : MonoBehaviour {
	GUIGlobalDialog dialog;

	SpritePlay[]	sprNationalFlags;

	/// <summary>
	/// Static, so a later Open replaces the callback for any dialog still showing.
	/// </summary>
	static Action<enNATIONAL_FLAG> actionSelect;

	/// <summary>
	/// Opens the dialog to select national flags.
	/// actionSelect is called when user selects national flags.
	/// </summary>
	/// <returns>component</returns>
	public static GUIUserCountry_Dialog Open(Action<enNATIONAL_FLAG> actionSelect_) {
		actionSelect = actionSelect_;

		GameObject go = new GameObject("GUIUserCountry_Dialog");
		return go.AddComponent<GUIUserCountry_Dialog>();
	}
	
	void Awake() {
		sprNationalFlags = new SpritePlay[45];
		
		float terms = 10;
		float gapX = 60f;		// "UI_NATIONAL_FLAG.ISP" aspect rate
		float gapY = 60f;		// "UI_NATIONAL_FLAG.ISP" aspect rate
		
		int dimX = 9;
		// 45 flags over 9 columns gives 5 rows; a remainder would add a row.
		int dimY = sprNationalFlags.Length / dimX;
		
		if( sprNationalFlags.Length % dimX != 0 ) {
			++dimY;
		}
		
		// Panel 에 들어갈 포인트 수 및 위치를 결정.
		{
			dialog = GUIGlobalDialog.Create();
			
			float boundaryX = dimX * gapX + terms * 2;
			float boundaryY = dimY * gapY + terms * 2;
			
			dialog.Show( 0u , string.Empty , boundaryX , boundaryY );
			
			// With 560 by 320 bounds this is -244, and yOffset is -125; flag 10 sits at column 1,
			// row 1, so at (-184, -65).
			float xOffset = -(boundaryX) / 2 + terms + 26;
			float yOffset = -(boundaryY) / 2 + terms + 25;
			
			for(int i = 0 ; i < sprNationalFlags.Length ; ++i) {
				float x = xOffset + i % dimX * gapX;
				float y = yOffset + i / dimX * gapY;

				sprNationalFlags[i] = SpritePlay.CreateSpritePlay(dialog.panel, BF2FilePath.BUILTIN_UI_SPLIT + "NATIONAL_FLAG/UI_NATIONAL_FLAG.ISP", i);
				sprNationalFlags[i].SetPosition(x,y);
			}
		}
		
		{
			dialog.deleBeginMethod_Intercept = this.TouchBegin;
			dialog.deleBackPressedMethod_Intercept = this.BackPressed;
		}
	}
	
	bool BackPressed() {
		dialog.Hide();
		
		BF2Sound.PlayButtonPush();
		
		return true;
	}
	
	bool TouchBegin(Vector2 vLTPos , BF2Touch touch) {
		for(int i = 0 ; i < sprNationalFlags.Length ; i++) {
			if(sprNationalFlags[i].checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true) {
				dialog.Hide();
				
				BF2Sound.PlayButtonPush();
				
				actionSelect((enNATIONAL_FLAG)i);
			
				break;
			}
		}
		
		return true;
	}
}
