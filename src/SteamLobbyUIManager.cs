/*
 * Shows the lobby ID, the owner's name and one card per member. A second copy destroys its own
 * GameObject, so instance stays the first one.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using Steamworks.Data;
using TMPro;

public class SteamLobbyUIManager : MonoBehaviour
{
    public TMP_Text lobbyID;
    public TMP_Text lobbyOwnerName;
    public SteamMemberCard memberCardPrefab;
    public List<GameObject> memberCards;

    public Transform MembersListTransform;

    public static SteamLobbyUIManager instance;

    void Start()
    {
        if(instance)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }

    public void UpdateMemberList(Lobby lobby, string _lobbyID, string _ownerName)
    {
        lobbyID.text = "Lobby ID: " + _lobbyID;
        lobbyOwnerName.text = "Lobby Owner Name: " + _ownerName;

        Debug.Log("Updating members");


        // The existing cards are destroyed before new ones are built from lobby.Members.
        if (memberCards.Count > 0)
        {
            foreach (GameObject member in memberCards)
            {
                Destroy(member);
            }
        }

        foreach (Friend member in lobby.Members)
        {
            SteamMemberCard card = Instantiate<SteamMemberCard>(memberCardPrefab, MembersListTransform);
            // The name is set before the card's Start runs, so SteamMemberCard copies it into its
            // text.
            card.playerName = member.Name;
            memberCards.Add(card.gameObject);

            Debug.Log("Member added " + member.Name);
        }
    }
}
