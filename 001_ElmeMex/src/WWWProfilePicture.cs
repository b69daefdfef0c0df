/*
 * Supplies profile pictures through a singleton that is created on demand and kept across scene
 * loads. RequestUserProfilePicture starts a coroutine that reuses a fresh cached jpg in the
 * temporary cache folder or else downloads the picture and writes it there, then sends
 * "FacebookProfilePictureLoaded" or "FacebookProfilePictureFailed" with the ID to
 * SEFacebook.shared's GameObject. GetUserProfilePicture reads that cached file into a texture,
 * falling back to the default ranking picture. The two paths share the cache file name, which is
 * built from the ID.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System;

public class WWWProfilePicture : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, which runs during AddComponent, so the static methods can use it right
	/// after creating the object.
	/// </summary>
	private static WWWProfilePicture shared;
	
	private Action<string, Texture> actionCompleteResult;
	//facebook에서 얼굴그림 받아올때마다 다운받지말고 한번만 받아보고 그 그림으로 처리

	public static void RequestUserProfilePicture(string facebookID)
	{

        if (shared == null)
        {
            GameObject obj = new GameObject("WWWProfilePicture");
            obj.AddComponent<WWWProfilePicture>();
        }

        // updatedTime is filled in only for IDs already in FacebookManager.shared.dicFriendData,
        // so FacebookManager.shared must exist before this call.
        PrivateRequestUserProfilePictureDATA data = new PrivateRequestUserProfilePictureDATA();
        data.facebookID = facebookID;

        if( FacebookManager.shared.dicFriendData.ContainsKey( facebookID ) )
        {
            data.updatedTime = FacebookManager.shared.dicFriendData[ facebookID ].dateUpdatedTime;
        }
        
        // The coroutine is started by its method name, so renaming
        // PrivateRequestUserProfilePicture would break this call.
        shared.StartCoroutine("PrivateRequestUserProfilePicture", data );
	}

	public static Texture GetUserProfilePicture(string facebookID)
	{
        if (shared == null)
        {
            GameObject obj = new GameObject("WWWProfilePicture");
            obj.AddComponent<WWWProfilePicture>();
        }
        
        return shared.PrivateGetuserProfilePicture(facebookID);
	}

    /// <summary>
    /// Reads the whole file and decodes it with LoadImage, rejecting images under 50 pixels in
    /// either dimension. Any exception, such as a missing file, is swallowed and leads to the
    /// default picture. If LoadImage returns false, the 4×4 texture created beforehand is returned
    /// as it is.
    /// </summary>
    Texture PrivateGetuserProfilePicture(string facebookID)
    {


        string cachePath =
           Application.temporaryCachePath + "/" + facebookID + ".jpg";
        Texture2D texture2D = null;
        try
        {
            using (FileStream freader = File.Open(cachePath, FileMode.Open))
            {
                using (SEBinaryReader reader = new SEBinaryReader(freader))
                {
                    byte[] bytes = new byte[freader.Length];
                    reader.Read(bytes, 0, bytes.Length);
                    texture2D = new Texture2D(4, 4, TextureFormat.RGB24, false);
                    if (texture2D.LoadImage(bytes))
                    {
                        if (texture2D.width < 50 || texture2D.height < 50)
                        {
                            texture2D = null;
                        }
                    };
                }
            }
        }
        catch
        {
        }

        Texture tResult = texture2D;

        if (tResult == null)
        {
            SPRITE_DATA.SpriteData bmp = SprMotManager.GetSprPtr( 0, SprMotManager.GetSpriteDataIdx( 0, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/DEFAULT_USER_PIC.ISP" ) );
            tResult = bmp.textures[ 0 ];
        }

        return tResult;
    }

	/// <summary>
	/// A cached file is reused only if it was written less than 14 days ago and the friend's
	/// updatedTime is not later than the write time. For example, a file written 3 days ago with a
	/// profile updated 1 day ago gives a positive difference, so the picture is downloaded again.
	/// </summary>
	IEnumerator PrivateRequestUserProfilePicture(PrivateRequestUserProfilePictureDATA data)
	{

        bool bLoadFromLocal = false;

        string cachePath = Application.temporaryCachePath + "/" + data.facebookID + ".jpg";

        if (File.Exists(cachePath))
        {
            if (SEDateTime.UtcNow.Subtract(File.GetLastWriteTimeUtc( cachePath)).TotalDays < 14)
            {
                bool bUpdatedUserProfile = false;

                //facebook objects updated time check

                if( data.updatedTime.Subtract( File.GetLastWriteTimeUtc(cachePath )).TotalDays > 0 )
                {
                    bUpdatedUserProfile = true;
                }

                if( bUpdatedUserProfile == false )
                {
                    bLoadFromLocal = true;

                    SEFacebook.shared.gameObject.SendMessage("FacebookProfilePictureLoaded", data.facebookID);
                }
            }
        }
        
        if (bLoadFromLocal == false)
        {

            string wwwPath = "https://graph.facebook.com/" + data.facebookID + "/picture";
            bool bWebPlayerPathValid = true;

            if (bWebPlayerPathValid == true)
            {
                WWW www = new WWW(wwwPath);
                yield return www;

                if (!String.IsNullOrEmpty(www.error))
                {
                    Debug.Log("PrivateRequestUserProfilePicture www failed = " + www.error);
                    SEFacebook.shared.gameObject.SendMessage("FacebookProfilePictureFailed", data.facebookID);
                }
                else
                {
                    // The cache file is overwritten with the downloaded bytes, which also restarts
                    // its 14-day age.
                    BinaryWriter fileWriter = new BinaryWriter(File.Create(cachePath));
                    fileWriter.Write(www.bytes);
                    fileWriter.Close();


                    SEFacebook.shared.gameObject.SendMessage("FacebookProfilePictureLoaded", data.facebookID);
                }

                // The WWW object is disposed on both the success and the error path.
                www.Dispose();
            }
        }
	}


    #region Unity Events
    
    void Awake()
    {
        shared = this;

        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit == true)
        {
            return;
        }

        shared = null;
    }

    void FixedUpdate()
    {
        
    }

    #endregion
} // class WWWProfilePicture : MonoBehaviour
