using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Play object that shows a text: textMesh holds the string and its look, this object places it.
/// Its bounds are the text block; a point inside them is a hit (0).
/// </summary>
public class SETextMesh_Play : PlayObjectBase, IPlayObjectManager
{
	public SETextMesh textMesh;

	public override enPlayObjectType GetPlayObjectType()
	{
		return enPlayObjectType.TEXT;
	}

	protected override void Awake()
	{
		base.Awake();
		textMesh = gameObject.AddComponent<SETextMesh>();
	}

	//////////////////////////////////////////////////////////////////
	// Creation
	public static SETextMesh_Play CreateTextMeshPlay(PlayObjectBase parent)
	{
		GameObject go = new GameObject("SETextMesh_Play");
		SETextMesh_Play textPlay = go.AddComponent<SETextMesh_Play>();

		if(parent != null)
			parent.playObjectManager.InsertToLast(textPlay);

		return textPlay;
	}

	public static SETextMesh_Play CreateTextMeshPlay(PlayObjectBase parent, BF2TableElementString ele)
	{
		SETextMesh_Play textPlay = CreateTextMeshPlay(parent);
		textPlay.textMesh.SetTable(ele);
		return textPlay;
	}

	public static SETextMesh_Play CreateTextMeshPlay(PlayObjectBase parent, uint uTableID)
	{
		SETextMesh_Play textPlay = CreateTextMeshPlay(parent);
		textPlay.textMesh.SetTable(uTableID);
		return textPlay;
	}

	public static SETextMesh_Play CreateTextMeshPlay(PlayObjectBase parent, int nTableID)
	{
		return CreateTextMeshPlay(parent, (uint)nTableID);
	}

	/// <summary>
	/// Shows string nIndex of the table entry.
	/// </summary>
	public static SETextMesh_Play CreateTextMeshPlay(PlayObjectBase parent, uint uTableID, int nIndex)
	{
		SETextMesh_Play textPlay = CreateTextMeshPlay(parent);
		textPlay.textMesh.SetTable(uTableID, nIndex);
		return textPlay;
	}

	public static SETextMesh_Play CreateTextMeshPlay(PlayObjectBase parent, int nTableID, int nIndex)
	{
		return CreateTextMeshPlay(parent, (uint)nTableID, nIndex);
	}

	public static SETextMesh_Play CreateTextMeshPlay(uint uTableID)
	{
		return CreateTextMeshPlay(null, uTableID);
	}

	public static SETextMesh_Play CreateTextMeshPlay(int nTableID)
	{
		return CreateTextMeshPlay(null, (uint)nTableID);
	}

	//////////////////////////////////////////////////////////////////
	// Alignment: the anchor puts the block around the position, the alignment lines up its rows.
	void SetAnchorAlignment(TextAnchor anchor, TextAlignment alignment)
	{
		textMesh.SetAnchor(anchor);
		textMesh.SetAlignment(alignment);
	}

	public void SetCenterAlignment()			{ SetAnchorAlignment(TextAnchor.MiddleCenter, TextAlignment.Center); }
	public void SetCenterUpAlignment()			{ SetAnchorAlignment(TextAnchor.UpperCenter, TextAlignment.Center); }
	public void SetLeftUpAlignment()			{ SetAnchorAlignment(TextAnchor.UpperLeft, TextAlignment.Left); }
	public void SetLeftCenterAlignment()		{ SetAnchorAlignment(TextAnchor.MiddleLeft, TextAlignment.Left); }
	public void SetLeftLowerAlignment()			{ SetAnchorAlignment(TextAnchor.LowerLeft, TextAlignment.Left); }
	public void SetRightUpAlignment()			{ SetAnchorAlignment(TextAnchor.UpperRight, TextAlignment.Right); }
	public void SetRightCenterAlignment()		{ SetAnchorAlignment(TextAnchor.MiddleRight, TextAlignment.Right); }

	//////////////////////////////////////////////////////////////////
	// Wrapping
	/// <summary>
	/// Sets the text broken into lines no wider than nWidth, at spaces; returns its height.
	/// </summary>
	public int SetTextMultiLine_ApplyWord(string str, int nWidth)
	{
		textMesh.SetText(string.Join("\n", textMesh.WrapLines(str, nWidth, true).ToArray()));
		return (int)textMesh.GetSize().y;
	}

	/// <summary>
	/// Sets the text broken into lines no wider than nWidth, anywhere; returns its height.
	/// </summary>
	public int SetTextMultiLine_NonWord(string str, int nWidth)
	{
		textMesh.SetText(string.Join("\n", textMesh.WrapLines(str, nWidth, false).ToArray()));
		return (int)textMesh.GetSize().y;
	}

	/// <summary>
	/// Sets the first line of the text that fits fWidth, ending in "..." when some was left out.
	/// </summary>
	int SetTextOneLine(string str, float fWidth, bool bApplyWord)
	{
		string strFlat = (str != null) ? str.Replace("\r", "").Replace('\n', ' ') : "";
		if(textMesh.GetLineWidth(strFlat) <= fWidth)
		{
			textMesh.SetText(strFlat);
		}
		else
		{
			List<string> lines = textMesh.WrapLines(strFlat, fWidth - textMesh.GetLineWidth("..."), bApplyWord);
			textMesh.SetText(lines[0] + "...");
		}
		return (int)textMesh.GetSize().y;
	}

	public int SetTextOneLine_ApplyWord(string str, float fWidth)
	{
		return SetTextOneLine(str, fWidth, true);
	}

	public int SetTextOneLine_NonWord(string str, float fWidth)
	{
		return SetTextOneLine(str, fWidth, false);
	}

	public int GetTextLineCount(int nWidth)
	{
		return textMesh.WrapLines(textMesh.GetText(), nWidth, false).Count;
	}

	//////////////////////////////////////////////////////////////////
	// Bounds and hits
	public override bool GetBoundaryRectThisOnly(out SERect rc, bool bApplyAniMatrix)
	{
		OrientedRect orc = new OrientedRect(textMesh.GetRect());
		if(bApplyAniMatrix)
			orc.MultiplyMatrix(aniMatrix);
		rc = orc.GetBoundaryRect();
		return textMesh.GetText().Length > 0;
	}

	/// <summary>
	/// The text block; on screen (bApplyAniMatrix) whatever hangs on it counts too.
	/// </summary>
	public override bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
	{
		return GetBoundaryRectWithChildren(out rc, bApplyAniMatrix);
	}

	public override int checkCollisionWithPoint(Vector2 vPos)
	{
		OrientedRect orc = new OrientedRect(textMesh.GetRect());
		orc.MultiplyMatrix(aniMatrix);
		return orc.PtInRect(vPos) ? 0 : -1;
	}

	//////////////////////////////////////////////////////////////////
	// Playing and drawing
	public virtual void FixedPlay()
	{
		UpdateAniMatrix();
		playObjectManager.FixedPlay();
	}

	public override void PlayRenderObject()
	{
		textMesh.Render(aniMatrix, aniColor);
	}
}
