/*
 * Loads a two-level sound table from a binary resource once in Awake and hands out entries by
 * sound type and index. Each AudioClip is loaded from Resources the first time it is requested.
 * The instance persists across scenes and is reached through shared.
 */
using UnityEngine;

public class SESoundTable : MonoBehaviour {
	
	private SESoundInfo[][] soundInfos;  //사운드 총 데이터...
	public static SESoundTable shared = null;
	
	void Awake() 
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
		Load();
	}
	
	void Load()
	{
		SEBinaryReader binaryReader = SEBinaryReader.GetBinaryReaderFromResources(BF2Global.shared.textAsset_sound);
		
		// Read in order: the type count, then for each type an entry count, and for each entry an
		// index. An index of -1 leaves that slot null and has no further fields.
		int SoundTypeCount = binaryReader.ReadInt32();
		soundInfos = new SESoundInfo[SoundTypeCount][]; 

		for(int i = 0; i < SoundTypeCount; i++)
		{			
			int SoundCount = binaryReader.ReadInt32();
			soundInfos[i] = new SESoundInfo[SoundCount];
		        
			for(int j = 0; j < SoundCount; j++) 
			{
				int iIndex = binaryReader.ReadInt32();
				if(iIndex == -1) //없는 게 있다...뭐 지울수도 있으니까...
					continue;
					
				soundInfos[i][j] = new SESoundInfo();
				soundInfos[i][j].index = iIndex; 
				
				binaryReader.SeekBinaryString();		//전처리 스킵
				soundInfos[i][j].strFile  = binaryReader.ReadBinaryString(4);	
				soundInfos[i][j].LoopCnt = binaryReader.ReadSByte();	
				// Volume and pan are stored as hundredths. Example: a byte of 80 gives a volume of
				// 0.8.
				soundInfos[i][j].fVolume = (float)(binaryReader.ReadSByte()/100.0f);	
				soundInfos[i][j].fPan = (float)(binaryReader.ReadInt16()/100.0f);	
				soundInfos[i][j].iSolidRange = (short)binaryReader.ReadInt16();	
				soundInfos[i][j].bSolid = (bool) binaryReader.ReadBoolean();	
				soundInfos[i][j].bDuplicate = (bool) binaryReader.ReadBoolean();	
				soundInfos[i][j].bIfChangeMotionThenStop = (bool) !binaryReader.ReadBoolean();	//반대로이기 때문에 !달아준다.
			}
		}
		
	}		
	
	/// <summary>
	/// Maps a public sound to a fixed GUI entry. Any other value returns null.
	/// </summary>
	public SESoundInfo GetPublicSound(enSoundPublicType nPublicSoundType)
	{
		switch(nPublicSoundType)
		{
		case enSoundPublicType.UI_BTN_CLICK:
			return GetSoundInfo(enSoundType.GUI, 28);
		}
		
		return null;
	}
	
	// 사운드 가져오기.....
	public SESoundInfo GetSoundInfo(enSoundType type, int index)
	{
		// Only index is range-checked; type is used directly as the outer array index.
		if (0 > index || index >= soundInfos[(int)type].Length) {
			return null;
		}
		
		SESoundInfo siInfo = soundInfos[(int)type][index]; 
		if (siInfo == null) {
			return null;
		}
		if (siInfo.audioClip == null)
		{
			// The clip is looked up by the last path segment under Data-BuiltIn/Sound. Example: a
			// stored path a/b/click loads Data-BuiltIn/Sound/click.
			string[] strSplitPath = siInfo.strFile.Split('/');
			if( strSplitPath.Length > 0 )		//다양한 경우의 수가 있을 것 같아서 넣어놨다
			{
				object obj = Resources.Load("Data-BuiltIn/Sound/" + strSplitPath[strSplitPath.Length - 1]);
				siInfo.audioClip = obj as AudioClip;
			}
		}
		
		return soundInfos[(int)type][index];
	}
	
	/// <summary>
	/// Drops only the cached clips; the next GetSoundInfo call loads them again.
	/// </summary>
	public void RemoveAllAudioClip()
	{
		for(int i = 0; i < soundInfos.Length ;i++ )
		{
			for(int j = 0; j < soundInfos[i].Length ;j++ )
			{	
				if (soundInfos[i][j] == null)
					continue;
				soundInfos[i][j].audioClip = null;
			}
		}
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}
