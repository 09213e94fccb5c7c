/*
 * Runs the inventory, equipment and shop screens of a Unity scene, plus the cursor image drawn
 * over them. Each frame Update moves that cursor, toggles a sliding panel that pauses time, keeps
 * a lifted icon under the pointer and fades the rune-slot highlights. Slot clicks enter at
 * ButtonClick or EquipClick. SelectItem must run first: it lifts an icon and leaves a translucent
 * clone in its slot, and the next click routes to a move, swap, equip, buy, sell, drop or reset
 * method that reparents the icon and destroys the clone. Occupancy is kept as "Full"/"Empty"
 * multi-tags, and equipped items are mirrored into spearManager.rune, playerController.shipRunes,
 * beltOne and beltTwo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One component holds the shared drag state (selectedItem, previouslySelectedItem, isItemSelected)
/// that every placing method reads, so these methods assume SelectItem has already filled it in.
/// </summary>
public class Inventory : MonoBehaviour {

    /// <summary>
    /// BuyAndSell adds bought items here and removes sold ones, and PopulateInventory adds each
    /// restored rune or consumable.
    /// </summary>
    [HideInInspector]
    public List<GameObject> savedItems = new List<GameObject>();

    /// <summary>
    /// Indexed directly as 0 to 3 by the belt loops, so each list needs four entries, with null
    /// meaning a free slot. A consumable's beltPosition is its index plus one, and 0 there means it
    /// is on no belt.
    /// </summary>
    public List<GameObject> beltOne = new List<GameObject>();
    public List<GameObject> beltTwo = new List<GameObject>();

    /// <summary>
    /// Start derives the open position from this value: endPos = startPos - Vector3.left *
    /// shiftLeftAmount. With -1468, Vector3.left * -1468 is (1468, 0, 0), so endPos.x = startPos.x
    /// - 1468.
    /// </summary>
    public float shiftLeftAmount = -1468f;
    private bool canClick = true;

    /// <summary>
    /// The object named "Inventory" whose RectTransform InventorySlideInOutCheck moves along x.
    /// </summary>
    private GameObject inventory;

    [HideInInspector]
    public bool inventoryIsOpen;

    /// <summary>
    /// The real icon being dragged. itemControl moves it to the pointer every frame while
    /// isItemSelected is true, and the placing methods reparent it into its new slot.
    /// </summary>
    private GameObject selectedItem;
    /// <summary>
    /// The translucent clone that SelectItem leaves in the origin slot. Its parent identifies the
    /// origin slot, its position and scale are where a reset returns the icon, and every path that
    /// completes a drag destroys it.
    /// </summary>
    private GameObject previouslySelectedItem;

    [HideInInspector]
    public BaseRune currentlySelectedRune;
    [HideInInspector]
    public BaseShipRune currentlySelectedShipRune;
    /// <summary>
    /// SelectItem and InventoryToEquipment put this into a spear rune slot when the rune there is
    /// lifted out, whereas a lifted ship rune leaves null in playerController.shipRunes.
    /// </summary>
    private EmptyRune emptyRune;

    /// <summary>
    /// Filled in Start from the first eight children of "Slots" and given zero alpha, so the
    /// highlight fade starts from invisible.
    /// </summary>
    private Image[] spearRuneSlots = new Image[4];
    private Image[] shipRuneSlots = new Image[4];

    public bool canUseInventory = true;

    /// <summary>
    /// Clip keys registered with AudioManager.Generate in Start. Every AudioManager.Play call in
    /// this class passes one of these same strings.
    /// </summary>
    private string[] sfx = new string[] {
        "UI/Panels/InventoryIn",
        "UI/Panels/InventoryOut", 
        "UI/Misc/BuyItem", 
        "UI/Misc/SellItem",
        "UI/Misc/SelectItem", 
        "UI/Misc/EquipRune",
        "VO/Shopkeep/Shopkeep"
    };

    public Text creditsText;
    /// <summary>
    /// On the map PopulateInventory copies this from playerController.credits, and Update then
    /// writes it into creditsText every frame.
    /// </summary>
    public float playerCredits;

    [HideInInspector]
    public bool shopIsOpen;

    private PlayerController playerController;
    private bool isItemSelected = false;
    private SpearManager spearManager;
    /// <summary>
    /// Inventory slot objects. The code indexes this array with int.Parse of a slot's name, so each
    /// slot must be named by its own index ("0", "1", ...). shopArray is indexed the same way by
    /// shop slot name.
    /// </summary>
    public GameObject[] inventoryArray;
    public RectTransform[] shopArray;

    private GameObject player;

    /// <summary>
    /// beltOneItems and beltTwoItems are looked up with FindChild(i.ToString()), so their belt
    /// slots must be named "0" to "3". dropSpace is shown only while the panel is open.
    /// </summary>
    public Transform[]
		beltOnePositions,
		beltTwoPositions;

    public Transform
		beltOneItems,
		beltTwoItems,
		inventoryItems,
		dropSpace;

    private Transform tempTransform;

    //Panel Transitions
    public float lerpTime;
    /// <summary>
    /// lerpTimer equals lerpTime exactly when no slide is running, because it is assigned that
    /// value rather than accumulated. Setting it to 0 starts a slide, and startPos and endPos swap
    /// after each slide so the next one runs the other way.
    /// </summary>
    private float lerpTimer;
    private Vector3 startPos, endPos;
    private CameraFX cameraFX;

    //Color Lerp
    public float colorLerpTime;
    /// <summary>
    /// Like the slide, the highlight fade is idle exactly when colorLerpTimer equals colorLerpTime.
    /// activeRuneSlots is "Spear", "Ship" or null. It is the key into runeSlotsDict and the prefix
    /// of the label object's name, and canStopColorLerp asks the fade to end after its next
    /// fade-out.
    /// </summary>
    private float colorLerpTimer;
    private Color startColor, endColor;
    private string activeRuneSlots;
    private Dictionary<string, Image[]> runeSlotsDict;
    private bool canStopColorLerp;

    //Controller
    private GameObject controllerCursor;
    /// <summary>
    /// When "ControllerCursor" exists, itemControl drags the lifted icon to that object's position
    /// instead of to the mouse.
    /// </summary>
    private ControllerCursor controllerController;

    //Weapon/Ship RuneSlots
    public GameObject[] weaponArray;
    /// <summary>
    /// Four spear slots (weaponArray, RuneSlot1..4 at indexes 0..3) and four ship slots. shipArray
    /// runs from BoatRuneSlot4 at index 0 to BoatRuneSlot1 at index 3, which is why BoatEquip and
    /// PopulateInventory invert the index before writing playerController.shipRunes.
    /// </summary>
    public GameObject[] shipArray;

    //JuiceUp Item Panel
    private bool inMapScreen;

    /// <summary>
    /// Stands in for the hidden hardware cursor. SetCursor moves it to the mouse, and its sprite
    /// switches between the pointer and the crosshair prefabs.
    /// </summary>
    public GameObject mouseCursor;
    private GameObject mouseCursorImage, aimCursorImage;

    /// <summary>
    /// When set, Start makes every child Image and Text of this object fully transparent white.
    /// </summary>
    public bool alphaGUI;
    private bool rightClick;
    /// <summary>
    /// TaBiShopBox holds a Text for the shopkeeper lines. Two message coroutines set TaBiTimer to
    /// 2.5, and Update counts it down by Time.deltaTime; each coroutine hides the box after 3 s
    /// only once the timer has run out.
    /// </summary>
    public GameObject TaBiShopBox, TaBiBackground;
    private float TaBiTimer = 0;
    /// <summary>
    /// On the map Start detaches this child from TaBiShopBox, makes it the first sibling under the
    /// same parent and hides it; the message coroutines show and hide it together with the box.
    /// </summary>
    private Transform pointer;

    /// <summary>
    /// Start finds this with GameObject.Find, which only returns active objects, so "QuitGame" must
    /// be active when the scene starts. Start then hides it, and Escape toggles it in Update.
    /// </summary>
    private GameObject quitGameMenu;
    private float perc;


    private void Start()
    {
        // Hides the system cursor for good. The mouseCursor image drawn by SetCursor replaces it.
        Cursor.visible = false;
        // Only the SpriteRenderer sprites of these prefabs are used; they are copied into
        // mouseCursor's Image as the pointer or the crosshair.
        mouseCursorImage = Resources.Load("GUIPrefab/Cursor 1") as GameObject;
        aimCursorImage = Resources.Load("GUIPrefab/CrosshairBest") as GameObject;

        // The scene named "Map" hosts the shop. There the inventory toggle, the tooltips and the
        // slot highlights are off, and the credits text is refreshed every frame.
        inMapScreen = Application.loadedLevelName == "Map";
  
        // With no "Player" multi-tag, playerController, player and spearManager stay null. Opening
        // the panel, equipping and dropping all dereference them, so a scene that uses those needs
        // a tagged player.
        if (MultiTags.FindWithMultiTag("Player") != null)
        {
            playerController = MultiTags.FindWithMultiTag("Player").GetComponent<PlayerController>();
            player = MultiTags.FindWithMultiTag("Player").gameObject;
            spearManager = MultiTags.FindWithMultiTag("Player").GetComponent<SpearManager>();
        }

        if (inMapScreen)
        {
            // The map always shows the pointer sprite. Other scenes start with the crosshair, and
            // Update swaps to the pointer only while the panel is open.
            mouseCursor.GetComponent<Image>().sprite = mouseCursorImage.GetComponent<SpriteRenderer>().sprite;

            // Find returns null when TaBiShopBox has no child named "Pointer", and the next line
            // would then throw, so the map's box needs that child.
            pointer = TaBiShopBox.transform.Find("Pointer");
            pointer.transform.SetParent(TaBiShopBox.transform.parent);
            pointer.SetSiblingIndex(0);
            pointer.gameObject.SetActive(false);
        }
        else
        {
            mouseCursor.GetComponent<Image>().sprite = aimCursorImage.GetComponent<SpriteRenderer>().sprite;
        }



        // The scene must contain "Main Camera" with a CameraFX. Update disables that component
        // while the panel is open.
        cameraFX = GameObject.Find("Main Camera").GetComponent<CameraFX>();
        inventory = GameObject.Find("Inventory");
        previouslySelectedItem = null;

        if (GameObject.Find("Runes") != null)
        {
            emptyRune = GameObject.Find("Runes").GetComponent<EmptyRune>();
        }

        //Panel Transitions
        lerpTimer = lerpTime;
        // Taken before any slide runs, so startPos is the resting position and endPos is the same
        // point shifted by -shiftLeftAmount along x.
        startPos = inventory.GetComponent<RectTransform>().localPosition;
        endPos = startPos - (Vector3.left * shiftLeftAmount);

        // The controller cursor is optional. Without it controllerCursor stays null, and
        // itemControl would fail if ControllerCursor.usingController were set.
        if (GameObject.Find("ControllerCursor") != null)
        {
            controllerCursor = GameObject.Find("ControllerCursor");
            controllerController = controllerCursor.GetComponent<ControllerCursor>();
        }

        //Color Lerp
       
        var slots = GameObject.Find("Slots").transform;
        // Children 0..3 of "Slots" are the spear rune slot images and children 4..7 the ship ones;
        // i % 4 folds 4..7 onto 0..3 (i = 6 gives shipRuneSlots[2]). This runs only outside the
        // map.
        if (!inMapScreen)
        {
            for (int i = 0; i < 8; i++)
            {
                if (i < 4)
                {
                    spearRuneSlots[i] = slots.GetChild(i).GetComponent<Image>();
                    var col = spearRuneSlots[i].color;
                    col.a = 0;
                    spearRuneSlots[i].color = col;
                }
                else
                {
                    var pos = i % 4;
                    shipRuneSlots[pos] = slots.GetChild(i).GetComponent<Image>();
                    var col = shipRuneSlots[pos].color;
                    col.a = 0;
                    shipRuneSlots[pos].color = col;
                }
            }
           

            // Both colours share slot 0's RGB with alpha 0 (start) and 1 (end). The fade relies on
            // this pair: while it is idle, startColor is transparent and endColor opaque.
            startColor = spearRuneSlots[0].color;
            endColor = spearRuneSlots[0].color;
            endColor.a = 1;
            colorLerpTimer = colorLerpTime;

            // The two keys are exactly the values RuneSlotsHighlightCheck stores in
            // activeRuneSlots.
            runeSlotsDict = new Dictionary<string, Image[]>();
            runeSlotsDict.Add("Spear", spearRuneSlots);
            runeSlotsDict.Add("Ship", shipRuneSlots);

            canStopColorLerp = false;
        }


        //Disable Inventory Stuff
        if (!inMapScreen) { 
        // The slot objects begin active and are hidden after a delay, and only if the panel is
        // still closed by then.
        StartCoroutine("DisableInventoryStuff");
        }

        if (alphaGUI)
        {
            var items = this.gameObject.GetComponentsInChildren<Image>();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].color = new Color(1f, 1f, 1f, 0f);
            }

            var texts = this.gameObject.GetComponentsInChildren<Text>();
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].color = new Color(1f, 1f, 1f, 0f);
            }
        }

        // Hidden right after it is found, because GameObject.Find cannot locate inactive objects.
        this.quitGameMenu = GameObject.Find("QuitGame");
        this.quitGameMenu.SetActive(false);



        AudioManager.Generate(this.gameObject, this.sfx, true);
    }


    /// <summary>
    /// Waits 3 seconds of scaled time. Because the panel sets Time.timeScale to 0 while open, this
    /// delay only elapses while it is closed. If the panel was reopened in the meantime, the slots
    /// stay visible.
    /// </summary>
    private IEnumerator DisableInventoryStuff()
    {
        yield return new WaitForSeconds(3);

        if (!inventoryIsOpen)
        {
            for (int i = 0; i < this.inventoryArray.Length; i++)
            {
                inventoryArray[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves only the image; while a controller is in use the cursor image is left where it is.
    /// </summary>
    void SetCursor()
    {
        if (Cursor.visible)
        {
            Cursor.visible = false;
        }

        if (!ControllerCursor.usingController)
        {
            Cursor.visible = false;

            // With the panel open, or on the map, the image sits 15 px right and 20 px below the
            // mouse; otherwise it is centred on the mouse. The map branch below overrides the
            // other two.
            if (inventoryIsOpen)
            {
                mouseCursor.GetComponent<RectTransform>().position = new Vector3(Input.mousePosition.x + 15, Input.mousePosition.y - 20f);
            }
            else
            {
                mouseCursor.GetComponent<RectTransform>().position = Input.mousePosition;
            }

            if (inMapScreen)
            {
                mouseCursor.GetComponent<RectTransform>().position = new Vector3(Input.mousePosition.x + 15, Input.mousePosition.y - 20);
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        
        // The order each frame is: cursor, Escape menu, panel toggle, dragging, tooltip or credits
        // text, shop message timer, slide step, highlight step. A toggle therefore starts
        // animating in the same frame it is pressed.
        SetCursor();

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (quitGameMenu.activeSelf)
            {

                quitGameMenu.SetActive(false);

            }
            else
            {

                quitGameMenu.SetActive(true);

            }
        }

        //Panel Transitions

        if (CustomControls.GetButtonDown("Inventory") && lerpTimer == lerpTime && !inMapScreen && canUseInventory)
        {
            // Runs only if the Inventory button is pressed while no slide is running (lerpTimer ==
            // lerpTime), outside the map, while canUseInventory is set and while no FeedbackForm
            // is open. A press during a slide is ignored.
            if (FindObjectOfType<FeedbackForm>() == null || !FindObjectOfType<FeedbackForm>().isOpen)
            {
                if (!inventoryIsOpen)
                {
                    AudioManager.Play(this.gameObject, "UI/Panels/InventoryIn");
                    cameraFX.enabled = false;
                    // Time.timeScale = 0 pauses scaled time. The slide and highlight still play
                    // because they advance by fixed steps per frame rather than by Time.deltaTime.
                    Time.timeScale = 0;
                    playerController.canMove = false;
                    // Restarting the slide timer makes InventorySlideInOutCheck move from startPos
                    // to endPos. Open and close simply alternate, because the two positions swap
                    // after each slide.
                    lerpTimer = 0;
                    inventoryIsOpen = true;
                    dropSpace.gameObject.SetActive(true);

                    mouseCursor.GetComponent<Image>().sprite = mouseCursorImage.GetComponent<SpriteRenderer>().sprite;

                    // Undoes the hiding done by DisableInventoryStuff.
                    for (int i = 0; i < inventoryArray.Length; i++)
                    {
                        inventoryArray[i].SetActive(true);
                    }
                }
                else if (inventoryIsOpen && lerpTimer == lerpTime)
                {
                    AudioManager.Play(this.gameObject, "UI/Panels/InventoryOut");

                    // A lifted icon is put back into its origin slot, with its rune re-equipped,
                    // before the panel closes.
                    if (isItemSelected)
                    {
                        ResetItemPosition();
                    }
                    if (!inMapScreen)
                    {
                        StartCoroutine("DisableInventoryStuff");
                    }

                    mouseCursor.GetComponent<Image>().sprite = aimCursorImage.GetComponent<SpriteRenderer>().sprite;
                    cameraFX.enabled = true;
                    Time.timeScale = 1;
                    // Movement comes back only if the level is not over, so closing the panel
                    // cannot undo an end-of-level freeze.
                    if (!playerController.levelOver)
                    {
                        playerController.canMove = true;
                    }

                    lerpTimer = 0;
                    inventoryIsOpen = false;
                    dropSpace.gameObject.SetActive(false);
                }
            }
        }

        // itemControl is needed only while an icon is lifted; it keeps the icon under the pointer.
        if (isItemSelected)
        {
            itemControl();
        }

        //JuiceUp Item Panel
        if (!inMapScreen)
        {
            ItemTooltipCheck();
        }
        else
        {
            // On the map the label is rewritten every frame, so any direct change to playerCredits
            // shows in the next frame.
            this.creditsText.text = "Credits: " + this.playerCredits.ToString();
        }

        // Counts down toward zero so the message coroutines can tell whether a newer message has
        // restarted the timer.
        if (TaBiTimer > 0)
        {

            TaBiTimer -= Time.deltaTime * 1f;
        }

        InventorySlideInOutCheck();
        RuneSlotsHighlightCheck();
    }

    /// <summary>
    /// Click handler for inventory and shop slots. For a Full slot: with an icon lifted it swaps or
    /// resets; with nothing lifted it buys shop items or lifts the slot's item. For a slot that is
    /// not Full, it places the lifted icon there through MoveItem.
    /// </summary>
    public void ButtonClick(GameObject button)
    {
        if (MultiTagsHelperMethods.HasTag(button, "Full"))
        {
            if (isItemSelected)
            {
                // SelectItem turned raycast blocking off on the lifted icon so clicks pass through
                // to slots. Before the icon lands, blocking is turned back on so the icon can be
                // clicked again.
                selectedItem.GetComponent<CanvasGroup>().blocksRaycasts = true;

                // The clone's parent is the origin slot, and child 0 of the clicked slot is the
                // item already sitting there.
                var previousParent = previouslySelectedItem.transform.parent.gameObject;
                var itemInSlot = button.transform.GetChild(0).gameObject;

                // An equipment-to-inventory swap is allowed only when the item in the inventory
                // slot fits the origin equipment slot: a weapon rune for a spear slot, a boat rune
                // for a ship slot, a consumable for either belt.
                if ((MultiTagsHelperMethods.HasTag(previousParent, "SpearSlots") && MultiTagsHelperMethods.HasTag(itemInSlot, "WeaponRune"))
                    || (MultiTagsHelperMethods.HasTag(previousParent, "ShipSlots") && MultiTagsHelperMethods.HasTag(itemInSlot, "BoatRune"))
                    || ((MultiTagsHelperMethods.HasTag(previousParent, "BeltOne") || MultiTagsHelperMethods.HasTag(previousParent, "BeltTwo")) && MultiTagsHelperMethods.HasTag(itemInSlot, "Consumables")))
                {
                    EquipmentToInventory(button);//Move the item currently on the slot to the Inventory
                }
                else if (MultiTagsHelperMethods.HasTag(previousParent, "InventoryIcon") && MultiTagsHelperMethods.HasTag(button, "InventoryIcon"))
                {
                    // Swapping between two inventory slots.
                    MoveItem(button);//Move previous inventory item to this slot
                }
                else
                {
                    // Every other combination returns the lifted icon to where it came from.
                    ResetItemPosition();
                }
            }
            else if (shopIsOpen && inMapScreen && Input.GetMouseButton(1))
            {
                // secret right click on shop items
                selectedItem = button.transform.GetChild(1).gameObject;
                // On the shop slot the item icon is child 1. BuyAndSell returns false only when
                // the purchase went through, and then the slot is retagged Empty.
                if (!BuyAndSell())
                {
                    MultiTagsHelperMethods.RemoveTag(button, "Full");
                    MultiTagsHelperMethods.AddTag(button, "Empty");
                }
            }
            else if (!MultiTagsHelperMethods.HasTag(button, "ShopItem"))
            {
                // Lifts the item from an owned slot. Shop slots are handled by the branches around
                // this one.
                SelectItem(button);//Select new item
            }
            else if (MultiTagsHelperMethods.HasTag(button, "ShopItem") && button.transform.GetChild(1) != null)
            {
                // Is a shop item
                selectedItem = button.transform.GetChild(1).gameObject;
                // A left click on a Full shop slot with nothing lifted buys the item at once, the
                // same as the right-click branch above.
                if (!BuyAndSell())
                {
                    // bought: the item has left its slot, as after the secret right click
                    MultiTagsHelperMethods.RemoveTag(button, "Full");
                    MultiTagsHelperMethods.AddTag(button, "Empty");
                }
            }
        }
        else if (isItemSelected)
        {
            //Item was selected so place it in this slot.
            selectedItem.GetComponent<CanvasGroup>().blocksRaycasts = true;
            // Drops the lifted icon into a slot that is not Full; MoveItem treats slots tagged
            // Empty as free.
            MoveItem(button);
        }
    }

    /// <summary>
    /// Click handler for spear, ship and belt slots. With nothing lifted it falls back to
    /// ButtonClick, which lifts the slot's item.
    /// </summary>
    public void EquipClick(GameObject button)
    {
        if (isItemSelected)
        {
            // See ButtonClick: the icon must block raycasts again before it lands.
            selectedItem.GetComponent<CanvasGroup>().blocksRaycasts = true;

            if (MultiTagsHelperMethods.HasTag(button, "Full"))
            {
                var previousParent = previouslySelectedItem.transform.parent.gameObject;
                var itemInSlot = button.transform.GetChild(0).gameObject;

                // if the selected item is in inventory
                if (MultiTagsHelperMethods.HasTag(previousParent, "InventoryIcon"))
                {
                    // The target must be the equipment kind that matches the lifted item. Because
                    // && binds tighter than ||, the belt test reads as (BeltOne or BeltTwo) and
                    // Consumables.
                    if ((MultiTagsHelperMethods.HasTag(button, "SpearSlots") && MultiTagsHelperMethods.HasTag(selectedItem, "WeaponRune"))
                    || (MultiTagsHelperMethods.HasTag(button, "ShipSlots") && MultiTagsHelperMethods.HasTag(selectedItem, "BoatRune"))
                    || ((MultiTagsHelperMethods.HasTag(button, "BeltOne") || MultiTagsHelperMethods.HasTag(button, "BeltTwo"))) && MultiTagsHelperMethods.HasTag(selectedItem, "Consumables"))
                    {
                        // Equips the lifted item and sends the slot's current occupant back to the
                        // inventory slot the lifted item came from.
                        InventoryToEquipment(button);//Equipment is already on the slot, equip it and move the equipment back into the inventory
                    }
                    else
                    {
                        ResetItemPosition();
                    }
                }
                
                else if ((MultiTagsHelperMethods.HasTag(button, "SpearSlots") && MultiTagsHelperMethods.HasTag(previousParent, "SpearSlots")) ||
                        (MultiTagsHelperMethods.HasTag(button, "ShipSlots") && MultiTagsHelperMethods.HasTag(previousParent, "ShipSlots")) ||
                        ((MultiTagsHelperMethods.HasTag(button, "BeltOne") || MultiTagsHelperMethods.HasTag(button, "BeltTwo")) &&
                        (MultiTagsHelperMethods.HasTag(previousParent, "BeltOne") || MultiTagsHelperMethods.HasTag(previousParent, "BeltTwo"))))
                {
                    //Move the selected item on the equipment slots.
                    EquipmentToEquipment(button);
                }
            
                else
                {
                    // Reached when the two slots are different equipment kinds, for example a
                    // spear rune dropped on an occupied ship slot.
                    ResetItemPosition();
                }
            }

            else if (MultiTagsHelperMethods.HasTag(button, "SpearSlots") && MultiTagsHelperMethods.HasTag(selectedItem, "WeaponRune"))
            {
                //Item from inventory moved into an empty slot, so place it there.
                EquipWeaponRune(button);
            }
            else if (MultiTagsHelperMethods.HasTag(button, "ShipSlots") && MultiTagsHelperMethods.HasTag(selectedItem, "BoatRune"))
            {
                // A free ship slot takes a lifted boat rune directly; EquipWeaponRune,
                // EquipBoatRunes and EquipConsumable each also destroy the clone and end the drag.
                EquipBoatRunes(button);
            }
            else if ((MultiTagsHelperMethods.HasTag(button, "BeltOne") || MultiTagsHelperMethods.HasTag(button, "BeltTwo")) && MultiTagsHelperMethods.HasTag(selectedItem, "Consumables"))
            {
                // Belt one and belt two accept the same consumables.
                EquipConsumable(button);
            }
            else
            {
                //Item from inventory is not the required equipment, so reset it to its previous position.
                ResetItemPosition();
            }
        }
        else
        {
            // With nothing lifted, ButtonClick lifts the item in this slot through SelectItem.
            ButtonClick(button);//Select item normally
        }
    }

    /// <summary>
    /// Inventory item onto an occupied equipment slot. The slot's current rune is unequipped first,
    /// so its effect ends before the new rune's OnEquip. The Equip call parents the lifted icon
    /// under the slot and destroys the clone, and the old occupant then moves into the clone's
    /// inventory slot.
    /// </summary>
    public void InventoryToEquipment(GameObject button)
    {

        if (MultiTagsHelperMethods.HasTag(this.selectedItem, "WeaponRune") || MultiTagsHelperMethods.HasTag(this.selectedItem, "BoatRune"))
        {
            // if an existing rune was removed fully unequip it
            switch (button.name)
            {
                // The slot name maps to the rune index: RuneSlot1 is 0 through RuneSlot4 is 3.
                // Spear slots get emptyRune and ship slots null.
                case "RuneSlot1":
                    this.spearManager.rune[0].OnUnequip();
                    this.spearManager.rune[0] = this.emptyRune;
                    EquipWeaponRune(button);
                    break;
                case "RuneSlot2":
                    this.spearManager.rune[1].OnUnequip();
                    this.spearManager.rune[1] = this.emptyRune;
                    EquipWeaponRune(button);
                    break;
                case "RuneSlot3":
                    this.spearManager.rune[2].OnUnequip();
                    this.spearManager.rune[2] = this.emptyRune;
                    EquipWeaponRune(button);
                    break;
                case "RuneSlot4":
                    this.spearManager.rune[3].OnUnequip();
                    this.spearManager.rune[3] = this.emptyRune;
                    EquipWeaponRune(button);
                    break;
                case "BoatRuneSlot1":
                    this.playerController.shipRunes[0].OnUnequip();
                    this.playerController.shipRunes[0] = null;
                    EquipBoatRunes(button);
                    break;
                case "BoatRuneSlot2":
                    this.playerController.shipRunes[1].OnUnequip();
                    this.playerController.shipRunes[1] = null;
                    EquipBoatRunes(button);
                    break;
                case "BoatRuneSlot3":
                    this.playerController.shipRunes[2].OnUnequip();
                    this.playerController.shipRunes[2] = null;
                    EquipBoatRunes(button);
                    break;
                case "BoatRuneSlot4":
                    this.playerController.shipRunes[3].OnUnequip();
                    this.playerController.shipRunes[3] = null;
                    EquipBoatRunes(button);
                    break;
            }
        }
        else if (MultiTagsHelperMethods.HasTag(this.selectedItem, "Consumables"))
        {
            // EquipConsumable overwrites the belt list entry for this slot, which drops the old
            // consumable from the list.
            EquipConsumable(button);
        }

        // SetParent appends the lifted icon as the last child, so child 0 is still the old
        // occupant.
        var buttonChild = button.transform.GetChild(0);
        //Set the item we are moving into the equipment slot to the position and parent of the other item
        buttonChild.position = previouslySelectedItem.transform.position;
        // Destroy is deferred to the end of the frame, so the clone's transform can still be read
        // here even though the Equip call above already destroyed it.
        buttonChild.SetParent(previouslySelectedItem.transform.parent);
        buttonChild.localScale = new Vector3(1, 1, 1);

        // SelectItem tagged the inventory slot Empty when the item left it; it is Full again now
        // that it holds the old occupant.
        MultiTagsHelperMethods.AddTag(previouslySelectedItem.transform.parent.gameObject, "Full");
        MultiTagsHelperMethods.RemoveTag(previouslySelectedItem.transform.parent.gameObject, "Empty");

        

    }

    /// <summary>
    /// Equipment item onto an inventory slot holding a compatible item. The lifted icon drops into
    /// the inventory slot; selectedItem then switches to that slot's original item, which is
    /// equipped into the origin equipment slot.
    /// </summary>
    public void EquipmentToInventory(GameObject button)
    {
        // The origin equipment slot is the target of the second half of the swap.
        var buttonParent = previouslySelectedItem.transform.parent.gameObject;

        //Set the equipment we are moving into an inventory slot to the position and parent of the other item.
        selectedItem.transform.position = button.transform.position;
        selectedItem.transform.SetParent(button.transform);
        // After SetParent the lifted icon is the last child, so child 0 is the inventory slot's
        // original item.
        selectedItem = button.transform.GetChild(0).gameObject;

        //Ensure that the new equipment is equipped
        if (MultiTagsHelperMethods.HasTag(selectedItem, "WeaponRune"))
        {
            // isItemSelected is still true here, so the Equip call passes its guard, registers the
            // new rune, tags the origin slot Full and destroys the clone. SelectItem already
            // unequipped the rune that used to be there.
            EquipWeaponRune(buttonParent);
        }
        else if (MultiTagsHelperMethods.HasTag(selectedItem, "BoatRune"))
        {
            EquipBoatRunes(buttonParent);
        }
        else
        {
            EquipConsumable(buttonParent);
        }
    }

    /// <summary>
    /// Swaps the items of two equipment slots of the same kind, or of any two belt slots.
    /// Afterwards the origin slot holds the clone as child 0 and the target's old item as child 1;
    /// the registration code below relies on that child 1.
    /// </summary>
    public void EquipmentToEquipment(GameObject button)
    {
        var previousEquipSlot = previouslySelectedItem.transform.parent;

        //Change buttons so they update when selecting things
        MultiTagsHelperMethods.AddTag(previousEquipSlot.gameObject, "Full");
        // SelectItem tagged the origin slot Empty when the item was lifted, and it is about to
        // receive the target's item.
        MultiTagsHelperMethods.RemoveTag(previousEquipSlot.gameObject, "Empty");

        // The order matters. The old item moves to the clone's position, the lifted icon joins the
        // target as its last child, and then the target's child 0, still the old item, leaves for
        // the origin slot.
        button.transform.GetChild(0).position = previouslySelectedItem.transform.position;
        selectedItem.transform.position = button.transform.position;
        selectedItem.transform.SetParent(button.transform);
        button.transform.GetChild(0).SetParent(previouslySelectedItem.transform.parent);

        if (MultiTagsHelperMethods.HasTag(selectedItem, "WeaponRune"))
        {
            // With the old item gone, child 0 of the target is now the lifted rune.
            var equipmentRune = button.transform.GetChild(0).GetComponent<BaseRune>();

            // Slot names RuneSlot1..4 map to indexes 0..3. For a drag from RuneSlot2 onto
            // RuneSlot4, rune[3] becomes the lifted rune and rune[1] becomes RuneSlot4's former
            // rune.
            if (button.name == "RuneSlot1")
            {
                spearManager.rune[0] = equipmentRune;
                equipmentRune.OnEquip();
            }
            else if (button.name == "RuneSlot2")
            {
                spearManager.rune[1] = equipmentRune;
                equipmentRune.OnEquip();
            }
            else if (button.name == "RuneSlot3")
            {
                spearManager.rune[2] = equipmentRune;
                equipmentRune.OnEquip();
            }
            else if (button.name == "RuneSlot4")
            {
                spearManager.rune[3] = equipmentRune;
                equipmentRune.OnEquip();
            }

            // Child 1 of the origin slot is the item that just moved there, since the clone
            // occupies child 0.
            if (previousEquipSlot.name == "RuneSlot1")
            {

                spearManager.rune[0] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseRune>();
            }
            else if (previousEquipSlot.name == "RuneSlot2")
            {
                spearManager.rune[1] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseRune>();
            }
            else if (previousEquipSlot.name == "RuneSlot3")
            {
                spearManager.rune[2] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseRune>();
            }
            else if (previousEquipSlot.name == "RuneSlot4")
            {
                spearManager.rune[3] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseRune>();
            }
        }
        else if (MultiTagsHelperMethods.HasTag(selectedItem, "BoatRune"))
        {
            // For ship runes the lifted item is read directly, and child 1 of the origin slot
            // supplies the rune for the origin index.
            var boatRune = selectedItem.GetComponent<BaseShipRune>();
            if (button.name == "BoatRuneSlot1")
            {
                playerController.shipRunes[0] = boatRune;
                boatRune.OnEquip();
            }
            else if (button.name == "BoatRuneSlot2")
            {
                playerController.shipRunes[1] = boatRune;
                boatRune.OnEquip();
            }
            else if (button.name == "BoatRuneSlot3")
            {
                playerController.shipRunes[2] = boatRune;
                boatRune.OnEquip();
            }
            else if (button.name == "BoatRuneSlot4")
            {
                playerController.shipRunes[3] = boatRune;
                boatRune.OnEquip();
            }

            // BoatRuneSlotN maps to index N - 1, matching the lifted rune's mapping above.
            if (previousEquipSlot.name == "BoatRuneSlot1")
            {
                playerController.shipRunes[0] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseShipRune>();
            }
            else if (previousEquipSlot.name == "BoatRuneSlot2")
            {
                playerController.shipRunes[1] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseShipRune>();
            }
            else if (previousEquipSlot.name == "BoatRuneSlot3")
            {
                playerController.shipRunes[2] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseShipRune>();
            }
            else if (previousEquipSlot.name == "BoatRuneSlot4")
            {
                playerController.shipRunes[3] = previousEquipSlot.transform.GetChild(1).GetComponent<BaseShipRune>();
            }
        }
        else if (MultiTagsHelperMethods.HasTag(selectedItem, "Consumables"))
        {
            var consumable = selectedItem.GetComponent<BaseConsumable>();
            // The consumable that came from the target slot, now child 1 of the origin slot.
            var oldConsumable = previouslySelectedItem.transform.parent.GetChild(1).gameObject;

            // Belt slots are named by digit, and beltPosition is that digit plus one. The clone
            // was made before SelectItem zeroed the lifted item's belt fields, so the clone still
            // holds the origin beltPosition, which the moved consumable takes over.
            if (MultiTagsHelperMethods.HasTag(button, "BeltOne"))
            {
                consumable.whichBelt = 1;
                // Example: dragging from belt two slot "2" (beltPosition 3) onto belt one slot "0"
                // gives the lifted item whichBelt 1 and beltPosition 1 and sets beltOne[0]. The
                // old item gets whichBelt 2 and beltPosition 3 and sets beltTwo[2].
                consumable.beltPosition = int.Parse(button.name) + 1;
                beltOne[int.Parse(button.name)] = selectedItem.gameObject;

                if (MultiTagsHelperMethods.HasTag(previouslySelectedItem.transform.parent.gameObject, "BeltOne"))
                {
                    // Both slots are on belt one, so only the position changes.
                    oldConsumable.GetComponent<BaseConsumable>().beltPosition = previouslySelectedItem.GetComponent<BaseConsumable>().beltPosition;
                    beltOne[oldConsumable.GetComponent<BaseConsumable>().beltPosition - 1] = oldConsumable;
                }
                else
                {
                    oldConsumable.GetComponent<BaseConsumable>().whichBelt = 2;
                    oldConsumable.GetComponent<BaseConsumable>().beltPosition = previouslySelectedItem.GetComponent<BaseConsumable>().beltPosition;
                    beltTwo[oldConsumable.GetComponent<BaseConsumable>().beltPosition - 1] = oldConsumable;
                }



            }
            else if (MultiTagsHelperMethods.HasTag(button, "BeltTwo"))
            {
                consumable.whichBelt = 2;
                consumable.beltPosition = int.Parse(button.name) + 1;
                beltTwo[int.Parse(button.name)] = selectedItem.gameObject;

                // Belt two as the target: the old item gets belt one or keeps belt two depending
                // on where the drag began.
                if (MultiTagsHelperMethods.HasTag(previouslySelectedItem.transform.parent.gameObject, "BeltOne"))
                {
                    oldConsumable.GetComponent<BaseConsumable>().whichBelt = 1;
                    oldConsumable.GetComponent<BaseConsumable>().beltPosition = previouslySelectedItem.GetComponent<BaseConsumable>().beltPosition;
                    beltOne[oldConsumable.GetComponent<BaseConsumable>().beltPosition - 1] = oldConsumable;
                }
                else
                {
                    oldConsumable.GetComponent<BaseConsumable>().beltPosition = previouslySelectedItem.GetComponent<BaseConsumable>().beltPosition;
                    beltTwo[oldConsumable.GetComponent<BaseConsumable>().beltPosition - 1] = oldConsumable;
                }

            }

            // Slot "0" shows its consumable at 0.9 scale and the other belt slots at 0.6, the same
            // rule EquipConsumable, PopulateInventory and ConsumablePickup apply.
            if (button.name == "0")
            {
                consumable.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }
            else
            {
                consumable.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }


            if (previouslySelectedItem.transform.parent.name == "0")
            {
                oldConsumable.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

            }
            else
            {
                oldConsumable.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }

        }
        // Ends the drag. The clone is destroyed at the end of the frame.
        isItemSelected = false;
        Destroy(previouslySelectedItem.gameObject);
    }

	/// <summary>
	/// Fades the four spear or ship slot images in and out while a rune is lifted, and enlarges the
	/// matching label. Like the slide, it advances by a fixed step per frame, so it keeps running
	/// while the panel has time paused.
	/// </summary>
	private void RuneSlotsHighlightCheck()
	{
		// A fade starts only when idle, with the panel open and an icon lifted. Consumables set
		// neither key, so activeRuneSlots keeps its previous value.
		if (inventoryIsOpen && isItemSelected && colorLerpTimer == colorLerpTime)
		{
			//Highlight rune slots
			if (selectedItem.GetComponent<BaseRune>() != null)
			{
				//Spear
				activeRuneSlots = "Spear";
				colorLerpTimer = 0;
			}
			else
			{
				//Ship
				if (selectedItem.GetComponent<BaseShipRune>() != null)
				{
					activeRuneSlots = "Ship";
					colorLerpTimer = 0;
				}
			}

			if (activeRuneSlots != null)
			{
				// Needs an object named "SpearLabel" or "ShipLabel". It is shown at size 31 in
				// endColor, which is opaque while the fade is idle.
				var text = GameObject.Find(activeRuneSlots + "Label").GetComponent<Text>();
				text.fontSize = 31;
				text.color = endColor;
			}
		}
		else if (inventoryIsOpen && !isItemSelected && colorLerpTimer != colorLerpTime)
		{
			// Once the icon is placed, the label returns to size 28 and white, and the running
			// fade is asked to stop after it finishes fading out.
			canStopColorLerp = true;
			var text = GameObject.Find(activeRuneSlots + "Label").GetComponent<Text>();
			text.fontSize = 28;
			text.color = Color.white;
		}


		if (colorLerpTimer < colorLerpTime)
		{
			// Moves 0.01 per frame, so a fade pass lasts colorLerpTime / 0.01 frames regardless of
			// frame rate or timeScale.
			colorLerpTimer += 0.01f;
			float alpha = colorLerpTimer / colorLerpTime;
			Color col = Color.Lerp(startColor, endColor, alpha);

			for (int i = 0; i < 4; i++)
			{
				// All four images of the active group share one colour, taken from the dictionary
				// key in activeRuneSlots.
				runeSlotsDict[activeRuneSlots][i].color = col;
			}

			// At the end of a pass the colours swap so the next pass runs back, making the slots
			// pulse. A stop is honoured only when the finished pass faded out (endColor.a == 0).
			// Released during a fade-in, the slots run one more fade-out and then stop, which
			// leaves startColor transparent and endColor opaque for the next start.
			if (colorLerpTimer >= colorLerpTime)
			{
				if (canStopColorLerp && endColor.a == 0)
				{
					canStopColorLerp = false;
					colorLerpTimer = colorLerpTime;

					activeRuneSlots = null;
				}
				else
				{
					colorLerpTimer = 0;
				}

				Color temp = startColor;
				startColor = endColor;
				endColor = temp;
			}
		}
	}

	/// <summary>
	/// Steps the panel slide with a back ease-out: a' = (a - 1)^2 * (2(a - 1) + 1) + 1. Example
	/// values: a = 0 gives 0, a = 0.5 gives 1, a = 0.75 gives about 1.031 (a slight overshoot), and
	/// a = 1 gives 1 again.
	/// </summary>
	private void InventorySlideInOutCheck()
	{
		if (lerpTimer < lerpTime)
		{
			// A fixed 0.006 per frame lets the slide play while Time.timeScale is 0. For instance,
			// a lerpTime of 0.6 would take 100 frames.
			lerpTimer += 0.006f;

			float alpha = lerpTimer / lerpTime;
			float overShoot = 1f;
			alpha = alpha - 1;
			alpha = alpha * alpha * ((overShoot + 1) * alpha + overShoot) + 1;

			// LerpUnclamped lets the overshoot carry the panel past endPos before it settles. The
			// eased value is also written into z, and y stays at startPos.y.
			float xAxis = this.LerpUnclamped(startPos.x, endPos.x, alpha);
			inventory.GetComponent<RectTransform>().localPosition = new Vector3(xAxis, startPos.y, alpha);

			// Accumulated steps seldom land exactly on lerpTime; when they do, the increment
			// pushes the timer above it so the branch below still runs.
			if (lerpTimer == lerpTime)
			{
				lerpTimer++;
			}
		}
		else if (lerpTimer > lerpTime)
		{
			// Ends the slide by restoring the idle marker and swapping the endpoints, so the next
			// toggle slides the other way.
			lerpTimer = lerpTime;
			Vector3 tempPos = startPos;
			startPos = endPos;
			endPos = tempPos;

			perc = 0;
		}
	}

	/// <summary>
	/// Plain linear interpolation with no clamp, so values outside 0..1 extrapolate. With from 0,
	/// to -1468 and value 1.03125 it returns -1513.875.
	/// </summary>
	public float LerpUnclamped(float from, float to, float value)
	{
		return (1.0f - value) * from + value * to;
	}

	/// <summary>
	/// Shows a tooltip for a pickup under the mouse: a zero-length 2D raycast at the mouse's world
	/// point, limited to the "Vacuum" layer, finds colliders tagged RunePickup but not Credit.
	/// </summary>
	private void ItemTooltipCheck()
	{
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		//To show text info on items
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(cam.ScreenToWorldPoint(Input.mousePosition).x, cam.ScreenToWorldPoint(Input.mousePosition).y),
													Vector2.zero, 0f, LayerMask.GetMask("Vacuum"));

		if (hit.collider && MultiTagsHelperMethods.HasTag(hit.collider.gameObject, "RunePickup") && !MultiTagsHelperMethods.HasTag(hit.collider.gameObject, "Credit"))
		{
			// The shared tooltip follows the hit transform and shows the pickup's itemDescription.
			RectTransform target = TooltipSetup.instance.tooltipTarget;
			target.gameObject.SetActive(true);
			target.GetComponent<TooltipFollow>().target = hit.collider.transform;
			target.GetComponent<UI_TooltipReceiverWithText>().nameText = hit.collider.gameObject.GetComponent<BasePickup>().itemDescription;

			if (UI_TooltipReceiver.UITooltipObject && UI_TooltipReceiverWithText.nameTextObject)
			{
				// The box is fitted to the text plus 10 on each side. Text preferring 120 x 30
				// gives a 140 x 50 box, and the text sits 10 in from the top-left.
				float padding = 10;
				UI_TooltipReceiver.UITooltipObject.GetComponent<RectTransform>().sizeDelta =
					new Vector2(UI_TooltipReceiverWithText.nameTextObject.preferredWidth + padding * 2f, UI_TooltipReceiverWithText.nameTextObject.preferredHeight + padding * 2f);

				UI_TooltipReceiverWithText.nameTextObject.rectTransform.anchoredPosition = new Vector2(padding, -padding);
			}

			// The name colour follows the pickup's quality. A quality outside the five listed
			// keeps the previous colour.
			ItemQuality itemQuality = hit.collider.gameObject.GetComponent<BasePickup>().itemQuality;
			if (UI_TooltipReceiverWithText.nameTextObject)
			{
				if (itemQuality == ItemQuality.Common)
				{
					UI_TooltipReceiverWithText.nameTextObject.color = new Color(1, 1, 1);//White
				}
				else if (itemQuality == ItemQuality.Uncommon)
				{
					UI_TooltipReceiverWithText.nameTextObject.color = new Color(0, 1, 0);//Green
				}
				else if (itemQuality == ItemQuality.Rare)
				{
					UI_TooltipReceiverWithText.nameTextObject.color = new Color(0.2f, 0.4f, 1);//Blue
				}
				else if (itemQuality == ItemQuality.Epic)
				{
					UI_TooltipReceiverWithText.nameTextObject.color = new Color(1f, 0, 1);//Purple
				}
				else if (itemQuality == ItemQuality.Legendary)
				{
					UI_TooltipReceiverWithText.nameTextObject.color = new Color(1, 0.4f, 0.4f);//Red
				}
			}
		}
	}

    /// <summary>
    /// Lowers canClick for 0.2 s. It counts real time and yields one frame at a time, because the
    /// open panel sets Time.timeScale to 0 and a scaled wait would never end.
    /// </summary>
    private IEnumerator CanClick()
    {
        canClick = false;
        float pauseEndTime = Time.realtimeSinceStartup + .2f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        canClick = true;

    }

    /// <summary>
    /// Called each frame while an icon is lifted. The lifted icon goes to the controller cursor
    /// when a controller is in use, otherwise to 10 px left of and 15 px below the mouse.
    /// </summary>
    void itemControl()
    {
        var itemPosition = Vector2.zero;
        if (ControllerCursor.usingController)
        {
            itemPosition = new Vector2(controllerCursor.transform.position.x, controllerCursor.transform.position.y);
        }
        else
        {
            itemPosition = new Vector2(Input.mousePosition.x - 10, Input.mousePosition.y - 15);
        }

        selectedItem.transform.position = itemPosition;
    }

    /// <summary>
    /// Places the lifted icon into an inventory or shop slot: buying from the shop, selling into
    /// the shop, an empty slot, or a swap with an occupied one. It does nothing unless a panel is
    /// open and an icon is lifted.
    /// </summary>
    public void MoveItem(GameObject button)
    {
        Debug.Log("moveItem");
        if (inventoryIsOpen ||shopIsOpen)
        {
            if (isItemSelected)
            {
                // The drag ends first, so the methods called below see isItemSelected as false.
                isItemSelected = false;

                // A shop item dropped on an inventory slot is bought first. BuyAndSell returns
                // true when credits fall short, and this path then stops. A completed purchase
                // returns false and falls through to place the icon like any other move.
                if (MultiTagsHelperMethods.HasTag(button, "InventoryIcon") && MultiTagsHelperMethods.HasTag(selectedItem, "ShopItem"))
                {
                    if (BuyAndSell())
                    {
                        
                        return;
                    }
                    
                    
                }
                else if (MultiTagsHelperMethods.HasTag(button, "ShopItem") && !MultiTagsHelperMethods.HasTag(selectedItem, "ShopItem"))
                {
                    // An owned item dropped on a shop slot is sold. BuyAndSell moves the icon out
                    // of view, so only the clone is left to destroy.
                    BuyAndSell();
                    Destroy(previouslySelectedItem.gameObject);
                    return;
                }
                else if (MultiTagsHelperMethods.HasTag(button, "ShopItem") && MultiTagsHelperMethods.HasTag(selectedItem, "ShopItem"))
                {
                    // Shop items cannot be moved between shop slots.
                    ResetItemPosition();
                    
                    return;
                }

                selectedItem.transform.position = button.GetComponent<RectTransform>().position;

                // A free inventory slot records the slot index in inventoryPosition and is
                // retagged through inventoryArray, which works because slot names equal their
                // indexes.
                if (MultiTagsHelperMethods.HasTag(button, "Empty"))
                {
                    if (MultiTagsHelperMethods.HasTag(button, "InventoryIcon"))
                    {
                        selectedItem.GetComponent<BasePickup>().inventoryPosition = int.Parse(button.name);
                        selectedItem.transform.parent = button.transform;

                        MultiTagsHelperMethods.RemoveTag(inventoryArray[int.Parse(button.name)], "Empty");
                        MultiTagsHelperMethods.AddTag(inventoryArray[int.Parse(button.name)], "Full");
                    }

                    if (MultiTagsHelperMethods.HasTag(button, "ShopItem"))
                    {
                        ResetItemPosition();
                    }


                }
                else
                {
                    //Player inventory pickup position becomes the swap item
                    int posOfSelectedItem = selectedItem.GetComponent<BasePickup>().inventoryPosition;
                    // Swap: the two items exchange inventoryPosition, so dragging slot 2's item
                    // onto slot 5 leaves the lifted item with 5 and the displaced one with 2.
                    selectedItem.GetComponent<BasePickup>().inventoryPosition = button.transform.GetChild(0).GetComponent<BasePickup>().inventoryPosition;

                    //Swap item then receives the players previous inventory position
                    button.transform.GetChild(0).GetComponent<BasePickup>().inventoryPosition = posOfSelectedItem;

                    // The lifted icon is appended last, so child 0 is still the displaced item,
                    // which then moves into the origin slot at the clone's position.
                    selectedItem.transform.SetParent(button.transform);
                    button.transform.GetChild(0).transform.position = previouslySelectedItem.transform.position;
                    button.transform.GetChild(0).transform.SetParent(previouslySelectedItem.transform.parent);

                    // SelectItem tagged the origin slot Empty; it now holds the displaced item.
                    MultiTagsHelperMethods.RemoveTag(previouslySelectedItem.transform.parent.gameObject, "Empty");
                    MultiTagsHelperMethods.AddTag(previouslySelectedItem.transform.parent.gameObject, "Full");
                }

                // SelectItem set scale 1 already, and items in inventory slots are shown at 1.
                selectedItem.transform.localScale = new Vector3(1, 1, 1);
                selectedItem.SetActive(true);
                // The clone is destroyed at the end of the frame, after which it compares equal to
                // null under Unity's overloaded ==.
                Destroy(previouslySelectedItem.gameObject);

            }
        }

    }


    /// <summary>
    /// Puts the lifted weapon rune into a spear slot, maps RuneSlot1..4 to rune[0..3], calls
    /// OnEquip, tags the slot Full and ends the drag. When the guard fails, the icon is sent back
    /// to its origin instead.
    /// </summary>
    public void EquipWeaponRune(GameObject button)
    {
        // Requires an open panel, an active drag and a WeaponRune tag.
        if ((inventoryIsOpen || shopIsOpen) && isItemSelected && MultiTagsHelperMethods.HasTag(selectedItem.gameObject, "WeaponRune"))
        {
            AudioManager.Play(this.gameObject, "UI/Misc/EquipRune");

            selectedItem.transform.SetParent(button.transform);
            selectedItem.transform.position = button.GetComponent<RectTransform>().position;
            // Records which rune was equipped last; ResetItemPosition and WeaponEquip also write
            // this field.
            currentlySelectedRune = selectedItem.GetComponent<BaseRune>();


            if (button.name == "RuneSlot1")
            {
                spearManager.rune[0] = currentlySelectedRune;
                currentlySelectedRune.OnEquip();
            }
            else if (button.name == "RuneSlot2")
            {
                spearManager.rune[1] = currentlySelectedRune;
                currentlySelectedRune.OnEquip();
            }
            else if (button.name == "RuneSlot3")
            {
                spearManager.rune[2] = currentlySelectedRune;
                currentlySelectedRune.OnEquip();
            }
            else if (button.name == "RuneSlot4")
            {
                spearManager.rune[3] = currentlySelectedRune;
                currentlySelectedRune.OnEquip();
            }

            // Full and Empty are kept as opposites on every slot.
            MultiTagsHelperMethods.AddTag(button, "Full");
            MultiTagsHelperMethods.RemoveTag(button, "Empty");

            //Destroy old button
            Destroy(previouslySelectedItem.gameObject);
            isItemSelected = false;
            return;
        }

        // A destroyed clone compares equal to null, so a leftover reference from an earlier drag
        // does not trigger a reset.
        if (previouslySelectedItem != null)
        {
            ResetItemPosition();
        }
    }

    /// <summary>
    /// Ship counterpart of EquipWeaponRune: BoatRuneSlot1..4 map to shipRunes[0..3]. When the guard
    /// fails it does nothing at all, with no reset.
    /// </summary>
    public void EquipBoatRunes(GameObject button)
    {
        if (inventoryIsOpen || shopIsOpen)
        {
            if (isItemSelected)
            {
                if (MultiTagsHelperMethods.HasTag(selectedItem.gameObject, "BoatRune"))
                {

                    AudioManager.Play(this.gameObject, "UI/Misc/EquipRune");

                    selectedItem.transform.position = button.GetComponent<RectTransform>().position;
                    selectedItem.transform.SetParent(button.transform);
                    currentlySelectedShipRune = selectedItem.GetComponent<BaseShipRune>();

                    if (button.name == "BoatRuneSlot1")
                    {
                        playerController.shipRunes[0] = currentlySelectedShipRune;
                        currentlySelectedShipRune.OnEquip();
                    }
                    else if (button.name == "BoatRuneSlot2")
                    {
                        playerController.shipRunes[1] = currentlySelectedShipRune;
                        currentlySelectedShipRune.OnEquip();
                    }
                    else if (button.name == "BoatRuneSlot3")
                    {
                        playerController.shipRunes[2] = currentlySelectedShipRune;
                        currentlySelectedShipRune.OnEquip();
                    }
                    else if (button.name == "BoatRuneSlot4")
                    {
                        playerController.shipRunes[3] = currentlySelectedShipRune;
                        currentlySelectedShipRune.OnEquip();
                    }

                    MultiTagsHelperMethods.AddTag(button, "Full");
                    MultiTagsHelperMethods.RemoveTag(button, "Empty");

                    //Destroy old button
                    Destroy(previouslySelectedItem.gameObject);
                    isItemSelected = false;

                }
            }
        }
    }

    /// <summary>
    /// Puts a lifted consumable into a belt slot and records it in beltOne or beltTwo. The slot's
    /// name is parsed as an integer, so belt slot names must be digits.
    /// </summary>
    public void EquipConsumable(GameObject button)
    {
        if (inventoryIsOpen || shopIsOpen)
        {
            if (isItemSelected)
            {
                if (MultiTagsHelperMethods.HasTag(selectedItem.gameObject, "Consumables"))
                {
                    isItemSelected = false;

                    // Slot 0 shows consumables at 0.9 scale and slots 1..3 at 0.6.
                    if (int.Parse(button.name) == 0)
                    {
                        selectedItem.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    }
                    else
                    {
                        selectedItem.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }

                    selectedItem.transform.SetParent(button.transform);
                    selectedItem.transform.position = button.GetComponent<RectTransform>().position;



                    // After this assignment beltOne[index] is the item itself, so the two tag
                    // calls below act on the item object. The slot is tagged after the if.
                    if (MultiTagsHelperMethods.HasTag(button, "BeltOne"))
                    {
                        beltOne[int.Parse(button.name)] = selectedItem.gameObject;

                        MultiTagsHelperMethods.AddTag(beltOne[int.Parse(button.name)], "Full");
                        MultiTagsHelperMethods.RemoveTag(beltOne[int.Parse(button.name)], "Empty");



                        // beltPosition is stored one-based so that 0 can mean the item is on no
                        // belt.
                        selectedItem.GetComponent<BaseConsumable>().whichBelt = 1;
                        selectedItem.GetComponent<BaseConsumable>().beltPosition = int.Parse(button.name) + 1;
                    }
                    else if (MultiTagsHelperMethods.HasTag(button, "BeltTwo"))
                    {
                        beltTwo[int.Parse(button.name)] = selectedItem.gameObject;

                        MultiTagsHelperMethods.AddTag(beltTwo[int.Parse(button.name)], "Full");
                        MultiTagsHelperMethods.RemoveTag(beltTwo[int.Parse(button.name)], "Empty");

                        selectedItem.GetComponent<BaseConsumable>().whichBelt = 2;
                        selectedItem.GetComponent<BaseConsumable>().beltPosition = int.Parse(button.name) + 1;
                    }


                    //Destroy old button
                    MultiTagsHelperMethods.AddTag(button, "Full");
                    MultiTagsHelperMethods.RemoveTag(button, "Empty");

                    // This ends the drag that isItemSelected = false started above.
                    Destroy(previouslySelectedItem.gameObject);

                }
            }
        }


    }


    /// <summary>
    /// Cancels a drag by returning the icon to its origin slot. If that slot was a spear or ship
    /// slot, the rune is registered and equipped again, since SelectItem unequipped it when it was
    /// lifted.
    /// </summary>
    public void ResetItemPosition()
    {
        // Read from the clone, which still sits in the origin slot.
        var parentName = previouslySelectedItem.transform.parent.name;

        if (MultiTagsHelperMethods.HasTag(selectedItem, "WeaponRune"))
        {
            if (parentName == "RuneSlot1")
            {
                currentlySelectedRune = selectedItem.GetComponent<BaseRune>();
                spearManager.rune[0] = currentlySelectedRune;
                spearManager.rune[0].OnEquip();
            }
            else if (parentName == "RuneSlot2")
            {
                currentlySelectedRune = selectedItem.GetComponent<BaseRune>();
                spearManager.rune[1] = currentlySelectedRune;
                spearManager.rune[1].OnEquip();
            }
            else if (parentName == "RuneSlot3")
            {
                currentlySelectedRune = selectedItem.GetComponent<BaseRune>();
                spearManager.rune[2] = currentlySelectedRune;
                spearManager.rune[2].OnEquip();
            }
            else if (parentName == "RuneSlot4")
            {
                currentlySelectedRune = selectedItem.GetComponent<BaseRune>();
                spearManager.rune[3] = currentlySelectedRune;
                spearManager.rune[3].OnEquip();
            }
        }

        // Slot names map to indexes as in EquipBoatRunes.
        if (MultiTagsHelperMethods.HasTag(selectedItem, "BoatRune"))
        {
            if (parentName == "BoatRuneSlot1")
            {
                currentlySelectedShipRune = selectedItem.GetComponent<BaseShipRune>();
                playerController.shipRunes[0] = currentlySelectedShipRune;
                playerController.shipRunes[0].OnEquip();
            }
            else if (parentName == "BoatRuneSlot2")
            {
                currentlySelectedShipRune = selectedItem.GetComponent<BaseShipRune>();
                playerController.shipRunes[1] = currentlySelectedShipRune;
                playerController.shipRunes[1].OnEquip();
            }
            else if (parentName == "BoatRuneSlot3")
            {
                currentlySelectedShipRune = selectedItem.GetComponent<BaseShipRune>();
                playerController.shipRunes[2] = currentlySelectedShipRune;
                playerController.shipRunes[2].OnEquip();
            }
            else if (parentName == "BoatRuneSlot4")
            {
                currentlySelectedShipRune = selectedItem.GetComponent<BaseShipRune>();
                playerController.shipRunes[3] = currentlySelectedShipRune;
                playerController.shipRunes[3].OnEquip();
            }
        }

        // The icon returns to its origin slot at the clone's position and scale. The clone copied
        // the item's scale before the drag, for example 0.6 for a belt slot other than 0.
        selectedItem.transform.SetParent(previouslySelectedItem.transform.parent);
        selectedItem.transform.position = previouslySelectedItem.GetComponent<RectTransform>().position;
        selectedItem.transform.localScale = previouslySelectedItem.transform.localScale;

        Destroy(previouslySelectedItem.gameObject);
        isItemSelected = false;

        // SelectItem tagged the origin slot Empty; it is Full again now that the icon is back.
        MultiTagsHelperMethods.AddTag(selectedItem.transform.parent.gameObject, "Full");
        MultiTagsHelperMethods.RemoveTag(selectedItem.transform.parent.gameObject, "Empty");


    }


    /// <summary>
    /// Lifts an item out of a slot. The real icon moves to the top-level canvas and follows the
    /// pointer, and a 35%-alpha clone stays in the slot as a marker. It also unequips runes and
    /// clears the belt entry of the lifted item. With an icon already lifted it forwards to
    /// MoveItem.
    /// </summary>
    public void SelectItem(GameObject button)
    {


        if (inventoryIsOpen || shopIsOpen)
        {
            if (isItemSelected)
            {
                MoveItem(button);
            }
            else
            {
               
                    // Shop slots keep the item icon as child 1, and other slots as child 0.
                    if (MultiTagsHelperMethods.HasTag(button.gameObject, "ShopItem")) 
                    {
                        selectedItem = button.transform.GetChild(1).gameObject;
                    }
                    else
                    {
                        selectedItem = button.transform.GetChild(0).gameObject;
                    }       

                // The clone copies the item together with its component values, including belt
                // fields that are zeroed below. EquipmentToEquipment reads those values later.
                GameObject placeholder = Instantiate(selectedItem, selectedItem.transform.position, selectedItem.transform.rotation) as GameObject;

                // Reparenting to MapCanvas or GameCanvas takes the icon out of the slot hierarchy,
                // so the slot can be emptied while the icon follows the pointer.
                if (inMapScreen)
                {
                    selectedItem.transform.SetParent(GameObject.Find("MapCanvas").transform);
                }
                else
                {
                    selectedItem.transform.SetParent(GameObject.Find("GameCanvas").transform);
                }

                // The clone becomes the origin slot's last child. In an equipment slot it is child
                // 0 until another item is moved in next to it.
                placeholder.transform.SetParent(button.transform);
                placeholder.transform.localScale = selectedItem.transform.localScale;
                placeholder.GetComponent<Image>().color = new Color(1, 1, 1, 0.35f);
                // Neither the clone nor the dragged icon blocks raycasts, so the next click
                // reaches the slot under the pointer.
                placeholder.GetComponent<CanvasGroup>().blocksRaycasts = false;

                previouslySelectedItem = placeholder;

                selectedItem.GetComponent<CanvasGroup>().blocksRaycasts = false;
                selectedItem.transform.localScale = new Vector3(1, 1, 1);
                tempTransform = selectedItem.transform.parent;

                // Started by name, so StartCoroutine("CanClick") finds the coroutine by its method
                // name.
                StartCoroutine("CanClick");

                // The slot the item came from, read through the clone. Lifting from a spear slot
                // ends that rune's effect and leaves emptyRune in its place; a ship slot is left
                // null.
                string parentName = previouslySelectedItem.transform.parent.name;
                if (parentName == "RuneSlot1") //Need to do this bc moving weapon
                {
                    spearManager.rune[0].OnUnequip();
                    spearManager.rune[0] = emptyRune;

                }
                else if (parentName == "RuneSlot2")
                {
                    spearManager.rune[1].OnUnequip();
                    spearManager.rune[1] = emptyRune;

                }
                else if (parentName == "RuneSlot3")
                {
                    spearManager.rune[2].OnUnequip();
                    spearManager.rune[2] = emptyRune;

                }
                else if (parentName == "RuneSlot4")
                {
                    spearManager.rune[3].OnUnequip();
                    spearManager.rune[3] = emptyRune;

                }
                else if (parentName == "BoatRuneSlot1")
                {
                    playerController.shipRunes[0].OnUnequip();
                    playerController.shipRunes[0] = null;

                }
                else if (parentName == "BoatRuneSlot2")
                {
                    playerController.shipRunes[1].OnUnequip();
                    playerController.shipRunes[1] = null;


                }
                else if (parentName == "BoatRuneSlot3")
                {
                    playerController.shipRunes[2].OnUnequip();
                    playerController.shipRunes[2] = null;

                }
                else if (parentName == "BoatRuneSlot4")
                {
                    playerController.shipRunes[3].OnUnequip();
                    playerController.shipRunes[3] = null;

                }
                else if (MultiTagsHelperMethods.HasTag(selectedItem, "Consumables"))
                {
                    // beltPosition 0 means the item is on no belt. Otherwise its list entry is
                    // cleared and its fields are zeroed.
                    if (selectedItem.GetComponent<BaseConsumable>().beltPosition != 0)
                    {
                        if (selectedItem.GetComponent<BaseConsumable>().whichBelt == 1)
                        {
                            beltOne[selectedItem.GetComponent<BaseConsumable>().beltPosition - 1] = null;
                            selectedItem.GetComponent<BaseConsumable>().beltPosition = 0;
                            selectedItem.GetComponent<BaseConsumable>().whichBelt = 0;
                        }
                        else
                        {
                            beltTwo[selectedItem.GetComponent<BaseConsumable>().beltPosition - 1] = null;
                            selectedItem.GetComponent<BaseConsumable>().beltPosition = 0;
                            selectedItem.GetComponent<BaseConsumable>().whichBelt = 0;
                        }
                    }
                }
                else if (MultiTagsHelperMethods.HasTag(button, "ShopItem"))
                {
                    

                    // shopArray is indexed by the shop slot's name.
                    MultiTagsHelperMethods.RemoveTag(shopArray[int.Parse(button.name)].gameObject, "Full");
                    MultiTagsHelperMethods.AddTag(shopArray[int.Parse(button.name)].gameObject, "Empty");
                    
                }
                else
                {
                    //Item was in the inventory so free its slot
                    MultiTagsHelperMethods.RemoveTag(inventoryArray[int.Parse(button.name)], "Full");
                    // An item lifted from the inventory frees its slot through inventoryArray,
                    // indexed by the slot name.
                    MultiTagsHelperMethods.AddTag(inventoryArray[int.Parse(button.name)], "Empty");
                }

                isItemSelected = true;
                AudioManager.Play(this.gameObject, "UI/Misc/SelectItem");

                // The clicked slot is tagged Empty in every case, whatever kind of slot it is.
                MultiTagsHelperMethods.AddTag(button, "Empty");
                MultiTagsHelperMethods.RemoveTag(button, "Full");
            }
        }
    }


    /// <summary>
    /// Drops the lifted item into the world. The clone is destroyed, a pickup prefab named after
    /// the item's rune or consumable type is spawned at the player's position with its OnDrop
    /// called, and the UI icon is destroyed.
    /// </summary>
    public void OnDrop()
    {

        // SelectItem already unequipped the rune or cleared its belt entry, so nothing is left to
        // undo here.
        if (this.isItemSelected)
        {
            isItemSelected = false;

            Destroy(previouslySelectedItem.gameObject);

            if (MultiTagsHelperMethods.HasTag(selectedItem, "WeaponRune"))
            {
                // The prefab path is "ItemPrefab/SpearRunes/" plus the enum member's name, so a
                // prefab must exist under each spear rune type's name.
                var pickupItem = Instantiate(Resources.Load("ItemPrefab/SpearRunes/" + selectedItem.gameObject.GetComponent<BasePickup>().spearRuneType.ToString()), player.transform.position, Quaternion.identity) as GameObject;
                pickupItem.GetComponent<BaseRune>().OnDrop();

            }
            else if (MultiTagsHelperMethods.HasTag(selectedItem, "BoatRune"))
            {
                var pickupItem = Instantiate(Resources.Load("ItemPrefab/ShipRunes/" + selectedItem.gameObject.GetComponent<BasePickup>().shipRuneType.ToString()), player.transform.position, Quaternion.identity) as GameObject;
                pickupItem.GetComponent<BaseShipRune>().OnDrop();

            }
            else if (MultiTagsHelperMethods.HasTag(selectedItem, "Consumables"))
            {
                var pickupItem = Instantiate(Resources.Load("ItemPrefab/Consumables/" + selectedItem.gameObject.GetComponent<BasePickup>().consumableType.ToString()), player.transform.position, Quaternion.identity) as GameObject;
                pickupItem.GetComponent<BaseConsumable>().OnDrop();
            }
            // An item with none of the three tags is simply destroyed.
            Destroy(selectedItem.gameObject);
        }
        
    }


    /// <summary>
    /// Buys the selected item if it is tagged ShopItem, otherwise sells it. Returns false only when
    /// a purchase went through, and true both for a sale and for too few credits.
    /// </summary>
    public bool BuyAndSell()
    {
        if (MultiTagsHelperMethods.HasTag(selectedItem, "ShopItem"))
        {


            AudioManager.Play(this.gameObject, "VO/Shopkeep/Shopkeep");


            // Too few credits shows a refusal line and changes nothing else.
            if (playerCredits < selectedItem.GetComponent<BasePickup>().cost)
            {
                StartCoroutine(NotEnoughMoneyTabi());
                return true;
            }

            AudioManager.Play(this.gameObject, "UI/Misc/BuyItem");


            // Clears the text at the item's shopPosition in PopulateShop's slotPositions and then
            // sets shopPosition to 10.
            GameObject.Find("Shop").GetComponent<PopulateShop>().slotPositions[selectedItem.GetComponent<BasePickup>().shopPosition].GetChild(0).GetComponent<Text>().text = string.Empty;
            selectedItem.GetComponent<BasePickup>().shopPosition = 10;



            // Example: 120 credits buying an item costing 45 leaves 75. The label is written
            // before the clamp below, and Update on the map rewrites it every frame anyway.
            playerCredits -= selectedItem.GetComponent<BasePickup>().cost;

            creditsText.text = "Credits: " + this.playerCredits.ToString();

            if (playerCredits < 0)
            {
                playerCredits = 0;
            }

            // Without the ShopItem tag, the item counts as owned by all the click routing from now
            // on.
            MultiTagsHelperMethods.RemoveTag(selectedItem, "ShopItem");
            // EquipItem equips the item or puts it in the first empty inventory slot;
            // HealthIncrease items are used up and destroyed instead.
            EquipItem(selectedItem);
            this.savedItems.Add(selectedItem);
                StartCoroutine("ThankYouForYourPurchaseTabi");


            return false;
        }
        else
        {
            //Selling item

            AudioManager.Play(this.gameObject, "UI/Misc/SellItem");

            StartCoroutine("ThankYouForYourSaleTabi");
            //Adds credits to player depending on the selected item and its cost
            Debug.Log(selectedItem);
            // Selling pays a fifth of the cost, rounded: a cost of 40 pays 8.
            playerCredits += Mathf.Round(selectedItem.GetComponent<BasePickup>().cost / 5);
            creditsText.text = "Credits: " + this.playerCredits.ToString();
            isItemSelected = false;
            savedItems.Remove(selectedItem);
            // The sold icon is detached and moved to (10000, 10000, 10000), out of view, rather
            // than destroyed here.
            selectedItem.transform.parent = null;
            selectedItem.transform.position = new Vector3(10000, 10000, 10000);
            

            return true;
        }
    }

    /// <summary>
    /// Shows a random refusal line. Random.Range with int bounds excludes the upper bound, so 0..4
    /// selects one of the five cases.
    /// </summary>
    private IEnumerator NotEnoughMoneyTabi()
    {
        this.TaBiShopBox.SetActive(true);
        this.TaBiBackground.SetActive(true);
        this.pointer.gameObject.SetActive(true);
        // Setting TaBiTimer to 2.5 lets the check after the 3 s wait tell whether a newer message
        // restarted it.
        TaBiTimer = 2.5f;

        string randomText = string.Empty;
        int randomTextInt = Random.Range(0, 5);

        switch (randomTextInt)
        {
            case 0:
                randomText = "You don't have enough credits for that item!";
                break;
            case 1:
                randomText = "Come back when you have some more money!";
                break;
            case 2:
                randomText = "You think that's enough credits to purchase this item? Ha!";
                break;
            case 3:
                randomText = "Your far too broke to afford that!";
                break;
            case 4:
                randomText = "Maybe there is something else here you can afford?";
                break;
        }
        this.TaBiShopBox.GetComponent<Text>().text = randomText;

        // Example: a message at t = 0 and another at t = 2 both set the timer to 2.5. At t = 3 the
        // first coroutine sees 1.5 left and leaves the box up; at t = 5 the second sees it run out
        // and hides it.
        yield return new WaitForSeconds(3);
        if(TaBiTimer <= 0){
        TaBiBackground.SetActive(false);
        TaBiShopBox.SetActive(false);
        pointer.gameObject.SetActive(false);
        }

    }


    private IEnumerator ThankYouForYourPurchaseTabi()
    {
        // Same timing rule as NotEnoughMoneyTabi; the shopkeeper voice plays again when the box is
        // hidden.
        this.TaBiTimer = 2.5f;
        this.TaBiShopBox.SetActive(true);
        this.TaBiBackground.SetActive(true);
        this.pointer.gameObject.SetActive(true);

        int randomTextInt = Random.Range(0, 5);
        string randomText = string.Empty;

        switch (randomTextInt)
        {
            case 0:
                randomText = "Thank you for your purchase!";
                break;

            case 1:
                randomText = "Ah yes! I love your really credits, I really do.";
                break;

            case 2:
                randomText = "That was one of the best items we had in stock!";
                break;

            case 3:
                randomText = "I hope you enjoy your new item!";
                break;

            case 4:
                randomText = "Ooo yes very good choice, I would of done the same.";
                break;
        }
        this.TaBiShopBox.GetComponent<Text>().text = randomText;

        yield return new WaitForSeconds(3);
        if(this.TaBiTimer <= 0){
        this.TaBiBackground.SetActive(false);
        this.TaBiShopBox.SetActive(false);
        this.pointer.gameObject.SetActive(false);

		AudioManager.Play(this.gameObject, "VO/Shopkeep/Shopkeep");
        }
    }


    private IEnumerator ThankYouForYourSaleTabi()
    {

        // This message does not set TaBiTimer, so whether the box hides after 3 s depends on
        // whatever countdown an earlier message left.
        this.pointer.gameObject.SetActive(true);
        this.TaBiBackground.SetActive(true);
        this.TaBiShopBox.SetActive(true);

        int randomTextInt = Random.Range(0, 5);
        string randomText = string.Empty;

        switch (randomTextInt)
        {
            case 0:
                randomText = "Such a splendid item to buy.";
                break;

            case 1:
                randomText = "I could probably resell this item at three, no four times the same price!";
                break;

            case 2:
                randomText = "Oh lovely item, do you have any more for sale?";
                break;

            case 3:
                randomText = "I do love doing this with you.";
                break;

            case 4:
                randomText = "Yes! In fact I'll take three! Got any more?";
                break;

        }

        this.TaBiShopBox.GetComponent<Text>().text = randomText;
        // WaitForSeconds counts scaled time; on the map the inventory never sets Time.timeScale to
        // 0.
        yield return new WaitForSeconds(3);

        if (this.TaBiTimer <= 0)
        {
            this.TaBiShopBox.SetActive(false);
            this.TaBiBackground.SetActive(false);
            this.pointer.gameObject.SetActive(false);

            AudioManager.Play(this.gameObject, "VO/Shopkeep/Shopkeep");

        }
    }

    /// <summary>
    /// Restores one saved item. The length of parentNames selects its slot: under 3 characters is
    /// an inventory index such as "7", 5 to 9 is "RuneSlotN", and over 10 is "BoatRuneSlotN". On
    /// the map it first loads the credits from the player.
    /// </summary>
    public void PopulateInventory(Vector3 itemPosition, ShipRuneType shipType, SpearRuneType spearType, ConsumableType consumableType, string parentNames)
    {
        if (inMapScreen)
        {
            this.playerCredits = this.playerController.credits;

            creditsText.text = "Credits: " + this.playerCredits.ToString();
        }

        // A null parentNames restores nothing, but the credits above are still loaded.
        if (parentNames != null)
        {
            GameObject item = null;
            // A spear rune type takes priority over a ship rune type; each Null member means none.
            if (spearType != SpearRuneType.SpearRuneNull)
            {
                item = Instantiate(Resources.Load("GUIPrefab/SpearRunes/" + spearType.ToString())) as GameObject;
            }
            else if (shipType != ShipRuneType.ShipRuneNull)
            {
                item = Instantiate(Resources.Load("GUIPrefab/ShipRunes/" + shipType.ToString())) as GameObject;
            }

            if(item != null)
                {
                    // A target slot that is already Full makes the new copy get destroyed, so the
                    // same slot cannot be restored twice.
                    if (parentNames.Length < 3)
                    {
                        item.transform.SetParent(inventoryArray[int.Parse(parentNames)].transform);

                        if (MultiTagsHelperMethods.HasTag(inventoryArray[int.Parse(parentNames)], "Full"))
                        {
                            Destroy(item);
                            return;
                        }

                        MultiTagsHelperMethods.RemoveTag(inventoryArray[int.Parse(parentNames)], "Empty");
                        MultiTagsHelperMethods.AddTag(inventoryArray[int.Parse(parentNames)], "Full");
                    }
                    else if (parentNames.Length > 4 && parentNames.Length < 10)
                    {
                        // The digit after "Slot" is one-based: "RuneSlot3" gives weaponArray[2]
                        // and rune[2].
                        var weaponSubString = parentNames.Substring(parentNames.IndexOf("Slot") + 4);

                        item.transform.SetParent(weaponArray[(int.Parse(weaponSubString) - 1)].transform);

                        if (MultiTagsHelperMethods.HasTag(item.transform.parent.gameObject, "Full"))
                        {
                            Destroy(item);
                            return;
                        }
                        spearManager.rune[(int.Parse(weaponSubString) - 1)] = item.GetComponent<BaseRune>();

                    // The rune is bound to spearManager and equipped only in scenes whose name
                    // contains "Biome"; elsewhere it is just registered.
                    if (Application.loadedLevelName.Contains("Biome"))
                    {
                        item.GetComponent<BaseRune>().spearManager = this.spearManager;
                        item.GetComponent<BaseRune>().OnEquip();
                        
                    }
                    MultiTagsHelperMethods.AddTag(item.transform.parent.gameObject, "Full");
                    MultiTagsHelperMethods.RemoveTag(item.transform.parent.gameObject, "Empty");


                    }
                    else if (parentNames.Length > 10)
                    {
                        // Inverting the digit matches shipArray's reversed order: "BoatRuneSlot1"
                        // gives 4, so the icon goes to shipArray[3] and the rune to shipRunes[0].
                        // "BoatRuneSlot4" gives shipArray[0] and shipRunes[3].
                        var boatSubString = (5 - int.Parse(parentNames.Substring(parentNames.IndexOf("Slot") + 4))).ToString(); // shipArray runs from BoatRuneSlot4 to BoatRuneSlot1

                        item.transform.parent = shipArray[(int.Parse(boatSubString) - 1)].transform;

                        if (MultiTagsHelperMethods.HasTag(item.transform.parent.gameObject, "Full"))
                        {
                            Destroy(item);
                            return;
                        }
                        if (int.Parse(boatSubString) == 4)
                        {
                            playerController.shipRunes[0] = item.GetComponent<BaseShipRune>();
                        }
                        else if (int.Parse(boatSubString) == 3)
                        {
                            playerController.shipRunes[1] = item.GetComponent<BaseShipRune>();
                        }
                        else if (int.Parse(boatSubString) == 2)
                        {
                            playerController.shipRunes[2] = item.GetComponent<BaseShipRune>();
                        }
                        else if (int.Parse(boatSubString) == 1)
                        {
                            playerController.shipRunes[3] = item.GetComponent<BaseShipRune>();
                        }

                        // HealthRune1, HealthRune2 and HealthRune3 are registered without Init or
                        // OnEquip.
                        if (item.GetComponent<BaseShipRune>().shipRuneType != ShipRuneType.HealthRune1 && item.GetComponent<BaseShipRune>().shipRuneType != ShipRuneType.HealthRune2 && item.GetComponent<BaseShipRune>().shipRuneType != ShipRuneType.HealthRune3)
                        {
                            item.GetComponent<BaseShipRune>().Init();
                            item.GetComponent<BaseShipRune>().OnEquip();
                        }
                        MultiTagsHelperMethods.AddTag(item.transform.parent.gameObject, "Full");
                        MultiTagsHelperMethods.RemoveTag(item.transform.parent.gameObject, "Empty");
                    }

                    // Restored runes show at scale 1 and at the saved local position.
                    item.transform.localScale = new Vector3(1, 1, 1);
                    item.transform.localPosition = itemPosition;
                    savedItems.Add(item);
                 

                }
                else if (consumableType != ConsumableType.ConsumableNull)
                {
                    // This branch runs only when no rune was created, and it ignores the slot text
                    // apart from requiring it to be non-null.
                    item = Instantiate(Resources.Load("GUIPrefab/Consumables/" + consumableType.ToString())) as GameObject;

                    // Free slots are taken alternately from the two belts: belt one slot i, then
                    // belt two slot i, then slot i + 1. With beltOne[0] taken and beltTwo[0] free,
                    // the item goes to belt two slot 0 even if beltOne[1] is free.
                    for (int i = 0; i < 4; i++)
                    {
                        if (beltOne[i] == null)
                        {
                            item.transform.parent = beltOneItems.FindChild(i.ToString());

                            if (MultiTagsHelperMethods.HasTag(item.transform.parent.gameObject, "Full"))
                            {
                                Destroy(item);
                                return;
                            }

                            MultiTagsHelperMethods.AddTag(item.transform.parent.gameObject, "Full");
                            item.transform.localPosition = itemPosition;
                            item.GetComponent<BaseConsumable>().whichBelt = 1;
                            // beltPosition is stored one-based; slot 0 shows at 0.9 scale and the
                            // rest at 0.6.
                            item.GetComponent<BaseConsumable>().beltPosition = i + 1;

                            if (i == 0)
                            {
                                item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                            }
                            else
                            {
                                item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            }

                            beltOne[i] = item;
                            savedItems.Add(item);
                            return;
                        }
                        else if (beltTwo[i] == null)
                        {
                            item.transform.parent = beltTwoItems.FindChild(i.ToString());

                            if (MultiTagsHelperMethods.HasTag(item.transform.parent.gameObject, "Full"))
                            {
                                Destroy(item);
                                return;
                            }

                            MultiTagsHelperMethods.AddTag(item.transform.parent.gameObject, "Full");
                            item.transform.localPosition = itemPosition;
                            item.GetComponent<BaseConsumable>().whichBelt = 2;
                            item.GetComponent<BaseConsumable>().beltPosition = i + 1;

                            if (i == 0)
                            {
                                item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                            }
                            else
                            {
                                item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            }

                            beltTwo[i] = item;
                            savedItems.Add(item);
                            return;
                        }
                    }
                }
        }
    }

    /// <summary>
    /// Places a freshly bought item. HealthIncrease items apply their pickup effect at once and are
    /// destroyed; runes and consumables go to a free equipment or belt slot, or else to an
    /// inventory slot.
    /// </summary>
    void EquipItem(GameObject item)
    {
        if (MultiTagsHelperMethods.HasTag(item.gameObject, "HealthIncrease"))
        {
            item.GetComponent<BasePickup>().OnPickup();

            Destroy(item.gameObject);

            return;
        }

        // The equip attempt runs inside the loop only once the first inventory slot tagged Empty
        // is found, and that slot is the fallback when the equipment slots are full.
        for (int i = 0; i < inventoryArray.Length; i++)
        {
            if (MultiTagsHelperMethods.HasTag(inventoryArray[i], "Empty"))
            {
                if (MultiTagsHelperMethods.HasTag(item, "WeaponRune"))
                {
                    // WeaponEquip returns false when all four spear slots have children; the rune
                    // then sits in the inventory slot with inventoryPosition i.
                    var success = WeaponEquip(item);

                    if (!success)
                    {
                        item.transform.parent = inventoryArray[i].transform;
                        item.transform.localScale = new Vector3(1f, 1f, 1f);
                        item.GetComponent<BasePickup>().inventoryPosition = i;

                        MultiTagsHelperMethods.RemoveTag(inventoryArray[i], "Empty");
                        MultiTagsHelperMethods.AddTag(inventoryArray[i], "Full");
                    }

                    // Returns after the first Empty inventory slot whatever the outcome, so at
                    // most one slot is used.
                    return;
                }
                else if (MultiTagsHelperMethods.HasTag(item, "BoatRune"))
                {
                    var success = BoatEquip(item);

                    if (!success)
                    {
                        item.transform.parent = inventoryArray[i].transform;
                        item.transform.localScale = new Vector3(1f, 1f, 1f);
                        item.GetComponent<BasePickup>().inventoryPosition = i;

                        MultiTagsHelperMethods.RemoveTag(inventoryArray[i], "Empty");
                        MultiTagsHelperMethods.AddTag(inventoryArray[i], "Full");
                    }

                    return;
                }
                else if (MultiTagsHelperMethods.HasTag(item, "Consumables"))
                {
                    var success = ConsumablePickup(item);

                    if (!success)
                    {
                        item.transform.parent = inventoryArray[i].transform;
                        item.transform.localScale = new Vector3(1f, 1f, 1f);
                        item.GetComponent<BasePickup>().inventoryPosition = i;

                        MultiTagsHelperMethods.RemoveTag(inventoryArray[i], "Empty");
                        MultiTagsHelperMethods.AddTag(inventoryArray[i], "Full");
                    }

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Puts a consumable into the first free belt slot, in the same alternating order as
    /// PopulateInventory (belt one slot i, then belt two slot i). Returns true if it was placed and
    /// false when all eight belt slots are taken.
    /// </summary>
    private bool ConsumablePickup(GameObject item)
    {
        var success = false;

        for (int i = 0; i < 4; i++)
        {
            if (beltOne[i] == null)
            {
                item.transform.parent = beltOneItems.FindChild(i.ToString());
                MultiTagsHelperMethods.AddTag(item.transform.parent.gameObject, "Full");
                item.transform.localPosition = new Vector3(0, 0, 0);
                item.GetComponent<BaseConsumable>().whichBelt = 1;
                item.GetComponent<BaseConsumable>().beltPosition = i + 1;

                if (i == 0)
                {
                    item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                else
                {
                    item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }

                beltOne[i] = item;
                success = true;
                // success is always true on this return.
                return success;
            }
            else if (beltTwo[i] == null)
            {
                item.transform.parent = beltTwoItems.FindChild(i.ToString());
                MultiTagsHelperMethods.AddTag(item.transform.parent.gameObject, "Full");
                item.transform.localPosition = new Vector3(0, 0, 0);
                item.GetComponent<BaseConsumable>().whichBelt = 2;
                item.GetComponent<BaseConsumable>().beltPosition = i + 1;

                if (i == 0)
                {
                    item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                else
                {
                    item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }

                beltTwo[i] = item;
                success = true;
                return success;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the first spear slot with no child, puts the rune there and registers it at rune[i].
    /// Returns false when all four spear slots are occupied.
    /// </summary>
    private bool WeaponEquip(GameObject item)
    {
        for (int i = 0; i < 4; i++)
        {
            if (weaponArray[i].transform.childCount == 0)
            {
                item.transform.parent = weaponArray[i].transform;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(0, 0, 0);

                currentlySelectedRune = item.GetComponent<BaseRune>();

                // EquipWeaponRune acts only during an open-panel drag of a WeaponRune. The tag and
                // rune[i] lines after it register the rune whatever that guard decides.
                EquipWeaponRune(weaponArray[i]);

                MultiTagsHelperMethods.RemoveTag(weaponArray[i], "Empty");
                MultiTagsHelperMethods.AddTag(weaponArray[i], "Full");

                spearManager.rune[i] = item.GetComponent<BaseRune>();

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the first ship slot with no child. shipArray runs from BoatRuneSlot4 down to
    /// BoatRuneSlot1, so index i maps to shipRunes[3 - i]: i = 0 is BoatRuneSlot4 and shipRunes[3].
    /// </summary>
    private bool BoatEquip(GameObject item)
    {
        for (int i = 0; i < 4; i++)
        {
            if (shipArray[i].transform.childCount == 0)
            {
                item.transform.parent = shipArray[i].transform;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(0, 0, 0);

                currentlySelectedRune = item.GetComponent<BaseRune>();

                // EquipBoatRunes acts only during an open-panel drag, so the Full tag, Init and
                // shipRunes assignment below are what register the rune in every case.
                EquipBoatRunes(shipArray[i]);

                MultiTagsHelperMethods.RemoveTag(shipArray[i], "Empty");
                MultiTagsHelperMethods.AddTag(shipArray[i], "Full");

                item.GetComponent<BaseShipRune>().Init();

                if (i == 3)
                {
                    playerController.shipRunes[0] = item.GetComponent<BaseShipRune>();
                }
                else if (i == 2)
                {
                    playerController.shipRunes[1] = item.GetComponent<BaseShipRune>();

                }
                else if (i == 1)
                {
                    playerController.shipRunes[2] = item.GetComponent<BaseShipRune>();

                }
                else if (i == 0)
                {
                    playerController.shipRunes[3] = item.GetComponent<BaseShipRune>();

                }

                return true;
            }
        }
        return false;
    }
}
