// Stands in for EZ GUI's UIScrollList: keeps its items in order as children (on its layer), lays them
// out one after another along its orientation inside viewableArea (centred on the list), scrolls them
// (ScrollPosition 0..1, by call or by dragging an item further than dragThreshold pixels), and on a
// click on an item or a control in one records SelectedItem and LastClickedControl and calls
// methodToInvokeOnSelect on scriptWithMethodToInvoke. Items outside viewableArea take no clicks.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public enum ORIENTATION
	{
		HORIZONTAL,
		VERTICAL
	}

	// Where the items sit when they fill less than viewableArea.
	public enum ALIGNMENT
	{
		LEFT_TOP,
		CENTER,
		RIGHT_BOTTOM
	}

	public ORIENTATION orientation = ORIENTATION.HORIZONTAL;
	public ALIGNMENT alignment = ALIGNMENT.CENTER;
	public Vector2 viewableArea;
	public float itemSpacing;
	public bool spacingAtEnds = true;
	public bool snap;
	public bool activateWhenAdding = true;
	public float dragThreshold = 8f;
	public Camera renderCamera;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect = "";

	private readonly List<IUIListObject> listItems = new List<IUIListObject>();
	private float fScrollPos;
	private IUIListObject selectedItem;
	private IUIObject lastClicked;
	private bool bDragging;
	private float fPressScroll;
	private Vector3 vPressWorld;

	public int Count
	{
		get { return listItems.Count; }
	}

	public float ScrollPosition
	{
		get { return fScrollPos; }
	}

	public IUIListObject SelectedItem
	{
		get { return selectedItem; }
	}

	public IUIObject LastClickedControl
	{
		get { return lastClicked; }
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= listItems.Count)
		{
			return null;
		}
		return listItems[index];
	}

	public void AddItem(GameObject itemGO)
	{
		InsertItem((IUIListObject)itemGO.GetComponent(typeof(IUIListObject)), listItems.Count);
	}

	public void InsertItem(IUIListObject item, int index)
	{
		Vector3 vLocal = item.transform.localPosition;
		item.transform.parent = transform;
		SetLayer(item.transform, gameObject.layer);
		item.transform.localPosition = new Vector3(0f, 0f, vLocal.z);
		if (activateWhenAdding)
		{
			item.gameObject.SetActive(true);
		}
		listItems.Insert(Mathf.Clamp(index, 0, listItems.Count), item);
		Layout();
	}

	// An item is drawn and touched on its list's layer.
	private static void SetLayer(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t)
		{
			SetLayer(child, layer);
		}
	}

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= listItems.Count)
		{
			return;
		}
		IUIListObject item = listItems[index];
		listItems.RemoveAt(index);
		Drop(item, destroy);
		Layout();
	}

	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in listItems)
		{
			Drop(item, destroy);
		}
		listItems.Clear();
		Layout();
	}

	// Empties the list and starts it over: scrolled to the start, nothing selected or clicked.
	public void ClearListAndInit()
	{
		ClearList(true);
		fScrollPos = 0f;
		selectedItem = null;
		lastClicked = null;
		bDragging = false;
	}

	public void ScrollListTo(float pos)
	{
		fScrollPos = Mathf.Clamp01(pos);
		Layout();
	}

	// Scrolls on by delta from where the list is.
	public void ScrollListTo_Auto(float delta)
	{
		ScrollListTo(fScrollPos + delta);
	}

	private void Drop(IUIListObject item, bool destroy)
	{
		if (item == selectedItem)
		{
			selectedItem = null;
		}
		if (item.gameObject == null)
		{
			return;
		}
		if (destroy)
		{
			Destroy(item.gameObject);
		}
		else
		{
			item.transform.parent = null;
		}
	}

	private bool Horizontal
	{
		get { return orientation == ORIENTATION.HORIZONTAL; }
	}

	private float ViewLength
	{
		get { return Horizontal ? viewableArea.x : viewableArea.y; }
	}

	// The item's extent along the list from its origin (x rightwards, or y upwards): a list item's
	// size, or the span of the controls under a container.
	private void Extent(IUIListObject item, out float fMin, out float fMax)
	{
		AutoSpriteControlBase ctrl = item as AutoSpriteControlBase;
		if (ctrl != null)
		{
			fMax = (Horizontal ? ctrl.width : ctrl.height) * 0.5f;
			fMin = -fMax;
			return;
		}
		fMin = float.MaxValue;
		fMax = float.MinValue;
		Span(item.transform, item.transform.position, ref fMin, ref fMax);
		if (fMax < fMin)
		{
			fMin = fMax = 0f;
		}
	}

	private float Length(IUIListObject item)
	{
		float fMin, fMax;
		Extent(item, out fMin, out fMax);
		return fMax - fMin;
	}

	private void Span(Transform t, Vector3 vOrigin, ref float fMin, ref float fMax)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			AutoSpriteControlBase ctrl = child.GetComponent<AutoSpriteControlBase>();
			if (ctrl != null)
			{
				float fCentre = Horizontal ? child.position.x - vOrigin.x : child.position.y - vOrigin.y;
				float fHalf = (Horizontal ? ctrl.width : ctrl.height) * 0.5f;
				fMin = Mathf.Min(fMin, fCentre - fHalf);
				fMax = Mathf.Max(fMax, fCentre + fHalf);
			}
			Span(child, vOrigin, ref fMin, ref fMax);
		}
	}

	private float ContentLength()
	{
		float fLen = 0f;
		for (int i = 0; i < listItems.Count; i++)
		{
			fLen += Length(listItems[i]) + (i > 0 ? itemSpacing : 0f);
		}
		if (spacingAtEnds && listItems.Count > 0)
		{
			fLen += itemSpacing * 2f;
		}
		return fLen;
	}

	private float ScrollRange
	{
		get { return Mathf.Max(0f, ContentLength() - ViewLength); }
	}

	// Numbers the items and places them one after another from the start (left, or top) of viewableArea.
	private void Layout()
	{
		float fContent = ContentLength();
		float fStart = 0f;
		if (fContent < ViewLength)
		{
			if (alignment == ALIGNMENT.CENTER)
			{
				fStart = (ViewLength - fContent) * 0.5f;
			}
			else if (alignment == ALIGNMENT.RIGHT_BOTTOM)
			{
				fStart = ViewLength - fContent;
			}
		}
		float fCursor = fStart - fScrollPos * ScrollRange + (spacingAtEnds ? itemSpacing : 0f);
		for (int i = 0; i < listItems.Count; i++)
		{
			IUIListObject item = listItems[i];
			item.Index = i;
			float fMin, fMax;
			Extent(item, out fMin, out fMax);
			float fZ = item.transform.localPosition.z;
			if (Horizontal)
			{
				item.transform.localPosition = new Vector3(fCursor - fMin - ViewLength * 0.5f, 0f, fZ);
			}
			else
			{
				item.transform.localPosition = new Vector3(0f, ViewLength * 0.5f - fCursor - fMax, fZ);
			}
			fCursor += fMax - fMin + itemSpacing;
		}
	}

	// True when a world point lies inside viewableArea.
	internal bool InView(Vector3 vWorld)
	{
		Vector3 vCentre = transform.position;
		return Mathf.Abs(vWorld.x - vCentre.x) <= viewableArea.x * 0.5f && Mathf.Abs(vWorld.y - vCentre.y) <= viewableArea.y * 0.5f;
	}

	internal void PressItem(POINTER_INFO ptr)
	{
		bDragging = false;
		fPressScroll = fScrollPos;
		vPressWorld = PlanePoint(ptr.ray);
	}

	// Scrolls with the pointer once it has moved past dragThreshold; true while dragging.
	internal bool DragItem(POINTER_INFO ptr)
	{
		Vector3 vMoved = ptr.devicePos - ptr.origPos;
		if (!bDragging && Mathf.Abs(Horizontal ? vMoved.x : vMoved.y) > dragThreshold)
		{
			bDragging = true;
		}
		if (bDragging && ScrollRange > 0f)
		{
			Vector3 vWorld = PlanePoint(ptr.ray) - vPressWorld;
			// Dragging left, or up, brings the later items in.
			float fDelta = Horizontal ? -vWorld.x : vWorld.y;
			ScrollListTo(fPressScroll + fDelta / ScrollRange);
		}
		return bDragging;
	}

	// Where the ray meets the list's plane.
	private Vector3 PlanePoint(Ray ray)
	{
		if (Mathf.Abs(ray.direction.z) < 1e-6f)
		{
			return ray.origin;
		}
		return ray.GetPoint((transform.position.z - ray.origin.z) / ray.direction.z);
	}

	internal void ItemClicked(IUIListObject item, IUIObject control)
	{
		selectedItem = item;
		lastClicked = control;
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvokeOnSelect))
		{
			scriptWithMethodToInvoke.Invoke(methodToInvokeOnSelect, 0f);
		}
	}
}
