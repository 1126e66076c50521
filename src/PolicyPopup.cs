/*
 * Shows a terms-and-privacy agreement popup. Start wires the buttons: terms and policy each open
 * their panel and download its text from FrameworkConfigure.ASSET_STATIC_URL plus an eula path,
 * the close buttons hide the panels, and agree destroys the popup's GameObject. Other code can
 * attach its own agree handler through the public AgreeButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

using CalbeTia;
using CalbeTia.Sound;
using UniRx;

public class PolicyPopup : MonoBehaviour
{
    const string TAG_PARENT = "contents";
    const string TAG_INNTERHTML = "notice";
    const string HTML_PATH = "www_game/";

    [SerializeField]
    public Button AgreeButton;
    [SerializeField]
    public Button TermsButton;
    [SerializeField]
    public Button PolicyButton;
    [SerializeField]
    public GameObject TermsPanel;
    [SerializeField]
    public Button CloseTermsButton;
    [SerializeField]
    public GameObject PolicyPanel;
    [SerializeField]
    public Button ClosePolicyButton;
    [SerializeField]
    public Text TermsText;
    [SerializeField]
    public Text PolicyText;

    /// <summary>
    /// Rebuilt on each read by appending "/eula/terms.txt" to ASSET_STATIC_URL, so a change to that
    /// base takes effect on the next download.
    /// </summary>
    private string termsUrl{
        get{
            var url = FrameworkConfigure.ASSET_STATIC_URL;
            url += "/eula/terms.txt";
            return url;
        }
    }
    private string policyUrl{
        get{
            var url = FrameworkConfigure.ASSET_STATIC_URL;
            url += "/eula/privacy.txt";
            return url;
        }
    }

    /// <summary>
    /// Each panel open starts a fresh download. The panel becomes visible at once and keeps its
    /// previous text until the request finishes.
    /// </summary>
    private void Start() {
        AgreeButton.onClick.AddListener(this.OnAgreeOnTap);
        TermsButton.onClick.AddListener(()=> {
            TermsPanel.SetActive(true);
            StartCoroutine(this.TermsInit());
        });
        CloseTermsButton.onClick.AddListener(()=>{
            TermsPanel.SetActive(false);
        });
        PolicyButton.onClick.AddListener(()=> {
            PolicyPanel.SetActive(true);
            StartCoroutine(this.PolicyInit());
        });
        ClosePolicyButton.onClick.AddListener(()=>{
            PolicyPanel.SetActive(false);
        });
    }

    public void SetTermsText(string txt) {
        this.TermsText.text = txt;
    }
    public void SetPolicyText(string txt) {
        this.PolicyText.text = txt;
    }

    public void OnAgreeOnTap()
    {
        // Destroying the GameObject also stops any running TermsInit or PolicyInit coroutine,
        // since those coroutines run on this component.
        GameObject.Destroy(gameObject);
    }

    public IEnumerator TermsInit() {
        UnityWebRequest www = UnityWebRequest.Get(termsUrl);
        yield return www.SendWebRequest();

        // On a network or HTTP error only the error is logged, and TermsText keeps whatever it
        // showed before.
        if(www.isNetworkError || www.isHttpError) {
            Debug.Log(www.error);
        }
        else {
            SetTermsText(www.downloadHandler.text);
        }
    }

    public IEnumerator PolicyInit() {
        UnityWebRequest www = UnityWebRequest.Get(policyUrl);
        yield return www.SendWebRequest();

        if(www.isNetworkError || www.isHttpError) {
            Debug.Log(www.error);
        }
        else {
            SetPolicyText(www.downloadHandler.text);
        }
    }
}
