/*
 * Turns a house layout text and a household item text, both fetched through the asset loader, into
 * scene objects under this GameObject, then restores saved item states, starts household events
 * and places the family. Awake waits for the loader and Init requests both texts. BuildHouse runs
 * once Start has run and both callbacks have stored their data, whichever of the three comes last.
 * BuildHouse clears the grid and builds floors first, because walls ask the grid which of their
 * sides is indoor floor; baseboards, items and decals follow. Layout x and y map to Unity z and x,
 * and layout z becomes the Unity height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HouseBuilder : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Awake from the household's saved house type whenever GlobalDataModel is
    /// found, so the serialized value is used only when it is missing. It selects which layout
    /// asset Init requests.
    /// </summary>
    [SerializeField]
    public HouseType.eHouseType m_HouseType;

    /// <summary>
    /// Filled by InitFromHouseXml from the layout's "wall", "floor", "object", "decal" and
    /// "baseboard" elements. The Build and Place methods read these lists on every build, so they
    /// must be set before BuildHouse runs.
    /// </summary>
    XMLNodeList m_wallNodes;
    XMLNodeList m_floorNodes;
    XMLNodeList m_objectNodes;
    XMLNodeList m_decalNodes;
    XMLNodeList m_baseboardNodes;
    /// <summary>
    /// Grid component on this same object. BuildHouse clears it; floors, walls and colliding items
    /// are added to it; BuildWalls reads its floor types to tell indoor sides from outdoor ones.
    /// </summary>
    private Grid m_grid;

    private GlobalDataModel globalDataModel;
    private BraveBexLoader _loader;


    private bool _loadWalls = true;
    private bool _loadHouseObjs = true;

    /// <summary>
    /// Readiness flags for the two loader callbacks and for Start. Each of the three places that
    /// sets one of them checks the other two, so the house is built by whichever finishes last.
    /// </summary>
    private bool _houseDataReady;
    private bool _householdDataReady;
    private bool _started;

    /// <summary>
    /// True until the end of the first BuildHouse, which limits the updaters and event managers to
    /// the first build.
    /// </summary>
    private bool firstLoad = true;

    public void Awake()
    {
        _started = false;
        globalDataModel = BraveBexUtils.GetItSafely<GlobalDataModel>("Data Model/GlobalDataModel");

        if (globalDataModel != null)
        {
            // The household's stored house type decides the layout, and it must be set before Init
            // builds the asset ids from it.
            m_HouseType = (HouseType.eHouseType) globalDataModel.houseHold.HouseType;
        }
        else
        {
            Debug.LogError("GlobalDataModel not found.");
        }

        m_grid = transform.GetComponent<Grid>();

        // The loader is found by GameObject name, so the scene needs an object named "AssetLoader"
        // with a BraveBexLoader component. Without one nothing is requested and the house is never
        // built.
        GameObject assetLoaderObj = GameObject.Find("AssetLoader");
        if (assetLoaderObj != null)
        {
            _loader = assetLoaderObj.GetComponent<BraveBexLoader>();
        }

        if (_loader != null)
        {
            // If the loader is already ready, Init runs at once; otherwise Init is subscribed to
            // Ready and runs when the loader raises it.
            if (_loader.IsReady)
            {
                Init();
            }
            else
            {
                _loader.Ready += Init;
            }
        }
        else
        {
            Debug.LogError("Could Not Find AssetLoader Object.  This is a big problem for loading things.");
        }
    }

    private void Init()
    {
        // Each readiness flag is cleared right before its own request. The household item text
        // uses the layout asset id with "holdItems" appended; for example, an id "HouseA" would
        // request "HouseAholdItems".
        _houseDataReady = false;
        _loader.RequestTextAsset(HouseType.GetHouseXmlAssetId(m_HouseType), InitFromHouseXml);
        _householdDataReady = false;
        _loader.RequestTextAsset(HouseType.GetHouseXmlAssetId(m_HouseType) + "holdItems", InitFromHouseholdXML);
    }

    private void InitFromHouseXml(String houseText)
    {
        XMLReader reader = new XMLReader();
        XMLNode nodes = reader.read(houseText);
        XPath xPath = new XPath();

        // xPath.parse collects the elements of each name from the parsed tree. Keeping all five
        // lists lets later rebuilds reuse them without reloading the text.
        m_wallNodes = xPath.parse(nodes, "wall");
        m_floorNodes = xPath.parse(nodes, "floor");
        m_objectNodes = xPath.parse(nodes, "object");
        m_decalNodes = xPath.parse(nodes, "decal");
        m_baseboardNodes = xPath.parse(nodes, "baseboard");

        // Builds only if the household text has also arrived and Start has run; otherwise the
        // later of those two triggers the build.
        _houseDataReady = true;
        if (_householdDataReady && _started)
        {
            BuildHouse();
        }
    }

    private void InitFromHouseholdXML(String houseHoldText)
    {
        XMLReader reader = new XMLReader();
        XMLNode nodes = reader.read(houseHoldText);
        // Household item data goes to HouseholdItemManager before any build, so it is in place
        // when PlaceGameObjects runs.
        HouseholdItemManager.init(nodes);

        _householdDataReady = true;
        if (_houseDataReady && _started)
        {
            BuildHouse();
        }
    }

    public void Start()
    {
        // Unity calls Start after Awake. If both texts came in earlier, the build happens here;
        // otherwise the second callback builds.
        _started = true;
        if (_houseDataReady && _householdDataReady)
        {
            BuildHouse();
        }
    }

    public void BuildHouse()
    {
        // Both flags are set true here, so within this method walls, baseboards, items and decals
        // are built on every call.
        _loadWalls = _loadHouseObjs = true;
        // A fresh PlaneMaker for each build. PlaceBaseboard and PlaceDecals use it, so they depend
        // on this assignment.
        _planeMaker = new PlaneMaker();
        // The grid is emptied before floors go in. Floors come first because BuildWalls reads the
        // floor types that CreateFloor registers to decide which side of each wall is indoors.
        m_grid.Clear();
        BuildFloors();
        if (_loadWalls)
        {
            BuildWalls();
            PlaceBaseboard();
        }

        if (_loadHouseObjs)
        {
            PlaceGameObjects();
            PlaceDecals();
        }

        // Here we look for all movable objects with 4900 in their definition. 
        // These are the things like chairs and vacuums that can tip and be in various states.
        // We then try to set them to an existing state on the way in or if the item has never been set the defalt.
        // This is FOR SAVING AND LOADING ONLY.
        List<StaticItem> movableObjects = XMLData.GetAllObjectsWithIdString("4900");
        // Runs after PlaceGameObjects, so each matched item's ID and gameObject can be handed to
        // ItemStateManager to restore its saved or default state.
        for (int i = 0, len = movableObjects.Count; i < len; ++i)
        {
            StaticItem currItem = movableObjects[i];
            ItemStateManager.instance.SetItemToExistingState(currItem.ID, currItem.gameObject);
        }

        // Only on the first build while at home, the timed-action and garden updaters start, and
        // disaster, positive-event and random-event managers are created and initialised. Later
        // rebuilds do not recreate them.
        if (globalDataModel.AtHome && firstLoad)
        {
            TimedActionManager.instance.startUpdating();
            if (_loadHouseObjs)
            {
                GardenPlotManager.Instance.StartUpdating();
            }
            // Each manager is constructed and then has init called, replacing whatever was stored
            // earlier on the data model or household.
            globalDataModel.disasterManager = new DisasterManager(globalDataModel.houseHold);
            globalDataModel.disasterManager.init();
            globalDataModel.houseHold.positiveEventManager = new PositiveEventManager(globalDataModel.houseHold);
            globalDataModel.houseHold.positiveEventManager.init();
            globalDataModel.houseHold.randomEventManager = new RandomEventManager();
            globalDataModel.houseHold.randomEventManager.init();
        }

        // Character startup position.
        globalDataModel.Player.objPlayer.transform.parent.position =
            XMLData.GetAllObjectsWithIdString("CharacterStartReference")[0].Coordinates;

        // Family members are moved by setting the position of their objPlayer's parent to the
        // Coordinates of the first layout item matching a start marker. If no item matches, the
        // [0] index throws. The spouse is moved only when one exists.
        if (globalDataModel.houseHold.Spouse != null)
        {
            globalDataModel.houseHold.Spouse.objPlayer.transform.parent.position =
                XMLData.GetAllObjectsWithIdString("SpouseStartReference")[0].Coordinates;
        }

        // the kids.
        int kidNumber = 1;
        // Kids use numbered markers starting at 1, so the first kid goes to
        // "ChildStartReference1", the second to "ChildStartReference2", and the layout needs one
        // marker per kid.
        foreach (Character character in globalDataModel.houseHold.Kids)
        {
            character.objPlayer.transform.parent.position =
                XMLData.GetAllObjectsWithIdString("ChildStartReference" + kidNumber)[0].Coordinates;
            kidNumber++;
        }

        PetController.instance.PlaceFish();

        // Cleared after the first complete build, so the event setup above is skipped on rebuilds.
        firstLoad = false;

        // Asks Unity to free loaded assets that nothing references any more once the build is
        // done.
        Resources.UnloadUnusedAssets();
    }

    protected void Update()
    {

    }

    /// <summary>
    /// Rebuilds only the walls, adding another "Walls" group and replacing the walls array; floors
    /// and grid floor data stay as they are.
    /// </summary>
    public void LoadWalls()
    {
        BuildWalls();
    }

    /// <summary>
    /// Places only the layout items again, which also resets XMLData.staticItems and the
    /// equipped-item manager inside PlaceGameObjects.
    /// </summary>
    public void LoadHouseObjs()
    {
        PlaceGameObjects();
    }

    /// <summary>
    /// Makes one plane per floor node under a new "Floors" child, turning the rectangle's corner
    /// and size into a center. Layout x and width go to Unity z, and layout y and height go to
    /// Unity x. For example, x=100, y=200, width=300 and height=400 give position (400, z, 250) and
    /// scale (40, 1, 30), because Unity's plane primitive is 10 by 10 units.
    /// </summary>
    protected void BuildFloors()
    {
        string floorID = string.Empty;
        float floorX = 0.0f;
        float floorY = 0.0f;
        float floorZ = 0.0f;
        float floorWidth = 0.0f;
        float floorHeight = 0.0f;
        string floorType = string.Empty;
        Vector3 floorPosition = new Vector3();
        Vector3 floorScale = new Vector3();
        GameObject floorGroup = new GameObject("Floors");
        floorGroup.transform.parent = gameObject.transform;

        foreach (XMLNode node in m_floorNodes)
        {
            // Reset for every node, so an attribute missing on one floor falls back to 0 or an
            // empty string instead of carrying over from the previous floor.
            floorID = string.Empty;
            floorX = 0.0f;
            floorY = 0.0f;
            floorZ = 0.0f;
            floorWidth = 0.0f;
            floorHeight = 0.0f;
            floorType = string.Empty;
            foreach (KeyValuePair<string, string> attribute in node.attributes)
            {
                switch (attribute.Key)
                {
                    case "id":
                        floorID = attribute.Value;
                        break;
                    case "x":
                        // Convert.ToInt32 throws FormatException on fractional text such as
                        // "12.5", so x, y, width and height must be whole numbers; only z is
                        // parsed as a double.
                        floorX = Convert.ToInt32(attribute.Value);
                        break;
                    case "y":
                        floorY = Convert.ToInt32(attribute.Value);
                        break;
                    case "z":
                        floorZ = (float)Convert.ToDouble(attribute.Value);
                        break;
                    case "width":
                        floorWidth = Convert.ToInt32(attribute.Value);
                        break;
                    case "height":
                        floorHeight = Convert.ToInt32(attribute.Value);
                        break;
                    case "src":
                        floorType = attribute.Value;
                        break;
                }
            }
            floorPosition.y = floorZ;
            // Adding half the size moves from the rectangle's corner to its center, since the
            // primitive is positioned by its center.
            floorPosition.x = floorY + (floorHeight / 2.0f);
            floorPosition.z = floorX + (floorWidth / 2.0f);
            floorScale.x = floorHeight / 10.0f;
            floorScale.z = floorWidth / 10.0f;
            floorScale.y = 1.0f;

            GameObject currentFloor = CreateFloor(floorID,
                               floorPosition,
                               floorScale,
                               floorType);
            currentFloor.transform.parent = floorGroup.transform;
        } // nodes
    } // BuildFloors()

    // This function assumes that the x, y, and z values passed in are in unity 
    // coordinates, that they have been transformed. NOT flash coordinates.
    protected GameObject CreateFloor(string name, Vector3 position, Vector3 scale, string src)
    {
        // Builds a plane primitive at the given center and scale, swaps grass for a weather
        // variant, gives the plane its own tiled material, and registers it in the grid.
        GameObject floor = GameObject.CreatePrimitive(PrimitiveType.Plane);
        floor.name = name;
        floor.transform.position = position;
        floor.transform.localScale = scale;

        MeshRenderer rend = floor.renderer as MeshRenderer;

        // lets quickly check if the floor is grass and it should be snowy.
        if (src == "AFMaterials_Grass_Small")
        {
            // set it to snow
            if (globalDataModel.weatherManager.hasInitialized && globalDataModel.weatherManager.basicWeather == "snow")
            {
                // Weather changes the grass only after the weather manager has initialized. "snow"
                // and "rain" pick their variants, and any other weather keeps plain grass.
                src = "AFMaterials_Snow";
            }
            // set it to wet grass
            else if (globalDataModel.weatherManager.hasInitialized && globalDataModel.weatherManager.basicWeather == "rain")
            {
                src = "AFMaterials_Grass_Wet";
            }
            // just set it to plain old grass and do nothing.
        }

        // The possibly replaced src names both the material loaded here and the key looked up in
        // XMLData.floorAndDirtTypes below.
        Material mat = Resources.Load("Materials/" + src, typeof(Material)) as Material;
        if (mat)
        {
            // The material is copied, so the tiling set here affects this floor only and not the
            // shared asset. When no material is found, the plane keeps its default material but
            // still enters the grid.
            Material newMaterial = new Material(mat);
            // Now that we have a new material we have to deep copy
            // the texture and set the appropriate scale because 
            // we have scaled the floor.
            Texture currentTex = newMaterial.GetTexture("_MainTex");
            Vector2 newTex = newMaterial.GetTextureScale("_MainTex");

            // Tiling is floor size in units divided by the texture's pixel size, so one texel
            // covers about one unit, with x using the texture height and y the width. For example,
            // a 400 by 300 floor with a 256 by 256 texture gives (1.5625, 1.171875).
            newTex.x = (scale.x * 10.0f) / currentTex.height;
            newTex.y = (scale.z * 10.0f) / currentTex.width;
            newMaterial.SetTextureScale("_MainTex", newTex);

            // assign our new material to the renderer
            rend.material = newMaterial;
        }

        if (m_grid)
        {
            // The src name maps to an int floor type for the grid. BuildWalls later compares that
            // type against TileGrid.FloorType.INSIDE through TranslateToCell.
            int floorType = XMLData.floorAndDirtTypes[src];
            m_grid.AddFloor(floor, floorType);
        }

        return floor;
    } // CreateFloor()



    /// <summary>
    /// Makes one box per wall node from the WallCube prefab under a new "Walls" child, skipping
    /// scene boundaries and transparent walls. It finds which long face looks indoors by probing
    /// the grid on both sides, so BuildFloors must have filled the grid first. The built walls end
    /// up in the walls array.
    /// </summary>
    protected void BuildWalls()
    {
        string wallName = string.Empty;
        float wallX = 0.0f;
        float wallY = 0.0f;
        string wallDirection = string.Empty;
        float wallSize = 0.0f;
        float wallHeight = 0.0f;
        string wallType = string.Empty;
        Vector3 wallPosition = new Vector3();
        Vector3 wallScale = new Vector3();
        GameObject wallGroup = new GameObject("Walls");
        wallGroup.transform.parent = gameObject.transform;

        List<GameObject> walls = new List<GameObject>();

        // Okay it seems someplace the HouseBuilder is destroying the Wall Cube.  I am going to call it and keep a handle
        // after this.
        _wallCubeTemplate = Resources.Load("WallCube", typeof(GameObject)) as GameObject;
        // Without the prefab, no walls are built and the walls array keeps its earlier value.
        if (_wallCubeTemplate == null)
        {
            Debug.LogError("Could Not Find WallCube, exiting wall building.");
            return;
        }

        foreach (XMLNode node in m_wallNodes)
        {
            wallName = string.Empty;
            wallX = 0.0f;
            wallY = 0.0f;
            wallDirection = string.Empty;
            wallSize = 0.0f;
            wallHeight = 0.0f;
            wallType = string.Empty;
            foreach (KeyValuePair<string, string> attribute in node.attributes)
            {
                switch (attribute.Key)
                {
                    case "id":
                        wallName = attribute.Value;
                        break;
                    case "x":
                        wallX = Convert.ToInt32(attribute.Value);
                        break;
                    case "y":
                        wallY = Convert.ToInt32(attribute.Value);
                        break;
                    case "direction":
                        wallDirection = attribute.Value;
                        break;
                    case "size":
                        wallSize = Convert.ToInt32(attribute.Value);
                        break;
                    case "height":
                        wallHeight = Convert.ToInt32(attribute.Value);
                        break;
                    case "src":
                        wallType = attribute.Value;
                        break;
                }
            }
            // The box is centered at half its height so it stands on the floor. A vertical wall
            // runs along Unity x: x=100, y=200, size=300 gives center (350, h/2, 100) and scale
            // (300, h, 15), where 15 is the thickness. Other directions run along z.
            wallPosition.y = (wallHeight / 2.0f);
            if (wallDirection == "vertical")
            {
                wallPosition.x = wallY + (wallSize / 2.0f);
                wallPosition.z = wallX;
                wallScale.x = wallSize;
                wallScale.z = 15.0f;
            }
            else
            {
                wallPosition.x = wallY;
                wallPosition.z = wallX + (wallSize / 2.0f);
                wallScale.x = 15.0f;
                wallScale.z = wallSize;
            }
            wallScale.y = wallHeight;
            // Names containing "SceneBoundry" and walls using the transparent swatch are read but
            // produce no object.
            if (wallName.IndexOf("SceneBoundry") == -1 && wallType != "Materials_Transparent_Swatch")
            {
                GameObject newWall;
                // -1 means no face chosen yet. Each side is probed 85 units from the wall's center
                // line; for example, a vertical wall at z=100 probes z=15 and z=185. The facing
                // side counts as inside when the cell there has INSIDE floor. Each probe sets one
                // of the two values, so at least one is always set; when both sides match, the
                // second probe's face is kept and the other value stays -1.
                int outside = -1;
                int inside = -1;
                if (wallDirection == "vertical")
                {
                    if (m_grid.TranslateToCell(wallPosition.x, wallPosition.z - 85f).floorType == (int)TileGrid.FloorType.INSIDE)
                    {
                        inside = WallCubeFaces.negZ;
                    }
                    else
                    {
                        outside = WallCubeFaces.negZ;
                    }
                    if (m_grid.TranslateToCell(wallPosition.x, wallPosition.z + 85f).floorType == (int)TileGrid.FloorType.INSIDE)
                    {
                        inside = WallCubeFaces.posZ;
                    }
                    else
                    {
                        outside = WallCubeFaces.posZ;
                    }
                }
                else
                {
                    if (m_grid.TranslateToCell(wallPosition.x - 85f, wallPosition.z).floorType == (int)TileGrid.FloorType.INSIDE)
                    {
                        inside = WallCubeFaces.negX;
                    }
                    else
                    {
                        outside = WallCubeFaces.negX;
                    }
                    if (m_grid.TranslateToCell(wallPosition.x + 85f, wallPosition.z).floorType == (int)TileGrid.FloorType.INSIDE)
                    {
                        inside = WallCubeFaces.posX;
                    }
                    else
                    {
                        outside = WallCubeFaces.posX;
                    }
                }
                // Arguments go inside first, then outside, filling CreateWall's fifth and sixth
                // parameters.
                newWall = CreateWall(wallName,
                                wallPosition,
                                wallScale,
                                wallType,
                                inside,
                                outside);
                newWall.transform.parent = wallGroup.transform;
                walls.Add(newWall);
            }
        } // nodes

        this.walls = walls.ToArray();

    } // BuildWalls()


    // This function assumes that the x, y, and z values passed in are in unity coordinates,
    // that they have been transformed.  NOT flash coordinates.
    protected GameObject CreateWall(string name, Vector3 position, Vector3 scale, string src, int insideFaceIndex, int outsideFaceIndex)
    {
        // Instantiates the prefab and fills its six material slots: materials for the two long
        // faces and stucco for the rest. It then adds a FootprintComponent and registers the wall
        // in the grid. The fifth argument carries the face bordering indoor floor, and the sixth
        // carries the face bordering other floor.
        GameObject wall = Instantiate(_wallCubeTemplate) as GameObject;
        wall.name = name;
        wall.transform.position = position;
        wall.transform.localScale = scale;

        MeshRenderer rend = wall.renderer as MeshRenderer;

        // We need to gather up the current set of materials on the wall cube
        Material[] wallMaterials = rend.materials;

        // If the number of materials is less than six then something is wrong with the primitive and we need to 
        // bail out.
        if (wallMaterials.Length < 6)
        {
            // A prefab with fewer than six materials is returned untouched, without a
            // FootprintComponent and without being added to the grid.
            return wall;
        }

        string sidingPath = src;
        string interiorPath = "AFMaterials_House_Siding";
        string nonFacingMatPath = "AFMaterials_Wall_Tile_Stucco_Beige";

        // If the sixth argument is -1 (both sides indoor), it becomes the face opposite the fifth,
        // and both faces get "AFMaterials_House_Siding". If the fifth is -1 (no side indoor), it
        // becomes the face opposite the sixth, and both faces get src.
        if (outsideFaceIndex == -1)
        {
            outsideFaceIndex = WallCubeFaces.Flip(insideFaceIndex);
            sidingPath = interiorPath;
        }

        if (insideFaceIndex == -1)
        {
            insideFaceIndex = WallCubeFaces.Flip(outsideFaceIndex);
            interiorPath = sidingPath;
        }

        // The face in the sixth argument gets sidingPath and the face in the fifth gets
        // interiorPath; every other slot gets stucco, so all six are replaced.
        wallMaterials[outsideFaceIndex] = ApplyMatTexToWallMat(scale, sidingPath);
        wallMaterials[insideFaceIndex] = ApplyMatTexToWallMat(scale, interiorPath);

        for (int i = 0; i < 6; i++)
        {
            if (i != outsideFaceIndex && i != insideFaceIndex)
            {
                wallMaterials[i] = ApplyMatTexToWallMat(scale, nonFacingMatPath);
            }
        }

        rend.materials = wallMaterials;

        // The wall is registered with the grid only after its FootprintComponent exists.
        wall.AddComponent(typeof(FootprintComponent));

        if (m_grid)
        {
            m_grid.AddWall(wall);
        }

        return wall;
    }

    private Material ApplyMatTexToWallMat( Vector3 scale, string src )
    {
        // Returns a copy of the named material tiled along the wall's longer horizontal axis. When
        // the material is missing, it logs and returns null, and the null goes into that face's
        // slot.
        Material wallMat = Resources.Load( "Materials/" + src, typeof( Material ) ) as Material;
        if( wallMat == null ) {
            Debug.LogError( "Could Not Find Material/" + src + "  while applying a wall texture.  Skipping." );
            return null;
        }

        Material newMaterial = new Material( wallMat );



        Texture currentTex = newMaterial.GetTexture( "_MainTex" );
        Vector2 newTex = newMaterial.GetTextureScale( "_MainTex" );

        // Tiling is the wall's length over the texture width, with y fixed at 1 so the texture
        // spans the full height once. For example, scale (15, h, 300) with a 128-pixel-wide
        // texture gives 300 / 128 = 2.34375.
        if( scale.z > scale.x ) {
            newTex.x = ( scale.z / currentTex.width );
        } else {
            newTex.x = ( scale.x / currentTex.width );
        }
        newTex.y = 1.0f;
        newMaterial.SetTextureScale( "_MainTex", newTex );

        return newMaterial;
    }



    /// <summary>
    /// Makes one plane per baseboard node through PlaneMaker under a new "Baseboard" child, at
    /// height 1. Each plane is turned about the vertical axis by its orientation in degrees and
    /// given a tiled copy of its material. Positions use the same corner-to-center conversion as
    /// walls. When the material is missing, the plane keeps its own material.
    /// </summary>
    protected void PlaceBaseboard()
    {
        string baseboardName = string.Empty;
        float baseboardX = 0.0f;
        float baseboardY = 0.0f;
        string baseboardDirection = string.Empty;
        float baseboardSize = 0.0f;
        float baseboardOrientation = 0.0f;
        string baseboardType = string.Empty;
        Vector3 baseboardPosition = new Vector3();
        Vector3 baseboardOrientationVector = new Vector3();
        Vector3 baseboardScale = new Vector3();
        GameObject baseboard = null;
        MeshRenderer rend = null;
        Material material = null;
        GameObject baseboardGroup = new GameObject("Baseboard");
        baseboardGroup.transform.parent = gameObject.transform;

        foreach (XMLNode node in m_baseboardNodes)
        {
            baseboardName = string.Empty;
            baseboardX = 0.0f;
            baseboardY = 0.0f;
            baseboardDirection = string.Empty;
            baseboardSize = 0.0f;
            baseboardOrientation = 0.0f;
            baseboardType = string.Empty;
            foreach (KeyValuePair<string, string> attribute in node.attributes)
            {
                switch (attribute.Key)
                {
                    case "id":
                        baseboardName = attribute.Value;
                        break;
                    case "x":
                        baseboardX = Convert.ToInt32(attribute.Value);
                        break;
                    case "y":
                        baseboardY = Convert.ToInt32(attribute.Value);
                        break;
                    case "direction":
                        baseboardDirection = attribute.Value;
                        break;
                    case "size":
                        baseboardSize = Convert.ToInt32(attribute.Value);
                        break;
                    case "orientation":
                        baseboardOrientation = Convert.ToInt32(attribute.Value);
                        break;
                    case "src":
                        baseboardType = attribute.Value;
                        break;
                }   // switch
            }    // foreach attribute
            baseboardPosition.y = 1.0f;
            if (baseboardDirection == "vertical")
            {
                baseboardPosition.x = baseboardY + (baseboardSize / 2.0f);
                baseboardPosition.z = baseboardX;
            }
            else
            {
                baseboardPosition.x = baseboardY;
                baseboardPosition.z = baseboardX + (baseboardSize / 2.0f);
            }
            // The plane's two sizes are the node's size and a fixed 64.
            baseboardScale.x = baseboardSize;
            baseboardScale.z = 64.0f;
            baseboardOrientationVector.x = 0.0f;
            baseboardOrientationVector.y = baseboardOrientation;
            baseboardOrientationVector.z = 0.0f;
            baseboard = _planeMaker.CreatePlane(baseboardPosition,
                                                     baseboardScale.x,
                                                     baseboardScale.z,
                                                     PlaneMaker.Orientation.Horizontal,
                                                     PlaneMaker.AnchorPoint.Center,
                                                     1,
                                                     1,
                                                     baseboardName,
                                                     false);
            if (baseboard != null)
            {
                baseboard.transform.parent = baseboardGroup.transform;
                baseboard.transform.Rotate(baseboardOrientationVector);
                rend = baseboard.renderer as MeshRenderer;
                if (rend != null)
                {
                    material = Resources.Load("Materials/" + baseboardType, typeof(Material)) as Material;
                    if (material != null)
                    {
                        Material newMaterial = new Material(material);
                        Texture currentTex = newMaterial.GetTexture("_MainTex");
                        Vector2 newTex = newMaterial.GetTextureScale("_MainTex");

                        // Horizontal tiling is 1.5 times the length over the texture height. For
                        // example, size 200 with a 256-pixel-high texture gives 300 / 256 ≈ 1.17.
                        // Vertical tiling 0.7 with offset 0.05 shows the texture from 0.05 to 0.75
                        // of its height.
                        newTex.x = (baseboardScale.x * 1.5f) / currentTex.height;
                        newTex.y = 0.7f;
                        newMaterial.SetTextureScale("_MainTex", newTex);
                        Vector2 newOffset = newMaterial.GetTextureOffset("_MainTex");
                        newOffset.y = 0.05f;
                        newMaterial.SetTextureOffset("_MainTex", newOffset);

                        rend.material = newMaterial;
                    }
                    else
                    {

                    }
                }  // if (rend != null)
            }      // if (baseboard != null)
        } // nodes
    } // PlaceBaseboard()

    private void PlaceGameObjects()
    {
        // Each call starts a new StaticItem list, so earlier entries are dropped. Equipped items
        // are reset, defaults are set only on the first login, and active and placed items are
        // equipped before the layout items are created.
        XMLData.staticItems = new List<StaticItem>();

        EquipedHouseholdItemManager.instance.reset();

        if (globalDataModel.FirstLog)
        {
            EquipedHouseholdItemManager.instance.setDefaultItems();
        }

        GameObject item;
        Transform itemGroup = transform.Find("Items");

        EquipedHouseholdItemManager.instance.equipActiveItems();
        EquipedHouseholdItemManager.instance.equipPlacedItems();

        foreach (XMLNode node in m_objectNodes)
        {


            // Attributes are remapped to Unity axes: the node's y becomes x, z becomes the height
            // y, and x becomes z. "definition", "id", "x", "y" and "z" are read without a presence
            // check, unlike "hidden" and "orientation", which default to absent and 0.
            String def = node.attributes["definition"];
            String id = node.attributes["id"];
            int x = Convert.ToInt32(node.attributes["y"]);
            int y = Convert.ToInt32(node.attributes["z"]);
            int z = Convert.ToInt32(node.attributes["x"]);
            bool hidden = node.attributes.ContainsKey("hidden");
            int orientation = 0;
            if (node.attributes.ContainsKey("orientation"))
            {
                orientation = Convert.ToInt32(node.attributes["orientation"]);
            }
            StaticItem staticItem = new StaticItem(def, id, x, y, z);
            staticItem.Orientation = orientation;

            // Hidden nodes still get a StaticItem in the list, but no scene object, so their
            // gameObject is not set here.
            if (!hidden)
            {
                if (def == "AFItem_Stairs_Attic")
                {
                    print("** This house has attic stairs! Great! Also, xpos = " + x);
                }

                // The prefab is loaded from GameItems by its definition and cloned at the remapped
                // position with the prefab's own rotation. Renaming the clone to the prefab name
                // drops Unity's "(Clone)" suffix, so the name checks below see the prefab name.
                item = Resources.Load("GameItems/" + def, typeof(GameObject)) as GameObject;
                if (item)
                {
                    GameObject clone =
                        Instantiate(item,
                                    new Vector3(
                                                 x,
                                                 y,
                                                 z),
                                    item.transform.rotation) as GameObject;
                    clone.name = item.name;
                    // itemGroup comes from a child named "Items" under this object.
                    clone.transform.parent = itemGroup;

                    // Only items with a BoxCollider get a FootprintComponent, and they enter the
                    // grid only while at home.
                    if (clone.transform.GetComponent<BoxCollider>() != null)
                    {
                        clone.AddComponent(typeof(FootprintComponent));
                        if (m_grid && globalDataModel.AtHome)
                        {
                            m_grid.AddObject(clone);
                        }
                    }

                    // XMLData.houseHoldItems is keyed by the prefab name and is pointed at the new
                    // clone.
                    XMLData.houseHoldItems[item.name].item = clone;
                    staticItem.gameObject = clone;

                    // Paths and garden items get weather textures when it is not sunny.
                    if (globalDataModel.weatherManager.hasInitialized && globalDataModel.weatherManager.basicWeather != "sun")
                    {
                        // Matching is a case-sensitive substring search on the clone's name.
                        if (clone.name.IndexOf("Path") > -1 || clone.name.IndexOf("Garden") > -1)
                        {
                            WeatherItem(clone, globalDataModel.weatherManager.basicWeather);
                        }
                    }
                }
            }
            // Every node is added, whether hidden or not and whether or not its prefab loaded.
            XMLData.staticItems.Add(staticItem);
        } // nodes
    } // PlaceGameObjects()

    /// <summary>
    /// For every material on every child MeshRenderer, loads a texture named after the current main
    /// texture plus "_" and the weather, and swaps it in when found. For example, "Stone" with
    /// "snow" looks for "Textures/Stone_snow". Textures without a variant stay. Reading
    /// rend.materials gives the renderer its own material instances, so the shared assets are not
    /// altered.
    /// </summary>
    public static void WeatherItem(GameObject item, string weather)
    {
        MeshRenderer[] objs = item.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer rend in objs)
        {
            foreach (Material itemMaterial in rend.materials)
            {
                if (itemMaterial.mainTexture != null)
                {
                    Texture2D newTexture = Resources.Load("Textures/" + itemMaterial.mainTexture.name + "_" + weather, typeof(Texture2D)) as Texture2D;
                    if (newTexture)
                    {
                        itemMaterial.mainTexture = newTexture;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes one square plane per decal node under a new "Decals" child at height 1, sized 64 units
    /// per scale step. Each plane is turned about the vertical axis by its orientation and given a
    /// copy of its material with untouched tiling. The node's coordinates are used directly as the
    /// center; for example, scale 2 at x=50, y=80 gives a 128 by 128 plane at (80, 1, 50).
    /// </summary>
    protected void PlaceDecals()
    {
        string decalName = string.Empty;
        float decalX = 0.0f;
        float decalY = 0.0f;
        float decalScale = 0.0f;
        float decalOrientation = 0.0f;
        string decalType = string.Empty;
        Vector3 decalPosition = new Vector3();
        Vector3 decalOrientationVector = new Vector3();
        Vector3 decalScaleVector = new Vector3();
        GameObject decal = null;
        MeshRenderer rend = null;
        Material material = null;

        GameObject decalGroup = new GameObject("Decals");
        decalGroup.transform.parent = gameObject.transform;
        foreach (XMLNode node in m_decalNodes)
        {
            // Reset for every node, so a decal without a scale attribute gets size 0.
            decalName = string.Empty;
            decalX = 0.0f;
            decalY = 0.0f;
            decalScale = 0.0f;
            decalOrientation = 0.0f;
            decalType = string.Empty;
            foreach (KeyValuePair<string, string> attribute in node.attributes)
            {
                switch (attribute.Key)
                {
                    case "id":
                        decalName = attribute.Value;
                        break;
                    case "x":
                        decalX = Convert.ToInt32(attribute.Value);
                        break;
                    case "y":
                        decalY = Convert.ToInt32(attribute.Value);
                        break;
                    case "scale":
                        // Scale is parsed as an integer, so a fractional scale such as "1.5"
                        // throws FormatException.
                        decalScale = Convert.ToInt32(attribute.Value);
                        break;
                    case "orientation":
                        decalOrientation = Convert.ToInt32(attribute.Value);
                        break;
                    case "src":
                        decalType = attribute.Value;
                        break;
                }   // switch
            }    // foreach attribute
            decalScaleVector.x = decalScaleVector.y = decalScaleVector.z = (64.0f * decalScale);
            decalOrientationVector.x = 0.0f;
            decalOrientationVector.y = decalOrientation;
            decalOrientationVector.z = 0.0f;
            decalPosition.y = 1.0f;
            decalPosition.x = decalY;
            decalPosition.z = decalX;
            decal = _planeMaker.CreatePlane(decalPosition,
                                                 decalScaleVector.x,
                                                 decalScaleVector.z,
                                                 PlaneMaker.Orientation.Horizontal,
                                                 PlaneMaker.AnchorPoint.Center,
                                                 1,
                                                 1,
                                                 decalName,
                                                 false);
            if (decal != null)
            {
                decal.transform.parent = decalGroup.transform;
                decal.transform.Rotate(decalOrientationVector);
                rend = decal.renderer as MeshRenderer;
                if (rend != null)
                {
                    material = Resources.Load("Materials/" + decalType, typeof(Material)) as Material;
                    if (material != null)
                    {
                        rend.material = new Material(material);
                    }
                    else
                    {

                    }
                }  // if (rend != null)
            }      // if (decal != null)

        } // nodes
    } // PlaceDecal()

    // A subclass that gives a constant set of integer values  associated with the appropriate faces on the WallCube Prefab
    public class WallCubeFaces
    {
        /// <summary>
        /// Material slot indices of the WallCube prefab's six faces; both (-1) marks "no face".
        /// </summary>
        public const int both = -1;
        public const int posZ = 5;
        public const int negZ = 0;

        public const int posY = 1;
        public const int negY = 4;

        public const int posX = 3;
        public const int negX = 2;

        /// <summary>
        /// Returns the opposite face on the same axis. Any value not listed, including -1, returns
        /// -1.
        /// </summary>
        public static int Flip(int inVal) {
            switch (inVal) {
                case posZ:
                    return negZ;
                case negZ:
                    return posZ;

                case posX:
                    return negX;
                case negX:
                    return posX;

                case posY:
                    return negY;
                case negY:
                    return posY;

                default:
                    return both;
            }
        }
    }

    /// <summary>
    /// Created anew by each BuildHouse; PlaceBaseboard and PlaceDecals use it.
    /// </summary>
    private PlaneMaker _planeMaker;


    /// <summary>
    /// this is all those temp variables we are holding onto so we can build the house piece by piece in a animation.
    /// </summary>
    public GameObject[] walls;

    /// <summary>
    /// Loaded at the start of each BuildWalls and instantiated by CreateWall for every wall.
    /// </summary>
    private GameObject _wallCubeTemplate;


    static Dictionary<String, int> dw;
    static Dictionary<String, int> dx;
    static Dictionary<String, int> dy;
    static Dictionary<String, int> dz;
}
