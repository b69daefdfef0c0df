using UnityEngine;

/// <summary>
/// Neither float is set here, so both start at 0.
/// </summary>
public class GUIStageSinglePoint_BigBonus
{
	public SETextMesh_Play textBigBonus;
	
	public float 		 fSinglePoint;
	public float		 fStartDistance;
	
	// Hàm khởi tạo.
	public GUIStageSinglePoint_BigBonus(PlayObjectBase parent)
	{
		textBigBonus = SETextMesh_Play.CreateTextMeshPlay(parent, 402050040u);
		textBigBonus.SetCenterAlignment();
		textBigBonus.gameObject.SetActive(false);	// Vô hiệu hóa cho đến khi được sử dụng.
	}
}
