/*
 * Value types describing dialog parts. ButtonOption's Set overloads narrow down to the
 * five-argument Set that takes a BF2TableElementString, looking up the label by string table ID on
 * the way; its sound comes either from a passed AudioSource or from SetButtonSound. TextOption
 * builds its message from the string table and picks its alignment from the ID.
 */
using UnityEngine;

public struct ButtonImage
{
	public Texture				tex;
	public Vector3				pos;
	public bool show;

	public void Set(Texture tex_, Vector3 pos_, bool show_)
	{
		tex	= tex_;
		pos = pos_;
		show = show_;
	}
}

public struct ButtonOption
{
	public Texture					tex;
	public string					Message;
	public BF2TableElementString	eleStringForProperty;
	public MonoBehaviour			methodScript;
	public	string					methodStr;
	public AudioSource audio;

	public void SetButtonSound( BUTTON_SOUND soundType )
	{
		string name = null, path = null;
		if( soundType == BUTTON_SOUND.OK )
		{
			name = "BtnOK";
			path = "Data-BuiltIn/Sound/UI_BUTTON_MENU";
		}
		else if( soundType == BUTTON_SOUND.NO )
		{ 
			name = "BtnNO";
			path = "Data-BuiltIn/Sound/UI_BUTTON_CANCEL";
		}
		else if( soundType == BUTTON_SOUND.ETC )
		{
			name = "BtnETC";
			path = "Data-BuiltIn/Sound/UI_BUTTON_ARROW";
		}
		
		// One GameObject per sound name is found or created, so buttons with the same sound share
		// its AudioSource; e.g. every OK button uses the object BtnOK.
		GameObject soundObj = GameObject.Find(name);
		if( soundObj == null ) 
		{
			soundObj = new GameObject( name );
			AudioSource audio_ = soundObj.AddComponent<AudioSource>();
			audio_.clip = Resources.Load( path ) as AudioClip;
			audio = audio_;
		}
		else
		{
			audio = soundObj.GetComponent<AudioSource>();
		}
	}

	public void Set_CommonClose(int TextureButtonOrder, BUTTON_SOUND type, uint tableStringID)
	{		
		// null binds to the AudioSource overload, and the sound is then replaced by
		// SetButtonSound.
		Set_CommonClose(TextureButtonOrder, null, tableStringID);
		SetButtonSound( type );
	}
	
	public void Set_CommonClose(int TextureButtonOrder, AudioSource ado, uint tableStringID)
	{		
		Set(null, "Close_Common", TextureButtonOrder, ado, tableStringID);
	}

	public void Set(MonoBehaviour script, string method, int TextureButtonOrder,
						AudioSource ado, uint tableStringID)
	{
		// Orders outside 0 to 2 fall back to 0: 5 picks Button_UI_01.
		if (0 > TextureButtonOrder || 2 < TextureButtonOrder) TextureButtonOrder = 0;
		
		// All three textures are loaded on every call, then one is picked.
		Texture[]	imageList = {
				Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Button_UI_01") as Texture,
				Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Button_UI_02") as Texture,
				Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Button_UI_03") as Texture
		};
		
		Set(script, method, imageList[TextureButtonOrder], ado, BF2Table.shared.GetElement_STRING(tableStringID));
	}

	public void Set(MonoBehaviour script, string method, Texture imageTex,
						AudioSource ado, uint tableStringID)
	{
		Set(script, method, imageTex, ado, BF2Table.shared.GetElement_STRING(tableStringID));
	}
	public void Set(MonoBehaviour script, string method, Texture imageTex, BUTTON_SOUND type, uint tableStringID)
	{
		Set(script, method, imageTex, null, BF2Table.shared.GetElement_STRING(tableStringID));
		SetButtonSound( type );
	}

	public void Set(MonoBehaviour script, string method, Texture imageTex, AudioSource ado,
						BF2TableElementString eleStringForProperty_)
	{
		methodScript = script;
		methodStr	 = method;
		tex			 = imageTex;
		audio		 = ado;
		eleStringForProperty
				= eleStringForProperty_;
		// Without an element, Message keeps whatever value the struct already had.
		if (null != eleStringForProperty) Message
				= eleStringForProperty.GetString();
	}
}

public struct TextOption
{
	public string					Message;
	public Vector2					pos;
	public TextAlignment			alignment;
	public BF2TableElementString	eleStringForProperty;

	public TextOption(uint tableID)
	{
		eleStringForProperty
				= BF2Table.shared.GetElement_STRING(tableID);
		Message = eleStringForProperty.GetString();
		pos		= Vector2.zero;
		alignment
				= TextAlignment.Left;
		// The ID divided by 10000 picks the alignment: 404070010 gives 40407 and is centred,
		// 404040020 gives 40404 and stays left.
		if (IsOKMessage(tableID / 10000)) alignment
				= TextAlignment.Center;
	}

	private bool IsOKMessage(uint TextID)
	{
		return TextID == 40406
			|| TextID == 40407
			|| TextID == 40408
			|| TextID == 40506
			|| TextID == 40507
			|| TextID == 40508;
	}
}
