using UnityEngine;
using TMPro;

/// <summary>
/// The info panel of the tool the player looks at. It starts hidden.
/// </summary>
public class ToolInfoUIManager : MonoBehaviour
{
    public static ToolInfoUIManager instance;

    public GameObject infoPanel;
    public TMP_Text infoText;
    public bool isHiding = true;

    void Awake()
    {
        instance = this;
    }

    public void ShowUI(string info)
    {
        infoText.text = info;
        infoPanel.SetActive(true);
        isHiding = false;
    }

    public void HideUI()
    {
        infoPanel.SetActive(false);
        isHiding = true;
    }
}
