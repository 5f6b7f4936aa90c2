/*
 * Lets the player build the role deck for a new game session through Unity's immediate-mode GUI,
 * redrawn every frame. The left panel lists the available role cards, the right panel lists the
 * chosen deck, and a button at the bottom validates it. The deck is held as role-to-count entries
 * and is only expanded into a flat card array when it is sent. A card can be added only while the
 * card total is below the server's player count, and only villagers and werewolves may be added
 * more than once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIGameChooseDeck : GUIGame {

    /// <summary>
    /// Maps each role to its number of copies; an entry is removed as soon as its count falls to
    /// zero, so every key present has a count of at least one.
    /// </summary>
    private Dictionary<Role, int> deck = new Dictionary<Role, int>();

    private Vector2 scrollCards;
    private Vector2 scrollDeck;

    private RemoteServerInfos serverInfos;

    public GUIGameChooseDeck(RemoteServerInfos infos) {
        this.serverInfos = infos;
    }

    /// <summary>
    /// Sums all counts, e.g. {VILLAGER: 3, WEREWOLF: 2} gives 5; the total is compared with the
    /// player count to allow adding cards and to validate the deck.
    /// </summary>
    private int GetNbrCard() {
        int nb = 0;

        foreach (int i in deck.Values) {
            nb += i;
        }

        return nb;
    }

    /// <summary>
    /// Expands the counts into one array entry per copy, e.g. {VILLAGER: 3, WEREWOLF: 2} becomes
    /// five entries grouped by role in dictionary enumeration order.
    /// </summary>
    private Role[] GetFinalDeck() {
        Role[] deckToSend = new Role[GetNbrCard()];

        int indice = 0;

        foreach (Role role in deck.Keys) {
            for (int i = 0; i < deck[role]; i++) {
                deckToSend[indice++] = role;
            }
        }

        return deckToSend;
    }

    public void DrawGui(GameObject gameInst) {
        bool cardAvailable = GetNbrCard() < serverInfos.Players.Count;

        // Affichage des cartes diponibles
        GUI.Box(GUIUtils.AlignOnGrid(3, 3, 16, 2), "Cartes disponibles");
        GUI.Box(GUIUtils.AlignOnGrid(3, 5, 16, 34), "");
        // The content height gives each role a 4-unit row plus a 1-unit gap, starting at row 1:
        // with 3 roles the rows sit at 1, 6 and 11 and the content is 16 units tall.
        scrollCards = GUI.BeginScrollView(GUIUtils.AlignOnGrid(4, 5, 15, 34), scrollCards,
                GUIUtils.AlignOnGrid(0, 0, 14, LGDeck.Textures.Keys.Count * 5 + 1));

        int ind = 1;
        foreach (Role role in LGDeck.Textures.Keys) {
            // True when the role can still be added: it is not in the deck yet, or it is one of
            // the two roles allowed in several copies.
            bool dupe = !deck.ContainsKey(role) || role == Role.VILLAGER || role == Role.WEREWOLF;

            Rect cb = GUIUtils.AlignOnGrid(0, ind, 14, 4);

            if (cardAvailable && dupe) {
                if (GUI.Button(cb, "")) {
                    if (deck.ContainsKey(role)) {
                        deck[role] += 1;
                    } else {
                        deck.Add(role, 1);
                    }
                }
            } else {
                GUI.Box(cb, "");
            }

            // Cards that cannot be added are drawn grey; the colour is reset right after so later
            // controls are not tinted.
            GUI.color = cardAvailable && dupe ? Color.white : new Color(0.5f, 0.5f, 0.5f);
            GUI.DrawTexture(GUIUtils.AlignOnGridCenter(0, ind, 4, 4, 3.6f), LGDeck.Textures[role]);
            GUI.Label(GUIUtils.AlignOnGrid(4, ind, 10, 4), role.ToString());
            GUI.color = Color.white;

            ind += 5;
        }

        GUI.EndScrollView();

        // Affichage du deck
        GUI.Box(GUIUtils.AlignOnGrid(23, 3, 10, 2), "Cartes en jeu");
        GUI.Box(GUIUtils.AlignOnGrid(33, 3, 6, 2),  GetNbrCard() + " / " + serverInfos.Players.Count);
        GUI.Box(GUIUtils.AlignOnGrid(23, 5, 16, 29), "");
        scrollDeck = GUI.BeginScrollView(GUIUtils.AlignOnGrid(24, 5, 15, 29), scrollDeck,
                GUIUtils.AlignOnGrid(0, 0, 14, deck.Keys.Count * 5 + 1));

        ind = 1;
        // The keys are copied first because the remove button below changes or deletes entries,
        // which would break an enumeration over deck.Keys itself.
        Role[] keys = new Role[deck.Count];
        deck.Keys.CopyTo(keys, 0);

        foreach (Role role in keys) {
            GUI.Box(GUIUtils.AlignOnGrid(0, ind, 14, 4), "");
            GUI.DrawTexture(GUIUtils.AlignOnGridCenter(0, ind, 4, 4, 3.6f), LGDeck.Textures[role]);
            GUI.Label(GUIUtils.AlignOnGrid(4, ind, 7, 4), role.ToString());
            // Only the two multi-copy roles show a count, since any other role is held at most
            // once.
            if (role == Role.VILLAGER || role == Role.WEREWOLF) {
                GUI.Label(GUIUtils.AlignOnGrid(11, ind, 2, 4), "x " + deck[role]);
            }
            if (GUI.Button(GUIUtils.AlignOnGrid(13, ind, 1, 4), "X")) {
                deck[role] -= 1;
                if (deck[role] == 0) {
                    deck.Remove(role);
                }
            }
            ind += 5;
        }

        GUI.EndScrollView();

        // Validation
        GUI.Box(GUIUtils.AlignOnGrid(23, 35, 16, 4), "");
        if (GUI.Button(GUIUtils.AlignOnGrid(24, 36, 14, 2), "Valider")) {
            // The add buttons stop at the player count, so this branch catches a deck that is
            // still short; passing this screen to the error view lets the player come back with
            // the deck unchanged.
            if (GetNbrCard() < serverInfos.Players.Count) {
                gameInst.SendMessage("LG_GUI_SetGUI", new GUIGameErreur(
                        "Vous devez avoir une carte par joueur !", this));
            } else if (deck.ContainsKey(Role.VILLAGER) && deck.ContainsKey(Role.WEREWOLF)) {
                gameInst.SendMessage("LG_Client_SendPacket", new GameSessionStartPacket(GetFinalDeck()));
            } else {
                gameInst.SendMessage("LG_GUI_SetGUI", new GUIGameErreur(
                        "Vous devez au moins avoir un Villageois et un Loup garou !", this));
            }
        }
    }
}
