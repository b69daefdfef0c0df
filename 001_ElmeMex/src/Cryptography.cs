using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encoding of the game's own save files. A file is a 16-byte IV followed by the AES-256-CBC
/// (PKCS7) ciphertext of what the WriteDelegate wrote. The key is the SHA-256 of a passphrase of
/// the game's. Strings inside are BinaryWriter strings (UTF-8, length first), read back with
/// ReadString.
/// </summary>
public static class Cryptography
{
	public delegate bool WriteDelegate(BinaryWriter binaryWriter);

	private const string	strPassPhrase	= "SE save data: user, stage and aquarium records";
	private const int		IV_SIZE			= 16;

	private static byte[]	arrKey			= null;

	private static Aes CreateAes()
	{
		if (arrKey == null)
		{
			arrKey = SHA256.HashData(Encoding.UTF8.GetBytes(strPassPhrase));
		}

		Aes aes = Aes.Create();
		aes.Key = arrKey;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		return aes;
	}

	/// <summary>
	/// Returns false, and leaves any old file as it was, when the delegate returns false or the
	/// write fails.
	/// </summary>
	public static bool EncryptAndWrite(WriteDelegate writeDelegate, string strPath)
	{
		try
		{
			byte[] arrPlain;
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8, true))
				{
					if (writeDelegate(bw) == false)
						return false;
				}
				arrPlain = ms.ToArray();
			}

			byte[] arrFile;
			using (Aes aes = CreateAes())
			{
				aes.GenerateIV();
				byte[] arrCipher = aes.EncryptCbc(arrPlain, aes.IV);
				arrFile = new byte[IV_SIZE + arrCipher.Length];
				Buffer.BlockCopy(aes.IV, 0, arrFile, 0, IV_SIZE);
				Buffer.BlockCopy(arrCipher, 0, arrFile, IV_SIZE, arrCipher.Length);
			}

			// Written aside first, so a failed write never leaves half a file under the real name.
			string strTemp = strPath + ".tmp";
			File.WriteAllBytes(strTemp, arrFile);
			File.Move(strTemp, strPath, true);
			return true;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogWarning("Cryptography.EncryptAndWrite " + strPath + " : " + e.Message);
			return false;
		}
	}

	/// <summary>
	/// On success the reader holds the plain data and SEBinaryReader.lastWriteTimeUTC the file's last
	/// write time (BF2FilePath.LoadModifiedTime checks the stamp inside against it). The caller
	/// closes the reader.
	/// </summary>
	public static bool DecryptFile(out SEBinaryReader binaryReader, string strPath)
	{
		binaryReader = null;
		try
		{
			byte[] arrFile = File.ReadAllBytes(strPath);
			if (arrFile.Length < IV_SIZE * 2 || (arrFile.Length - IV_SIZE) % IV_SIZE != 0)
				return false;

			byte[] arrIV = new byte[IV_SIZE];
			Buffer.BlockCopy(arrFile, 0, arrIV, 0, IV_SIZE);
			byte[] arrCipher = new byte[arrFile.Length - IV_SIZE];
			Buffer.BlockCopy(arrFile, IV_SIZE, arrCipher, 0, arrCipher.Length);

			byte[] arrPlain;
			using (Aes aes = CreateAes())
			{
				arrPlain = aes.DecryptCbc(arrCipher, arrIV);
			}

			SEBinaryReader.lastWriteTimeUTC = File.GetLastWriteTimeUtc(strPath);
			binaryReader = new SEBinaryReader(new MemoryStream(arrPlain), Encoding.UTF8);
			return true;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogWarning("Cryptography.DecryptFile " + strPath + " : " + e.Message);
			return false;
		}
	}
}
