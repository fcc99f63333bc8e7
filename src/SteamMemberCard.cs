/*
 * Shows one member's name, copying playerName into its text once, in Start.
 */
using UnityEngine;
using TMPro;

public class SteamMemberCard : MonoBehaviour
{
    public string playerName;

    [SerializeField]
    private TMP_Text plaverNameTXT;

    void Start()
    {
        plaverNameTXT.text = playerName;
    }
}
