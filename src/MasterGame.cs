/*
 * Sets up optional peer multiplayer with Unity's Network and MasterServer APIs. At Start, if
 * multiplayer is allowed and no connection exists yet, it looks for a host with exactly one player
 * and joins it, or else becomes a server and registers itself. It shows the connection role on
 * screen, spawns m_NetworkManagerPrefab for each player who joins, and closes connections and
 * unregisters on destroy.
 */
using UnityEngine;
using System.Collections;

public class MasterGame : MonoBehaviour
{
    public bool m_bAllowMultiplayer = false;

    public GameObject m_NetworkManagerPrefab = null;

    static MasterGame m_Instance = null;
    
    // Use this for initialization
    void Awake()
    {
        m_Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        StartNetwork();
    }

    public void StartNetwork()
    {
        StartCoroutine("UpdateNetwork");
    }

    IEnumerator UpdateNetwork()
    {
        if (m_bAllowMultiplayer == true && Network.isClient == false && Network.isServer == false)
        {
            MasterServer.ClearHostList();
            // Request and registration use the same game-type string, so the two must match for
            // hosts to be found.
            MasterServer.RequestHostList("W0.1");
            Debug.Log("Request host list");
            // The list is polled once after a fixed 10 s wait, so hosts that register later are
            // not seen.
            yield return new WaitForSeconds(10f);
            Debug.Log("Reading host list");

            HostData[] hostDatas = MasterServer.PollHostList();
            foreach (HostData element in hostDatas)
            {
                if (element.connectedPlayers == 1)
                {
                    Debug.Log("Try to connect to " + element.gameName);
                    Network.Connect(element);
                    
                    // Each attempt waits 10 s. For example, three failing hosts delay becoming a
                    // server to about 40 s.
                    yield return new WaitForSeconds(10f);

                    if (Network.isClient == true)
                    {
                        Debug.Log("Connected as client");
                        break;
                    }
                }
            }

            if (Network.isClient == false)
            {
                Debug.Log("Connected as server");
                bool useNat = !Network.HavePublicAddress();
                // Accepts 2 connections and uses NAT punch-through when the machine has no public
                // address. The device's unique identifier is registered as the game name.
                Network.InitializeServer(2, 25002, useNat);
                MasterServer.RegisterHost("W0.1", SystemInfo.deviceUniqueIdentifier);
            }
        }
    }

    void OnGUI()
    {
        if (Network.isClient == true)
        {
            GUILayout.Label("Connected as client");
        }
        else if (Network.isServer == true)
        {
            GUILayout.Label("Connected as server");
        }
    }

    void OnDestroy()
    {
        if (m_bAllowMultiplayer == true)
        {
            if (Network.isServer == true)
            {
                foreach (NetworkPlayer player in Network.connections)
                {
                    if (player != Network.player)
                    {
                        Network.CloseConnection(player, true);
                    }
                }
            }
            MasterServer.UnregisterHost();
            Network.Disconnect();
        }
    }

    void OnPlayerConnected(NetworkPlayer player)
    {
        Debug.Log("Player connected from " + player.ipAddress + ":" + player.port);
        Network.Instantiate(m_NetworkManagerPrefab, Vector3.zero, Quaternion.identity, 0);
    }

    public static MasterGame Instance()
    {
        return m_Instance;
    }
}
