/*
 * Drives a driver list shown in a DragableTable on the Table object. Once the object is active, it
 * loads the list with a pltNum filter of "1" and asks the CarDriverScene service for the user
 * type, hiding the search panel for type "2". The search button either reloads that default list
 * or retrieves with the typed text. Every load replaces retrieveArgs with a single filter before
 * calling Retrieve, so filters never build up.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DriverSelected : MonoBehaviour {
    [SerializeField]
    GameObject Table;
    public GameObject search;
    private DragableTable dt;

    [SerializeField]
    private InputField input;
    private Text inputText;

    public DataControl driverCount;

    List<FilterArg> filters = new List<FilterArg>();

    void Start()
    {
        StartCoroutine(StartList());
    }

    void Awake()
    {
        // Runs in Awake so dt exists before the Start coroutine or any button handler uses it.
        dt = Table.GetComponent<DragableTable>();
    }

    //To start list.
    IEnumerator StartList()
    {
        // Checks every frame until the object is active before the first load.
        yield return new WaitUntil(() => {
            return gameObject.activeSelf;
        });
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", "1");
        dt.retrieveArgs = new List<RetrieveFilter>() { filter };
        dt.Retrieve();

        //To see is subsidiary.
        WWWForm form = new WWWForm();
        CWebServiceClient.Request("CarDriverScene", "RequestDriverList", form, StartListCallBack);
    }

    void StartListCallBack(string JSONString)
    {
        // A missing usrType key or an unparsable reply is swallowed by the empty catch, and the
        // search panel stays visible.
        try
        {
            JObject jResult = JObject.Parse(JSONString);
            string usrType = jResult["usrType"].ToString();
            if (usrType == "2")
            {
                search.SetActive(false);
            }
        }
        catch (System.Exception) { }
    }

    public void BStartList()
    {
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", "1");
        dt.retrieveArgs = new List<RetrieveFilter>() { filter };
        dt.Retrieve();
    }

    public void SearchButtonClick()
    {
        if (input != null)
        {
            // Whitespace-only input counts as empty and restores the default list instead of
            // searching.
            if (input.text.Trim().Length > 0)
            {
                SearchDriver(input.text);
            }
            else
            {
                BStartList();
            }
        }
    }

    public void SearchDriver(string value)
    {
        // Prefixes "2" to the raw, untrimmed text, so typing "ab" sends pltNum = "2ab".
        RetrieveFilter filter = new RetrieveFilter("pltNum", "=", "2" + value);
        dt.retrieveArgs = new List<RetrieveFilter>() { filter };
        dt.Retrieve();
    }

    public void Back()
    {
        BackButtonScript.Back();
    }
}
