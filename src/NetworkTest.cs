/*
 * UI hooks for starting a spreadsheet session as server or client. The input field starts with the
 * manager's server address, and after a server starts, the label shows this machine's address.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkTest : MonoBehaviour
{
    public ExcellentManager ExcellentManager;
    public Text MyIP;
    public InputField ServerIP;

    void Start()
    {
        ServerIP.text = ExcellentManager.ServerIP;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnStartServer()
    {
        ExcellentManager.StartSession(global::ExcellentManager.ConnectionMode.Server, "");
        MyIP.text = "My IP: " + ExcellentManager.MyIP;
    }

    public void OnStartClient()
    {
        ExcellentManager.StartSession(global::ExcellentManager.ConnectionMode.Client, ServerIP.text);
    }

    /// <summary>
    /// The two test buttons only play distinct sounds.
    /// </summary>
    public void TestServerMessage()
    {
        SoundManager.Instance.PlaySound("teleport", 1f);
    }

    public void TestClientMessage()
    {
        SoundManager.Instance.PlaySound("SUCCESS", 1f);
    }
}
