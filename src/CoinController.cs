using UnityEngine;

public class CoinController : MonoBehaviour
{
    public static CoinController instance;
    private const string coin = "Coin";

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The coins stored on the device; 0 when none are stored.
    /// </summary>
    public int GetCoinFromDevice()
    {
        return PlayerPrefs.GetInt(coin);
    }
}
