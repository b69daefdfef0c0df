// Stands in for EZ GUI's sprite control base: a textured quad of width x height centred on its
// object (moved by offset), with a texture per control state, a colour, a collider of its size and
// the script method a click calls. The UIManager hands it the pointer that pressed on it.
using UnityEngine;

public class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
	public float width;
	public float height;
	// Where the quad (and its collider) stands from its object's position.
	public Vector3 offset;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	private bool bControlIsEnabled = true;
	private bool bHidden = false;
	private int iState = 0;
	private Texture[] arrTex = new Texture[4];
	private Vector2[] arrOffset = new Vector2[4];
	private Vector2[] arrSize = new Vector2[4];
	private UIScrollList listOwner;
	private bool bListDragged;

	public bool controlIsEnabled
	{
		get { return bControlIsEnabled; }
		set
		{
			bControlIsEnabled = value;
			ShowState();
		}
	}

	private void Awake()
	{
		if (GetComponent<Renderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		UIControlCollider col = GetComponent<UIControlCollider>();
		if (col == null)
		{
			col = gameObject.AddComponent<UIControlCollider>();
		}
		col.control = this;
	}

	public void Hide(bool hide)
	{
		bHidden = hide;
		renderer.enabled = !hide;
		collider.enabled = !hide;
	}

	public bool IsHidden()
	{
		return bHidden;
	}

	public void SetColor(Color color)
	{
		renderer.material.color = color;
	}

	public void SetSize(float fWidth, float fHeight)
	{
		width = fWidth;
		height = fHeight;
	}

	// The collider follows the size by itself.
	public void UpdateCollider()
	{
	}

	public void SetUVs(Rect uv)
	{
		renderer.material.mainTextureOffset = new Vector2(uv.x, uv.y);
		renderer.material.mainTextureScale = new Vector2(uv.width, uv.height);
	}

	// Shows the given state's texture.
	public void SetState(int state)
	{
		iState = state;
		ShowState();
	}

	protected void SetStateTexture(int state, Texture tex, Vector2 offset, Vector2 size)
	{
		arrTex[state] = tex;
		arrOffset[state] = offset;
		arrSize[state] = size;
		ShowState();
	}

	protected Texture GetStateTexture(int state)
	{
		return arrTex[state];
	}

	// The state whose texture is drawn.
	protected virtual int DrawnState
	{
		get { return iState; }
	}

	private void ShowState()
	{
		Texture tex = arrTex[DrawnState];
		if (tex == null)
		{
			return;
		}
		Material mat = renderer.material;
		mat.mainTexture = tex;
		if (arrSize[DrawnState] != Vector2.zero)
		{
			mat.mainTextureOffset = arrOffset[DrawnState];
			mat.mainTextureScale = arrSize[DrawnState];
		}
	}

	internal bool TakesInput
	{
		get { return bControlIsEnabled && enabled; }
	}

	// The scroll list this control belongs to, through its item.
	internal UIScrollList FindList(out IUIListObject item)
	{
		item = null;
		for (Transform t = transform; t != null; t = t.parent)
		{
			IUIListObject o = (IUIListObject)t.GetComponent(typeof(IUIListObject));
			if (o != null && t.parent != null)
			{
				UIScrollList list = t.parent.GetComponent<UIScrollList>();
				if (list != null)
				{
					item = o;
					return list;
				}
			}
		}
		return null;
	}

	internal virtual void OnPress(POINTER_INFO ptr)
	{
		IUIListObject item;
		listOwner = FindList(out item);
		bListDragged = false;
		if (listOwner != null)
		{
			listOwner.PressItem(ptr);
		}
	}

	internal virtual void OnDrag(POINTER_INFO ptr)
	{
		if (listOwner != null && listOwner.DragItem(ptr))
		{
			bListDragged = true;
		}
	}

	// bOver: the pointer was released over this control. A press that scrolled its list clicks nothing.
	internal virtual void OnRelease(POINTER_INFO ptr, bool bOver)
	{
		UIScrollList list = listOwner;
		listOwner = null;
		if (bOver && !bListDragged && TakesInput)
		{
			OnClick();
			IUIListObject item;
			list = FindList(out item);
			if (list != null)
			{
				list.ItemClicked(item, this);
			}
		}
	}

	protected virtual void OnClick()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
	}
}
