/*
 * Builds one page of the inventory grid: 12 slots in 3 rows of 4, filled from row tabNumber of the
 * user's inventory item table. Slots holding an item with table item info get an icon, a count
 * text and an enchant text when enchanted. Other slots get a null icon and a hidden count text.
 * ActiveTab and InActiveTab show or hide all slots together, and Clear releases them.
 */
using UnityEngine;

public class GUIInventory_Tab
{
    int tabIndexNumber;
    public InventoryItemSlot[] invenSlots = new InventoryItemSlot[12];

    public GUIInventory_Tab(PlayObjectBase parentBase, int tabNumber)
	{
        tabIndexNumber = tabNumber;

        // 인벤토리 아이템을 세팅
        UserInvenItem[,] invenItems = UserInventoryInfo.shared.GetInvenInfoItemTabs();
        BF2TableElement tableElement = null;

        for (int i = 0; i < 12; i++)
        {
            // 0 ~ 11 slot 인벤토리
            invenSlots[i] = new InventoryItemSlot();
            // Set receives the item from the grid even when the slot will be treated as empty, so
            // the slot keeps that item's data.
            invenSlots[i].Set(invenItems[tabNumber, i]);

            // 인벤 슬롯에 아이템이 비어있으면 null 로 채워지고, 비어있지 않으면 아이템을 만든다.
            tableElement = BF2Table.shared.GetElement(invenItems[tabNumber, i].id);
            if (tableElement != null && tableElement.ItemInfo != null)
            {
                // The column is i % 4 and the row is i / 4, each step 72 units. For example, slot
                // 5 sits at column 1, row 1, giving (130, -66).
                invenSlots[i].sprIcon.SetPosition(new Vector2(58f + ((i % 4) * 72f), -138f + ((i / 4) * 72f)));
                invenSlots[i].sprIcon.SetScale(GUIInventory_Tabs.IconScale, GUIInventory_Tabs.IconScale);

                // 갯수 표시
                invenSlots[i].txtCount = SETextMesh_Play.CreateTextMeshPlay(parentBase, 405050020u);
                invenSlots[i].txtCount.SetRightCenterAlignment();
                // The count text sits 28 right and 18 above the icon; for slot 5 that is (158,
                // -84).
                invenSlots[i].txtCount.SetPosition(new Vector2(86f + ((i % 4) * 72f), -156f + ((i / 4) * 72f)));
                // Items that cannot be spent start with their count hidden; Show brings it back.
                invenSlots[i].txtCount.textMesh.SetText(invenSlots[i].GetCount().ToString());
                if (tableElement.ItemInfo.IsSpendAble == false)
                {
                    invenSlots[i].txtCount.InActive();
                }

                // 업그레이드 수치 표시
                if (invenItems[tabNumber, i].enchantCount > 0)
                {
                    invenSlots[i].txtEnchant = SETextMesh_Play.CreateTextMeshPlay(parentBase, 405020090u);
                    invenSlots[i].txtEnchant.SetRightCenterAlignment();
                    invenSlots[i].txtEnchant.SetPosition(new Vector2(86f + ((i % 4) * 72f), -116f + ((i / 4) * 72f)));
                    invenSlots[i].txtEnchant.textMesh.SetAppendFormatInTable(0, invenItems[tabNumber, i].enchantCount);
                }
            }
            else
            {
                // Empty slots still get a count text, hidden, so every slot has a txtCount even
                // without an icon.
                invenSlots[i].sprIcon = null;
                invenSlots[i].txtCount = SETextMesh_Play.CreateTextMeshPlay(parentBase, 405050020u);
                invenSlots[i].txtCount.SetRightCenterAlignment();
                invenSlots[i].txtCount.SetPosition(new Vector2(86f + ((i % 4) * 72f), -156f + ((i / 4) * 72f)));
                invenSlots[i].txtCount.InActive();
                invenSlots[i].txtEnchant = null;
            }
        }
	}

    public InventoryItemSlot GetInventorySlot(int slotIdx)
    {
        return invenSlots[slotIdx];
    }

    public void ActiveTab()
    {
        foreach (InventoryItemSlot itemSlot  in invenSlots)
        {
            if (itemSlot != null)
            {
                itemSlot.Show();
            }
        }
    }

    public void InActiveTab()
    {
        foreach (InventoryItemSlot itemSlot in invenSlots)
        {
            if (itemSlot != null)
            {
                itemSlot.Hide();
            }
        }
    }

    public void Clear()
    {
        foreach (InventoryItemSlot slot in invenSlots)
        {
            // Calls Clear on every entry without a null check, relying on the constructor having
            // filled all 12 slots.
            slot.Clear();
        }
    }
}
