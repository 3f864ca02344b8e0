/*
 * Holds shared game settings in one lazily created instance, reached through Instance; the private
 * constructor blocks any other instances.
 */
using UnityEngine;

public class GameManager {
    private static GameManager instance;
    public int CharacterId;

    public bool isShowAd;

    public bool Home;

    private GameManager() { }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }
}
