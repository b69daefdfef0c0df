/*
 * Keeps one shared instance that, on Awake, restores a version number and a first-run flag from an
 * encrypted local file and then fetches the current Android activity from UnityPlayer. Save and
 * Load must stay in step: an Int32 version followed by one Boolean.
 */
using System;
using System.IO;
using UnityEngine;

public class BF2AndroidSupport : MonoBehaviour
{
	public	static BF2AndroidSupport	shared;
	
	public	AndroidJavaObject			androidMainActivity;

	public	bool						bFirstExecute		 = true;
	/// <summary>
	/// Both flags keep their default of true when no file exists or it can't be decrypted, since
	/// only Load overwrites them.
	/// </summary>
	public	bool						bNewVersion			 = true;
	
	private	static	int					s_Version			 = 2;
	
	private		void	Awake()
	{
		shared = this;
		
		LoadFromLocal();

		using( AndroidJavaClass ajava = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			androidMainActivity = ajava.GetStatic<AndroidJavaObject>( "currentActivity" );
			Debug.Log("androidMainActivity : " + androidMainActivity);
		}
	}
	
	public			bool					Save            (BinaryWriter binaryWriter)
	{
		binaryWriter.Write(s_Version);
		
		bool	bFirstExecute_ = false;
		binaryWriter.Write(bFirstExecute_);

		return true;
	}
	
	public			bool					Load            (SEBinaryReader binaryReader)
	{
		int	Version 	= binaryReader.ReadInt32();
		// True only when the stored version is below s_Version: a file holding 1 gives true, one
		// holding 2 gives false.
		bNewVersion		= Version			< s_Version;
		bFirstExecute	= binaryReader.ReadBoolean();

		return true;
	}
	
	public			void					SaveToLocal     ()
	{
		if (Cryptography.EncryptAndWrite(new Cryptography.WriteDelegate(Save), 
										BF2FilePath.GetAndroidSupportPath()))
		{
			Debug.Log("AndroidSupport Write Scuccess");
		}
		else
		{
			Debug.LogError("AndroidSupport Write Failed!");
		}
	}

	public			bool					LoadFromLocal   ()
	{
		bool								bReturn = false;

		if (File.Exists(BF2FilePath.GetAndroidSupportPath()))
		{
			SEBinaryReader					binaryReader;
			if(Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetAndroidSupportPath()))
			{
				if(Load(binaryReader))
				{
					Debug.Log("AndroidSupport LoadFromLocal Success");
					bReturn = true;;
				}
				binaryReader.Close();
			}
			else
			{
				Debug.LogError("AndroidSupport LoadFromLocal Failed!");
			}
		}
		else
		{
			Debug.Log("There is not AndroidSupport");
		}

		return bReturn;
	}

	private void OnDestroy()
	{
		shared		= null;
	}
}
