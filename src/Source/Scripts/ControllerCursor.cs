/*
 * Drives an on-screen cursor image for gamepad play and switches each frame between gamepad and
 * mouse modes, depending on which device was used last. In a gameplay scene the cursor follows an
 * aim point that eases out ahead of the player while the stick is held. With the inventory open,
 * and always on the map screen, the d-pad instead steps a slot index across fixed UI grids, and
 * the cursor snaps to the selected slot. Update calls ButtonPressCheck to pick the mode, then
 * UpdateCursorPos, which hands off to InventoryControls or MapControls. Selection works by
 * raycasting the canvas at the cursor and sending pointer click, down and enter events; the
 * entered object is kept so that a later d-pad move can send it pointer-exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Expects to sit on a UI object with a RectTransform and an Image. The Image is the gamepad
/// cursor, and mouseCursor is a separate mouse-pointer object that is kept visible exactly when
/// this Image is hidden.
/// </summary>
public class ControllerCursor : MonoBehaviour {

    /// <summary>
    /// This object's own RectTransform; its position is in screen space, because it is set from
    /// WorldToScreenPoint results and from other UI elements' positions.
    /// </summary>
    private RectTransform mouseTransform;
    /// <summary>
    /// Tracked cursor coordinates. They are reset to the mouse or cursor position on a mode switch
    /// or inventory toggle, and stick input adds to them.
    /// </summary>
    private float mouseX;
    private float mouseY;

    /// <summary>
    /// The stick axes read this frame. A value of exactly zero counts as "stick at rest" and drives
    /// the aim-point return countdown.
    /// </summary>
    private Vector2 inputDir;
    private Vector2 inputDir2;
    private GraphicRaycaster graphicsRaycaster;

    private float waitTimer;
    /// <summary>
    /// Scales the stick axis after doubling, so 10 with an axis of 0.5 adds 0.5 * 20 = 10 to mouseX
    /// in one frame.
    /// </summary>
    public float sensitivityX = 10;
    public float sensitivityY = 10;
    private Vector2 xboxOffSet = Vector2.zero;

    Inventory inventory;
    Transform playerTransform;

    /// <summary>
    /// Seconds left before the aim point drifts back. It is reset to 1 while the stick moves and
    /// counts down while the stick rests; once it reaches zero or less, frontOfPlayer eases back
    /// toward the player.
    /// </summary>
    float returnTimer;

    /// <summary>
    /// Index into whichever grid the in* flags select. Main inventory uses 0–59 as six rows of ten,
    /// weapon and boat lists use 0–3, the shop uses 0–5 as two rows of three, and map nodes index
    /// the bounty queue.
    /// </summary>
    int currentPosition = 0;
    /// <summary>
    /// Aim point whose local position eases between (0, 3) and (0, 0.5). In gameplay scenes Start
    /// replaces it with the object named PlayerForwardAimPoint.
    /// </summary>
    public Transform frontOfPlayer;
    /// <summary>
    /// Static, so every instance and any other class shares one input-mode flag.
    /// </summary>
    public static bool usingController = false;
    float waitTime = 0.25f;

    /// <summary>
    /// Grid-selection flags. MapControls checks them in the order map nodes, main, weapon, boat,
    /// shop, so if more than one is set, the earliest one wins.
    /// </summary>
    bool inWeaponInventory = false;
    bool inBoatInventory = false;
    bool inMainInventory = true;


    /// <summary>
    /// Set in Start: true when the scene has no GameCanvas, which means it is the map scene.
    /// </summary>
    bool inMapScreen = false;
    bool inShopInventory = false;
    Shop shop;
    public RectTransform[] bountyList;
    /// <summary>
    /// Starts true, so the map screen opens with the cursor on the bounty nodes.
    /// </summary>
    bool inMapNodes = true;
    public GameObject mouseCursor;
    GameObject mouseCursorImage;
    GameObject aimCursorImage;
    /// <summary>
    /// D-pad repeat gate. Each step sets it to 2. While it is above 0.1, every frame lerps it 30%
    /// toward zero (2 → 1.4 → 0.98 → …), so the next step is accepted after about nine frames,
    /// however long those frames are.
    /// </summary>
    float dpadTimer = 0.1f;
    /// <summary>
    /// Set once a pointer-enter has been sent, which stops further hover raycasts. Any d-pad input
    /// clears it.
    /// </summary>
    bool tooltipActivated;

    /// <summary>
    /// The last object sent pointer-enter; it receives pointer-exit when the d-pad moves.
    /// </summary>
    GameObject resultGameObjectTemp;
    /// <summary>
    /// Only assigned in the map scene.
    /// </summary>
    MapController map;

    /// <summary>
    /// Tells the scene kind apart by whether GameCanvas exists. The map scene also needs objects
    /// named Map, Shop and MapCanvas. Both scene kinds need Player, and the cursor starts hidden,
    /// placed over the player's screen position.
    /// </summary>
    void Start() {

        // Only the SpriteRenderer sprite of each loaded prefab is used, copied into this object's
        // Image.
        mouseCursorImage = Resources.Load("GUIPrefab/Cursor 1") as GameObject;
        aimCursorImage = Resources.Load("GUIPrefab/CrosshairBest") as GameObject;


        // Inventory and the raycaster come from the same canvas, so the raycasts later on only see
        // that canvas's graphics.
        if (GameObject.Find("GameCanvas") != null) {
            inMapScreen = false;
            inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
            graphicsRaycaster = GameObject.Find("GameCanvas").GetComponent<GraphicRaycaster>();
        } else {
            map = GameObject.Find("Map").GetComponent<MapController>();
            shop = GameObject.Find("Shop").GetComponent<Shop>();
            inMapScreen = true;
            inventory = GameObject.Find("MapCanvas").GetComponent<Inventory>();
            graphicsRaycaster =  GameObject.Find("MapCanvas").GetComponent<GraphicRaycaster>();
        }

        waitTimer = waitTime;
        mouseX = Input.mousePosition.x;
        mouseY = Input.mousePosition.y;

        mouseTransform = GetComponent<RectTransform>();

        // Player must exist in both kinds of scene, or Find returns null and the next access
        // throws.
        playerTransform = GameObject.Find("Player").transform;
        GetComponent<Image>().enabled = false;

        // Converts the player's world position to screen pixels so the cursor starts on the
        // player.
        transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, playerTransform.position);
        mouseX = transform.position.x;
        mouseY = transform.position.y;
        mouseTransform.position = transform.position;
        // The map screen shows the pointer sprite. Gameplay shows the crosshair and also needs the
        // forward aim point.
        if(inMapScreen) {
            GetComponent<Image>().sprite = mouseCursorImage.GetComponent<SpriteRenderer>().sprite;
        } else {
            GetComponent<Image>().sprite = aimCursorImage.GetComponent<SpriteRenderer>().sprite;
            frontOfPlayer = GameObject.Find("PlayerForwardAimPoint").transform;
        }
    }

    /// <summary>
    /// ButtonPressCheck runs first, so this frame's input decides the mode before the cursor moves
    /// and visibility is synced.
    /// </summary>
    void Update() {
        ButtonPressCheck();
        if (usingController) {
            UpdateCursorPos();
        }

        // Keeps the mouse object and the cursor Image in opposite states. The current state is
        // checked first, so nothing is written on frames where it already matches.
        if (usingController && mouseCursor.activeSelf == true) {
            mouseCursor.SetActive(false);
        } else if (!usingController && mouseCursor.activeSelf == false) {
            mouseCursor.SetActive(true);
        }

        if (usingController && GetComponent<Image>().enabled == false) {
            GetComponent<Image>().enabled = true;
        } else if (!usingController && GetComponent<Image>().enabled == true) {
            GetComponent<Image>().enabled = false;
        }

    }

    /// <summary>
    /// Any of the listed gamepad-style inputs switches to controller mode. These are back, start,
    /// A, the bumpers, any d-pad direction or any nonzero "Mouse X"/"Mouse Y" axis read through
    /// CustomControls. Every term requires !usingController, so the block runs only on the frame
    /// the mode changes. Only a left or right mouse click switches back to mouse mode.
    /// </summary>
    void ButtonPressCheck () {
        if (CustomControls.GetButtonDown("BackButton") && !usingController || CustomControls.GetAxis("Mouse X") > 0 && !usingController || CustomControls.GetAxis("Mouse X") < 0 && !usingController || CustomControls.GetAxis("Mouse Y") < 0 && !usingController || CustomControls.GetAxis("Mouse Y") > 0 && !usingController || CustomControls.GetButtonDown("LeftBumper") && !usingController || CustomControls.GetButtonDown("RightBumper") && !usingController || CustomControls.GetButtonDown("StartButton") && !usingController || CustomControls.GetButtonDown("ControllerA") && !usingController || CustomControls.GetAxis("DPadVertical") > 0 && !usingController || CustomControls.GetAxis("DPadVertical") < 0 && !usingController || CustomControls.GetAxis("DPadHorizontal") < 0 && !usingController || CustomControls.GetAxis("DPadHorizontal") > 0 && !usingController ) {
            usingController = true;
            GetComponent<Image>().enabled = true;
            mouseCursor.GetComponent<Image>().enabled = false;
            // Hides the system cursor, and takes a snapshot of the mouse position as the starting
            // coordinates.
            Cursor.visible = false;
            mouseX = Input.mousePosition.x;
            mouseY = Input.mousePosition.y;
        } else if (Input.GetMouseButtonDown(0) && usingController || Input.GetMouseButtonDown(1) && usingController) {
            usingController = false;
            GetComponent<Image>().enabled = false;
            mouseCursor.GetComponent<Image>().enabled = true;
        }
    }

    /// <summary>
    /// Any d-pad input ends the current hover: tooltipActivated is cleared so a new hover raycast
    /// can run, and the last entered object gets pointer-exit. The exit event is built with the
    /// cursor's current screen position.
    /// </summary>
    void UpdateCursorPos() {

        if (CustomControls.GetAxis("DPadHorizontal") != 0 || CustomControls.GetAxis("DPadVertical") != 0) {
            tooltipActivated = false;
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = GetComponent<RectTransform>().position;

            if (resultGameObjectTemp != null)
                ExecuteEvents.Execute(resultGameObjectTemp.gameObject, pointerEventData,ExecuteEvents.pointerExitHandler);

            resultGameObjectTemp = null;
        }

        inputDir.x = CustomControls.GetAxis("Mouse X");
        inputDir.y = CustomControls.GetAxis("Mouse Y");

        // Aim-point easing, only while the inventory is closed. With the stick held, the point
        // eases toward local (0, 3) and the countdown restarts at 1 second. With the stick at
        // rest, the countdown runs down and then the point eases back to (0, 0.5). A factor of
        // Time.deltaTime * 3 covers about 5% of the remaining distance per frame at 60 fps.
        if (inputDir == Vector2.zero && !inventory.inventoryIsOpen && usingController) {
            returnTimer -= Time.deltaTime;
        } else if(!inventory.inventoryIsOpen && inputDir != Vector2.zero && usingController && !inMapScreen){
            frontOfPlayer.localPosition = Vector2.Lerp(frontOfPlayer.localPosition, new Vector2(0, 3), Time.deltaTime * 3);
            returnTimer = 1f;
        }
        if(usingController && !inventory.inventoryIsOpen && inputDir == Vector2.zero && returnTimer <= 0f && !inMapScreen) {
            frontOfPlayer.localPosition = Vector2.Lerp(frontOfPlayer.localPosition, new Vector2(0, 0.5f), Time.deltaTime * 3);
        }

        // In gameplay the cursor follows the aim point's screen position rather than
        // mouseX/mouseY. A factor of Time.deltaTime * 30 closes about half the gap per frame at 60
        // fps.
        if (usingController && !inventory.inventoryIsOpen && inputDir != Vector2.zero && !inMapScreen) {

            GetComponent<Image>().enabled = true;

            mouseX += inputDir.x * (sensitivityX * 2);
            // Y is subtracted, so a positive stick Y lowers mouseY.
            mouseY -= inputDir.y * (sensitivityY * 2);
            inputDir = new Vector2(mouseX, mouseY);
            mouseTransform.position = Vector2.Lerp(mouseTransform.position, RectTransformUtility.WorldToScreenPoint(Camera.main, frontOfPlayer.position), Time.deltaTime * 30);
        }

        // On the inventory button the cursor is re-centred and its sprite swapped: the pointer if
        // the inventory is closed at this moment, the crosshair if it is open. Because of the
        // else-if, InventoryControls does not run on the frame of the toggle.
        if (CustomControls.GetButtonDown("Inventory") && usingController && !inMapScreen) {
            mouseX = transform.position.x;
            mouseY = transform.position.y;
            mouseTransform.position = transform.position;
            if (!inventory.inventoryIsOpen) {
               GetComponent<Image>().sprite = mouseCursorImage.GetComponent<SpriteRenderer>().sprite;
            } else {
                GetComponent<Image>().sprite = aimCursorImage.GetComponent<SpriteRenderer>().sprite;
            }
        } else if (inventory.inventoryIsOpen && usingController && !inMapScreen) {
            InventoryControls();
        }

        // The map scene always uses MapControls. UpdateCursorPos itself only runs in controller
        // mode.
        if(inMapScreen) {
            MapControls();
        }
    }

    /// <summary>
    /// Snaps the cursor to the selected element before reading new input, so a step taken this
    /// frame shows up on the next frame.
    /// </summary>
    void MapControls() {

        if (inMapNodes) {
            Debug.Log(currentPosition);
            // Indexes a copy of the bounty queue, so the queue must hold at least currentPosition
            // + 1 entries. MapNodePos is applied as a local position, then the cursor is shifted
            // 70 right and 20 down in screen space.
            mouseTransform.localPosition = map.bountyQueue.ToArray()[currentPosition].MapNodePos;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 70, mouseTransform.position.y - 20);
        } else if (inMainInventory) {
            mouseTransform.position = inventory.inventoryArray[currentPosition].transform.position;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 15, mouseTransform.position.y - 20);
        } else if (inWeaponInventory && currentPosition < 4) {
            mouseTransform.position = inventory.weaponArray[currentPosition].transform.position;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 15, mouseTransform.position.y - 20);
        } else if (inBoatInventory && currentPosition < 4) {
            mouseTransform.position = inventory.shipArray[currentPosition].transform.position;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 15, mouseTransform.position.y - 20);
        } else if (inShopInventory && currentPosition < 6) {
            mouseTransform.position = shop.shopArray[currentPosition].transform.position;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 15, mouseTransform.position.y - 20);
        } else {
            currentPosition = 0;
        }

        // Open and close toggles are only accepted while shop.lerpTime equals shop.lerpTimer.
        if(shop.lerpTime == shop.lerpTimer) {
            // Inventory or Start while closed opens the inventory and moves focus to main slot 0.
            // While open, the same buttons close it and return focus to map node 0. Both paths
            // call shop.OnClick.
            if ((CustomControls.GetButtonDown("Inventory") && !inventory.inventoryIsOpen || (CustomControls.GetButtonDown("StartButton") && !inventory.inventoryIsOpen))) {
                currentPosition = 0;
                inShopInventory = false;
                inMapNodes = false;
                inWeaponInventory = false;
                inBoatInventory = false;
                inMainInventory = true;
                inventory.inventoryIsOpen = true;
                shop.OnClick();
            } else if ((CustomControls.GetButtonDown("Inventory") && inventory.inventoryIsOpen || ( CustomControls.GetButtonDown("StartButton") && inventory.inventoryIsOpen))) {
                currentPosition = 0;
                inShopInventory = false;
                inMapNodes = true;
                inMainInventory = false;
                inWeaponInventory = false;
                inBoatInventory = false;
                inventory.inventoryIsOpen = false;
                shop.OnClick();
            }
        }

        // While the repeat gate is above 0.1, it only decays and no d-pad input is read this
        // frame.
        if (dpadTimer > 0.1f) {
            dpadTimer = Mathf.Lerp(dpadTimer, 0f, 0.3f);
        } else if (inMapNodes) {
            // Map nodes wrap at both ends. With three bounties, a negative vertical at 0 goes to
            // 2, and a positive vertical at 2 goes back to 0.
            if (CustomControls.GetAxis("DPadVertical") < 0) {
                if(currentPosition == 0) {
                    currentPosition = map.bountyQueue.Count - 1;
                } else {
                    currentPosition--;
                }

                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadVertical") > 0) {
                if(currentPosition == map.bountyQueue.Count - 1) {
                    currentPosition = 0;
                } else {
                    currentPosition++;
                }
                dpadTimer = 2;
            }
        } else if (inMainInventory) {
            // Main grid, six rows of ten: row r holds 10r to 10r+9. Moving right from the end of
            // rows 0–2 (9, 19, 29) goes to weapon slot 0, from rows 3–4 (39, 49) to shop slot 0,
            // and from 59 to shop slot 5. Any other position steps right.
            if (CustomControls.GetAxis("DPadHorizontal") > 0) {
                if (currentPosition == 9 || currentPosition == 19 || currentPosition == 29) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                    inShopInventory = false;
                } else if (currentPosition == 49 || currentPosition == 39) {
                    currentPosition = 0;
                    inShopInventory = true;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = false;

                } else if(currentPosition == 59) {
                    currentPosition = 5;
                    inShopInventory = true;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = false;
                } else if (currentPosition < 59) {
                    currentPosition++;
                }
                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadHorizontal") < 0) {
                // Moving left from the first column goes to weapon slot 0 for rows 0–2 and to boat
                // slot 0 for rows 3–5. Any other position steps left.
                if (currentPosition == 0 || currentPosition == 10 || currentPosition == 20) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                    inShopInventory = false;
                } else if (currentPosition == 30 || currentPosition == 40 || currentPosition == 50) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = true;
                    inWeaponInventory = false;
                    inShopInventory = false;
                } else if (currentPosition > 0) {
                    currentPosition--;
                }
                dpadTimer = 2;
            }
            // This is a separate if, so a diagonal can move both ways in one frame. Positive
            // vertical subtracts 10, and the top row wraps to the bottom (3 → 53). Negative
            // vertical adds 10, and the bottom row wraps to the top (57 → 7).
            if (CustomControls.GetAxis("DPadVertical") > 0) {
                if (currentPosition <= 9) {
                    currentPosition += 50;
                } else {
                    currentPosition -= 10;
                }
                dpadTimer = 2;

            } else if (CustomControls.GetAxis("DPadVertical") < 0) {
                if (currentPosition > 49) {
                    currentPosition -= 50;
                } else {
                    currentPosition += 10;
                }
                dpadTimer = 2;
            }
        } else if (inWeaponInventory || inBoatInventory) {
            // Weapon and boat lists are four slots each and form one loop of eight. Positive
            // vertical from weapon 0 goes to boat 3, and negative vertical from weapon 3 goes to
            // boat 0, and the same the other way round.
            if (CustomControls.GetAxis("DPadVertical") > 0) {
                if (currentPosition == 0 && inWeaponInventory) {
                    currentPosition = 3;
                    inMainInventory = false;
                    inBoatInventory = true;
                    inWeaponInventory = false;
                    inShopInventory = false;
                } else if (currentPosition == 0 && inBoatInventory) {
                    currentPosition = 3;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                    inShopInventory = false;
                } else {
                    currentPosition--;
                }
                dpadTimer = 2;

            } else if (CustomControls.GetAxis("DPadVertical") < 0) {
                if (currentPosition == 3 && inWeaponInventory) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = true;
                    inWeaponInventory = false;
                    inShopInventory = false;
                } else if (currentPosition == 3 && inBoatInventory) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                    inShopInventory = false;
                } else {
                    currentPosition++;
                }
                dpadTimer = 2;
            }

            // Moving right leaves weapon for main slot 0 and boat for main 30 (start of row 3).
            // Moving left lands on the row ends instead: 9 from weapon, 39 from boat.
            if (CustomControls.GetAxis("DPadHorizontal") > 0f && inWeaponInventory) {
                currentPosition = 0;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                inShopInventory = false;
                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadHorizontal") > 0f) {
                currentPosition = 30;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                inShopInventory = false;
                dpadTimer = 2;
            }
            if (CustomControls.GetAxis("DPadHorizontal") < 0f && inWeaponInventory) {
                currentPosition = 9;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                inShopInventory = false;
                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadHorizontal") < 0f) {
                currentPosition = 39;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                inShopInventory = false;
                dpadTimer = 2;
            }
        } else if (inShopInventory) {
            // Shop grid, two rows of three (0–2 and 3–5). Moving right wraps within the row: 2 → 0
            // and 5 → 3. Moving left from the first column returns to main at 49 or 59, the same
            // slots whose right moves lead into the shop.
            if (CustomControls.GetAxis("DPadHorizontal") > 0f) {
                if (currentPosition == 2) {
                    currentPosition = 0;
                } else if (currentPosition == 5) {
                    currentPosition = 3;
                } else if (currentPosition < 5) {
                    currentPosition++;
                }
                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadHorizontal") < 0f) {
                if (currentPosition == 0) {
                    inMainInventory = true;
                    inBoatInventory = false;
                    inShopInventory = false;
                    inWeaponInventory = false;
                    currentPosition = 49;
                } else if(currentPosition == 3) {
                    inMainInventory = true;
                    inBoatInventory = false;
                    inShopInventory = false;
                    inWeaponInventory = false;
                    currentPosition = 59;
                } else if (currentPosition > 0) {
                    currentPosition--;
                }
                dpadTimer = 2;
            }
            // With only two rows, up and down both switch rows: 1 → 4 and 4 → 1.
            if (CustomControls.GetAxis("DPadVertical") > 0f) {
                if (currentPosition <= 2) {
                    currentPosition += 3;
                } else {
                    currentPosition -= 3;
                }
                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadVertical") < 0f) {

                if (currentPosition > 2) {
                    currentPosition -= 3;
                } else {
                    currentPosition += 3;
                }    
        
                dpadTimer = 2;
            }
        }

        // On A, the canvas is raycast at the cursor's screen position and every hit is handled.
        // Buttons get a click, except an object named Frame, which is only clicked while the
        // inventory is closed. Objects with an EventTrigger get pointer-down.
        if (CustomControls.GetButtonDown("ControllerA") && usingController) {
            PointerEventData pData = new PointerEventData(EventSystem.current);
            pData.position = GetComponent<RectTransform>().position;
            List<RaycastResult> hitResults = new List<RaycastResult>();
            graphicsRaycaster.Raycast(pData, hitResults);

            foreach (var hit in hitResults) {
                Debug.Log(hit.gameObject);
                if (hit.gameObject.GetComponent<Button>()) {
                    if (hit.gameObject.name == "Frame") {
                        if (!inventory.inventoryIsOpen) {
                            ExecuteEvents.Execute(hit.gameObject, pData, ExecuteEvents.pointerClickHandler);
                        }
                    } else {
                        ExecuteEvents.Execute(hit.gameObject, pData, ExecuteEvents.pointerClickHandler);
                    }
                }
                if (hit.gameObject.GetComponent<EventTrigger>()) {
                    ExecuteEvents.Execute(hit.gameObject, pData, ExecuteEvents.pointerDownHandler);
                }
            }
        }

        // Hover: while the inventory is open and no hover is active, the first hit that is tagged
        // WeaponRune, BoatRune or Consumables, or that has an EventTrigger, gets pointer-enter,
        // but only if the tooltip object is inactive. Setting tooltipActivated stops later hits,
        // and later frames, from entering again until the d-pad clears it.
        if (inventory.inventoryIsOpen && usingController && !tooltipActivated) {
            PointerEventData pData = new PointerEventData(EventSystem.current);
            pData.position = GetComponent<RectTransform>().position;
            List<RaycastResult> hitResults = new List<RaycastResult>();
            graphicsRaycaster.Raycast(pData, hitResults);

            foreach (var hit in hitResults) {
                if ((MultiTagsHelperMethods.HasTag(hit.gameObject, "WeaponRune") || MultiTagsHelperMethods.HasTag(hit.gameObject, "BoatRune") || MultiTagsHelperMethods.HasTag(hit.gameObject, "Consumables")) && !TooltipSetup.instance.tooltipObject.gameObject.activeSelf && !tooltipActivated || hit.gameObject.GetComponent<EventTrigger>() != null) {
                    if(!TooltipSetup.instance.tooltipObject.gameObject.activeSelf && !tooltipActivated) {
                        ExecuteEvents.Execute(hit.gameObject, pData, ExecuteEvents.pointerEnterHandler);
                        resultGameObjectTemp = hit.gameObject;
                        tooltipActivated = true;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Inventory navigation for the gameplay scene. It uses the same slot snapping and grid
    /// stepping as MapControls, but without map nodes or the shop; there, the right edge of rows
    /// 3–5 leads to boat slot 0.
    /// </summary>
    void InventoryControls() {
        if (inMainInventory) {
            mouseTransform.position = inventory.inventoryArray[currentPosition].transform.position;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 15, mouseTransform.position.y - 20);
        } else if (inWeaponInventory && currentPosition < 4) {
            mouseTransform.position = inventory.weaponArray[currentPosition].transform.position;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 15, mouseTransform.position.y - 20);
        } else if (inBoatInventory && currentPosition < 4) {
            mouseTransform.position = inventory.shipArray[currentPosition].transform.position;
            mouseTransform.position = new Vector3(mouseTransform.position.x + 15, mouseTransform.position.y - 20);
        } else {
            currentPosition = 0;
        }

        // On A, only the first hit with a Button or an EventTrigger is handled, and the break
        // stops the loop. A Button gets a click and focus moves by tag: weapon list 0, boat list
        // 0, otherwise main slot 0. An EventTrigger gets pointer-down and moves focus only when it
        // carries a rune tag.
        if (CustomControls.GetButtonDown("ControllerA") && usingController) {
            PointerEventData pData = new PointerEventData(EventSystem.current);
            pData.position = GetComponent<RectTransform>().position;
            List<RaycastResult> hitResults = new List<RaycastResult>();
            graphicsRaycaster.Raycast(pData, hitResults);

            foreach (var hit in hitResults) {
                if (hit.gameObject.GetComponent<Button>()) {
                    ExecuteEvents.Execute(hit.gameObject, pData, ExecuteEvents.pointerClickHandler);
                    if (MultiTagsHelperMethods.HasTag(hit.gameObject, "WeaponRune")) {
                        inMainInventory = false;
                        inBoatInventory = false;
                        inWeaponInventory = true;
                        currentPosition = 0;
                    } else if (MultiTagsHelperMethods.HasTag(hit.gameObject, "BoatRune")) {
                        inMainInventory = false;
                        inBoatInventory = true;
                        inWeaponInventory = false;
                        currentPosition = 0;
                    } else {
                        inMainInventory = true;
                        inBoatInventory = false;
                        inWeaponInventory = false;
                        currentPosition = 0;
                    }
                    break;
                }
                if (hit.gameObject.GetComponent<EventTrigger>()) {
                    ExecuteEvents.Execute(hit.gameObject, pData, ExecuteEvents.pointerDownHandler);
                    if (MultiTagsHelperMethods.HasTag(hit.gameObject, "WeaponRune")) {
                        currentPosition = 0;
                        inMainInventory = false;
                        inBoatInventory = false;
                        inWeaponInventory = true;
                    } else if (MultiTagsHelperMethods.HasTag(hit.gameObject, "BoatRune")) {
                        currentPosition = 0;
                        inMainInventory = false;
                        inBoatInventory = true;
                        inWeaponInventory = false;
                    }
                    break;
                }
            }
        }

        if (dpadTimer > 0.1f) {
            dpadTimer = Mathf.Lerp(dpadTimer, 0f, 0.3f);
        } else if (inWeaponInventory || inBoatInventory) {
            // Same eight-slot loop between weapon and boat lists as in MapControls, read here
            // through Input.GetAxis.
            if (Input.GetAxis("DPadVertical") > 0) {
                if (currentPosition == 0 && inWeaponInventory) {
                    currentPosition = 3;
                    inMainInventory = false;
                    inBoatInventory = true;
                    inWeaponInventory = false;
                } else if (currentPosition == 0 && inBoatInventory) {
                    currentPosition = 3;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                } else {
                    currentPosition--;
                }
                dpadTimer = 2;

            } else if (Input.GetAxis("DPadVertical") < 0) {
                if (currentPosition == 3 && inWeaponInventory) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = true;
                    inWeaponInventory = false;
                } else if (currentPosition == 3 && inBoatInventory) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                } else {
                    currentPosition++;
                }
                dpadTimer = 2;
            }

            // Same exits back to the main grid as in MapControls. Each branch also checks
            // inBoatInventory, so one exit per direction fires per frame.
            if (CustomControls.GetAxis("DPadHorizontal") > 0f && inWeaponInventory) {
                currentPosition = 0;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadHorizontal") > 0f && inBoatInventory) {
                currentPosition = 30;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                dpadTimer = 2;
            }
            if (CustomControls.GetAxis("DPadHorizontal") < 0f && inWeaponInventory) {
                currentPosition = 9;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                dpadTimer = 2;
            } else if (CustomControls.GetAxis("DPadHorizontal") < 0f && inBoatInventory) {
                currentPosition = 39;
                inMainInventory = true;
                inBoatInventory = false;
                inWeaponInventory = false;
                dpadTimer = 2;
            }
        } else if (inMainInventory) {


            // Moving right from the end of rows 0–2 (9, 19, 29) goes to weapon slot 0, and from
            // rows 3–5 (39, 49, 59) to boat slot 0. Other slots step right.
            if (Input.GetAxis("DPadHorizontal") > 0) {
                if (currentPosition == 9 || currentPosition == 19 || currentPosition == 29) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                } else if (currentPosition == 39 || currentPosition == 49 || currentPosition == 59) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = true;
                    inWeaponInventory = false;
                } else if (currentPosition < 59) {
                    currentPosition++;
                }
                dpadTimer = 2;
            } else if (Input.GetAxis("DPadHorizontal") < 0) {
                // The first column exits by row in the same way: rows 0–2 to weapon slot 0, rows
                // 3–5 to boat slot 0.
                if (currentPosition == 0 || currentPosition == 10 || currentPosition == 20) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = false;
                    inWeaponInventory = true;
                } else if (currentPosition == 30 || currentPosition == 40 || currentPosition == 50) {
                    currentPosition = 0;
                    inMainInventory = false;
                    inBoatInventory = true;
                    inWeaponInventory = false;
                } else if (currentPosition > 0) {
                    currentPosition--;
                }
                dpadTimer = 2;
            }
            // Same vertical wrap as the map grid: top row +50, bottom row −50, otherwise ±10.
            if (Input.GetAxis("DPadVertical") > 0) {
                if (currentPosition <= 9) {
                    currentPosition += 50;
                } else {
                    currentPosition -= 10;
                }
                dpadTimer = 2;

            } else if (Input.GetAxis("DPadVertical") < 0) {
                if (currentPosition > 49) {
                    currentPosition -= 50;
                } else {
                    currentPosition += 10;
                }
                dpadTimer = 2;
            }
        }

        // Same single-enter hover as in MapControls, so the tooltip stays with one object until a
        // d-pad move sends it pointer-exit.
        if (inventory.inventoryIsOpen && usingController && !tooltipActivated) {
            PointerEventData pData = new PointerEventData(EventSystem.current);
            pData.position = GetComponent<RectTransform>().position;
            List<RaycastResult> hitResults = new List<RaycastResult>();
            graphicsRaycaster.Raycast(pData, hitResults);

            foreach (var hit in hitResults) {
                if ((MultiTagsHelperMethods.HasTag(hit.gameObject, "WeaponRune") || MultiTagsHelperMethods.HasTag(hit.gameObject, "BoatRune") || MultiTagsHelperMethods.HasTag(hit.gameObject, "Consumables")) && !TooltipSetup.instance.tooltipObject.gameObject.activeSelf && !tooltipActivated || hit.gameObject.GetComponent<EventTrigger>() != null) {
                    if (!TooltipSetup.instance.tooltipObject.gameObject.activeSelf && !tooltipActivated) {
                        ExecuteEvents.Execute(hit.gameObject, pData, ExecuteEvents.pointerEnterHandler);
                        resultGameObjectTemp = hit.gameObject;
                        tooltipActivated = true;
                    }
                }
            }
        }

    }

}
