using UnityEngine;

/// <summary>
/// Keeps the background music source across scenes. Its volume follows PlayerData.musicVolume, which
/// some scripts (Comics) change without going through MainMusic.
/// </summary>
public class MainMusic : MonoBehaviour
{
    [SerializeField] private AudioSource source;

    private static MainMusic _current = null;

    /// <summary>
    /// The player's music volume; setting it also saves it in PlayerData.
    /// </summary>
    public static float volume
    {
        get { return PlayerData.musicVolume; }
        set
        {
            PlayerData.musicVolume = value;
            if (_current != null)
                _current.source.volume = value;
        }
    }

    /// <summary>
    /// Only the first MainMusic survives; one in a reloaded first scene destroys its own object.
    /// </summary>
    private void Awake()
    {
        if (_current != null)
        {
            Destroy(gameObject);
            return;
        }
        _current = this;
        source.volume = PlayerData.musicVolume;

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        source.volume = PlayerData.musicVolume;
    }
}
