/// <summary>
/// Reads config.xml from the Localization folder under streaming assets in a coroutine started from
/// Awake, and stores the logoDelta x and y attributes in the public logoDelta field. Paths
/// containing "://" are fetched through WWW and parsed from text. Other paths are loaded from disk
/// if the file exists, and a message is logged if it does not. Only XmlException is caught and
/// logged.
/// </summary>
[System.Serializable]
public class Localization : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static Localization instance;
    public UnityEngine.Vector2 logoDelta;
    public virtual void Awake()
    {
        instance = this;
        StartCoroutine_Auto(LoadXml());
    }
    public virtual void Start()
    {
    }
    public virtual string slash
    {
        get
        {
            return "/";
        }
    }
    public virtual System.Collections.IEnumerator LoadXml()
    {
        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
        xml.XmlResolver = null;
        string filePath = System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Localization", slash), "config.xml"));
        // On such paths the file is fetched and parsed here, and the try block below skips the
        // disk load.
        if (filePath.Contains("://"))
        {
            UnityEngine.WWW www = new UnityEngine.WWW(filePath);
            yield return www;
            xml.LoadXml(www.text);
        }
        if (!filePath.Contains("://") && !System.IO.File.Exists(filePath)) UnityEngine.Debug.Log("Нет файла конфигурации с дополнительными параметрами");
        else
        {
            try
            {
                if (!filePath.Contains("://")) xml.Load(filePath);
                System.Xml.XmlNode globalNode = xml.SelectSingleNode("config");
                System.Xml.XmlNode logo = globalNode.SelectSingleNode("logoDelta");
                if ((object)logo != null)
                {
                    string x = logo.Attributes.GetNamedItem("x").Value;
                    string y = logo.Attributes.GetNamedItem("y").Value;
                    logoDelta.x = UnityScript.Lang.UnityBuiltins.parseInt(x);
                    // y is negated, so y="10" stores -10.
                    logoDelta.y = -UnityScript.Lang.UnityBuiltins.parseInt(y);
                }
            }
            catch (System.Xml.XmlException e)
            {
                UnityEngine.Debug.Log(e);
            }
        }
    }
}
