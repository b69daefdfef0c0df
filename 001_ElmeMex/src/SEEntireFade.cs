/*
 * Fades a full-screen GUITexture overlay between alpha 0 and 0.5 over a set time and calls a
 * callback once when the fade ends. Shared() loads a single instance lazily from a prefab. It
 * stays inactive, so Update does nothing, until a fade starts. FadeOutIn chains a fade out into a
 * fade in through FadeOutIn_OutEnd.
 */
using UnityEngine;

public class SEEntireFade : MonoBehaviour 
{
	protected static SEEntireFade shared = null;
	protected internal UnityEngine.GUITexture guiWhite;
	

	protected enENTIRE_FADE_METHOD fadeMethod = enENTIRE_FADE_METHOD.NONE;
	public enENTIRE_FADE_METHOD GetFadeMethod()
	{
		return fadeMethod;
	}
	
	protected DelegateMethod_FadeOutEnd delegate_FadeOutIn_OutEnd = null;
	protected DelegateMethod_FadeInEnd delegate_FadeOutIn_InEnd = null;
	
	protected DelegateMethod_FadeInEnd delegate_FadeInEnd = null;
	protected DelegateMethod_FadeOutEnd delegate_FadeOutEnd = null;
	
	protected float fFadeTime		= 0.0f;
	protected float fStartTime		= 0.0f;
	protected float fFadeOutIn_InTime	= 0.0f; 
	
	static public SEEntireFade Shared()
	{
		if(shared ==null)
		{
			// The prefab's Awake assigns shared during instantiation; the method returns null if
			// the prefab is missing.
			string fileName = "Prefabs/SEEntireFade";
			UnityEngine.Object obj = Resources.Load(fileName);
			
			if(obj == null)
			{
				Debug.LogError("Prefab wasn't loaded!! -- "+fileName);
				return null;
			}
			GameObject newPrefab = (GameObject)GameObject.Instantiate(obj);
		}
		
		// Puts the overlay on the GUI layer when SEUIManager exists, otherwise on Default.
		if(SEUIManager.shared!= null)
		{
			if(shared.gameObject.layer !=LayerMask.NameToLayer("GUI"))
				shared.gameObject.layer = LayerMask.NameToLayer("GUI");
		}
		else
		{	
			if(shared.gameObject.layer !=LayerMask.NameToLayer("Default"))
				shared.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		
		return shared;
	}
	
	void Awake() 
	{
		shared = this;
		guiWhite = GetComponent<GUITexture>();
		// Starts inactive so no fade runs until FadeIn or FadeOut is called.
		gameObject.SetActive(false);
	}

	void Update () 
	{
		if( GUIFacebookWeb.shared != null)
		{
			// While GUIFacebookWeb exists, the overlay is fitted to its render area every frame.
			guiWhite.pixelInset = new Rect(-GUIFacebookWeb.shared.RenderWidth /2.0f, 
			                               -(GUIFacebookWeb.shared.GetRenderLTPos().y+GUIFacebookWeb.shared.RenderHeight-Screen.height/2.0f), 
			                               GUIFacebookWeb.shared.RenderWidth,
			                               GUIFacebookWeb.shared.RenderHeight);
		}
		
		switch(fadeMethod)
		{
		case enENTIRE_FADE_METHOD.NONE:
			break;
		case enENTIRE_FADE_METHOD.IN:
			Color fadeColorIn = guiWhite.color;
			if( (Time.time - fStartTime) >= fFadeTime )
			{
				fadeColorIn.a = 0.0f;
				
				if(delegate_FadeInEnd != null)
				{
					delegate_FadeInEnd();
					delegate_FadeInEnd = null;
				}
				// The object turns itself off after a fade in, which stops further updates.
				gameObject.SetActive(false);
			}
			else
			{
				// Alpha falls from 0.5 to 0; with fFadeTime 2 and 0.5 seconds elapsed it is 0.375.
				// A fade time of zero ends on the first frame.
				fadeColorIn.a = (1.0f-(Time.time - fStartTime)/fFadeTime)*0.5f;
			}
			guiWhite.color = fadeColorIn;
			
			
			
			break;
		case enENTIRE_FADE_METHOD.OUT:
			Color fadeColorOut = guiWhite.color;
			if( (Time.time - fStartTime) >= fFadeTime )
			{
				// A fade out holds at 0.5 and stays active, so the screen stays dimmed until a
				// fade in.
				fadeColorOut.a = 0.5f;
				if(delegate_FadeOutEnd != null)
				{
					delegate_FadeOutEnd();
					delegate_FadeOutEnd = null;
				}
				
			}
			else
			{
				fadeColorOut.a = (Time.time - fStartTime)/fFadeTime*0.5f;
			}
			guiWhite.color = fadeColorOut;
			break;
		}
	}

	public void FadeIn( float fFadeTime_ , DelegateMethod_FadeInEnd fadeIn,  Color color)
	{
		fFadeTime				= fFadeTime_;
		delegate_FadeInEnd		= fadeIn;
		fadeMethod				= enENTIRE_FADE_METHOD.IN;
		color.a = 0.5f;
		guiWhite.color = color;
		fStartTime				= Time.time;
		gameObject.SetActive(true);
	}
	public void FadeIn( float fFadeTime_ , DelegateMethod_FadeInEnd fadeIn)
	{
		// Keeps the overlay's current color.
		FadeIn(fFadeTime_ , fadeIn, guiWhite.color);		
	}	
	
	public void FadeOut(  Color color , float fFadeTime_ , DelegateMethod_FadeOutEnd fadeOut )
	{
		fFadeTime			= fFadeTime_;
		delegate_FadeOutEnd	= fadeOut;
		fadeMethod			= enENTIRE_FADE_METHOD.OUT;
		color.a = 0.0f;
		guiWhite.color = color;
		fStartTime			= Time.time;
		
		gameObject.SetActive(true);
	}
	
	public void FadeOutIn( float fFadeOutTime_ , float fFadeInTime_, DelegateMethod_FadeOutEnd fadeOut, DelegateMethod_FadeInEnd fadeIn,  Color color)
	{
		delegate_FadeOutIn_OutEnd 	= fadeOut;
		delegate_FadeOutIn_InEnd	= fadeIn;
		fFadeOutIn_InTime			= fFadeInTime_;
		
		FadeOut( color, fFadeOutTime_, 
		        new DelegateMethod_FadeOutEnd(FadeOutIn_OutEnd));
	}
	
	void FadeOutIn_OutEnd()
	{
		if(delegate_FadeOutIn_OutEnd != null)
		{
			delegate_FadeOutIn_OutEnd();
			delegate_FadeOutIn_OutEnd = null;
		}
		
		// The caller's fade-out callback runs before the fade in starts.
		FadeIn(fFadeOutIn_InTime, delegate_FadeOutIn_InEnd);
	}
	
	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;
		
		shared=null;
	}
}
