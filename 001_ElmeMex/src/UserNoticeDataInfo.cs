/*
 * Keeps a per-account list of notices with read flags, newest first, plus a flag raised when a new
 * notice arrives, and saves them in an encrypted local file. Notices come in through
 * CheckAddNoticeDATA, which skips any whose sn is already listed. They are marked read by sn and
 * pruned by age. UserNoticeData writes its fields in a fixed order and reads them back by file
 * version, so older files leave later fields at their defaults.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;
using ElmeMex.Game.BigFish2;
using System;

public class UserNoticeData
{
    public uint contentTitleID;
    public uint contentID;
    public string contentTitle;
    public string content;
    public long dateTimeTick;
    public bool bRead;
    public ulong sn;

    public UserNoticeData()
    {
    }
    /// <summary>
    /// New notices always start unread.
    /// </summary>
    public UserNoticeData( uint contentTitleID_, uint contentID_, string contentTitle_, string content_, long dateTimeTick_, ulong sn_ )
    { 
        this.contentTitleID = contentTitleID_;
        this.contentID = contentID_;
        this.contentTitle = contentTitle_;
        this.content = content_;
        this.dateTimeTick = dateTimeTick_;
        this.bRead = false;
        this.sn = sn_;
    }
    
    /// <summary>
    /// Writes every field in the order Load reads for version 3; strings use BinaryWriter's
    /// length-prefixed form.
    /// </summary>
    public void Save( BinaryWriter writer )
    {
        writer.Write( this.contentTitleID );
        writer.Write( this.contentID );
        writer.Write( this.contentTitle );
        writer.Write( this.content );
        writer.Write( this.dateTimeTick );
        writer.Write( this.bRead );
        writer.Write( this.sn );
    }

    /// <summary>
    /// Reads later fields only when the version has them: the title and content IDs from 1, the
    /// read flag from 2, the sn from 3. Missing fields keep their defaults of 0 or false.
    /// </summary>
    public void Load( BinaryReader reader, int version )
    {
        if( version >= 1 )
        {
            this.contentTitleID = reader.ReadUInt32();
            this.contentID = reader.ReadUInt32();
        }

        this.contentTitle = reader.ReadString();
        this.content = reader.ReadString();
        this.dateTimeTick = reader.ReadInt64();

        if( version >= 2 )
            this.bRead = reader.ReadBoolean();

        if( version >= 3 )
            this.sn = reader.ReadUInt64();
    }
}

public class UserNoticeDataInfo : BFPacketHandler
{
    /// <summary>
    /// Set by every AddUserNoticeData call, cleared only by the parameterless SetReadNoticeData,
    /// and saved with the list.
    /// </summary>
    public bool bNoticeNewMessage = false;

    /// <summary>
    /// Newest first, since additions insert at index 0.
    /// </summary>
    List<UserNoticeData> listUserNoticeData = new List<UserNoticeData>();
    /// <summary>
    /// Passed to both the account ID write in Save and the check in Load, so a file loads only if
    /// both use the same value.
    /// </summary>
    int encryptSeed = 20130904;

    #region static variale
    static public UserNoticeDataInfo shared = null;
    #endregion

    #region Init.
    void Init()
    {
        listUserNoticeData.Clear();
    }
    #endregion

    #region property
    /// <summary>
    /// Returns the live list; assigned values are ignored.
    /// </summary>
    public List<UserNoticeData> ListUserNoticeData
    {
        get { return listUserNoticeData; }
        set { }
    }
    #endregion

	// Use this for initialization
    protected override void Awake() 
    {
        base.Awake();
        shared = this;
        Init();

        // Must follow Init, because Load appends to the list.
        LoadFromLocal();
    }

    #region protocal.
    protected override void OnDestroy()
    {
        base.OnDestroy();
        shared = null;
    }
    #endregion // protocol.


    public void SetReadNoticeData()
    {
        bNoticeNewMessage = false;
    }

    /// <summary>
    /// Marks the first notice with this sn as read and saves; does nothing when none matches.
    /// </summary>
    public void SetReadNoticeData( ulong noticeSN )
    {
        foreach (var item in this.listUserNoticeData)
        {
            if (item.sn == noticeSN)
            {
                item.bRead = true;
                this.SaveToLocal();
                break;
            }
        }
    }

    public bool IsNotOpenNoticeMessage()
    {
        bool bRet = false;
        foreach (var item in this.listUserNoticeData)
        {
            if (item.bRead == false)
            {
                bRet = true;
                break;
            }
        }

        return bRet;
    }

    /// <summary>
    /// Inserts at the front and raises the new-message flag but does not save, so the list is
    /// written at the next save.
    /// </summary>
    public void AddUserNoticeData( UserNoticeData noticeDATA )
    {
        bNoticeNewMessage = true;

        listUserNoticeData.Insert(0, noticeDATA);
    }




    #region temp test
    public void AddWelComeBigFish2Message()
    {
    }
    #endregion

    /// <summary>
    /// Same age rule as the inbox, in whole hours: read notices go at 168, any notice at 720; runs
    /// backwards so RemoveAt skips nothing.
    /// </summary>
    public void MessageTimeCheck()
    {
        for( int count = this.listUserNoticeData.Count-1; count >= 0; count-- )
        {
            long timeCheck = SEDateTime.Now.Ticks - DateTime.FromBinary( this.listUserNoticeData[count].dateTimeTick ).Ticks;
            timeCheck /= 36000000000;

            if ( this.listUserNoticeData[count].bRead == true && timeCheck >= 168 ) // 1주일
                this.listUserNoticeData.RemoveAt( count );
            else if( timeCheck >= 720 )// 1달
                this.listUserNoticeData.RemoveAt( count );
        }

        SaveToLocal();
    }
    /// <summary>
    /// New notices get title and content IDs of 0 and the current time as their date.
    /// </summary>
    public void CheckAddNoticeDATA( Notice notice )
    {
        bool bSearch = true;
        foreach( var item in this.listUserNoticeData )
        {
            if( item.sn == notice.NoticeSN )
            {
                bSearch = false;
                break;
            }
        }
        if( bSearch == true )
        {
            AddUserNoticeData( new UserNoticeData( 0, 0, notice.Title, notice.Contents, SEDateTime.Now.ToBinary(), notice.NoticeSN ) );
        }
    }

    /// <summary>
    /// Removes only the first match and saves; the break ends the loop right after the list
    /// changes.
    /// </summary>
    public void RemoveWithSN( ulong sn )
    {
        for( int count = 0 ; count < this.listUserNoticeData.Count ; count++ )
        {
            if( this.listUserNoticeData[count].sn  == sn )
            {
                this.listUserNoticeData.RemoveAt( count );
                SaveToLocal();
                break;
            }
        }
    }



    #region file
    /// <summary>
    /// Writes format version 3, modified time, the account check, the notice count and entries,
    /// then the new-message flag, in the order Load reads them.
    /// </summary>
    public bool Save(BinaryWriter binaryWriter)
    {
        int version = 3;
        binaryWriter.Write(version);

        BF2FilePath.SaveModifiedTime(binaryWriter);
        AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);

        binaryWriter.Write( this.listUserNoticeData.Count );
        for( int count = 0 ; count < this.listUserNoticeData.Count ; count++ )
            this.listUserNoticeData[count].Save( binaryWriter );

		binaryWriter.Write (this.bNoticeNewMessage);
        return true;
    }

    /// <summary>
    /// Reads in Save's order and appends to the list; returns false before any notice is read if
    /// the modified time or account check fails.
    /// </summary>
    public bool Load(SEBinaryReader binaryReader)
    {
        int version = binaryReader.ReadInt32();
        
        if (BF2FilePath.LoadModifiedTime(binaryReader) == false)
            return false;
        if (AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader) == false)
            return false;


        // Count of notices that follow.
        int friendListContainer = binaryReader.ReadInt32();
        for( int index = 0 ; index < friendListContainer ; index++ )
        {
            UserNoticeData tempData = new UserNoticeData();
            tempData.Load( binaryReader, version );
            this.listUserNoticeData.Add( tempData );
        }

        this.bNoticeNewMessage = binaryReader.ReadBoolean();

        return true;
    }

    /// <summary>
    /// Skips saving when the account type is NONE; otherwise encrypts Save's output to the
    /// per-account path and only logs the result.
    /// </summary>
    public void SaveToLocal()
    {
		if( AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE )
			return;
        if (Cryptography.EncryptAndWrite(this.Save, BF2FilePath.GetUserNoticeDataInfoPath(AccountInfo.shared.GetAccountFileID())))
        {
            Debug.Log("UserNoticeDataInfo Write Scuccess");
        }
        else
        {
            Debug.LogError("UserNoticeDataInfo Write Failed!");
        }
    }

    /// <summary>
    /// Returns true only when the file exists, decrypts and passes Load; a missing file is written
    /// at once from the current state.
    /// </summary>
    public bool LoadFromLocal()
    {
        bool bRet = false;
        if (File.Exists(BF2FilePath.GetUserNoticeDataInfoPath(AccountInfo.shared.GetAccountFileID())) == true)
        {
            SEBinaryReader reader;
            if (Cryptography.DecryptFile(out reader, BF2FilePath.GetUserNoticeDataInfoPath(AccountInfo.shared.GetAccountFileID())))
            {
                if (Load(reader) == true)
                {
                    Debug.Log("UserNoticeDataInfo LoadFromLocal Success");
                    bRet = true;
                }

                reader.Close();
            }
            else
            {
                Debug.LogError("UserNoticeDataInfo LoadFromLocal Failed!");
            }
        }
        else
        {
            Debug.Log("There is not UserNoticeDataInfo");
            this.SaveToLocal();
        }
        return bRet;
    }
    #endregion

}
