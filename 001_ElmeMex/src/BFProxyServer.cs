/*
 * Wraps the ProxyServer singleton in a persistent Unity component that initializes it from GLS
 * data and passes its notifications to registered handlers on the main thread. ServerEventHandler,
 * which ProxyServer calls, only queues a notification under m_lock. FixedUpdate snapshots the
 * queue, pops the waiting indicator for each code, calls every handler in handleOrder order, and
 * removes only what it delivered. Config bytes returned by Uninitialize are saved to a file under
 * persistentDataPath and given back on the next Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;
using System.IO;

/// <summary>
/// Holds the arguments ProxyServer passed so they can be replayed later in FixedUpdate.
/// </summary>
public class BFProxyServerNotify
{
    public NOTIFY_EVENT_CODE code;
    public uint retCode;
    public object param1;
    public object param2;
}

/// <summary>
/// Pairs a handler with the order key that AddServerHandler sorts by.
/// </summary>
public class BFProxyServerNotify_HandlerInfo
{
    public int handleOrder;
    public ServerEventHandler handler;

    public BFProxyServerNotify_HandlerInfo(int handleOrder_, ServerEventHandler handler_)
    {
        handleOrder = handleOrder_;
        handler = handler_;
    }
}

public class BFProxyServer : MonoBehaviour
{
    public static BFProxyServer shared = null;
    public bool bOfflineTest = false;
    
    string serverWhere = "server2"; string serverWhere_Test = "server2";
    
    int methodTimeout = 5000;
    int keepAliveInternal = 60000;

    public ProxyServer Server
    {
        get { return server; }
    }

    private ProxyServer server;
    private bool bLogHandlerAdded = false;

    string GetConfigDataFilePath()
    {
        return Application.persistentDataPath + "/_s_temp";
    }

    void Awake()
    {
        shared = this;

        server = ProxyServer.Instance;

        server.NotifyHandler = ServerEventHandler;

        // Server log output reaches the Unity console only in the editor or a non-commercial
        // build.
        if (Application.isEditor || BF2Global.shared.isCommercial() == false) {
            server.LogHandler = ServerLogHandler;
            bLogHandlerAdded = true;
        }

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Requires GLSLoader to have loaded with a successful result, because the server address comes
    /// from its XML. Returns true at once if the server is already initialized, and false when
    /// bOfflineTest is set. Commercial builds look up serverWhere and others look up
    /// serverWhere_Test.
    /// </summary>
    public bool Initialize()
    {
        if (GLSLoader.shared == null)
            return false;

        if ( GLSLoader.shared.bResult == false )
            return false;
        
        if (server.IsInitialized)
            return true;

        if (bOfflineTest == true)
            return false;

        string serverIP;
        int serverPort;
        if( BF2Global.shared.isCommercial() ) {
            if ( GLSLoader.shared.GetServerAddress(serverWhere, out serverIP, out serverPort) == false )
                return false;
        }
        else {
            if ( GLSLoader.shared.GetServerAddress(serverWhere_Test, out serverIP, out serverPort) == false )
                return false;
        }

        // The build type comes first, with PAID replacing COMERCIAL when both apply. Then one
        // market flag is ORed in, and the value is narrowed to a byte for ProxyServer.Initialize.
        int productVer = 0;
        if ( BF2Global.shared.isCommercial() ) productVer = (int)ProductVersion.COMERCIAL;
        if ( BF2Global.shared.isPaidVersion() ) productVer = (int)ProductVersion.PAID;

        if( BF2Global.serviceMarket == enSERVICE_MARKET.OLLEH ) {
            productVer = productVer | (int)ProductVersion.OLLEH_SERVICE;
            Debug.Log ("productVersion Set Olleh");
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.GOOGLE ) {
            productVer = productVer | (int)ProductVersion.GOOGLE_SERVICE;
            Debug.Log ("productVersion Set Google");
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.APPSTORE ) {
            productVer = productVer | (int)ProductVersion.APPLE_SERVICE;
            Debug.Log ("productVersion Set AppStore");
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.TSTORE ) {
            productVer = productVer | (int)ProductVersion.TSTORE_SERVICE;
            Debug.Log ("productVersion Set TStore");
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.NSTORE ) {
            productVer = productVer | (int)ProductVersion.NSTORE_SERVICE;
            Debug.Log ("productVersion Set NStore");
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.LGUSTORE ) {
            productVer = productVer | (int)ProductVersion.LGUSTORE_SERVICE;
            Debug.Log ("productVersion Set LGUStore");
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.FACEBOOK ) {
            productVer = productVer | (int)ProductVersion.FACEBOOK_CANVAS;
            Debug.Log ("productVersion Set Cavnas App");
        }

        // Any non-zero code is logged with the address and treated as failure. ReadConfigData
        // passes null when no saved config exists.
        uint errCode = server.Initialize(serverIP, serverPort, methodTimeout, keepAliveInternal, (byte)productVer, ReadConfigData());

        if (errCode != 0u)
        {
            Debug.LogError("ProxyServer Initialize Error. ErrCode = " + errCode + ", ip = " + serverIP + ", port = " + serverPort);
            return false;
        }
        else
        {
            Debug.Log("ProxyServer Initialize Success");
        }

        return true;
    }

    List<BFProxyServerNotify_HandlerInfo> listEventHanlder = new List<BFProxyServerNotify_HandlerInfo>();
    /// <summary>
    /// Inserts before the first entry with a greater order, so the list stays ascending and equal
    /// orders stay in insertion order. For example, with orders 0, 0, 5, adding 0 lands at index 2.
    /// </summary>
    public void AddServerHandler(ServerEventHandler eventHandler, int handleOrder)
    {
        int count = 0;
        for (count = 0; count < listEventHanlder.Count; ++count) {
            if(listEventHanlder[count].handleOrder > handleOrder)
                break;
        }

        listEventHanlder.Insert(count, new BFProxyServerNotify_HandlerInfo(handleOrder, eventHandler));
    }
    /// <summary>
    /// Removes only the first match, so a handler added twice needs two removals.
    /// </summary>
    public void DelServerHandler(ServerEventHandler eventHandler)
    {
        for (int count = 0; count < listEventHanlder.Count; ++count) {
            if(listEventHanlder[count].handler == eventHandler) {
                listEventHanlder.RemoveAt(count);
                break;
            }
        }
    }

    void ServerLogHandler(string message)
    {
        Debug.Log("ServerLog ------------------ " + message);
	}

    void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        BFProxyServerNotify notify = new BFProxyServerNotify();
        notify.code = code;
        notify.retCode = retCode;
        notify.param1 = param1;
        notify.param2 = param2;

        lock (m_lock) {
            listNotify.Add(notify);
        }
    }

    List<BFProxyServerNotify> listNotify = new List<BFProxyServerNotify>();
    object m_lock = new object();
    /// <summary>
    /// The handler list is copied so handlers that remove themselves while running do not disturb
    /// the loop. Notifications queued by another thread during delivery survive, because
    /// RemoveRange drops only the first arrayNotify.Length entries.
    /// </summary>
    void FixedUpdate()
    {
        BFProxyServerNotify_HandlerInfo[] arrayHandlerInfo = listEventHanlder.ToArray();

        BFProxyServerNotify[] arrayNotify = null;
        lock (m_lock) {
            arrayNotify = listNotify.ToArray();
        }

        foreach (BFProxyServerNotify notify in arrayNotify) {
            GUIGlobalWaitingServerResponse.Shared().PopResponse(notify.code);

            foreach (BFProxyServerNotify_HandlerInfo handlerInfo in arrayHandlerInfo) {
                handlerInfo.handler(notify.code, notify.retCode, notify.param1, notify.param2);
            }
        }

        lock (m_lock) {
            listNotify.RemoveRange(0, arrayNotify.Length);
        }
    }

    private Room cachedMultiRoom = null;
    /// <summary>
    /// Keeps the last non-null MultiRoom, so the room stays readable after the server clears it.
    /// </summary>
    public Room CachedMultiRoom {
        get {
            if(Server.MultiRoom != null)
                cachedMultiRoom = Server.MultiRoom;

            return cachedMultiRoom;
        }
    }

    /// <summary>
    /// On resume outside the first scene, a silent login check runs only when none is in progress,
    /// an account type is set, and the next scene is not character select.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (Application.loadedLevel == 0)
            return;
        
        if (pause == false)
        {
            if (GUIGlobalLoginCheck.bProgressLoginCheck == false)
            {
                if (BF2SceneLevel.shared != null && AccountInfo.shared != null && AccountInfo.shared.AccountType != enACCOUNT_TYPE.NONE)
                {
                    if(BF2SceneLevel.shared.NextScene != SCENE_LEVEL_NAME.CHARACTER_SELECT)
                        GUIGlobalLoginCheck.LoginCheck(silently: true);
                }
            }
        }
    }

    public void Uninitialize()
    {
        byte[] configData;
        server.Uninitialize(out configData);

        WriteConfigData(configData);
    }


    /// <summary>
    /// Returns up to 100000 saved bytes, or null when the file does not exist.
    /// </summary>
    private byte[] ReadConfigData()
    {
        if (File.Exists(GetConfigDataFilePath()) == false)
            return null;

        BinaryReader reader = new BinaryReader(File.Open(GetConfigDataFilePath(), FileMode.Open));

        byte[] configData = reader.ReadBytes(100000);
        reader.Close();

        return configData;
    }

    /// <summary>
    /// A null array deletes the file instead, ignoring any error, so the next Initialize receives
    /// null.
    /// </summary>
    public void WriteConfigData(byte[] configData)
    {
        if (configData == null)
        {
            try
            {
                File.Delete(GetConfigDataFilePath());
            }
            catch {}

            return;
        }

        BinaryWriter writer = new BinaryWriter(File.Create(GetConfigDataFilePath()));
        writer.Write(configData);
        writer.Close();
    }

    void OnDestroy()
    {
        Debug.Log("BFProxyServer OnDestroy");
    }

    void OnApplicationQuit()
    {
        Debug.Log("BFProxyServer OnApplicationQuit");
    }
}
