/*
 * Starts a hosted or joined game from the menu. GameParameters builds the plain parameter structs.
 * GameNetworkScript hides the Menu-tagged object, adds server and/or client components to this
 * object and drives them through SendMessage. Hosting binds and starts the server first, then
 * connects a local client with the same address, port, guid and password, unless an error was
 * flagged through LG_Game_RaiseError. Stopping shows the menu again, stops the server if there is
 * one and destroys this object.
 */
using System;
using UnityEngine;

public class GameParameters
{
    public static HebergementParam CreateHebergementParams(string adresse, int port, string motDePasse, Guid guid)
    {
        return new HebergementParam()
        {
            port = port,
            motDePasse = motDePasse,
            guid = guid,
            adresse = adresse
        };
    }

    public static ConnexionParam CreateConnexionParams(string adresse, int port, Guid guid)
    {
        return new ConnexionParam()
        {
            adresse = adresse,
            port = port,
            guid = guid
        };
    }

    public struct HebergementParam
    {
        public int port;
        public string motDePasse;
        public Guid guid;
        public string adresse;
    }

    public struct ConnexionParam
    {
        public int port;
        public string adresse;
        public Guid guid;
    }
}

public class GameNetworkScript: MonoBehaviour
{
    GameObject menuInst;
    private bool errorRaised;

    public void LG_Game_StartHebergement(GameParameters.HebergementParam infos)
    {
        menuInst = GameObject.FindGameObjectWithTag("Menu");
        menuInst.SetActive(false);

        gameObject.AddComponent(typeof(ServeurScript));
        gameObject.SendMessage("LG_Serveur_Bind", new Server(infos.guid, infos.motDePasse));
        gameObject.SendMessage("LG_Serveur_StartServeur", infos);
        // SendMessage runs its receivers synchronously, so any LG_Game_RaiseError call made while
        // the start message runs is already seen here.
        if (!errorRaised)
        {
            gameObject.AddComponent(typeof(ClientScript));
            // The host's own client is given the password before it connects.
            gameObject.SendMessage("LG_Client_SetPressetPasword", infos.motDePasse);
            gameObject.SendMessage("LG_Client_StartConnexion", GameParameters.CreateConnexionParams(infos.adresse, infos.port, infos.guid));
            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameLoading());
        }
    }

    public void LG_Game_StartConnexion(GameParameters.ConnexionParam infos)
    {
        menuInst = GameObject.FindGameObjectWithTag("Menu");
        menuInst.SetActive(false);
        gameObject.AddComponent(typeof(ClientScript));
        gameObject.SendMessage("LG_Client_StartConnexion", infos);
        gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameLoading());
    }

    public void LG_Game_RaiseError()
    {
        errorRaised = true;
    }

    public void LG_Game_Stop()
    {
        // menuInst is set only by the two start handlers, so one of them must run before this.
        menuInst.SetActive(true);
        if(gameObject.GetComponent<ServeurScript>() != null)
        {
            gameObject.SendMessage("LG_Serveur_Stop");
        }
        Destroy(gameObject);
    }
}
