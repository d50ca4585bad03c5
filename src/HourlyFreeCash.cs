using UnityEngine;
using System;

public class HourlyFreeCash : MonoBehaviour {

    private const int BASE_FREE_CASH = 100;

    public static HourlyFreeCash instance;

    [SerializeField] private UILabel timeLabel;

    // 3600 secs = 1 hour
    private int regenTimeInSecs = 3600;

    private DateTime loadTime;
    private DateTime quitTime;
    private float elapsedTime;

    private bool isFirstTimeClicking = true;
    private bool canCollectCash = false;

    private PlayerDataController _playerDataController;

    protected PlayerDataController playerDataController {
        get {
            return _playerDataController ?? (_playerDataController = PlayerDataController.instance);
        }
    }

    void Awake() {
        instance = this;
    }

    void Start() {
        InitTimer();
    }

    void OnDestroy() {
        instance = null;

        SaveQuitTime();
        SaveElapsedTime();
    }

    void Update() {

        if (canCollectCash) return;

        elapsedTime += Time.deltaTime;

        if (elapsedTime < regenTimeInSecs) {
            float t = regenTimeInSecs - elapsedTime;
            float secs = t % 60;
            float mins = t / 60;

            SetTimeLabel("COLLECT IN " + string.Format("{0:00}", Mathf.FloorToInt(mins)) + ":" + string.Format("{0:00}", Mathf.FloorToInt(secs)), Color.gray);
        }
        else {
            canCollectCash = true;
            SetTimeLabel("COLLECT NOW", Color.white);
        }

        #if !(UNITY_ANDROID || UNITY_IOS || UNITY_IPHONE)
        if (Input.GetKeyDown(KeyCode.E)) {
            canCollectCash = true;
            OnClickFreeCash();
        }
        #endif
    }

    void InitTimer() {
        elapsedTime = GetElapsedTime();

        loadTime = System.DateTime.Now;
        quitTime = System.DateTime.FromBinary(Convert.ToInt64(GetQuitTime()));
        TimeSpan diff = loadTime.Subtract(quitTime);
        elapsedTime = ((float)diff.TotalSeconds) + elapsedTime;
    }

    void OnApplicationQuit() {
        SaveQuitTime();
        SaveElapsedTime();
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            SaveQuitTime();
            SaveElapsedTime();
        } else {
            InitTimer();
        }
    }

    public void OnClickFreeCash() {
        if (canCollectCash) {
            canCollectCash = false;

            elapsedTime = 0;
            
            int cash = ComputeFreeCash();

            playerDataController.cash += cash;
            HeaderScript.instance.UpdateCash();

            GenericPopupManager.instance.ShowExtortionPopup("your clan collected $" + cash + "\nfrom the districts you control", 0.1f);
            AudioManager.instance.play_sfx("Audio/SFX2.0/Extort", Vector3.zero, 1);
        }
    }

    int ComputeFreeCash() {
        return (playerDataController.stageLevel / 5 + 1) * BASE_FREE_CASH;
    }

    public void SetTimeLabel(string text, Color color) {
        this.timeLabel.text = text;
        this.timeLabel.color = color;
    }

    public void SaveElapsedTime() {
        SaveData.instance.SetFloat("ELAPSEDTIME", elapsedTime);
    }

    public float GetElapsedTime() {
        return SaveData.instance.GetFloat("ELAPSEDTIME", regenTimeInSecs);
    }

    public void SaveQuitTime() {
        SaveData.instance.SetString("QUITTIME", System.DateTime.Now.ToBinary().ToString());
    }

    public string GetQuitTime() {
        string s = SaveData.instance.GetString("QUITTIME");
        if (s == string.Empty)
            s = this.loadTime.ToBinary().ToString();

        return s;
    }
}
