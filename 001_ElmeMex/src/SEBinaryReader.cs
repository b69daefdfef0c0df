/*
 * Extends BinaryReader with helpers for a binary format: UTF-16 strings prefixed by a byte count
 * and ending in a terminator char, Seek helpers that skip fixed-size fields without reading them,
 * and a stack of version numbers that callers push and pop while parsing nested blocks. The static
 * factories find a TextAsset, first through SEWebStreaming and then through a built-in fallback,
 * and wrap its bytes in a MemoryStream decoded as Encoding.Unicode. CurrentVersion stays correct
 * only if every push is paired with a pop.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
public class SEBinaryReader : BinaryReader
{
	private int							currentVersion;							// 현재 버전 읽기 위해
	/// <summary>
	/// Stack of pushed versions; currentVersion always mirrors its top, or is 0 when the stack is
	/// empty.
	/// </summary>
	private List<int>					listCurrentVersion	= new List<int>();	// 현재 버전들 쌓기 위해
	public static DateTime				lastWriteTimeUTC	= new DateTime();
	
    public SEBinaryReader(Stream memoryStream):base(memoryStream)
    {
    }
    
    public SEBinaryReader(Stream s, Encoding encoding) : base(s, encoding)
    {
    }
    
    public void PushCurrentVersion(int currentVersion_)
    {
			listCurrentVersion.Add(currentVersion_);
			currentVersion					= currentVersion_;
    }
    
    public void PopCurrentVersion()
    {
    	// An extra pop on an empty stack is ignored, and CurrentVersion stays 0.
    	if(listCurrentVersion.Count == 0)		return;
    	
			listCurrentVersion.RemoveAt(listCurrentVersion.Count -1);
    	if(listCurrentVersion.Count == 0)
    	{
    		currentVersion				= 0;
			}
			else
			{
				currentVersion				= listCurrentVersion[listCurrentVersion.Count -1];
			}
    }
    
    public int CurrentVersion
    {
    	get{	return currentVersion;		}
    }
    
	
    public static SEBinaryReader GetBinaryReaderFromResources( UnityEngine.Object obj )
    {
        TextAsset textAsset = obj as TextAsset;
		
        if (textAsset == null)
        {
            UnityEngine.Debug.LogWarning( "Can't Find AssetText For Path = " );
            return null;
        }

        Stream stream = new MemoryStream( textAsset.bytes );
        return new SEBinaryReader(stream, Encoding.Unicode);
    }
    
    public static SEBinaryReader GetBinaryReaderFromResources( string strPath )
    {
       return GetBinaryReaderFromResources( ref strPath);
    }
    
	/// <summary>
	/// Takes the path by ref because a fallback hit rewrites it for the caller.
	/// </summary>
	public static SEBinaryReader GetBinaryReaderFromResources( ref string strPath )
	{	
		string rengine_path;
		// The lookup key is the path in upper case with a trailing .BYTES removed, e.g.
		// data/a.isp.bytes becomes DATA/A.ISP.
		string temp_path = strPath.ToUpper();
		if( temp_path.EndsWith( ".BYTES" ) == true) {
			rengine_path = temp_path.Remove( strPath.Length - 6, 6 );
		}else {
			rengine_path = temp_path;			
		}

		TextAsset textAsset = SEWebStreaming.shared.GetResource( rengine_path ) as TextAsset;


        // BaseData 폴더에 파일이 없다고 나오면 사용하는 코드.
		if (textAsset == null)
        {					
			
			// The fallback test runs on the original, case-sensitive path, so only paths that
			// already contain MASK.ISP or DUMMY.ISP in upper case reach the built-in helpers.
			if(strPath.Contains("MASK.ISP") == true)
			{
				rengine_path				= "DATA-BUILTIN/HELPER/MASK.ISP";
				strPath						= "DATA-BUILTIN/HELPER/MASK.ISP.bytes";
				
				textAsset					= Resources.Load( rengine_path ) as TextAsset;
			}
			else if(strPath.Contains("DUMMY.ISP") == true)
			{
				rengine_path				= "DATA-BUILTIN/HELPER/DUMMY.ISP";
				strPath						= "DATA-BUILTIN/HELPER/DUMMY.ISP.bytes";
				
				textAsset					= Resources.Load(rengine_path) as TextAsset;
			}
			else				
			{
				UnityEngine.Debug.LogWarning( "Can't Find AssetText For Path = " + rengine_path );
				return null;
			}
        }
			
        Stream stream = new MemoryStream( textAsset.bytes );
       
        return new SEBinaryReader(stream, Encoding.Unicode);
	}
	
	public void SeekBinaryString()
	{
		// The prefix counts bytes, so one seek skips the whole string including its terminator.
		uint length = ReadUInt32();
		BaseStream.Seek( length, SeekOrigin.Current );
	}
	
	
	public string ReadBinaryString( int removeEndSize )
	{
		uint length = ReadUInt32();

		if( length == 0 )
		{
			return string.Empty;
		}
		
		char[] chars = null;
		
		// Byte length over two gives UTF-16 units, and minus one drops the terminator. E.g. length
		// 12 is 5 chars plus the terminator; with removeEndSize 2, 3 chars are read and 2*2+2 = 6
		// bytes are skipped, which consumes exactly 12 bytes.
		int ntailLleanSizePos	= ( ( int ) length / 2 ) - 1;
		int nRealSizePos		= ( ntailLleanSizePos ) - removeEndSize ;		
		
		if ( nRealSizePos < 0)
		{
			// When more chars are trimmed than exist, nothing is read and the whole string is
			// skipped.
			chars = ReadChars( 0 );
			BaseStream.Seek( length, SeekOrigin.Current );
		}
		else
		{
			chars = ReadChars( nRealSizePos );
			BaseStream.Seek( removeEndSize * 2 + 2, SeekOrigin.Current );
		}
				
		return new string( chars );
	}
	
	public string ReadBinaryString()
	{
		uint length = ReadUInt32();
		
		if( length == 0 )
		{
			return string.Empty;
		}
		
		// Reads every char except the terminator, which the next line consumes and discards.
		char[] chars = ReadChars( ( int ) length / 2 - 1 );
		
		char lastChar = ReadChar(); //'\0ception 처리'
		
		return new string( chars );		
	}
	
	public DateTime ReadDateTime()
	{
		return DateTime.FromBinary( ReadInt64() );
	}
		
	public void SeekBoolean( int count )
	{
		BaseStream.Seek( 1 * count, SeekOrigin.Current );
	}
	
	public void SeekBoolean()
	{
		BaseStream.Seek( 1, SeekOrigin.Current );
	}
	
	public void SeekByte()
	{
		BaseStream.Seek( 1, SeekOrigin.Current );
	}
		
	public void SeekBytes( int n )
	{
		BaseStream.Seek( 1 * n, SeekOrigin.Current );
	}
	
	public void SeekChar()
	{
		// Skips two bytes per char, matching the UTF-16 encoding the factories use.
		BaseStream.Seek( 2, SeekOrigin.Current );
	}
	
	public void SeekChars( int n )
	{
		BaseStream.Seek( 2 * n, SeekOrigin.Current );
	}
	
	public void SeekDecimal()
	{
		BaseStream.Seek( 16, SeekOrigin.Current );
	}
	
	public void SeekDouble()
	{
		BaseStream.Seek( 8, SeekOrigin.Current );
	}
	
	public void SeekInt16()
	{
		BaseStream.Seek( 2, SeekOrigin.Current );
	}
	
	public void SeekInt32()
	{
		BaseStream.Seek( 4, SeekOrigin.Current );
	}
	
	public void SeekInt64()
	{
		BaseStream.Seek( 8, SeekOrigin.Current );
	}
	
	public void SeekSByte()
	{
		BaseStream.Seek( 1, SeekOrigin.Current );
	}
	
	public void SeekSingle()
	{
		BaseStream.Seek( 4, SeekOrigin.Current );
	}
	
	public void SeekUInt16()
	{
		BaseStream.Seek( 2, SeekOrigin.Current);
	}
	
	public void SeekUInt32()
	{
		BaseStream.Seek( 4, SeekOrigin.Current );
	}
	
	public void SeekUInt64()
	{
		BaseStream.Seek( 8, SeekOrigin.Current );
	}
	

}
