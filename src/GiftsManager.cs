/*
 * Grants a one-time gift set: when the confirmation popup is acknowledged, four fixed item IDs are
 * added to the inventory, the inventory is saved and the received flag is set, and then one
 * item-received popup is shown per item. Each popup's callback advances a shared index into
 * receivedItems and opens the next popup, so the items appear one after another. isReceivingItems
 * stays true from the confirmation until the last popup is dismissed.
 */
using UnityEngine;

public class GiftsManager : MonoBehaviour {
    /// <summary>
    /// Set when the confirmation opens and cleared only after the last item popup is dismissed.
    /// </summary>
    public bool isReceivingItems;
    private Item[] receivedItems;
    /// <summary>
    /// Position in receivedItems of the popup now on screen; reset to 0 by ShowReceivedItems.
    /// </summary>
    private int currentItemReceivedIndex;
    private PlayerDataController _playerDataController;
    protected PlayerDataController playerDataController {
        get {
            return this._playerDataController ?? (this._playerDataController = PlayerDataController.instance);
        }
    }
    public bool didReceiveMechaBugmanSet {
        get {
            return PlayerDataController.instance.didReceiveMechaBugmanSet;
        }
    }
    public void ShowMechaBugmanSetReceiveConfirmation() {
        this.isReceivingItems = true;
        Sprite sprite = Resources.Load<Sprite>("Sprites/Gifts/giftbox");
        GenericPopupManager.instance.ShowGiftReceivedPopup("RECEIVED GIFT", "MECHA BUGMAN SET", "You have received a free set", "This can only be received once", sprite, this.OnReceiveMechaBugmanSetOK, 0.1f);
    }
    public void ReceiveMechaBugmanSet() {
        playerDataController.AddItemToInventory("HG0010");
        playerDataController.AddItemToInventory("UB0010");
        playerDataController.AddItemToInventory("LB0010");
        playerDataController.AddItemToInventory("FG0010");
        playerDataController.SaveInventory();
        playerDataController.didReceiveMechaBugmanSet = true;
        // Looks the same four IDs up in the item listing so the popups can show stats and sprites;
        // the array order is the popup order.
        Item[] receivedItems = new Item[]{
            ItemListingData.instance.GetSpecificItem("HG0010"),
            ItemListingData.instance.GetSpecificItem("UB0010"),
            ItemListingData.instance.GetSpecificItem("LB0010"),
            ItemListingData.instance.GetSpecificItem("FG0010")
        };
        this.ShowReceivedItems(receivedItems);
    }
    private void ShowReceivedItems(Item[] receivedItems) {
        this.currentItemReceivedIndex = 0;
        this.receivedItems = receivedItems;
        // Requires a non-empty array, since index 0 is read directly; the later items follow
        // through OnReceivedItem.
        this.ShowReceivedItem(this.receivedItems[this.currentItemReceivedIndex]);
    }
    private void ShowReceivedItem(Item receivedItem) {
        // Builds one line per nonzero stat or present effect or set, joined by newlines; e.g.
        // attack 5, health 0, critical 2 and both effect and set "NA" give two lines, the
        // localized Attack label + " + 5" and the CriticalChance label + " + 2".
        string itemStatusMessage = string.Empty;
        if(receivedItem.attack != 0f) {
            itemStatusMessage = itemStatusMessage + Localization.Get("Attack") + " + " + receivedItem.attack;
        }
        if(receivedItem.health != 0f) {
            if(itemStatusMessage != string.Empty) {
                itemStatusMessage += "\n";
            }
            itemStatusMessage = itemStatusMessage + Localization.Get("Health") + " + " + receivedItem.health;
        }
        if(receivedItem.critical != 0f) {
            if(itemStatusMessage != string.Empty) {
                itemStatusMessage += "\n";
            }
            itemStatusMessage = itemStatusMessage + Localization.Get("CriticalChance") + " + " + receivedItem.critical;
        }
        // "NA" marks an item with no effect; setName uses the same marker below.
        if(receivedItem.specialEffect != "NA") {
            if(itemStatusMessage != string.Empty) {
                itemStatusMessage += "\n";
            }
            itemStatusMessage = itemStatusMessage + Localization.Get("Effect") + ": " + receivedItem.localizedSpecialEffect;
        }
        if(receivedItem.setName != "NA") {
            if(itemStatusMessage != string.Empty) {
                itemStatusMessage += "\n";
            }
            string setMessage = Localization.Get("Set") + ": " + receivedItem.localizedSetName;
            // A localized set name that still contains the set ID is treated as untranslated, and
            // the raw setName is shown instead.
            if(setMessage.Contains(receivedItem.setID)) {
                itemStatusMessage = itemStatusMessage + Localization.Get("Set") + ": " + receivedItem.setName;
            }
            else {
                itemStatusMessage += setMessage;
            }
        }
        string itemName = string.Empty;
        // Same fallback for the name: a localized name containing the item ID is replaced by the
        // plain name.
        if(receivedItem.localizedName.Contains(receivedItem.id)) {
            itemName = receivedItem.name;
        }
        else {
            itemName = receivedItem.localizedName;
        }
        Sprite itemSprite = null;
        // Any other item type leaves the sprite null.
        if(receivedItem.type == ItemType.Headgear) {
            itemSprite = Resources.Load<Sprite>("Textures/UI/Headgear/" + receivedItem.shopSpriteName);
        }
        else if(receivedItem.type == ItemType.UpperBody) {
            itemSprite = Resources.Load<Sprite>("Textures/UI/UpperBody/" + receivedItem.shopSpriteName);
        }
        else if(receivedItem.type == ItemType.LowerBody) {
            itemSprite = Resources.Load<Sprite>("Textures/UI/LowerBody/" + receivedItem.shopSpriteName);
        }
        else if(receivedItem.type == ItemType.Footgear) {
            itemSprite = Resources.Load<Sprite>("Textures/UI/Footgear/" + receivedItem.shopSpriteName);
        }
        // Acknowledging this popup runs OnReceivedItem, which shows the next item or ends the
        // sequence.
        GenericPopupManager.instance.ShowItemReceivedPopup("RECEIVED ITEM", itemName, itemStatusMessage, itemSprite, this.OnReceivedItem, 0.1f);
    }
    private void OnReceiveMechaBugmanSetOK() {
        this.ReceiveMechaBugmanSet();
    }
    private void OnReceivedItem() {
        this.currentItemReceivedIndex++;
        if(this.currentItemReceivedIndex < this.receivedItems.Length) {
            this.ShowReceivedItem(this.receivedItems[this.currentItemReceivedIndex]);
        }
        else {
            this.isReceivingItems = false;
        }
    }
}
