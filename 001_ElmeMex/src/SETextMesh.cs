using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Text of a SETextMesh_Play: the string, the string-table entry it came from, anchor, alignment,
/// colour, font size and line spacing. Sizes are measured on a plain grid: a narrow character is
/// half the font size wide and a wide (CJK) one the full size; a line is font size times line
/// spacing high. Anchor places the text block around the object's origin. Drawing hands the
/// block to the renderer with the font material.
/// </summary>
public class SETextMesh : MonoBehaviour
{
	public const int DEFAULT_FONT_SIZE = 20;

	static Material fontMaterial;
	static Material fontMaterial_ZTest;

	public string strText = "";
	public BF2TableElementString eleString;

	TextAnchor anchor = TextAnchor.MiddleCenter;
	TextAlignment alignment = TextAlignment.Center;
	Color color = Color.white;
	int nFontSize = DEFAULT_FONT_SIZE;
	float fLineSpacing = 1.0f;
	public Matrix4x4 drawMatrix4x4 = Matrix4x4.identity;

	/// <summary>
	/// Makes the font materials every text mesh starts from; without the shader holder there are
	/// none and the texts keep their renderer's default material.
	/// </summary>
	public static void InitFonts()
	{
		BF2ShaderLink link = BF2ShaderLink.shared;
		if(link == null)
			return;
		fontMaterial = new Material(link.shader_ElmeMex_TextMesh);
		fontMaterial_ZTest = new Material(link.shader_ElmeMex_TextMesh_ZTest);
	}

	public static void RemoveFonts()
	{
		fontMaterial = null;
		fontMaterial_ZTest = null;
	}

	void Awake()
	{
		if(gameObject.GetComponent<MeshRenderer>() == null)
			gameObject.AddComponent<MeshRenderer>();
		if(gameObject.GetComponent<MeshFilter>() == null)
			gameObject.AddComponent<MeshFilter>().mesh = new Mesh();
		if(fontMaterial != null)
			GetComponent<Renderer>().material = new Material(fontMaterial.shader);
	}

	//////////////////////////////////////////////////////////////////
	// Text
	public string GetText()
	{
		return strText;
	}

	public void SetText(string strText_)
	{
		strText = (strText_ != null) ? strText_ : "";
	}

	public BF2TableElementString GetTable()
	{
		return eleString;
	}

	static BF2TableElementString FindTable(uint uTableID)
	{
		if(BF2Table.shared == null)
			return null;
		return BF2TableElementString.GetTable(uTableID);
	}

	/// <summary>
	/// Takes the entry's font size and colour, not its text.
	/// </summary>
	public void SetTable_PropertyOnly(BF2TableElementString ele)
	{
		eleString = ele;
		if(ele == null)
			return;
		if(ele.fontSize > 0)
			nFontSize = ele.fontSize;
		color = ele.color;
	}

	public void SetTable_PropertyOnly(uint uTableID)
	{
		SetTable_PropertyOnly(FindTable(uTableID));
	}

	public void SetTable(BF2TableElementString ele)
	{
		SetTable_PropertyOnly(ele);
		SetText((ele != null) ? ele.GetString() : "");
	}

	public void SetTable(BF2TableElementString ele, int nIndex)
	{
		SetTable_PropertyOnly(ele);
		// A negative index asks for the entry's text rather than one of its lines.
		SetText((ele == null) ? "" : (nIndex < 0) ? ele.GetString() : ele.GetString(nIndex));
	}

	public void SetTable(uint uTableID)
	{
		SetTable(FindTable(uTableID));
	}

	public void SetTable(int nTableID)
	{
		SetTable((uint)nTableID);
	}

	public void SetTable(uint uTableID, int nIndex)
	{
		SetTable(FindTable(uTableID), nIndex);
	}

	public void SetTable_Random(uint uTableID)
	{
		BF2TableElementString ele = FindTable(uTableID);
		SetTable_PropertyOnly(ele);
		SetText((ele != null) ? ele.GetRandomString() : "");
	}

	/// <summary>
	/// Fills the placeholders of string nIndex of the table entry, leaving the entry itself as it
	/// was.
	/// </summary>
	public void SetAppendFormatInTable(uint nIndex, params object[] objs)
	{
		if(eleString == null)
			return;
		SetText(eleString.AppendFormat((byte)nIndex, objs));
	}

	//////////////////////////////////////////////////////////////////
	// Look
	public void SetAnchor(TextAnchor anchor_)
	{
		anchor = anchor_;
	}

	public TextAnchor GetAnchor()
	{
		return anchor;
	}

	public void SetAlignment(TextAlignment alignment_)
	{
		alignment = alignment_;
	}

	public void SetColor(Color color_)
	{
		color = color_;
	}

	public Color GetColor()
	{
		return color;
	}

	public void SetFontSize(int nFontSize_)
	{
		nFontSize = nFontSize_;
	}

