/*
 * Makes bait from a set of fish through the server. Process finds or creates the single object
 * named MakeFishBitePacket and calls RequestPacket, which stores the caller's lists and calls the
 * inherited Request with requestFishBite_Make. Once connected, that sends one MakeBait per fish
 * and records how many were sent. ServerEventHandler adds up the returned item id and count pairs.
 * When as many successes have arrived as were sent, it builds a result panel with one line per
 * known bait item. Touching the OK button destroys the object, and OnDestroy removes the panel and
 * the touch delegate that Awake registered.
 */
using System.Collections.Generic;
using System.Linq;
using ElmeMex.Game.BigFish2;
using UnityEngine;

public class MakeFishBitePacket : BFPacketHandler
{
    /// <summary>
    /// Created by ShowMakeBait and destroyed by CloseDialog. TouchBegin ignores touches while it is
    /// null.
    /// </summary>
    PlayObjectPanel		playObjectRootPanel;
    /// <summary>
    /// Set to the number of fish at send time. recvPacketCount counts successful MAKE_BAIT replies
    /// against it.
    /// </summary>
    int sendPacketCount = 0;
    int recvPacketCount = 0;

    GUIHelperWindow		makeBaitWindow;
    SETextMesh_Play		makeBaitTitle;
    SETextMesh_Play[]	makeBaitStrings;
    SpritePlay			sprMakeBaitResultOK;
    /// <summary>
    /// Replaced in RequestPacket by the caller's own list objects. When CloseFishBaitWindow clears
    /// these lists it also clears the caller's lists.
    /// </summary>
    List<byte>          listAquariumNumIndex = new List<byte>();
    List<ulong>         listFishSN = new List<ulong>();//aci fish serialnumber

    /// <summary>
    /// Counts are bytes, so a total above 255 wraps modulo 256 in the default unchecked context.
    /// </summary>
    Dictionary<uint, byte>  dicGetBaitItems = new Dictionary<uint, byte>();          //얻어낸 아이템 리스트 {아이템ID, 아이템 갯수}
    /// <summary>
    /// Filled in Awake by SetBaitItemToString. Only item ids found here get a line on the result
    /// panel.
    /// </summary>
    Dictionary<uint, uint>  dicBaitItemToStringID = new Dictionary<uint, uint>();    //아이템에 해당하는 문자열 아이디

    //-------------------------------------------------------------------------
    public static void Process(List<byte> listAquariumNumIndex_, List<ulong> listFishSN_)
    {
        MakeFishBitePacket makeFishBitePacket = null;;

        // Any object with this name is reused, and that object is expected to carry this
        // component.
        GameObject findMakeFishBitePacket = GameObject.Find("MakeFishBitePacket");

        if(findMakeFishBitePacket == null)
        {
            findMakeFishBitePacket = new GameObject("MakeFishBitePacket");
            makeFishBitePacket = findMakeFishBitePacket.AddComponent<MakeFishBitePacket>();
        }
        else
        {
            makeFishBitePacket = findMakeFishBitePacket.GetComponent<MakeFishBitePacket>();
        }

        makeFishBitePacket.RequestPacket(listAquariumNumIndex_, listFishSN_);
    }

    //-------------------------------------------------------------------------
    private void RequestPacket(List<byte> aquariumNumIndex_, List<ulong> fishSN_)
    {
        listAquariumNumIndex = aquariumNumIndex_;
        listFishSN = fishSN_;

        // Totals from an earlier run are cleared, but the item-to-string map is kept.
        dicGetBaitItems.Clear();
        Request(requestFishBite_Make);
    }

