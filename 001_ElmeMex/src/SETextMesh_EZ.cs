using UnityEngine;

/// <summary>
/// Text placed by its Transform among EZ GUI controls rather than in the play-object tree. The
/// string and its look are kept by an SETextMesh on the same GameObject; hiding switches the
/// renderer off.
/// </summary>
public class SETextMesh_EZ : MonoBehaviour
{
	SETextMesh textMesh;
	bool bHidden;

	public static SETextMesh_EZ CreateTextMesh_EZ()
	{
		GameObject go = new GameObject("SETextMesh_EZ");
		return go.AddComponent<SETextMesh_EZ>();
	}

	void Awake()
	{
		textMesh = GetComponent<SETextMesh>();
		if(textMesh == null)
			textMesh = gameObject.AddComponent<SETextMesh>();
	}

	public string Text
	{
		get { return textMesh.GetText(); }
		set { textMesh.SetText(value); }
	}

	/// <summary>
	/// Width of the widest line.
	/// </summary>
	public float maxWidth
	{
		get { return textMesh.GetSize().x; }
	}

	public void SetText(string str)
	{
		textMesh.SetText(str);
	}

	public BF2TableElementString GetTable()
	{
		return textMesh.GetTable();
	}

	public void SetTable(BF2TableElementString ele)
	{
		textMesh.SetTable(ele);
	}

	public void SetTable(uint uTableID)
	{
		textMesh.SetTable(uTableID);
	}

	/// <summary>
	/// Shows string nIndex of the entry; returns how many strings the entry has.
	/// </summary>
	public int SetTable(uint uTableID, int nIndex)
	{
		textMesh.SetTable(uTableID, nIndex);
		BF2TableElementString ele = textMesh.GetTable();
		return (ele != null && ele.Strings != null) ? ele.Strings.Length : 0;
	}

	public void SetTable_PropertyOnly(BF2TableElementString ele)
	{
		textMesh.SetTable_PropertyOnly(ele);
	}

	public void SetTable_PropertyOnly(uint uTableID)
	{
		textMesh.SetTable_PropertyOnly(uTableID);
	}

	public void SetAppendFormatInTable(uint nIndex, params object[] objs)
	{
		textMesh.SetAppendFormatInTable(nIndex, objs);
	}

	public void SetAnchor(TextAnchor anchor)
	{
		textMesh.SetAnchor(anchor);
	}

	public void SetAlignment(TextAlignment alignment)
	{
		textMesh.SetAlignment(alignment);
	}

	public void SetColor(Color color)
	{
		textMesh.SetColor(color);
	}

	public Color GetColor()
	{
		return textMesh.GetColor();
	}

	public Vector2 GetSize()
	{
		return textMesh.GetSize();
	}

	public void Hide(bool bHide)
	{
		bHidden = bHide;
		Renderer textRenderer = GetComponent<Renderer>();
		if(textRenderer != null)
			textRenderer.enabled = !bHide;
	}

	public bool IsHidden()
	{
		return bHidden;
	}
}
