using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public class SettingInfo : MonoBehaviour 
{
	#region iOS
	[DllImport("__Internal")]
	private static extern string SEUtil_Currentlanguage();
	#endregion
	
	public static SettingInfo shared = null;
	
	// 진동
	public bool bVibration = true;
	
	// 오른손잡이
	public bool bRightHand = true;

	// 양손잡이
	public bool bTwoHandPlay = true;
	
	// 효과음 크기
	public float fEffectVolume = 1.0f;
	
	// bgm 크기
	public float fBGMVolume = 1.0f;
	
	// 설정 언어
	public STRING_LANGUAGE nLanguage;
	
	public string languageCode = "EN";
	public bool bLoadFromLocal;
	
	void Awake()
	{
		shared = this;
		
		#if UNITY_ANDROID
		
		
		
		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.elmemex.support.UnitySupportPlugin"))
		{
			if (null == javaClass)
			{
				Debug.Log("com.elmemex.support.UnitySupportPlugin is null");
			}
			else
			{
				
				languageCode = javaClass.CallStatic<string>("getCurrentlanguage");
			}
		}		
		#elif UNITY_IPHONE
		languageCode = SEUtil_Currentlanguage();
		#elif UNITY_EDITOR
		#elif UNITY_STANDALONE_WIN
		#endif
		
		bTwoHandPlay = true;
	}
	
	public void UpdateLanaguage(string languageCode)
	{
		if (languageCode == null)
			languageCode = "EN";
	
		languageCode = languageCode.ToUpper();
		
		Debug.Log("language code = " + languageCode);
		
		if (LoadFromLocal() == false)
		{
			if (languageCode.Contains("ZH"))
			{
				if (languageCode.Contains("TW") || languageCode.Contains("HANT"))
				{
					// 중국어 번체
					nLanguage = STRING_LANGUAGE.CHINESE_TRADITIONAL;
				}
				else
				{
					// 중국어 간체
					nLanguage = STRING_LANGUAGE.CHINESE;
				}
			}
			else if (languageCode.Contains("JA"))
			{
				// 일본어
				nLanguage = STRING_LANGUAGE.JAPANESE;
			}
			else if (languageCode.Contains("KO"))
			{
				// 한국어
				nLanguage = STRING_LANGUAGE.HANGUL;
			}
			else
			{
				// 영어
				nLanguage = STRING_LANGUAGE.ENGLISH;
			}
			Debug.Log("language set = " + nLanguage);
		}
	}
	
	#region SettingInfo Logic
	
	public bool Save(BinaryWriter binaryWriter)
	{
		int nVersion = 2;
		binaryWriter.Write(nVersion);

		binaryWriter.Write(bVibration);
		binaryWriter.Write(bRightHand);
		binaryWriter.Write(fEffectVolume);
		binaryWriter.Write(fBGMVolume);
		binaryWriter.Write((int)nLanguage);
		binaryWriter.Write(bTwoHandPlay);
		
		return true;
	}
	
	public bool Load(SEBinaryReader binaryReader)
	{
		int curVersion = binaryReader.ReadInt32();

		bVibration = binaryReader.ReadBoolean();
		bRightHand = binaryReader.ReadBoolean();
		fEffectVolume = binaryReader.ReadSingle();
		fBGMVolume = binaryReader.ReadSingle();
		nLanguage = (STRING_LANGUAGE)binaryReader.ReadInt32();
		if (2 <= curVersion)
			bTwoHandPlay = binaryReader.ReadBoolean();

		return true;
	}
	
	public void SaveToLocal()
	{
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
			return;

		if (Cryptography.EncryptAndWrite(Save, BF2FilePath.GetSettingInfoPath()))
		{
			Debug.Log("SettingInfo Write Scuccess");
		}
		else
		{
			Debug.LogError("SettingInfo Write Failed!");
		}
	}
	
	public bool LoadFromLocal()
	{
		bool bResult = false;
		
		if (File.Exists(BF2FilePath.GetSettingInfoPath()))
		{
			SEBinaryReader binaryReader;
			if (Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetSettingInfoPath()))
			{
				if (Load(binaryReader))
				{
					Debug.Log("SettingInfo LoadFromLocal Success");
					bResult = true;
					bLoadFromLocal = true;
				}
	
				binaryReader.Close();
			}
			else
			{
				Debug.LogError("SettingInfo LoadFromLocal Failed!");
			}
		}
		else
		{
			Debug.Log("There is not SettingInfo");
		}
		
		return bResult;
	}
	#endregion
	
	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit == true)
			return;

		shared = null;
	}
}
