/*
 * Shows the player's health and stamina and up to four recently hit enemies on the HUD.
 * enemyStatsList, enemyHealthSliders and enemyNames are parallel by slot, and enemyList holds the
 * enemy shown in each slot. The first instance to Start becomes the static instance. UpdateEnemyHP
 * puts the hit enemy in slot 0, redraws the lower slots and restarts HideEnemyDetails. That
 * coroutine fades slots out from the bottom up after quiet spells, then fades the main slot.
 * InstaHideEnemyDetails drops one enemy and redraws the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifeDisplay : MonoBehaviour
{
    private static LifeDisplay _instance = null;
    public static LifeDisplay instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject playerStats;

    public CUISlider playerHealthSlider;
    public CUISlider playerStaminaSlider;

    public UILabel playerName;
    public UI2DSprite playerIcon;

    public List<GameObject> enemyStatsList = new List<GameObject>();

    public List<CAIEnemy> enemyList = new List<CAIEnemy>();
    public List<CUISlider> enemyHealthSliders = new List<CUISlider>();
    public List<UILabel> enemyNames = new List<UILabel>();

    private float hideTimer = 9999;
    void Start()
    {
        if (LifeDisplay._instance == null)
        {
            LifeDisplay._instance = this;
        }
    }

    void OnDestroy()
    {
        // Clears the static reference whenever any instance is destroyed.
        LifeDisplay._instance = null;
    }

    public void InitializePlayerHP(string name)
    {
        this.playerHealthSlider.SetValue(1, false);
        this.playerName.text = name;
    }

    public void UpdatePlayerHealth(float sliderRatio)
    {
        this.UpdatePlayerHealth(sliderRatio, true);
    }

    public void UpdatePlayerHealth(float sliderRatio, bool animated)
    {
        this.playerHealthSlider.SetValue(sliderRatio, animated);
    }

    public void UpdatePlayerStamina(float sliderRatio)
    {
        this.UpdatePlayerStamina(sliderRatio, true);
    }

    public void UpdatePlayerStamina(float sliderRatio, bool animated)
    {
        this.playerStaminaSlider.SetValue(sliderRatio, animated);
    }

    public void SetActivePlayer(CPController player, Sprite icon)
    {
        this.playerName.text = player.cdata.userName;
        this.playerIcon.sprite2D = icon;
        UpdatePlayerHealth(player.currentHealthRatio);
        UpdatePlayerStamina(player.currentStaminaRatio);
    }

    /// <summary>
    /// currentValue is used only for an enemy not already listed: it seeds slot 0 without animation
    /// before targetValue is applied. A targetValue at or below 0 removes the enemy at once.
    /// </summary>
    public void UpdateEnemyHP(CAIEnemy enemy, float currentValue, float targetValue, string name)
    {
        StopCoroutine("HideEnemyDetails");

        hideTimer = 0;

        if (enemyList.Contains(enemy))
        {
            enemyList.Remove(enemy);
            enemyList.Insert(0, enemy);
        }
        else if (enemyList.IndexOf(enemy) != 0)
        {
            enemyList.Insert(0, enemy);
            // The oldest entry beyond the display slots drops out of the list.
            if (enemyList.Count > enemyStatsList.Count) enemyList.RemoveAt(enemyStatsList.Count);
            enemyHealthSliders[0].SetValue(currentValue, false);
        }

        // Goes no further than slot 3: the list holds one enemy a slot.
        for (int i = Mathf.Min(enemyList.Count - 1, 3); i > 0; --i)
        {
            enemyStatsList[i].SetActive(true);
            enemyHealthSliders[i].SetValue(enemyList[i].currentHealthRatio, false);
            if (enemyList[i].isLeader)
            {
                if (enemyNames[i].text != enemyList[i].cdata.alterName)
                {
                    enemyNames[i].text = enemyList[i].cdata.alterName;
                    enemyStatsList[i].GetComponent<UI2DSprite>().alpha = enemyStatsList[i - 1].GetComponent<UI2DSprite>().alpha;
                }
            }
            else if (enemyNames[i].text != enemyList[i].cdata.userName)
            {
                enemyNames[i].text = enemyList[i].cdata.userName;
                enemyStatsList[i].GetComponent<UI2DSprite>().alpha = enemyStatsList[i - 1].GetComponent<UI2DSprite>().alpha;
            }
        }

        enemyStatsList[0].SetActive(true);
        enemyStatsList[0].GetComponent<UI2DSprite>().alpha = 1;
        enemyNames[0].text = name;
        enemyHealthSliders[0].SetValue(targetValue);

        if (targetValue <= 0)
        {
            this.InstaHideEnemyDetails(enemy);
        }

        StartCoroutine("HideEnemyDetails");
    }

    /// <summary>
    /// The slot count is fixed when the coroutine starts. Each pass removes the entry at index i,
    /// the bottom one. A fade at 0.5 alpha per second takes about 1.8 seconds to go from 1 to 0.1.
    /// </summary>
    private IEnumerator HideEnemyDetails()
    {
        for (int i = Mathf.Min(enemyList.Count - 1, 3); i > 0; --i)
        {
            // hideTimer is shared with UpdateEnemyHP, which resets it to 0 on every hit.
            while (hideTimer < .5f)
            {
                // The wait adds fixedDeltaTime once per frame, so it lasts a set number of frames,
                // not seconds.
                hideTimer += Time.fixedDeltaTime;
                yield return new WaitForEndOfFrame();
            }

            hideTimer = 0;

            UI2DSprite sprite = enemyStatsList[i].GetComponent<UI2DSprite>();

            while (sprite.alpha > .1f)
            {
                sprite.alpha -= Time.deltaTime * .5f;
                yield return new WaitForEndOfFrame();
            }

            this.enemyList.RemoveAt(i);
            sprite.alpha = 0;
            enemyStatsList[i].SetActive(false);

        }

        // The main slot stays fully shown until another 1.5 of accumulated time passes with no
        // hit.
        while (hideTimer < 1.5f)
        {
            hideTimer += Time.fixedDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        UI2DSprite mainSprite = enemyStatsList[0].GetComponent<UI2DSprite>();
        while (mainSprite.alpha > .1f)
        {
            mainSprite.alpha -= Time.deltaTime * .5f;
            yield return new WaitForEndOfFrame();
        }

        this.enemyList.Clear();
        enemyStatsList[0].SetActive(false);

    }

    private IEnumerator InstaHideEnemyDetailsCoroutine(CAIEnemy enemy)
    {
        for (float t = 0, dur = .25f; (t += Time.deltaTime) < dur; )
        {
            yield return new WaitForEndOfFrame();
        }

        this.InstaHideEnemyDetails(enemy);
    }

    public void InstaHideEnemyDetails(CAIEnemy enemy)
    {
        if (enemyList.Contains(enemy))
        {
            this.enemyList.Remove(enemy);
        }

        // After the removal, the index Count is the slot that the last entry vacated. Example: if
        // the middle of three entries is removed, Count is 2, slot 2 is cleared and slots 0–1 are
        // redrawn. If the enemy was not listed, the slot just past the last entry is cleared.
        enemyStatsList[this.enemyList.Count].GetComponent<UI2DSprite>().alpha = 0;
        enemyStatsList[this.enemyList.Count].SetActive(false);

        this.enemyHealthSliders[this.enemyList.Count].SetValue(0, false);
        this.enemyNames[this.enemyList.Count].text = string.Empty;

        if (this.enemyList.Count > 0)
        {
            for (int i = 0; i < this.enemyList.Count; ++i)
            {
                enemyStatsList[i].SetActive(true);
                this.enemyHealthSliders[i].SetValue(enemyList[i].currentHealthRatio, false);
                this.enemyNames[i].text = enemyList[i].isLeader ? enemyList[i].cdata.alterName : enemyList[i].cdata.userName;
            }
        }
        else
        {
            // With no enemies left, every slot is emptied and hidden.
            for (int i = 0; i < enemyStatsList.Count; ++i)
            {
                enemyStatsList[i].GetComponent<UI2DSprite>().alpha = 0f;
                enemyStatsList[i].SetActive(false);
                this.enemyHealthSliders[i].SetValue(0, false);
                this.enemyNames[i].text = string.Empty;
            }
        }
    }
}
