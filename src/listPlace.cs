/*
 * Acts as one entry of an accordion-style list. When its Toggle is on, it shows openWhite and
 * listData and collapses two sibling entries; when the Toggle is off, it shows openback and hides
 * its list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class listPlace : MonoBehaviour
{
    public GameObject openWhite;
    public GameObject openback;
    public GameObject listData;
    public Toggle check;

    public GameObject Listdata1;
    public GameObject Listdata2;
    public GameObject Check1;
    public GameObject Check2;

    void Start()
    {
        SetList();
    }

    public void SetList()
    {
        if (check.isOn == true)
        {
            openWhite.SetActive(true);
            openback.SetActive(false);
            listData.SetActive(true);

            Listdata1.SetActive(false);
            Listdata2.SetActive(false);
            // Each sibling's toggle is switched off before its SetList is called, so the sibling
            // takes the else branch and never calls back into this one.
            Check1.GetComponent<Toggle>().isOn = false;
            Check1.GetComponent<listPlace>().SetList();
            Check2.GetComponent<Toggle>().isOn = false;
            Check2.GetComponent<listPlace>().SetList();
        }
        else
        {
            openWhite.SetActive(false);
            openback.SetActive(true);
            listData.SetActive(false);
        }
    }
}
