// Stands in for the device's photo album, which the album plug-in (its Java class ends in
// "SavePhotoToAlbum") saves pictures to: the Android bridge hands the plug-in's calls here. A saved
// picture's bytes go in a file of their own, numbered in order, in a folder of the album's name in
// the player's data folder.
using System.IO;
using UnityEngine;

public static class PhotoAlbum
{
	internal static bool IsAlbum(string className)
	{
		return className != null && className.EndsWith("SavePhotoToAlbum");
	}

	// A plug-in method call; returns what the plug-in returns (true: the picture is saved).
	internal static object Call(string method, object[] args)
	{
		if (method != "SaveToPhotoAlbum" || args.Length < 2 || !(args[0] is string strAlbum) || !(args[1] is byte[] arrBytes))
			return null;
		string strFolder = Path.Combine(Application.persistentDataPath, strAlbum);
		Directory.CreateDirectory(strFolder);
		File.WriteAllBytes(Path.Combine(strFolder, (Directory.GetFiles(strFolder).Length + 1) + ".jpg"), arrBytes);
		return true;
	}
}
