/*
 * Fetches game-info XML over HTTP using a query built from market, locale and client version, and
 * answers questions about it: server addresses, notices, whether an update is needed, and the
 * update link. LoadGLS fetches synchronously and LoadGLS_Async through a coroutine. Both create
 * the persistent shared instance on first use and reuse data that already loaded successfully.
 * ValidateCheck sets bResult from the root's result attribute, and every query returns an empty or
 * failing value while bResult is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using Mono.Xml;

public class GLSDot4Version
{
    public int[] v = new int[4];
    
    public GLSDot4Version(string version)
    {
        char[] cSeperator = new char[] {'.'};
        string[] sVersion = version.Split(cSeperator);
        for (int i = 0; i < sVersion.Length && i < 4; ++i ) {
            v[i] = int.Parse(sVersion[i]);
        }
    }
    public bool isNewVersion(string version)
    {
        GLSDot4Version compare = new GLSDot4Version(version);
        for (int i = 0; i < 4; ++i) {
            if ( v[i] < compare.v[i] )
                return false;
            else if ( v[i] > compare.v[i] )
                return true;
        }
        return true;
    }
}

public class GLSNotice
{
    public uint type;
    public uint sn;
    public string title;
    public string contents;
    public string linkURL;
    public string imageURL;
}
    
public class GLSLoader : MonoBehaviour
{
    public static GLSLoader shared;

    string clientver = "4.0.0.0";

    /// <summary>
    /// A missing tag makes the Text access throw inside the try. That exception is logged and the
    /// fallback is returned, the same as for null text.
    /// </summary>
    static string GetStringByXML(SecurityParser xmlDoc, string tag, string strException) 
    {
        try {
            string str = xmlDoc.ToXml().SearchForChildByTag(tag).Text;
            if (str == null)
                return strException;

            return str;
        }
        catch ( System.Exception e) {
            Debug.LogException(e);
        }
        return strException;
    }
    
    /// <summary>
    /// Text that does not parse as an integer is also logged and yields the fallback.
    /// </summary>
    static int GetIntByXML(SecurityParser xmlDoc, string tag, int iException)
    {
        try {
            string str = xmlDoc.ToXml().SearchForChildByTag(tag).Text;
            if (str == null)
                return iException;
            
            return int.Parse( str );
        }
        catch ( System.Exception e) {
            Debug.LogException(e);
        }
        return iException;
    }

    private System.Action<bool> actionResult;


    /// <summary>
    /// Otherwise the callback is stored and the coroutine is started on shared, which the newly
    /// added component's Awake has just set.
    /// </summary>
    public static void LoadGLS_Async(System.Action<bool> actionResult_)
    {
        if (shared == null ) {
            GameObject obj = new GameObject("GLSLoader");
            obj.AddComponent<GLSLoader>();
        }
        else if( shared.xmlDoc != null && shared.bResult == true ) {
            // already loaded!! call to complete function directory.
            actionResult_(true);
            return;
        }
            
        shared.actionResult = actionResult_;
        shared.StartCoroutine("PrivateGLSLoad_Async");
    }
    /// <summary>
    /// Blocks on the HTTP request. Exceptions from the request or the XML parsing are not caught
    /// here and reach the caller.
    /// </summary>
    public static bool LoadGLS()
    {
        if (shared == null ) {
            GameObject obj = new GameObject("GLSLoader");
            obj.AddComponent<GLSLoader>();
        }
        else if ( shared.xmlDoc != null && shared.bResult == true )
            return true;

        return shared.PrivateGLSLoad();
    }

    /// <summary>
    /// marketCode starts at 3, so a market not listed below sends the same code as one of the
    /// listed branches.
    /// </summary>
    private string getWWWPath()
    {
        int apiVer = 1;
        int marketCode = 3;
        int localeCode = BF2TableElementString.LocaleCode;

        if( BF2Global.serviceMarket == enSERVICE_MARKET.OLLEH ) {
            marketCode = 1;
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.APPSTORE ) {
            marketCode = 2;
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.GOOGLE ) {
            marketCode = 3;
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.TSTORE ) {
            marketCode = 4;
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.NSTORE ) {
            marketCode = 5;
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.LGUSTORE ) {
            marketCode = 6;
        }
        else if( BF2Global.serviceMarket == enSERVICE_MARKET.FACEBOOK) {
            marketCode = 7;
        }

        return string.Format(
            "http://gls.example:9091/getgameinfo.aspx?apiver={0}&gamecode={1}&marketcode={2}&localeCode={3}&clientver={4}",
            apiVer,
            BF2Global.server_gameCode,
            marketCode,
            localeCode,
            clientver
            );
    }

    private bool PrivateGLSLoad()
    {
        string sWWWPath = getWWWPath();
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sWWWPath);
        request.Timeout = 60000;
        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
        using (Stream stream = response.GetResponseStream())
        {
            StreamReader reader = new StreamReader(stream);
            string s = reader.ReadToEnd();
            xmlDoc = new SecurityParser();
            xmlDoc.LoadXml(s);

            return ValidateCheck();
        }
    }

    /// <summary>
    /// bResult is cleared first so every early exit leaves it false. It becomes true only when the
    /// result attribute parses to 0, and a non-integer value throws.
    /// </summary>
    private bool ValidateCheck()
    {
        bResult = false;
        if (xmlDoc == null)
            return false;
        System.Security.SecurityElement element = xmlDoc.ToXml();
        if (element == null)
            return false;
        
        string str = element.Attribute("result");
        if (str == null)
            return false;
        
        bResult = (int.Parse(str) == 0)?true:false;

        return bResult;
    }
    
    /// <summary>
    /// A network error reports false without touching xmlDoc or bResult. Parse or validation
    /// exceptions are logged and force bResult to false before the callback runs.
    /// </summary>
    IEnumerator PrivateGLSLoad_Async()
    {
        string sWWWPath = getWWWPath();
        WWW cachedRequest = new WWW(sWWWPath);

        yield return cachedRequest;

        if (!string.IsNullOrEmpty(cachedRequest.error))
        {
            if(actionResult != null)
                actionResult(false);

            cachedRequest.Dispose();
            yield break;
        }

        try
        {
            this.xmlDoc = new SecurityParser();
            this.xmlDoc.LoadXml(cachedRequest.text);

            ValidateCheck();

            GetNotices();
        }
        catch ( System.Exception e)
        {
			Debug.LogException(e);
            this.bResult = false;
        }

        if (actionResult != null)
            this.actionResult(this.bResult);

        cachedRequest.Dispose();
    }

    public bool bResult = false;
	private SecurityParser xmlDoc = null;

    /// <summary>
    /// Builds one GLSNotice per child of the notices element, from its type and sn attributes and
    /// four child texts. A missing field is logged and leaves the entries after it null. With no
    /// notices element, the result is an empty array.
    /// </summary>
    public GLSNotice[] GetNotices()
    {
        if(bResult == false)
            return new GLSNotice[0];
        
        GLSNotice[] res = new GLSNotice[0];
        
        try {
            System.Security.SecurityElement element = xmlDoc.ToXml();
            System.Security.SecurityElement notices_se = element.SearchForChildByTag("notices");
            if (notices_se != null && notices_se.Children != null)
            {
                res = new GLSNotice[notices_se.Children.Count];
                int i = 0;
                foreach (System.Security.SecurityElement notice_se in notices_se.Children) {

                    res[i] = new GLSNotice();
                    res[i].type = uint.Parse(notice_se.Attribute("type"));
                    res[i].sn = uint.Parse(notice_se.Attribute("sn"));
                    res[i].title = notice_se.SearchForChildByTag("title").Text;
                    res[i].contents = notice_se.SearchForChildByTag("contents").Text;
                    res[i].linkURL = notice_se.SearchForChildByTag("link_url").Text;
                    res[i].imageURL = notice_se.SearchForChildByTag("image_url").Text;
                    ++i;
                }
            }
        }
        catch (System.Exception e) {
			Debug.LogException(e);
        }

        return res;
    }

    // 2 = hard update ( 1번째 버전 숫자가 다를 경우 )
    // 1 = soft update
    // 0 = no update
    public int isNeedUpdate()
    {
        if(bResult == false)
            return 0;
        
		try {
	        System.Security.SecurityElement element = xmlDoc.ToXml();
	        System.Security.SecurityElement client_se = element.SearchForChildByTag("client");
	        string version = client_se.Attribute("version");
            GLSDot4Version myver = new GLSDot4Version(clientver);
            if ( myver.isNewVersion(version) == false ) {
                GLSDot4Version compare = new GLSDot4Version(version);
                if ( myver.v[0] != compare.v[0] )
                    return 2;
                else
                    return 1;
            }
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}

        return 0;
    }
    /// <summary>
    /// Returns empty unless the data loaded successfully and client has mod_update_url text.
    /// </summary>
    public string GetUpdateURL()
    {
        if(bResult == false)
            return string.Empty;
        
        System.Security.SecurityElement element = xmlDoc.ToXml();
        if (element == null)
            return string.Empty;
        System.Security.SecurityElement client_se = element.SearchForChildByTag("client");
        if (client_se == null)
            return string.Empty;
        string mod_update_url = client_se.SearchForChildByTag("mod_update_url").Text;
        if( mod_update_url == null)
            return string.Empty;
        
        return mod_update_url;
    }

    /// <summary>
    /// Reads the ip and port attributes of the child tag named serverWhere. A missing tag or bad
    /// port is logged and gives an empty ip, port 0 and false.
    /// </summary>
    public bool GetServerAddress(string serverWhere, out string ip, out int port)
    {
        if (bResult == false )
        {
            ip = string.Empty;
            port = 0;
            return false;
        }
        
        try {
            System.Security.SecurityElement element = xmlDoc.ToXml();
            System.Security.SecurityElement server_se = element.SearchForChildByTag(serverWhere);
            ip = server_se.Attribute("ip");
            port = int.Parse(server_se.Attribute("port"));
        }
        catch (System.Exception e) {
            Debug.LogException(e);
            ip = string.Empty;
            port = 0;
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// The newest instance becomes shared and survives scene loads. OnDestroy clears shared so the
    /// loaders create a fresh instance.
    /// </summary>
    void Awake()
    {
        shared = this;        
        
        DontDestroyOnLoad(this);
    }
    void OnDestroy()
    {
        shared = null;
    }
}
