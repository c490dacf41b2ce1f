/*
 * Keeps obj's active state matching the Check toggle, so obj is shown exactly when the toggle is
 * on, set once in Start and again each time CheckUI is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckSetUI : MonoBehaviour
{
    public Toggle Check;
    public GameObject obj;
    // Use this for initialization
    void Start()
    {
        if (Check.isOn == true)
        {
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }
    }

    public void CheckUI()
    {
        if (Check.isOn == true)
        {
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }
    }
}
