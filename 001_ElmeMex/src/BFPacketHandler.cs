/*
 * Base component for a single server request. A subclass supplies a send delegate that is told
 * whether a connection is usable and returns true when a packet went out and a reply is awaited.
 * When that happens, bWaitingResponse is set and the delegate is kept in
 * delegateSendPacket_Called. Awake registers ServerEventHandler with BFProxyServer at handleOrder
 * and OnDestroy removes it, so BFProxyServer.shared must exist before any handler wakes.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class BFPacketHandler : MonoBehaviour
{
    protected DoSendPacketDelegate delegateSendPacket_Called;
    protected bool bWaitingResponse;

    /// <summary>
    /// Lower values are called first by BFProxyServer. Equal values keep their registration order.
    /// It is read in base.Awake, so a subclass must set it before that call.
    /// </summary>
    protected int handleOrder = 0;

    protected virtual void Awake()
    {
        BFProxyServer.shared.AddServerHandler(ServerEventHandler, handleOrder);
    }

    private DoSendPacketDelegate delegateSendPacket;

    /// <summary>
    /// Never initializes or logs in: the delegate runs once, with true only if the server is
    /// already initialized and logged in.
    /// </summary>
    protected virtual bool RequestIfLogin(DoSendPacketDelegate delegateSendPacket_)
    {
        if (delegateSendPacket_ == null) {
            return false;
        }

        delegateSendPacket = delegateSendPacket_;

        bool bRet = false;
        if (BFProxyServer.shared.Server.IsInitialized && BFProxyServer.shared.Server.IsLogin)
        {
            CallDelegate(true);
            bRet = true;
        }
        else
        {
            CallDelegate(false);
            bRet = false;
        }

        return bRet;

    }

    /// <summary>
    /// For requests that need no login. If Initialize fails, the delegate gets false and false is
    /// returned; otherwise the delegate's return value is the result. delegateSendPacket stays
    /// unset, so a later disconnect does not call this delegate.
    /// </summary>
    protected virtual bool RequestNotLogin(DoSendPacketDelegate delegateSendPacket_)
	{
        if (delegateSendPacket_ == null) {
            return false;
        }

        if (BFProxyServer.shared.Server.IsInitialized) {
            bWaitingResponse = delegateSendPacket_(true);
            if (bWaitingResponse)
                delegateSendPacket_Called = delegateSendPacket_;

            return bWaitingResponse;
        } 
            
        if (!BFProxyServer.shared.Initialize()) {
            delegateSendPacket_(false);

            return false;
        }
        
        bool bRet = delegateSendPacket_(true);

        if ( bRet == true ) {
            bWaitingResponse = bRet;
            if ( bWaitingResponse == true )
                delegateSendPacket_Called = delegateSendPacket_;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the delegate ran at once on a live, logged-in server. A missing login
    /// starts GUIGlobalLoginCheck and returns false, and LoginCheckResult later calls the stored
    /// delegate with the outcome. An initialization failure calls it with false immediately.
    /// </summary>
    protected virtual bool Request(DoSendPacketDelegate delegateSendPacket_)
    {
        if (delegateSendPacket_ == null) {
            return false;
        }

        delegateSendPacket = delegateSendPacket_;

        if (BFProxyServer.shared.Server.IsInitialized && BFProxyServer.shared.Server.IsLogin)
        {
            CallDelegate(true);
            return true;
        }
        else
        {
            if (!BFProxyServer.shared.Server.IsInitialized && !BFProxyServer.shared.Initialize())
            {
                CallDelegate(false);
                return false;
            }

            if (!BFProxyServer.shared.Server.IsLogin)
            {
                GUIGlobalLoginCheck.LoginCheck(LoginCheckResult);
            }
        }

        return false;
    }

    private void LoginCheckResult(bool bResult)
    {
        if (bResult)
        {
            CallDelegate(true);
        }
        else
        {
            CallDelegate(false);
        }
    }

    /// <summary>
    /// Clearing delegateSendPacket afterwards makes each stored delegate run at most once, even if
    /// a disconnect or login result arrives later.
    /// </summary>
    private void CallDelegate(bool bConnect)
    {
        if (delegateSendPacket == null)
            return;

        bool bRet = delegateSendPacket(bConnect);

        if ( bRet == true ) {
            bWaitingResponse = true;
            if ( bWaitingResponse == true )
                delegateSendPacket_Called = delegateSendPacket;
        }

        delegateSendPacket = null;
    }

    protected virtual void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {

        switch (code) {
            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
                CallDelegate(false);
                break;
        }
    }

    bool RetryNotLogin()
    {
        RequestNotLogin(delegateSendPacket_Retry);

        return true;
    }
    void GLSLoaderResult(bool bResult)
    {
        GUIGlobalWaitingServerResponse.Shared().PopResponse(enCUSTUM_RESPONSE_ID.GLS);
        GUIGlobalDialog.Create_YesNo(RetryNotLogin, delegateDialog_Btn).Show(401070200u);
    }

    DoSendPacketDelegate delegateSendPacket_Retry;
    DelegateMethod_Dialog_Btn delegateDialog_Btn;
    /// <summary>
    /// If GLS data is not loaded yet, it is first loaded behind a waiting indicator.
    /// GLSLoaderResult then shows the same dialog whatever the load result was. Choosing yes
    /// resends through RequestNotLogin.
    /// </summary>
    public void OpenRetryDialogNotLogin(DoSendPacketDelegate delegateSendPacket, DelegateMethod_Dialog_Btn btn)
    {
        this.delegateSendPacket_Retry = delegateSendPacket;
        this.delegateDialog_Btn = btn;
        if ( GLSLoader.shared != null && GLSLoader.shared.bResult == true) {
            GUIGlobalDialog.Create_YesNo(RetryNotLogin, delegateDialog_Btn).Show(401070200u);
        }
        else {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(enCUSTUM_RESPONSE_ID.GLS);
            GLSLoader.LoadGLS_Async(GLSLoaderResult);
        }
    }

    bool Retry()
    {
        Request(delegateSendPacket_Retry);

        return true;
    }

    public delegate bool DoSendPacketDelegate(bool bConnected);

    /// <summary>
    /// Choosing yes resends through Request, which may initialize and log in again.
    /// </summary>
    public void OpenRetryDialog(DoSendPacketDelegate delegateSendPacket, DelegateMethod_Dialog_Btn btn = null)
    {
        this.delegateSendPacket_Retry = delegateSendPacket;
        GUIGlobalDialog.Create_YesNo(Retry, btn).Show(401070200u);
    }

    protected virtual void OnDestroy()
    {
        BFProxyServer.shared.DelServerHandler(ServerEventHandler);
    }
}
