/*
 * Builds and runs the tile map of a dungeon, either for exploration or for the dungeon builder
 * (isCreation), and moves the orthographic camera over it. loadMap sets grid bounds that hold
 * every room, then creates or reuses one cell object per grid square and lays the cells out.
 * refreshMap and the refresh helpers then set each cell's sprite and its accessible and adjacent
 * flags from DungeonModel's visited and accessible room indexes. addANewTileForRoom and
 * centerCameraOnRoom reuse the grid bounds and cell spacing that loadMap stores, so loadMap must
 * run first. Each LateUpdate handles zoom, a pending smooth camera move, mouse drag and key or pad
 * panning; it returns early while a popup or modal is open or a centering callback is pending.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;

public class ExplorationMap : MonoBehaviour
{
    /// <summary>
    /// Zoom limits for the orthographic size: at most 6 in exploration and 10 in the builder, and
    /// never below 1. handleScrollEvent clamps wheel zoom to these limits.
    /// </summary>
    private float cameraDistanceMax = 6f;
    private float cameraDistanceMaxInBuilder = 10f;
    private float cameraDistanceMin = 1f;
    /// <summary>
    /// Multiplier for the mouse wheel axis; a wheel delta of 0.1 changes the camera distance by
    /// 0.1.
    /// </summary>
    private float scrollSpeed = 1f;

    /// <summary>
    /// Step per frame, in camera position units, of a smooth move along each axis. smooth is reset
    /// to this value when a move gets within 0.071 of its target.
    /// </summary>
    public static float DEFAULT_SMOOTH = 0.035f;
    // 0.007f pour le traveler,  0.01f
    public float smooth = DEFAULT_SMOOTH;

    /// <summary>
    /// Upper grid bounds. loadMap replaces them in builder mode and widens them by 2 until every
    /// room fits, so they hold their final values only after loadMap.
    /// </summary>
    private int max_x = 5;
    private int max_y = 5;

    public Transform cam;

    /// <summary>
    /// Set to false by the first loadMap. In builder mode only that first load recenters the
    /// camera; exploration recenters on every load.
    /// </summary>
    public bool firstInitialization = true;

    /// <summary>
    /// Holds spare cell objects. cleanAllCells parks map cells here, and builder-mode loadMap takes
    /// them back in grid order before it instantiates new prefabs.
    /// </summary>
    public GameObject prefabStock;

    public RecordSettingsPanel recordSettingsPanel;

    public Dungeon dungeon;
    /// <summary>
    /// Selects builder mode, which uses CellCreation prefabs and tags and larger grid bounds and
    /// skips the visited and accessible sprites.
    /// </summary>
    public bool isCreation;

    /// <summary>
    /// True while a mouse drag pans the camera. A button press toggles it; stopScroll clears it on
    /// button release, and the modal checks also clear it.
    /// </summary>
    public bool isScrolling;

    /// <summary>
    /// World point under the cursor when the drag began. stopScroll resets it to the zero vector,
    /// which HandleMove treats as having no anchor.
    /// </summary>
    private Vector3 start;

    /// <summary>
    /// Cells added by loadMap and addANewTileForRoom. The lookups below search for cells by tag
    /// instead of using this list.
    /// </summary>
    public List<GameObject> mapCellList = new List<GameObject>();

    /// <summary>
    /// Grid width and height in squares (max minus min), used to centre the layout. With bounds
    /// 0..5 each is 5.
    /// </summary>
    public int nb_cases_x;
    public int nb_cases_y;
    /// <summary>
    /// Copies of max_x and max_y taken after loadMap has grown the bounds. They end the build loop
    /// and give centerCameraOnRoom the right and top edges of the grid.
    /// </summary>
    private int i_max;
    private int j_max;

    /// <summary>
    /// Distance between cell centres in local units: the cell sprite's width times the scale of 80.
    /// loadMap sets it for each cell and addANewTileForRoom reuses it.
    /// </summary>
    private float decalage;

    // adoucissement du deplacement
    public bool smoothMove = false;
    /// <summary>
    /// Start and goal of the current smooth move, set by changePositionsCameraTo. LateUpdate keeps
    /// stepping toward targetPos until the camera is within 0.025 of it.
    /// </summary>
    public Vector3 initialPos;
    public Vector3 targetPos;

    /// <summary>
    /// Camera position at the previous smooth step. If a step starts from that same position, an
    /// error is logged.
    /// </summary>
    private Vector3 lastPosition;

    /// <summary>
    /// Callback run once when a centering move ends. While it is set, isLockingActions is true and
    /// LateUpdate skips drag, wheel and key panning.
    /// </summary>
    private System.Action actionAfterCenterCamera;

    // pour les petits maps
    private int min_x;
    /// <summary>
    /// Lower grid bounds. In exploration they stay 0 unless a room lies below them; in the builder
    /// they start at -5, or -2 on Android.
    /// </summary>
    private int min_y;

    void Start()
    {
        // nothing here !
    }

    void Update()
    {

    }

    /// <summary>
    /// The order matters. Popups block everything, and the shoulder buttons zoom before the modal
    /// check. A running smooth move advances before the lock check, so a pending callback can still
    /// finish. Manual panning comes last.
    /// </summary>
    void LateUpdate()
    {
        if (RaycastDetector.isAnyPopupWithFocusOpened())
        {
            return;
        }
        // zoom avant et arriere par boutons d'epaules
        if (PlayerBindings.Instance.bindings.rightBumper.IsPressed)
        {
            // Each frame the button is held changes the stored distance by 0.05. handleScrollEvent
            // then clamps the value and applies it to the camera.
            PlayerModel.Instance.settings.cameraDistance -= 0.05f;
            this.handleScrollEvent();
        }
        if (PlayerBindings.Instance.bindings.leftBumper.IsPressed)
        {
            PlayerModel.Instance.settings.cameraDistance += 0.05f;
            this.handleScrollEvent();
        }
        bool isAModalOpened = false;
        if (PlayerModel.Instance.dungeonCreationMain != null &&
            PlayerModel.Instance.dungeonCreationMain.isAnyModalOpen())
        {
            isAModalOpened = true;
        }
        if (PlayerModel.Instance.exploMain != null &&
            PlayerModel.Instance.exploMain.isAnyModalOpen())
        {
            isAModalOpened = true;
        }
        if (isAModalOpened)
        {
            return;
        }
        if (smoothMove)
        {
            // Only x and y are compared, so distanceRemaining is measured against targetPos with z
            // taken as zero.
            Vector2 camPos = new Vector2(getCameraPosition().x, getCameraPosition().y);
            float distanceRemaining = Vector3.Distance(camPos, targetPos);
            // Near the target the step returns to DEFAULT_SMOOTH, so a long move that
            // centerCameraOnRoom sped up slows down for its last stretch.
            if (distanceRemaining < 0.071f)
            { // vraiment trop rapproché
                this.smooth = DEFAULT_SMOOTH;
            }
            // Above 0.025 another step is taken. Otherwise the move ends, and the pending callback
            // is invoked once and cleared, which also releases isLockingActions.
            if (distanceRemaining > 0.025f)
            { // trop loin on deplace toujours
                // If the camera is at the same position as on the previous frame, the last step
                // made no progress.
                if (camPos.Equals(lastPosition))
                {
                    Debug.LogError("camera doesn't move anymore");
                }
                lastPosition = camPos;
                this.smoothMoveCamera();
            }
            else
            {
                this.smoothMove = false;
                if (actionAfterCenterCamera != null)
                {
                    actionAfterCenterCamera.Invoke();
                    actionAfterCenterCamera = null;
                }
            }
        }

        if (this.isLockingActions())
        {
            return;
        }

        // HandleMove applies wheel zoom and mouse drag before the key and pad panning below, so
        // both can act in the same frame.
        this.HandleMove();
        // Camera movement
        if (ShortcutsService.doesShortcutPressedInContinueByPlayer(ShortcutAction.CAMERA_TOP) ||
            PlayerBindings.Instance.bindings.rightMove.Up)
        {
            this.moveCamera(ShortcutAction.CAMERA_TOP);
        }
        if (ShortcutsService.doesShortcutPressedInContinueByPlayer(ShortcutAction.CAMERA_LEFT) ||
            PlayerBindings.Instance.bindings.rightMove.Left)
        {
            this.moveCamera(ShortcutAction.CAMERA_LEFT);
        }
        if (ShortcutsService.doesShortcutPressedInContinueByPlayer(ShortcutAction.CAMERA_DOWN) ||
            PlayerBindings.Instance.bindings.rightMove.Down)
        {
            this.moveCamera(ShortcutAction.CAMERA_DOWN);
        }
        if (ShortcutsService.doesShortcutPressedInContinueByPlayer(ShortcutAction.CAMERA_RIGHT) ||
            PlayerBindings.Instance.bindings.rightMove.Right)
        {
            this.moveCamera(ShortcutAction.CAMERA_RIGHT);
        }

        // gestion du focus sur la camera ( recentrage automatique au moindre déplacement du personnage si focus activé)
        if (Input.GetKeyUp(KeyCode.Space) ||
            PlayerBindings.Instance.bindings.rightTrigger.WasPressed)
        {
            this.enableOrDisableCamera();
        }
    }

    /// <summary>
    /// True while a centering callback is pending, so callers can hold back actions until the
    /// camera arrives.
    /// </summary>
    public bool isLockingActions()
    {
        if (actionAfterCenterCamera != null)
        {
            return true;
        }
        return false;
    }

    public void enableOrDisableCamera()
    {
        // When replay recording is supported, the focus key pauses recording and opens the record
        // settings panel instead of toggling camera focus.
        if (ExploRecordingUtils.Instance.IsReplayRecordingSupported())
        {
            ExploRecordingUtils.Instance.Pause();
            recordSettingsPanel.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("enableOrDisableCamera");
            // Otherwise the focus flag is flipped and saved at once.
            bool value = !PlayerModel.Instance.settings.cameraFocused;
            PlayerModel.Instance.settings.cameraFocused = value;
            PlayerModel.Instance.settings.Save();
        }
    }

    /// <summary>
    /// Moves each axis toward targetPos by at most smooth and snaps to the target instead of
    /// passing it. Example: x is 1.00, the target is 1.02 and smooth is 0.035; 1.035 would pass the
    /// target, so x becomes 1.02. y is handled the same way after x.
    /// </summary>
    public void smoothMoveCamera()
    {
        Vector3 oldPosition = this.getCameraPosition();
        if (oldPosition.x > targetPos.x)
        {
            if ((oldPosition.x - this.smooth) < targetPos.x)
            {
                oldPosition = new Vector2(targetPos.x, oldPosition.y);
            }
            else
            {
                oldPosition = new Vector2(oldPosition.x - this.smooth, oldPosition.y);
            }
        }
        // This second test sees the x already updated above, so an axis that has just snapped to
        // the target is left alone.
        if (oldPosition.x < targetPos.x)
        {
            if ((oldPosition.x + this.smooth) > targetPos.x)
            {
                oldPosition = new Vector2(targetPos.x, oldPosition.y);
            }
            else
            {
                oldPosition = new Vector2(oldPosition.x + this.smooth, oldPosition.y);
            }
        }
        if (oldPosition.y > targetPos.y)
        {
            if ((oldPosition.y - this.smooth) < targetPos.y)
            {
                oldPosition = new Vector2(oldPosition.x, targetPos.y);
            }
            else
            {
                oldPosition = new Vector2(oldPosition.x, oldPosition.y - this.smooth);
            }
        }
        if (oldPosition.y < targetPos.y)
        {
            if ((oldPosition.y + this.smooth) > targetPos.y)
            {
                oldPosition = new Vector2(oldPosition.x, targetPos.y);
            }
            else
            {
                oldPosition = new Vector2(oldPosition.x, oldPosition.y + this.smooth);
            }
        }

        this.setCameraPos(oldPosition);
    }

    /// <summary>
    /// Wheel zoom always runs. Drag panning is skipped while a builder tool is selected, when
    /// exploration is absent or has a modal open, and when the builder has a modal open; the modal
    /// cases also end any drag in progress.
    /// </summary>
    private void HandleMove()
    {
        // Release is checked before press, so a drag stops on button release even when the later
        // checks return early.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            this.stopScroll();
        }

        // Scroll with mouse wheel
        this.handleScrollEvent();

        if (PlayerModel.Instance.dungeonCreationMain != null &&
            PlayerModel.Instance.dungeonCreationMain.hasAToolSelect())
        {
            return;
        }

        if (!isCreation)
        {
            if (PlayerModel.Instance.exploMain == null ||
                PlayerModel.Instance.exploMain.isAnyModalOpen())
            {
                isScrolling = false;
                return;
            }
        }
        else if (PlayerModel.Instance.dungeonCreationMain != null &&
            PlayerModel.Instance.dungeonCreationMain.isAnyModalOpen())
        {
            isScrolling = false;
            return;
        }
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            // A press toggles the drag and records the anchor point; the matching release resets
            // both through stopScroll.
            isScrolling = !isScrolling;
            start = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z));
        }
        // middle clic : recentre la camera
        if (Input.GetMouseButtonUp(2))
        {
            this.centerCameraOnCharacter();
        }

        if (isScrolling)
        {
            if (start.x != 0 && start.y != 0)
            {
                smoothMove = false;
                var vec = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z));
                var diff = start - vec;
                // Moves the camera by the anchor minus the cursor's current world point. The
                // cursor's world point follows the camera, so the anchored point stays under the
                // cursor.
                cam.transform.Translate(diff);
            }
        }

        var x = cam.transform.position.x;
        var y = cam.transform.position.y;
        var z = cam.transform.position.z;
        cam.transform.position = new Vector3(x, y, z);
    }

    public void stopScroll()
    {
        isScrolling = false;
        start = new Vector3();
    }

    public float GetMaxCameraDistance()
    {
        if (PlayerModel.Instance.exploMain != null)
        {
            return this.cameraDistanceMax;
        }
        return this.cameraDistanceMaxInBuilder;
    }

    /// <summary>
    /// Exploration reads cameraDistance; any other scene reads the builder distance.
    /// saveCameraDistancePrefered writes to the same setting.
    /// </summary>
    public float getCameraDistancePrefered()
    {
        if (PlayerModel.Instance.exploMain != null)
        {
            return PlayerModel.Instance.settings.cameraDistance;
        }
        return PlayerModel.Instance.settings.cameraDistanceDungeonBuilder;
    }

    public void saveCameraDistancePrefered(float newCameraDistance)
    {
        if (PlayerModel.Instance.exploMain != null)
        {
            PlayerModel.Instance.settings.cameraDistance = newCameraDistance;
        }
        else
        {
            PlayerModel.Instance.settings.cameraDistanceDungeonBuilder = newCameraDistance;
        }
    }

    /// <summary>
    /// Gets the orthographic size from the saved distance. It subtracts the wheel delta times
    /// scrollSpeed, clamps the result to 1 and the mode's maximum, adds any two-finger pinch
    /// change, then applies the value and saves it if it changed.
    /// </summary>
    public void handleScrollEvent()
    {
        if (PlayerModel.Instance.exploMain != null &&
            PlayerModel.Instance.exploMain.isAnyModalOpen())
        {
            isScrolling = false;
            return;
        }
        float distance = this.getCameraDistancePrefered();
        distance -= Input.GetAxis("Mouse ScrollWheel") * this.scrollSpeed;
        // Example in exploration: a saved 5.9 with a wheel delta of -0.2 gives 6.1, which is
        // clamped to 6.
        distance = Mathf.Clamp(distance, this.cameraDistanceMin, this.GetMaxCameraDistance());
        // pinch for pad
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            Debug.Log("deltaMagnitudeDiff = " + deltaMagnitudeDiff);

            float f = 1f;
            if (DevUtils.isAndroid())
            {
                f = 5f;
            }
            // Fingers moving apart make deltaMagnitudeDiff negative and shrink the distance.
            // Fingers 20 pixels closer add 0.2, or 1.0 on Android. This runs after the clamp, and
            // the next call clamps the saved value again.
            distance += deltaMagnitudeDiff / 100 * f;
        }

        // L'orthographique est la taille que l'on veut a l'ecran
        this.cam.GetComponent<Camera>().orthographicSize = distance;
        this.checkSaveNewCameraDistance(distance);
    }

    /// <summary>
    /// Compares against the setting for the current mode and writes and saves only when the value
    /// changed, so an idle wheel does not save settings every frame.
    /// </summary>
    public void checkSaveNewCameraDistance(float cameraDistance)
    {
        float oldCameraDistance = 0;
        if (this.isCreation)
        {
            oldCameraDistance = PlayerModel.Instance.settings.cameraDistanceDungeonBuilder;
        }
        else
        {
            oldCameraDistance = PlayerModel.Instance.settings.cameraDistance;
        }
        if (oldCameraDistance != cameraDistance)
        {
            this.saveCameraDistancePrefered(cameraDistance);
            PlayerModel.Instance.settings.Save();
        }
    }

    private Sprite unexploredSprite;

    /// <summary>
    /// Loaded once from the sprite cache that SpriteCacheGetter picks for the active scene, then
    /// reused for every unexplored cell that can be reached.
    /// </summary>
    public Sprite GetUnexploredSprite()
    {
        if (unexploredSprite != null)
        {
            return unexploredSprite;
        }
        this.unexploredSprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/mapping/unexplored");
        return this.unexploredSprite;
    }

    /// <summary>
    /// Rebuilds the whole grid from DungeonModel. It fixes the bounds, creates or reuses one cell
    /// per square, assigns rooms and sprites, refreshes the cells, then recenters the camera.
    /// </summary>
    public void loadMap()
    {
        // Builder mode starts from a fixed area, which is smaller on Android; exploration keeps
        // the current bounds.
        if (isCreation)
        {
            if (!DevUtils.isAndroid())
            {
                min_x = -5;
                min_y = -5;
                max_x = 20;
                max_y = 20;
            }
            else
            {
                min_x = -2;
                min_y = -2;
                max_x = 10;
                max_y = 10;
            }
        }
        this.mapCellList = new List<GameObject>();
        foreach (Room room in DungeonModel.Instance.dungeon.roomList)
        {
            // Widens a bound by 2 until the room fits. Example: a room at posX 8 with max_x 5
            // grows max_x to 7, then to 9, and the loop stops.
            while (room.posX < min_x || room.posX > max_x || room.posY < min_y || room.posY > max_y)
            {
                Debug.Log("cell out of scope : " + room.posX + " / " + room.posY + " -> increase the map");
                if (room.posX < min_x)
                {
                    min_x -= 2;
                }
                if (room.posX > max_x)
                {
                    max_x += 2;
                }
                if (room.posY < min_y)
                {
                    min_y -= 2;
                }
                if (room.posY > max_y)
                {
                    max_y += 2;
                }
            }
        }
        this.nb_cases_x = max_x - min_x;
        this.nb_cases_y = (max_y - min_y);

        // Control
        this.i_max = this.max_x;
        this.j_max = this.max_y;

        // Both fixes must happen before the roomList lookup below. An index of -1 becomes 0, and
        // an empty dungeon gets a room at 0,0 so that index 0 exists.
        if (DungeonModel.Instance.currentRoomIndex == -1)
        {
            DungeonModel.Instance.currentRoomIndex = 0;
        }
        if (DungeonModel.Instance.dungeon.roomList.Count == 0)
        {
            DungeonModel.Instance.dungeon.roomList.Add(new Room(0, 0));
        }

        Room currentRoom = DungeonModel.Instance.dungeon.roomList[DungeonModel.Instance.currentRoomIndex];

        int pos = 0;
        List<Transform> s = new List<Transform>();
        // In builder mode these children are handed out one per grid square, in loop order, before
        // any new CellCreation prefabs are made.
        if (prefabStock != null)
        {
            foreach (Transform child in prefabStock.transform)
            {
                s.Add(child);
            }
        }

        Sprite unexploredSprite = this.GetUnexploredSprite();

        // The bounds are inclusive, so the grid is (nb_cases_x + 1) by (nb_cases_y + 1) squares.
        for (int x = min_x; x <= i_max; x++)
        {
            for (int y = min_y; y <= j_max; y++)
            {
                GameObject cell = null;
                if (!isCreation)
                {
                    cell = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/Cell"));
                    cell.transform.name = "Cell " + x + "/" + y;
                }
                else
                {
                    if (pos < s.Count)
                    {
                        cell = s.ElementAt(pos).gameObject;
                    }
                    else
                    {
                        cell = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/CellCreation"));
                    }
                    cell.transform.name = "Cell " + x + "/" + y;
                }
                this.decalage = cell.GetComponent<SpriteRenderer>().sprite.bounds.size.x * 80;

                cell.transform.SetParent(this.transform);
                cell.transform.localScale = new Vector3(80, 80, 1);

                // Centres the grid on the map origin using integer division of the grid size.
                // Example with bounds 0..5: nb_cases_x / 2 is 2, so x values 0..5 give offsets
                // -2..3 times decalage.
                float posX = (x - (nb_cases_x / 2) - min_x)* decalage;
                float posY = (y - (nb_cases_y / 2) - min_y)* decalage;
                cell.transform.localPosition = new Vector3(posX, posY, 0f);

                // -1 marks a square with no room; refreshMap skips such cells.
                cell.GetComponent<Cell>().roomIndex = -1;
                if (isCreation)
                {
                    cell.GetComponent<CellCreation>().posX = x;
                    cell.GetComponent<CellCreation>().posY = y;
                }
                else
                {
                    cell.GetComponent<Cell>().cellPosX = x;
                    cell.GetComponent<Cell>().cellPosY = y;
                }

                // index counts rooms in list order, so it equals the room's position in roomList
                // and is used as its visited index.
                int index = 0;
                foreach (Room r in DungeonModel.Instance.dungeon.roomList)
                {
                    if (r.posX == x && r.posY == y)
                    {
                        // Manhattan distance to the current room; only a distance of 1 counts as
                        // adjacent. Example: with the current room at 2,3, a room at 2,4 gives 1
                        // and a room at 3,4 gives 2.
                        int distance = Mathf.Abs(r.posX - currentRoom.posX) + Mathf.Abs(r.posY - currentRoom.posY);
                        bool isAdjacent = distance == 1;
                        int roomIndex = DungeonModel.Instance.dungeon.roomList.IndexOf(r);

                        cell.GetComponent<Cell>().room = r;
                        cell.GetComponent<Cell>().roomIndex = roomIndex;
                        // Visited rooms show their own image. For the current room the character
                        // token is also placed on the cell, one unit along z.
                        if (!isCreation && DungeonModel.Instance.hasVisitedRoomIndex(index))
                        {
                            cell.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(r.roomImage);
                            cell.GetComponent<Cell>().accessible = true;
                            if (DungeonModel.Instance.currentRoomIndex == index)
                            {
                                // initial char pos
                                float characterTokenWidth = 70;
                                PlayerModel.Instance.exploMain.characterToken.transform.localScale = new Vector3(characterTokenWidth, characterTokenWidth, 1);
                                PlayerModel.Instance.exploMain.characterToken.transform.localPosition = new Vector3(posX, posY, 0) + Vector3.forward;
                            }
                        }
                        // flag
                        if (!isCreation && DungeonModel.Instance.accessibleRoomIndex != null && DungeonModel.Instance.accessibleRoomIndex.Contains(roomIndex))
                        {
                            // patch sur la sprite unexplorer pour ios
                            cell.GetComponent<SpriteRenderer>().sprite = unexploredSprite;
                            // Rooms listed in accessibleRoomIndex get the shared unexplored sprite
                            // and are marked accessible.
                            cell.GetComponent<Cell>().accessible = true;
                        }
                        cell.GetComponent<Cell>().adjacent = isAdjacent;
                    }
                    // add every where even if cell is empty
                    this.mapCellList.Add(cell);

                    index++;
                }
                // pos advances once per grid square, which selects the next stock child.
                pos++;
            }
        }
        // Secret rooms revealed by a toggle have their cell and its neighbours refreshed only
        // after all cells exist, because the neighbours are looked up by tag.
        foreach (Room room in DungeonModel.Instance.dungeon.roomList.Where(r => r.isSecretRoom && r.isRevealedByToggle).ToList())
        {
            this.refreshCellAndAround(room.posX, room.posY);
        }
        this.refreshMap();

        // Exploration recenters on every load; the builder recenters only on its first load, so a
        // rebuild after an edit keeps the current view.
        if (this.firstInitialization || isCreation == false)
        {
            this.firstInitialization = false;
            if (this.getCurrentCell() != null)
            {
                this.centerCameraOnCharacter();
            }
        }
    }

    /// <summary>
    /// Adds one exploration cell for a room. It reuses the grid bounds and spacing stored by
    /// loadMap so the new cell lines up with the existing ones, and it starts with the unexplored
    /// sprite.
    /// </summary>
    public void addANewTileForRoom(Room room)
    {
        int x = room.posX;
        int y = room.posY;
        GameObject cell = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/Cell"));
        cell.transform.name = "Cell " + x + "/" + y;
        cell.GetComponent<SpriteRenderer>().sprite = this.GetUnexploredSprite();
        this.mapCellList.Add(cell);

        cell.transform.SetParent(this.transform);
        cell.transform.localScale = new Vector3(80, 80, 1);

        float posX = (x - (nb_cases_x / 2) - min_x)* decalage;
        float posY = (y - (nb_cases_y / 2) - min_y)* decalage;
        cell.transform.localPosition = new Vector3(posX, posY, 0f);

        int roomIndex = DungeonModel.Instance.dungeon.roomList.IndexOf(room);
        cell.GetComponent<Cell>().room = room;
        cell.GetComponent<Cell>().roomIndex = roomIndex;

    }
    /**
     * Refresh la map à partir des Cell
     **/
    public void refreshMap()
    {
        // In builder mode only cells tagged CellCreation are refreshed.
        GameObject[] cellList = GameObject.FindGameObjectsWithTag("Cell");
        if (isCreation)
        {
            cellList = GameObject.FindGameObjectsWithTag("CellCreation");
        }
        foreach (GameObject goCell in cellList)
        {
            // Empty squares carry index -1. The range check below skips them, along with any index
            // past the end of roomList.
            int idx = goCell.GetComponent<Cell>().roomIndex;
            Cell cell = goCell.GetComponent<Cell>();
            // out of scope for bounded destroy
            if (idx >= 0 && idx < DungeonModel.Instance.dungeon.roomList.Count)
            {
                Room r = DungeonModel.Instance.dungeon.roomList[idx];
                cell.room = r;

                Room currentRoom = DungeonModel.Instance.dungeon.roomList[DungeonModel.Instance.currentRoomIndex];
                int distance = Mathf.Abs(r.posX - currentRoom.posX) + Mathf.Abs(r.posY - currentRoom.posY);
                bool isAdjacent = distance == 1;

                if (this.isCreation)
                {
                    CellCreation cc = goCell.GetComponent<CellCreation>();
                    cc.loadImage();
                }
                else
                {
                    // Visited rooms load their image; for the current room the token's arrows are
                    // also refreshed.
                    if (DungeonModel.Instance.hasVisitedRoomIndex(idx))
                    {
                        cell.loadImage();
                        if (DungeonModel.Instance.currentRoomIndex == idx)
                        {
                            PlayerModel.Instance.exploMain.characterToken.GetComponent<CharToken>().refreshArrows();
                        }
                    }
                    else
                    {
                        // An unvisited room becomes reachable when it is adjacent to the current
                        // room and connected to it, or when it is already listed. A newly
                        // reachable index is added to the list only once.
                        if ((isAdjacent && currentRoom.hasAnAccessToRoom(r)) || DungeonModel.Instance.accessibleRoomIndex.Contains(idx))
                        {
                            goCell.GetComponent<SpriteRenderer>().sprite = this.GetUnexploredSprite();
                            if (!DungeonModel.Instance.accessibleRoomIndex.Contains(idx))
                            {
                                DungeonModel.Instance.accessibleRoomIndex.Add(idx);
                            }
                            goCell.GetComponent<Cell>().accessible = true;
                        }
                        goCell.GetComponent<Cell>().unexplored = true;
                    }
                    goCell.GetComponent<Cell>().adjacent = isAdjacent;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the cell at a room position. Each of its four orthogonal neighbours then
    /// recalculates its room type, and only the visited neighbours are refreshed.
    /// </summary>
    public void refreshCellAndAround(int posX, int posY)
    {
        this.getCellAtPos(posX, posY).Refresh();
        for (int i = 0; i < 4; i++)
        {
            Cell c = null;
            switch (i)
            {
                case 0:
                    c = this.getCellAtPos(posX - 1, posY);
                    break;
                case 1:
                    c = this.getCellAtPos(posX + 1, posY);
                    break;
                case 2:
                    c = this.getCellAtPos(posX, posY - 1);
                    break;
                case 3:
                    c = this.getCellAtPos(posX, posY + 1);
                    break;
                default:
                    break;
            }
            if (c != null)
            {
                c.recalculateRoomType();
                if (DungeonModel.Instance.hasVisitedRoomIndex(c.roomIndex))
                {
                    c.Refresh();
                }
            }
        }
    }
    private Cell cellToRefresh;
    /// <summary>
    /// Only one cell can be pending, so a second call before the delay replaces the first. After
    /// the delay, Invoke calls the method by name, which marks the room as revealed and refreshes
    /// the cell.
    /// </summary>
    public void refreshCellForToggleWithDelay(Cell cell, float delay)
    {
        this.cellToRefresh = cell;
        Invoke("refreshCellAfterRevealWithToggle", delay);
    }
    private void refreshCellAfterRevealWithToggle()
    {
        cellToRefresh.room.isRevealedByToggle = true;
        cellToRefresh.Refresh();
    }

    /// <summary>
    /// Searches exploration cells first, then builder cells. If no cell carries currentRoomIndex,
    /// it logs an error and returns null, which loadMap checks for.
    /// </summary>
    public Cell getCurrentCell()
    {
        GameObject[] cellList = GameObject.FindGameObjectsWithTag("Cell");
        foreach (GameObject goCell in cellList)
        {
            if (DungeonModel.Instance.currentRoomIndex == goCell.GetComponent<Cell>().roomIndex)
            {
                Cell cell = goCell.GetComponent<Cell>();
                return cell;
            }
        }
        cellList = GameObject.FindGameObjectsWithTag("CellCreation");
        foreach (GameObject goCell in cellList)
        {
            if (DungeonModel.Instance.currentRoomIndex == goCell.GetComponent<CellCreation>().roomIndex)
            {
                Cell cell = goCell.GetComponent<CellCreation>() as Cell;
                return cell;
            }
        }
        Debug.LogError("None cell found for current position for room index : " + DungeonModel.Instance.currentRoomIndex + " !!");
        return null;
    }
    /**
    * find cell to check cell not yet really created but present on grid
    **/
    public Cell getCellAtPosAndIgnoreNullRoom(int posX, int posY)
    {
        // Matches on the grid coordinates that loadMap writes into each exploration cell, so
        // squares without a room are found too. Builder cells are not searched.
        GameObject[] cellList = GameObject.FindGameObjectsWithTag("Cell");
        foreach (GameObject goCell in cellList)
        {
            if (goCell.GetComponent<Cell>().cellPosX == posX && goCell.GetComponent<Cell>().cellPosY == posY)
            {
                return goCell.GetComponent<Cell>();
            }
        }
        return null;
    }

    /// <summary>
    /// Matches exploration cells by their room's position, skipping empty cells and keeping the
    /// last match. If none matches, it falls back to builder cells by their own grid position, and
    /// that search includes empty squares.
    /// </summary>
    public Cell getCellAtPos(int posX, int posY)
    {
        GameObject[] cellList = GameObject.FindGameObjectsWithTag("Cell");
        Cell res = null;
        foreach (GameObject goCell in cellList)
        {
            if (goCell.GetComponent<Cell>().room == null)
                continue;

            if (goCell.GetComponent<Cell>().room.posX == posX && goCell.GetComponent<Cell>().room.posY == posY)
            {
                res = goCell.GetComponent<Cell>();
            }
        }
        if (res != null)
        {
            return res;
        }
        cellList = GameObject.FindGameObjectsWithTag("CellCreation");
        foreach (GameObject goCell in cellList)
        {
            if (goCell.GetComponent<CellCreation>().posX == posX && goCell.GetComponent<CellCreation>().posY == posY)
            {
                res = goCell.GetComponent<CellCreation>();
                return res;
            }
        }
        return null;
    }

    /// <summary>
    /// The children are copied to a list first, because reparenting them while enumerating this
    /// transform would change the collection being walked.
    /// </summary>
    public void cleanAllCells()
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in this.transform)
        {
            children.Add(child.gameObject);
        }
        foreach (GameObject child in children)
        {
            child.transform.SetParent(prefabStock.transform);
        }
    }

    /**
     * Permet d'obtenir un tag sur les cases adjacentes qui peuvent etre visitee pour aider à leur accessibilité graphiquement
     **/
    public void tagAdjacenteCell(Cell cell)
    {
        // Each neighbour that is connected to this room and not yet visited gets the unexplored
        // sprite, is added to accessibleRoomIndex and is marked accessible.
        foreach (Cell cellAdjacent in cell.getAdjacentCellList())
        {
            if (cell.room.hasAnAccessToRoom(cellAdjacent.room) &&
                !DungeonModel.Instance.hasVisitedRoomIndex(cellAdjacent.roomIndex))
            {
                // patch sur la sprite unexplorer pour ios
                cellAdjacent.GetComponent<SpriteRenderer>().sprite = this.GetUnexploredSprite();
                DungeonModel.Instance.accessibleRoomIndex.Add(cellAdjacent.roomIndex);
                cellAdjacent.GetComponent<Cell>().accessible = true;
            }
        }
    }

    public void centerCameraOnCase(int posX, int posY)
    {
        // Finds the room through the dungeon field rather than through DungeonModel.
        this.centerCameraOnRoom(dungeon.getRoomForPositions(posX, posY));
    }

    public void centerCameraOnCharacter()
    {
        // The one-argument overload passes a smooth of 0, so the camera jumps straight to the
        // character.
        this.centerCameraOnRoom(this.getCurrentCell().room);
    }

    public void centerCameraOnRoom(Room currentRoom, float smooth, System.Action delegateAction)
    {
        // The callback is stored before the move starts. An instant move runs it at once inside
        // changePositionsCameraTo, a smooth move runs it when LateUpdate reaches the target, and
        // input stays locked until then.
        this.actionAfterCenterCamera = delegateAction;
        this.centerCameraOnRoom(currentRoom, smooth);
    }

    public void centerCameraOnRoom(Room currentRoom, float smooth)
    {
        if (currentRoom == null)
        {
            return;
        }
        // Converts grid coordinates to a camera position at 0.71 per square, measured from the
        // grid centre. Example with bounds 0..5: midCasesX is 5 - 2.5 = 2.5, so a room at x 0
        // gives -1.775.
        float caseWidth = 0.71f;
        float midCasesX = (i_max  - (nb_cases_x / 2f)) ;
        float midCasesY = (j_max - (nb_cases_y / 2f));
        float posCameraX = (currentRoom.posX - midCasesX) * caseWidth;
        float posCameraY = (currentRoom.posY - midCasesY) * caseWidth;

        Vector3 oldPosition = this.getCameraPosition();
        Vector3 destination = new Vector3(posCameraX, posCameraY, oldPosition.z);
        float distance = Vector3.Distance(oldPosition, destination);

        // The step grows by one multiple for every 1.42 units of distance and is clamped to 1..4,
        // so far moves take fewer frames. Example: a distance of 3.0 gives floor(2.11) = 2, a step
        // of 0.07 for a smooth of 0.035. A smooth of 0 stays 0, so the camera jumps.
        int caseNb = (int)Mathf.Floor(distance / (caseWidth * 2)) ; // pas l'inverse ... (car numero de case elevé si proche)
        // secure
        if (caseNb <= 0)
        {
            caseNb = 1;
        }
        else if (caseNb > 4)
        {
            caseNb = 4;
        }
        float newSmooth = smooth * caseNb;

        this.changePositionsCameraTo(posCameraX, posCameraY, newSmooth);
    }

    public void centerCameraOnRoom(Room currentRoom)
    {
        this.centerCameraOnRoom(currentRoom, 0f);
    }

    public Vector3 getCameraPosition()
    {
        // Finds the camera by object name on every call and reads it as a 2D anchored position, so
        // z is always 0; the cam field is not used here.
        return GameObject.Find("Main Camera").GetComponent<RectTransform>().anchoredPosition;
    }

    public void setCameraPos(Vector3 newPosition)
    {
        GameObject.Find("Main Camera").GetComponent<RectTransform>().anchoredPosition = newPosition;
    }

    public void changePositionsCameraTo(float posCameraX, float posCameraY, float smooth)
    {
        // A smooth of 0 moves the camera at once and runs any pending callback. Any other value
        // makes LateUpdate move the camera by smooth per frame toward the target.
        if (smooth == 0)
        {
            this.smoothMove = false;
            this.setCameraPos(new Vector2(posCameraX, posCameraY));
            if (actionAfterCenterCamera != null)
            {
                actionAfterCenterCamera.Invoke();
                actionAfterCenterCamera = null;
            }
        }
        else
        {
            this.smoothMove = true;
            this.initialPos = new Vector2(this.getCameraPosition().x, this.getCameraPosition().y);
            this.targetPos = new Vector2(posCameraX, posCameraY);
            this.smooth = smooth;
        }
    }

    // deplacement de la camera avec touches de direction
    public void moveCamera(ShortcutAction action)
    {
        Vector3 oldPosition = this.getCameraPosition();

        // Pans by a fixed 0.04 per frame with no smoothing; DOWN raises y and TOP lowers it.
        float move = 0.04f;
        switch (action)
        {
            case ShortcutAction.CAMERA_DOWN:
                this.changePositionsCameraTo(oldPosition.x, oldPosition.y + move, 0);
                break;
            case ShortcutAction.CAMERA_LEFT:
                this.changePositionsCameraTo(oldPosition.x - move, oldPosition.y, 0);
                break;
            case ShortcutAction.CAMERA_TOP:
                this.changePositionsCameraTo(oldPosition.x, oldPosition.y - move, 0);
                break;
            case ShortcutAction.CAMERA_RIGHT:
                this.changePositionsCameraTo(oldPosition.x + move, oldPosition.y, 0);
                break;
        }
    }

}