    private bool requestFishBite_Make(bool bConnect)
    {
        if(bConnect)
        {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.MAKE_BAIT);

            // Counts are reset for each run. With an empty fish list nothing is sent.
            sendPacketCount = listFishSN.Count;
            recvPacketCount = 0;

            for(int iCnt = 0 ; iCnt < listFishSN.Count ; ++iCnt)
            {
                // The two lists are paired by position, so the index list must be at least as long
                // as the fish list.
                BFProxyServer.shared.Server.AquariumBox.MakeBait(listAquariumNumIndex[iCnt], listFishSN[iCnt]);
            }

            return true;
        }
        else
        {
            // Connection failed: an error dialog is shown, and time-machine scrolling and the fish
            // bait state are restored.
            GUIGlobalDialog.Create_Confirm().Show(401060290u);
            if ( GUITimeMachine.shared != null)
            {
                GUITimeMachine.shared.SetScrollControlState(true);
            }
            if ( AquariumFishInfo.shared != null)
            {
                AquariumFishInfo.shared.SetFishBaitState(false);
            }
        }

        return false;
    }

    protected override void ServerEventHandler(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        // The base handler runs first. bWaitingResponse is inherited from the base class.
        base.ServerEventHandler(code, retCode, param1, param2);

        switch (code)
        {
            case NOTIFY_EVENT_CODE.MAKE_BAIT:
                {
                    // Success needs retCode 0 and both params. The params are unboxed as uint and
                    // byte, so any other boxed type throws InvalidCastException.
                    if (retCode == 0 && param1 != null && param2 != null)
                    {
                        if(dicGetBaitItems.ContainsKey((uint)param1))
                            dicGetBaitItems[(uint)param1] += (byte)param2;
                        else
                            dicGetBaitItems.Add((uint)param1, (byte)param2);

                        recvPacketCount++;

                        // Example: for 3 fish, sendPacketCount is 3 and the panel is built on the
                        // third success. The bWaitingResponse check keeps ShowMakeBait to a single
                        // call.
                        if(sendPacketCount <= recvPacketCount)
                        {
                            if (bWaitingResponse == false)
                                return;
                            bWaitingResponse = false;

                            ShowMakeBait();
                        }
                    }
                    else
                    {
                        // The first failure ends the wait. Later replies still arrive, but they
                        // return early at the bWaitingResponse checks.
                        if (bWaitingResponse == false)
                            return;
                        bWaitingResponse = false;

                        GUIGlobalDialog.Create_Confirm().Show(401060290u);
                        if ( GUITimeMachine.shared != null)
                        {
                            GUITimeMachine.shared.SetScrollControlState(true);
                        }
                        if ( AquariumFishInfo.shared != null)
                        {
                            AquariumFishInfo.shared.SetFishBaitState(false);
                        }
                    }
                }
                break;

            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
                // On a disconnect during the wait, the same close-out runs with whatever lists are
                // stored.
                if (bWaitingResponse == true)
                {
                    CloseFishBaitWindow();
                }

                bWaitingResponse = false;
                break;
        }
    }

    private void ShowMakeBait()
    {
        // The panel is parented to the current GUI object. It is placed at BF2Screen.center,
        // except under the root GUI where it stays at zero.
        PlayObjectBase currPlayObject = BF2Global.shared.GetCurrentGUICustum();
        Vector2 vPanelPos = Vector2.zero;

        if(currPlayObject != PlayObjectRootGUI.shared)
        {
            vPanelPos = BF2Screen.center;
        }

        playObjectRootPanel = PlayObjectPanel.CreatePanel(currPlayObject, "MakeFishBitePacket");
        playObjectRootPanel.SetPosition(vPanelPos);

        makeBaitWindow = new GUIHelperWindow(playObjectRootPanel, Vector2.zero, 520f, 200f);

        //먹이를 모두 만들었습니다
        makeBaitTitle = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 404060170);
        makeBaitTitle.SetCenterAlignment();
        makeBaitTitle.SetPosition(0, -86f);

        //버튼
        sprMakeBaitResultOK = GUIHelperClass.CreateButton(playObjectRootPanel, enGUI_GLOBAL_DIALOG_BTN.YES, 401010010);
        sprMakeBaitResultOK.SetPosition(0f, 80f);

        // Sized to all received item ids. Slots beyond the mapped ids stay null.
        makeBaitStrings = new SETextMesh_Play[dicGetBaitItems.Count];
        BF2TableElementString tableTextMeshInfo = BF2Table.shared.GetElement_STRING(404020080);

        // Lines are spaced one font size apart and centred on y -12. Example: with 3 items and a
        // font size of 20, fStartY is -12 + 2 * -10 = -32, so the lines sit at -32, -12 and 8.
        float fStartY = -12 + ((dicGetBaitItems.Count - 1) * (-tableTextMeshInfo.fontSize / 2));
        List<uint> tmpKeyToDivisionKeysList = dicGetBaitItems.Keys.ToList<uint>();
        // Sorting by item id keeps the line order stable between runs.
        tmpKeyToDivisionKeysList.Sort();

        uint makeBaitStringCnt = 0;
        foreach(uint key in tmpKeyToDivisionKeysList)
        {
            if(dicBaitItemToStringID.ContainsKey(key))
            {
                makeBaitStrings[makeBaitStringCnt] = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, dicBaitItemToStringID[key]);
                // The received count is filled into format slot 0 of the table string.
                makeBaitStrings[makeBaitStringCnt].textMesh.SetAppendFormatInTable(0, dicGetBaitItems[key]);
                makeBaitStrings[makeBaitStringCnt].SetPosition(0, fStartY + (makeBaitStringCnt * tableTextMeshInfo.fontSize));

                makeBaitStrings[makeBaitStringCnt].SetCenterAlignment();
                makeBaitStringCnt++;
            }
        }

        // Runs as soon as the panel is built. The panel itself stays until the OK button is
        // touched.
        CloseFishBaitWindow();
    }

    private void CloseFishBaitWindow()
    {
        if(AquariumFishInfo.shared != null)
        {
            AquariumFishInfo.shared.CreateJURASSICBiteResult();
        }

        if(GUITimeMachine.shared != null)
        {
            // Both lists are cleared only when the time machine exists to receive them.
            GUITimeMachine.shared.MakeFishBitePacketEnd(listAquariumNumIndex, listFishSN);
            listAquariumNumIndex.Clear();
            listFishSN.Clear();
        }
    }

    //-------------------------------------------------------------------------
    private bool touchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // Before the result panel exists, touches are not consumed.
        if(sprMakeBaitResultOK == null || playObjectRootPanel == null)
            return false;

        SERect boundaryRect;		// 보더체크
        sprMakeBaitResultOK.GetBoundaryRect(out boundaryRect);

        if(playObjectRootPanel.parentPlayObject == PlayObjectRootGUI.shared)	// 루트 객체 밑에 있으면 중심을 바꾼다.
        {
            boundaryRect.SetRect(boundaryRect.left + 480f, boundaryRect.top + 320f, boundaryRect.right + 480f, boundaryRect.bottom + 320f);
        }

        // A hit plays the button sound and destroys the whole GameObject, which runs the OnDestroy
        // cleanup, and the touch is consumed.
        if(boundaryRect.PtInRect(touch.GetLTScreenPositionRate()) == true)
        {
            BF2Sound.PlayButtonPush();

            DestroyImmediate(gameObject);
            return true;
        }

        return false;
    }
    //-------------------------------------------------------------------------
    void CloseDialog()
    {
        if(playObjectRootPanel != null)
        {
            playObjectRootPanel.Destroy();
            playObjectRootPanel = null;
        }
    }

    //----------------------------------
    void SetBaitItemToString()
    {
        dicBaitItemToStringID.Clear();
        // Maps item ids to the string table ids used for each result line.
        dicBaitItemToStringID.Add(503040040u, 404020080u);
        dicBaitItemToStringID.Add(503040050u, 404020090u);
        dicBaitItemToStringID.Add(503040060u, 404020100u);
    }

    //-------------------------------------------------------------------------
    void Awake()
    {
        base.Awake();

        SetBaitItemToString();

        // Registered under key -69995, the same key OnDestroy uses to remove it.
        InputControl.shared.ADD_DelegateMethod(touchBegin, null, null, -69995);
    }

    //-------------------------------------------------------------------------
    void OnDestroy()
    {
        // During application quit the base cleanup, panel removal and delegate removal are all
        // skipped.
        if(BF2Global.bOnApplicationQuit == true)
            return;

        base.OnDestroy();

        CloseDialog();

        InputControl.shared.DEL_DelegateMethod(-69995);
    }
}
