/*
 * Shows a seasonal event poster at most once per run and hands out a one-time gift. ShowEventPopup
 * waits for the parent GameEventsManager to deliver the details text asset, parses it into
 * eventDetails, and scales the poster in only if today's date lies within the event range. Closing
 * the poster shrinks it, sets the static didShowEvent, hides the panel, then offers a gift popup
 * whose callback adds the item, records the event_id, saves the inventory and shows the item's
 * stats. Start must have run first, because it resolves the manager and panel references that
 * every later step uses.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HalloweenEvent : MonoBehaviour
{
    /// <summary>
    /// Reads eventPanel, so it throws a NullReferenceException if queried before Start has assigned
    /// the panel.
    /// </summary>
    public bool isActive {
        get{ return eventPanel.activeSelf; }
    }

    GameEventsManager gameEventsManager;

    /// <summary>
    /// Keyed by a row's first column, with the remaining columns as the value; Dictionary.Add
    /// throws on a key already present, so keys must be unique and the table can only be filled
    /// once per instance.
    /// </summary>
    Dictionary<string, string[]> eventDetails = new Dictionary<string, string[]>();

    GameObject eventPanel;
    GameObject eventPoster;

    DateTime currentTime;

    /// <summary>
    /// Static, so it is shared by every instance and survives scene reloads; once set,
    /// ShowEventPopup neither reloads the file nor shows the poster again.
    /// </summary>
    public static bool didShowEvent = false;

    SCAssetBundleLoader _assetBundleLoader;
    protected SCAssetBundleLoader assetBundleLoader
    {
        get {
            // Finds a scene object named AssetBundleLoader on first access and caches its
            // component for later reads.
            return _assetBundleLoader ?? (_assetBundleLoader = GameObject.Find("AssetBundleLoader").GetComponent<SCAssetBundleLoader>());
        }
    }

    void Start()
    {
        // Requires the parent object to carry a GameEventsManager and this object to have the
        // EventPanel/CenterAnchor/EventPoster child path.
        gameEventsManager = transform.parent.GetComponent<GameEventsManager>();

        eventPanel = transform.Find("EventPanel").gameObject;
        eventPoster = transform.Find("EventPanel/CenterAnchor/EventPoster").gameObject;
    }

    IEnumerator ReadEventDetails()
    {
        TextAsset textAsset = null;
		string assetName = "HalloweenEventDetails";
		// The manager's coroutine is awaited, so the callback has assigned textAsset before
		// parsing continues below.
		yield return StartCoroutine(gameEventsManager.GetEventFile<TextAsset>(assetName, (asset) => {
 			textAsset = asset;
 		}));
		        
        string[] row = textAsset.text.Trim().Split('\n');
        for(int i = 0; i < row.Length; i++)
        {
            if(string.IsNullOrEmpty(row[i])) {
                continue;
            }

            string[] col = row[i].Split(',');

            // A two-column row such as "event_id,abc" stores {"abc"}, while "reward,item,X" stores
            // {"item","X"}; a row without a comma makes col[1] throw.
            if(col.Length < 3)
            {
                eventDetails.Add(col[0], new string[]{col[1]});
            }
            else
            {
                string[] rewards = new string[col.Length - 1];
                for(int j = 1; j < col.Length; j++)
                {
                    rewards[j - 1] = col[j];
                }

                eventDetails.Add(col[0], rewards);
            }
        }
    }

    /// <summary>
    /// A coroutine, so callers must run it through StartCoroutine; the poster appears only if the
    /// date check passes.
    /// </summary>
    public IEnumerator ShowEventPopup()
    {
        if(!didShowEvent)
        {
            yield return StartCoroutine(ReadEventDetails());

            if(CheckIfWithinEventPeriod())
            {
                ShowEventPosterPopup();
            }
        }
    }

    void ShowEventPosterPopup()
    {
        eventPanel.SetActive(true);
        eventPoster.SetActive(true);
        // Resetting the scale to zero makes the 0.3 s tween grow the poster from nothing each time
        // it opens.
        eventPoster.transform.localScale = Vector3.zero;
        iTween.ScaleTo(eventPoster, Vector3.one, 0.3f);
    }

    public void HideEventPopup()
    {
        // Started by name, so it can also be stopped by name with StopCoroutine.
        StartCoroutine("HideCoroutine");
    }

    IEnumerator HideCoroutine()
    {
        iTween.ScaleTo(eventPoster, Vector3.zero, 0.3f);
        // 0.4 s outlasts the 0.3 s shrink tween, so the poster finishes shrinking before it is
        // deactivated.
        yield return new WaitForSeconds(0.4f);
        OnEventPosterPopupClosed();
    }

    void OnEventPosterPopupClosed()
    {
        didShowEvent = true;

        eventPoster.SetActive(false);
        eventPanel.SetActive(false);

        ShowRewardClaimConfirmationPopup();
    }

    public void OnClickCloseButton()
    {
        AudioManager.instance.play_sfx("Audio/SFX/Button1", Vector3.zero, 1);
        HideEventPopup();
    }

    bool CheckIfWithinEventPeriod()
    {
        // Uses the device's local clock, and DateTime.Parse follows the current culture's date
        // format.
        currentTime = DateTime.Now;

        DateTime eventStart = DateTime.Parse(eventDetails["event_start"][0]);
        DateTime eventEnd = DateTime.Parse(eventDetails["event_end"][0]);

        // Only the date parts are compared, so both the start and end days count as inside the
        // event.
        if(currentTime.Date >= eventStart.Date && currentTime.Date <= eventEnd.Date)
        {
            // The player flag is written on both branches, so it always reflects the latest check.
            PlayerDataController.instance.isHalloweenEvent = true;
            return true;
        }
        else
        {
            PlayerDataController.instance.isHalloweenEvent = false;
            return false;
        }
    }

    public void ShowRewardClaimConfirmationPopup()
    {
        // A reward row also needs an event_id row; the gift is offered only while that id is not
        // recorded as received.
        if(eventDetails.ContainsKey("reward") && !PlayerDataController.instance.DidReceiveEventReward(eventDetails["event_id"][0]))
        {
            Sprite giftSprite = Resources.Load<Sprite>("Sprites/Gifts/giftbox");
            
            GenericPopupManager.instance.ShowGiftReceivedPopup(
                    "RECEIVED GIFT",
                    "HALLOWEEN EVENT",
                    "You have received a free item",
                    "This item is exclusive in this event",
                    giftSprite,
                    () => {
                        // Rewards are granted only when the popup invokes this callback.
                        ApplyRewards();
                    }, .1f);
        }
    }

    void ApplyRewards()
    {
        var eventDetailResult = eventDetails["reward"];
        // Only the "item" reward type is handled; any other first value grants nothing and records
        // nothing.
        if(eventDetailResult[0] == "item")
        {
            PlayerDataController.instance.AddItemToInventory(eventDetailResult[1]);
            // The event is recorded and the inventory saved right after adding the item, so the
            // gift is not offered again.
            PlayerDataController.instance.ReceiveEventReward(eventDetails["event_id"][0]);
            PlayerDataController.instance.SaveInventory();

            Debug.LogError("Added Item");
            Item receiveItem = ItemListingData.instance.GetSpecificItem(eventDetailResult[1]);
            ShowReceivedItem(receiveItem);
        }
    }

	void ShowReceivedItem(Item receivedItem)
	{            
		// Builds one line per nonzero stat or non-"NA" effect or set, with a newline inserted only
		// between lines.
		string itemStatusMessage = string.Empty;

		if(receivedItem.attack != 0) {
			itemStatusMessage += Localization.Get("Attack") + " + " + receivedItem.attack;
		}
		if(receivedItem.health != 0) {
			if(itemStatusMessage != string.Empty) {
				itemStatusMessage += "\n";
			}                
			itemStatusMessage += Localization.Get("Health") + " + " + receivedItem.health;
		}
		if(receivedItem.critical != 0) {
			if(itemStatusMessage != string.Empty) {
				itemStatusMessage += "\n";
			}                
			itemStatusMessage += Localization.Get("CriticalChance") + " + " + receivedItem.critical;
		}
		if(receivedItem.specialEffect != "NA") 
        {
			if(itemStatusMessage != string.Empty) {
				itemStatusMessage += "\n";
			}                
			itemStatusMessage += Localization.Get("Effect") + ": " + receivedItem.localizedSpecialEffect;
		}
		if(receivedItem.setName != "NA")
        {
			if(itemStatusMessage != string.Empty) {
				itemStatusMessage += "\n";
			}
			string setMessage = Localization.Get("Set") + ": " + receivedItem.localizedSetName;
			// When the localized set text contains the raw setID, the unlocalized setName is shown
			// instead.
			if(setMessage.Contains(receivedItem.setID)) {
				itemStatusMessage += Localization.Get("Set") + ": " + receivedItem.setName;
			} else {
				itemStatusMessage += setMessage;
			}
		}
                
		string itemStatusTitle = string.Empty;
		// Falls back to the plain name when the localized name contains the item id.
		if(receivedItem.localizedName.Contains(receivedItem.id)) 
        {
			itemStatusTitle = receivedItem.name;
		} 
        else 
        {
			itemStatusTitle = receivedItem.localizedName;
		}

		Sprite itemStatusSprite = null;
		// Item types outside these four leave the sprite null.
		if(receivedItem.type == ItemType.Headgear) 
        {
			itemStatusSprite = Resources.Load<Sprite>("Textures/UI/Headgear/" + receivedItem.shopSpriteName);
		} 
        else if(receivedItem.type == ItemType.UpperBody) 
        {
			itemStatusSprite = Resources.Load<Sprite>("Textures/UI/UpperBody/" + receivedItem.shopSpriteName);
		} 
        else if(receivedItem.type == ItemType.LowerBody) 
        {
			itemStatusSprite = Resources.Load<Sprite>("Textures/UI/LowerBody/" + receivedItem.shopSpriteName);
		} 
        else if(receivedItem.type == ItemType.Footgear) 
        {
			itemStatusSprite = Resources.Load<Sprite>("Textures/UI/Footgear/" + receivedItem.shopSpriteName);
		}

		GenericPopupManager.instance.ShowItemReceivedPopup(
            "RECEIVED ITEM",
            itemStatusTitle,
            itemStatusMessage,
            itemStatusSprite,
            null,
            .1f);
	}
}
