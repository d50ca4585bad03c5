/*
 * Plays the stage's background ambience from a listing of clips. The listing is a text resource,
 * read the first time the audio map is used. Each row gets its own child AudioSource, wrapped in
 * an Audio. Play(stage) gives every Audio the stage's period. Each looping entry in turn becomes
 * the single current loop, so the last one enumerated keeps playing. Each other entry gets a
 * coroutine that repeatedly waits a randomized time around that period's average, then plays. The
 * pitch and relative-volume setters push their value to every Audio. StartDynamicCrowdCheer swells
 * the "Dynamic Crowd" entry and eases it back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GameAmbience : MonoBehaviour
{
    /// <summary>
    /// Wraps one AudioSource. The source's volume is trueVolume × relativeVolume × depthVolume,
    /// recomputed whenever either setter runs; e.g. 0.8 × 0.5 × 2 gives 0.8. A separate map holds
    /// an average replay delay for each named period.
    /// </summary>
    public class Audio
    {
        private string _name;
        private AudioSource _source;

        private Dictionary<string, float> _averagePeriodMap;

        private bool _loop;

        private float _trueVolume = 1f;
        private float _relativeVolume = 1f;
        private float _depthVolume = 1f;

        private string _currentAveragePeriodKey = string.Empty;

        /// <summary>
        /// averagePeriodHash alternates key, value, key, value. An odd count makes the last key's
        /// value index throw, and a repeated key throws in Add. Values are parsed with the
        /// invariant culture, so "1.5" parses the same in every locale.
        /// </summary>
        public Audio(string name, AudioSource source, float trueVolume, bool loop, params string[] averagePeriodHash)
        {
            this._name = name;
            this._source = source;

            this._trueVolume = trueVolume;
            this._loop = this.source.loop = loop;

            // Relative and depth start at 1, so setting the volume to trueVolume already matches
            // the product rule.
            this.source.volume = trueVolume;

            this._averagePeriodMap = new Dictionary<string, float>();
            for (int i = 0; i < averagePeriodHash.Length; i += 2)
            {
                this._averagePeriodMap.Add(averagePeriodHash[i], float.Parse(averagePeriodHash[i + 1], CultureInfo.InvariantCulture));
            }
        }

        public string name { get { return this._name; } }
        public AudioSource source { get { return this._source; } }

        public float trueVolume { get { return this._trueVolume; } }
        public float relativeVolume
        {
            get
            {
                return this._relativeVolume;
            }
            set
            {
                // The assignment inside the parentheses stores the new factor first; the product
                // then uses it with the other two.
                this.source.volume = this.depthVolume * this.trueVolume * (this._relativeVolume = value);
            }
        }
        public float depthVolume
        {
            get
            {
                return this._depthVolume;
            }
            set
            {
                this.source.volume = this.relativeVolume * this.trueVolume * (this._depthVolume = value);
            }
        }

        public Dictionary<string, float> averagePeriodMap { get { return this._averagePeriodMap; } }
        public string currentAveragePeriodKey
        {
            get { return this._currentAveragePeriodKey; }
            // A key missing from the map is ignored, so the previously chosen period stays in
            // effect.
            set
            {
                if (this.averagePeriodMap.ContainsKey(value))
                {
                    this._currentAveragePeriodKey = value;
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException when the current key is not in the map.
        /// </summary>
        public float currentAveragePeriod { get { return this.averagePeriodMap[this.currentAveragePeriodKey]; } }

        public bool loop { get { return this._loop; } }

        public void Play(float depthVolume)
        {
            // Depth is set before Play so the source starts at the final volume.
            this.depthVolume = depthVolume;
            this.source.Play();
        }
        public void Play()
        {
            this.Play(1f);
        }

        public void Stop()
        {
            this.source.Stop();
        }

        public float pitch
        {
            get
            {
                return this.source.pitch;
            }
            set
            {
                this.source.pitch = value;
            }
        }

        public bool isPlaying { get { return this.source.isPlaying; } }
    }

    [SerializeField]
    private Audio _currentLoopingAmbience;
    protected Audio currentLoopingAmbience
    {
        get
        {
            return this._currentLoopingAmbience;
        }
        // Plays only when the value changes, so assigning the same Audio again does not restart
        // it; the previous loop stops, and null leaves none playing.
        set
        {
            if (this._currentLoopingAmbience != value)
            {
                if (this._currentLoopingAmbience != null) this._currentLoopingAmbience.Stop();
                this._currentLoopingAmbience = value;
                if (value != null) this._currentLoopingAmbience.Play();
            }
        }
    }

    private Dictionary<string, Audio> _ambienceAudioMap = null;
    /// <summary>
    /// Built lazily on first access. Row 0 is skipped, and the first field of row 1 is the clip
    /// path prefix. Row 2 holds headers: headers 4–7 each give a period key as the segment after
    /// their first hyphen. From row 3, each row gives the name, the clip path suffix, the volume,
    /// the loop flag and four period averages.
    /// </summary>
    protected Dictionary<string, Audio> ambienceAudioMap
    {
        get
        {
            if (this._ambienceAudioMap == null)
            {
                this._ambienceAudioMap = new Dictionary<string, Audio>();

                string[] lines = (Resources.Load("TextAssets/AmbienceListing") as TextAsset).text.Split('\n');

                string clipPathBase = lines[1].Split(',')[0];

                string[] headers = lines[2].Split(',');

                for (int i = 3; i < lines.Length; ++i)
                {
                    string[] ambienceDatum = lines[i].Split(',');

                    // Sources are named source0, source1, … by data-row position.
                    AudioSource audio = new GameObject("source" + (i - 3)).AddComponent<AudioSource>();
                    audio.transform.parent = this.transform;

                    audio.transform.ResetTransformValues(true);

                    audio.clip = Resources.Load<AudioClip>(clipPathBase + ambienceDatum[1]);

                    // A repeated name throws in Add. bool.Parse accepts "true"/"false" in any
                    // letter case and throws on anything else.
                    this._ambienceAudioMap.Add(ambienceDatum[0], new Audio(ambienceDatum[0], audio, float.Parse(ambienceDatum[2], CultureInfo.InvariantCulture), bool.Parse(ambienceDatum[3]), headers[4].Split('-')[1], ambienceDatum[4], headers[5].Split('-')[1], ambienceDatum[5], headers[6].Split('-')[1], ambienceDatum[6], headers[7].Split('-')[1], ambienceDatum[7]));
                }
            }
            return this._ambienceAudioMap;
        }
    }

    private float _pitch;
    public float pitch
    {
        get
        {
            return this._pitch;
        }
        set
        {
            this._pitch = value;
            // Reading ambienceAudioMap here builds the listing if it has not been built yet.
            foreach (Audio audio in this.ambienceAudioMap.Values)
            {
                audio.pitch = value;
            }
        }
    }

    private float _relativeVolume;
    public float relativeVolume
    {
        get
        {
            return this._relativeVolume;
        }
        set
        {
            // Stops the crowd swell so it cannot write depthVolume over the new relative volume,
            // and puts the crowd back to its normal depth.
            this.StopCoroutine("StartDynamicCrowdCheerCoroutine");
            Audio crowd;
            if (this.ambienceAudioMap.TryGetValue("Dynamic Crowd", out crowd)) crowd.depthVolume = 1f;

            this._relativeVolume = value;

            foreach (Audio audio in this.ambienceAudioMap.Values)
            {
                audio.relativeVolume = value;
            }
        }
    }

    void Awake()
    {
        // Both setters go through ambienceAudioMap, so the listing loads and every source is
        // created during Awake.
        this.pitch = 1f;
        this.relativeVolume = 1f;
    }

    public void Play(Stage stage)
    {
        // Coroutines from earlier Play calls are not stopped here.
        foreach (Audio audio in this.ambienceAudioMap.Values)
        {
            audio.currentAveragePeriodKey = stage.period;
            if (audio.loop) this.currentLoopingAmbience = audio;
            else this.StartCoroutine(this.StartEnvironmentAmbience(audio));
        }
    }

    protected IEnumerator StartEnvironmentAmbience(Audio audio)
    {
        // The average and the deviation ratio are drawn once per coroutine. A negative average
        // skips the loop, so that sound never plays.
        float avePeriod = audio.currentAveragePeriod;
        float deviationRatio = UnityEngine.Random.Range(0.25f, 0.5f);

        while (!audio.loop && avePeriod >= 0f)
        {
            // Example: an average of 10 and a ratio of 0.3 give a wait drawn between 7 and 13
            // seconds. t adds each frame's deltaTime until it passes the drawn length.
            for (float t = 0f, dur = UnityEngine.Random.Range(avePeriod * (1f - deviationRatio), avePeriod * (1f + deviationRatio)); (t += Time.deltaTime) < dur; )
            {
                yield return new WaitForEndOfFrame();
            }

            audio.Play(UnityEngine.Random.Range(0.5f, 1f));

            // Waits out the clip so the next randomized wait starts only after playback ends.
            while (audio.source.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void Stop()
    {
        // This also ends the crowd swell wherever its depth currently stands.
        this.StopAllCoroutines();
        foreach (Audio audio in this.ambienceAudioMap.Values)
        {
            audio.Stop();
        }
    }

    public void StartDynamicCrowdCheer()
    {
        this.StopCoroutine("StartDynamicCrowdCheerCoroutine");
        // Started by name so that StopCoroutine with the same string can end it; this restarts the
        // swell from 5×.
        this.StartCoroutine("StartDynamicCrowdCheerCoroutine");
    }

    private IEnumerator StartDynamicCrowdCheerCoroutine()
    {
        Audio au = this.ambienceAudioMap["Dynamic Crowd"];
        au.depthVolume = 5f;

        float dur = 1.5f;

        // Hype for "dur" duration...
        for (float t = 0f; (t += Time.deltaTime) < dur; )
        {
            yield return new WaitForEndOfFrame();
        }

        // ...then lerp volume from 5x to 1x for a duration of "dur".
        for (float t = 0f; (t += Time.deltaTime) < dur; )
        {
            // Example: halfway through, at t = 0.75, Lerp(5, 1, 0.5) gives a depth of 3.
            au.depthVolume = Mathf.Lerp(5f, 1f, Mathf.Clamp01(t / dur));
            yield return new WaitForEndOfFrame();
        }
        // The loop exits before t reaches dur, so the swell ends exactly on 1x here.
        au.depthVolume = 1f;
    }
}