	public int GetFontSize()
	{
		return nFontSize;
	}

	public void SetLineSpacing(float fLineSpacing_)
	{
		fLineSpacing = fLineSpacing_;
	}

	public void SetZTest()
	{
		if(fontMaterial_ZTest != null)
			GetComponent<Renderer>().material.shader = fontMaterial_ZTest.shader;
	}

	//////////////////////////////////////////////////////////////////
	// Measuring
	float GetCharWidth(char c)
	{
		if(c < 0x1100 || (c >= 0xFF61 && c <= 0xFFDC))
			return nFontSize * 0.5f;
		return nFontSize;
	}

	float GetLineHeight()
	{
		return nFontSize * fLineSpacing;
	}

	public float GetLineWidth(string strLine)
	{
		float fWidth = 0.0f;
		foreach(char c in strLine)
			fWidth += GetCharWidth(c);
		return fWidth;
	}

	static string[] SplitLines(string str)
	{
		return str.Replace("\r", "").Split('\n');
	}

	public Vector2 GetSize()
	{
		string[] lines = SplitLines(strText);
		float fWidth = 0.0f;
		foreach(string strLine in lines)
			fWidth = Mathf.Max(fWidth, GetLineWidth(strLine));
		return new Vector2(fWidth, lines.Length * GetLineHeight());
	}

	/// <summary>
	/// The text block around the object's origin, placed by the anchor.
	/// </summary>
	public SERect GetRect()
	{
		Vector2 vSize = GetSize();
		float fLeft = -vSize.x * 0.5f, fTop = -vSize.y * 0.5f;
		switch(anchor)
		{
		case TextAnchor.UpperLeft:
		case TextAnchor.MiddleLeft:
		case TextAnchor.LowerLeft:
			fLeft = 0.0f;
			break;
		case TextAnchor.UpperRight:
		case TextAnchor.MiddleRight:
		case TextAnchor.LowerRight:
			fLeft = -vSize.x;
			break;
		}
		switch(anchor)
		{
		case TextAnchor.UpperLeft:
		case TextAnchor.UpperCenter:
		case TextAnchor.UpperRight:
			fTop = 0.0f;
			break;
		case TextAnchor.LowerLeft:
		case TextAnchor.LowerCenter:
		case TextAnchor.LowerRight:
			fTop = -vSize.y;
			break;
		}
		return new SERect(fLeft, fTop, fLeft + vSize.x, fTop + vSize.y);
	}

	/// <summary>
	/// Breaks the text into lines no wider than fMaxWidth: at spaces with bApplyWord (a word
	/// longer than a line is still cut), anywhere otherwise. Existing line breaks stay.
	/// </summary>
	public List<string> WrapLines(string str, float fMaxWidth, bool bApplyWord)
	{
		List<string> listLine = new List<string>();
		foreach(string strPara in SplitLines(str != null ? str : ""))
		{
			StringBuilder sb = new StringBuilder();
			float fWidth = 0.0f;
			int nLastSpace = -1;
			foreach(char c in strPara)
			{
				float fCharWidth = GetCharWidth(c);
				if(fWidth + fCharWidth > fMaxWidth && sb.Length > 0)
				{
					if(bApplyWord && nLastSpace > 0)
					{
						listLine.Add(sb.ToString(0, nLastSpace).TrimEnd());
						string strRest = sb.ToString(nLastSpace + 1, sb.Length - nLastSpace - 1);
						sb.Length = 0;
						sb.Append(strRest);
					}
					else
					{
						listLine.Add(sb.ToString());
						sb.Length = 0;
					}
					nLastSpace = -1;
					fWidth = GetLineWidth(sb.ToString());
				}
				if(c == ' ')
					nLastSpace = sb.Length;
				sb.Append(c);
				fWidth += fCharWidth;
			}
			listLine.Add(sb.ToString());
		}
		return listLine;
	}

	//////////////////////////////////////////////////////////////////
	// Drawing
	/// <summary>
	/// Hands the text block, placed by mat, to the renderer with the font material.
	/// </summary>
	public void Render(Matrix2D mat, Color colorParent)
	{
		if(strText.Length == 0)
			return;

		Material material = GetComponent<Renderer>().material;

		SERect rc = GetRect();
		Matrix2D m = new Matrix2D(rc.width, 0, 0, rc.height, rc.center.x, rc.center.y) * mat;
		drawMatrix4x4.m00 = m._11;
		drawMatrix4x4.m01 = m._21;
		drawMatrix4x4.m10 = -m._12;
		drawMatrix4x4.m11 = -m._22;
		drawMatrix4x4.m03 = m._31;
		drawMatrix4x4.m13 = -m._32;
		material.SetMatrix("_DrawMatrix", drawMatrix4x4);
		material.color = color * colorParent;
		material.SetPass(0);
		GetComponent<Renderer>().Render(0);
	}
}
