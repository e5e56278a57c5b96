/*
 * Plays sounds by name from fixed pools: 2D AudioSources and 3D Sound3dItem objects, which Refresh
 * builds under two child holders. The static Play2D, Play3D, Stop and Volume members forward to
 * the single current instance, which the first Awake keeps across scene loads. Awake has to run
 * before any static call, and Start has to run Refresh before anything plays. A 2D request takes
 * the first idle source, or a random busy one if none is idle. A 3D request takes the first idle
 * item, which follows a transform for the given time.
 */
using UnityEngine;

public class Sounder : MonoBehaviour {
    public static void Play2D(string name) {
        _current._Play2D(name);
    }

    public static void Play3D(string name, float time, Transform newParent, Vector3 localPoint) {
        _current._Play3D(name, time, newParent, localPoint);
    }

    /// <summary>
    /// These sizes are read only by Refresh, so a change takes effect only when Refresh rebuilds
    /// the pools.
    /// </summary>
    [SerializeField]
    private int Sources2DCount = 5;
    [SerializeField]
    private int Sources3DCount = 5;

    [SerializeField]
    private GameObject Prefab3DSound;

    private AudioSource[] sources2D;
    private Sound3dItem[] sources3D;

    private Transform parent2D;
    private Transform parent3D;

    /// <summary>
    /// Set by the first Awake, and every static member dereferences it, so they all need that Awake
    /// to have run first.
    /// </summary>
    private static Sounder _current = null;

    private void Awake() {
        var currnet = GetComponent<Sounder>();
        // A second Sounder's whole GameObject is destroyed, so the first instance keeps the pools
        // and the only volume subscription.
        if(_current != null) {
            if(currnet != _current)
                Destroy(gameObject);
            return;
        } 
        _current = currnet;

        SoundsList.Init();

        // Subscribed once, on the instance that becomes current, so each volume change reaches
        // both pools through Volume.
        PlayerData.SoundVolumeChangedEvent += value => {
            Volume = value;
        };

        DontDestroyOnLoad(_current);
    }

    private void Start() {
        // Refresh has to come first, because the Volume setter walks the arrays that it builds.
        Refresh();
        Volume = PlayerData.soundVolume;
    }

    [ContextMenu("Refresh")]
    public void Refresh() {
        // Clears the holders left by an earlier Refresh so the pools never stack. It goes from the
        // last index down because each removal shifts the later indices.
        for(int i =transform.childCount - 1; i >= 0; i--) DestroyImmediate(transform.GetChild(i).gameObject);

        parent2D = new GameObject("Parent 2D").transform;
        parent2D.SetParent(transform);
        parent3D = new GameObject("Parent 3D").transform;
        parent3D.SetParent(transform);


        sources2D = new AudioSource[Sources2DCount];
        sources3D = new Sound3dItem[Sources3DCount];

        for(int i = 0; i < Sources2DCount; i++) {
            var g = new GameObject("Source2D-" + (i + 1));
            g.transform.SetParent(parent2D);
            sources2D[i] = g.AddComponent<AudioSource>();
            sources2D[i].playOnAwake = false;
            sources2D[i].loop = false;
        }

        for(int i = 0; i < Sources3DCount; i++) {
            var g = Instantiate(Prefab3DSound);
            g.name = "Source3D-" + (i + 1);
            g.transform.SetParent(parent3D);
            // Init fetches an AudioSource from this object, so Prefab3DSound has to carry one.
            sources3D[i] = g.AddComponent<Sound3dItem>();
            sources3D[i].Init();
        }
    }

    public static float Volume {
        set {
            for(int i = 0; i < _current.sources2D.Length; i++) {
                _current.sources2D[i].volume = value;
            }

            for(int i = 0; i < _current.sources3D.Length; i++) {
                // Sound3dItem's own setter reads PlayerData.soundVolume rather than value.
                _current.sources3D[i].Volume = value;
            }
        }
    }

    public static void Stop() { _current.StopAll(); }

    private void _Play2D(string name) {
        var sound = SoundsList.Get(name);
        var aud = sound.audio;

        for(int i = 0; i < sources2D.Length; i++) {
            // Takes the first idle source in index order.
            if(!sources2D[i].isPlaying) {
                sources2D[i].clip = aud;
                sources2D[i].loop = sound.isLoop;
                sources2D[i].Play();
                return;
            }
        }

        // When every 2D source is busy, a random one is cut off and reused with the new clip's
        // loop flag.
        var src = sources2D[UnityEngine.Random.Range(0, Sources2DCount)];
        src.clip = aud;
        src.loop = sound.isLoop;
        src.Play();
    }

    private void _Play3D(string name, float time, Transform newParent, Vector3 localPoint) {
        var sound = SoundsList.Get(name);
        var aud = sound.audio;

        // When every 3D item is busy, the request is dropped and nothing plays.
        for(int i = 0; i < sources3D.Length; i++) {
            if(!sources3D[i].isPlaying) {
                // The source stays under parent3D and follows newParent, so it does not vanish
                // with newParent when that is destroyed while the sound plays.
                sources3D[i].Follow(newParent, localPoint);
                sources3D[i].Play(aud, time);
                return;
            }
        }
    }

    /// <summary>
    /// Only the 2D pool is searched.
    /// </summary>
    public bool IsPlaying(string name) {
        var sound = SoundsList.Get(name);
        var aud = sound.audio;

        // A source that has finished but still holds the clip does not count.
        for(int i = 0; i < sources2D.Length; i++) {
            if(sources2D[i].clip == aud && sources2D[i].isPlaying)
                return true;
        }
        return false;
    }

    public void StopAll() {
        for(int i = 0; i < _current.sources2D.Length; i++) {
            _current.sources2D[i].Stop();
        }

        for(int i = 0; i < _current.sources3D.Length; i++) {
            // HardStop kills the pending timed stop before stopping. This frees the item at once
            // and still fires its stop event.
            _current.sources3D[i].HardStop();
        }
    }
}
