// Stand-in for Photon PUN's PhotonNetwork: no game server here, the client is always offline.
public class PhotonNetwork
{
	public static bool isConnected { get; private set; }

	// Marks the client offline.
	public static void Disconnect()
	{
		isConnected = false;
	}
}
