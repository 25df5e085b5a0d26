/*
 * Dresses the level for the season stored in "GPSeason". It caches the player, weapons and tagged
 * scenery, then picks a random day or dusk skybox within that season. It also applies the season's
 * texture index to the terrain, buildings, walls, ruins, SUVs and trucks. Texture arrays use index
 * 0 for spring, 1 for snow and 2 for autumn, so each one needs at least three entries. The season
 * name array holds day and dusk pairs at 0–1, 2–3 and 4–5. In Update, keys 1 and 2 step through
 * those six skyboxes.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {

    public GameObject Player;
    public GameObject MachineGun;
    public GameObject RocketLauncher;
	public GameObject[] SeasonsObject;

    public static SceneManager Instance;

    void Start()
    {
        // Only the first instance is kept in the static field; later ones leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }

        Player = GameObject.Find("Player");
        MachineGun = GameObject.Find("Machine_Gun");
        RocketLauncher = GameObject.Find("RocketLauncher");

        // These searches return only active objects, and they overwrite whatever the inspector
        // held in these public arrays.
        Buildings = GameObject.FindGameObjectsWithTag("Building");
        Walls = GameObject.FindGameObjectsWithTag("Wall");
        Ruins = GameObject.FindGameObjectsWithTag("Ruins");
        Trucks = GameObject.FindGameObjectsWithTag("Trucks");
        Suvs = GameObject.FindGameObjectsWithTag("Suvs");

        // Day comes before dusk in each pair. Random.Range(int, int) excludes its maximum, so
        // Range(2, 4) yields 2 or 3, which means "snow" or "snow_dusk".
        season = new string[6];
        season[0] = "spring";
        season[1] = "spring_dusk";
        season[2] = "snow";
        season[3] = "snow_dusk";
        season[4] = "autumn";
        season[5] = "autumn_dusk";

        // If "GPSeason" matches none of the three names, the skybox, textures and Tex_N stay as
        // they were.
        if (PlayerPrefs.GetString("GPSeason").Equals("Spring"))
        {
            mySeason = season[0];
            changeSeason(Random.Range(0, 2));

            QuadTerrain.GetComponent<MeshRenderer>().material.mainTexture = TerrainTexture[0];

            Terrain.GetComponent<MeshRenderer>().material.mainTexture = TerrainTexture[0];

			foreach (GameObject s in Buildings)
            {
				s.GetComponent<MeshRenderer>().material.mainTexture = Buildings_Texture[0];
            }

            foreach (GameObject s in Walls)
            {
				s.GetComponent<MeshRenderer>().material.mainTexture = Walls_Texture[0];
            }

            foreach (GameObject s in Ruins)
            {
				// Each ruin mesh needs at least two materials, and both get the same texture.
				s.GetComponent<MeshRenderer>().materials[0].mainTexture = Ruins_Textures[0];
				s.GetComponent<MeshRenderer>().materials[1].mainTexture = Ruins_Textures[0];
            }

            Change_SuvTexture(0);
            Change_TruckTexture(0);
            // Records the texture index applied here, 0 for spring, matching the index passed to
            // the vehicle methods.
            Tex_N = 0;
        }
        else if (PlayerPrefs.GetString("GPSeason").Equals("Snow"))
        {
            mySeason = season[2];
            changeSeason(Random.Range(2, 4));
            QuadTerrain.GetComponent<MeshRenderer>().material.mainTexture = TerrainTexture[1];

            Terrain.GetComponent<MeshRenderer>().material.mainTexture = TerrainTexture[1];

            foreach (GameObject s in Buildings)
            {
				s.GetComponent<MeshRenderer>().material.mainTexture = Buildings_Texture[1];
            }

            foreach (GameObject s in Walls)
            {
				s.GetComponent<MeshRenderer>().material.mainTexture = Walls_Texture[1];
            }

            foreach (GameObject s in Ruins)
            {
				s.GetComponent<MeshRenderer>().materials[0].mainTexture = Ruins_Textures[1];
				s.GetComponent<MeshRenderer>().materials[1].mainTexture = Ruins_Textures[1];
            }

            Change_SuvTexture(1);
            Change_TruckTexture(1);
            Tex_N = 1;
        }
        else if (PlayerPrefs.GetString("GPSeason").Equals("Autumn"))
        {
            mySeason = season[5];
            // changeSeason replaces mySeason with the randomly picked entry, which may be day or
            // dusk.
            changeSeason(Random.Range(4, 6));
            QuadTerrain.GetComponent<MeshRenderer>().material.mainTexture = TerrainTexture[2];

            Terrain.GetComponent<MeshRenderer>().material.mainTexture = TerrainTexture[2];

            foreach (GameObject s in Buildings)
            {
				s.GetComponent<MeshRenderer>().material.mainTexture = Buildings_Texture[2];
            }

            foreach (GameObject s in Walls)
            {
				s.GetComponent<MeshRenderer>().material.mainTexture = Walls_Texture[2];
            }

            foreach (GameObject s in Ruins)
            {
				s.GetComponent<MeshRenderer>().materials[0].mainTexture = Ruins_Textures[2];
				s.GetComponent<MeshRenderer>().materials[1].mainTexture = Ruins_Textures[2];
            }
            Change_SuvTexture(2);
            Change_TruckTexture(2);
            Tex_N = 2;
        }
    }
	
	/// <summary>
	/// Sets the first material of every cached truck; num must be a valid index into
	/// Truck_Textures.
	/// </summary>
	public void Change_TruckTexture(int num)
    {
        foreach (GameObject s in Trucks)
        {
			s.GetComponent<MeshRenderer>().material.mainTexture = Truck_Textures[num];
        }
    }

    /// <summary>
    /// SUV meshes need at least five materials, because only the fifth one gets the texture.
    /// </summary>
    public void Change_SuvTexture(int num)
    {
        foreach (GameObject s in Suvs)
        {
            s.GetComponent<MeshRenderer>().materials[4].mainTexture = Suv_Texture[num];
        }
    }

    /// <summary>
    /// Turns an index of 0–5 into a season name, then that name into a skybox. It changes only
    /// RenderSettings.skybox, not textures or light. An index outside 0–5 throws on the array
    /// lookup.
    /// </summary>
    private void changeSeason(int indexer)
    {

        mySeason = season[indexer];

            if (mySeason.Equals("spring"))
            {
                RenderSettings.skybox = spring;
            }
            else if (mySeason.Equals("spring_dusk"))
            {
                RenderSettings.skybox = spring_dusk;
            }
            else if (mySeason.Equals("snow"))
            {
                RenderSettings.skybox = snow;
            }
            else if (mySeason.Equals("snow_dusk"))
            {
                RenderSettings.skybox = snow_dusk;
            }
            else if (mySeason.Equals("autumn"))
            {
                RenderSettings.skybox = autumn;
            }
            else if (mySeason.Equals("autumn_dusk"))
            {
                RenderSettings.skybox = autumn_dusk;
            }
    }

    /// <summary>
    /// Filled in Start, so Update and changeSeason depend on Start having run first.
    /// </summary>
    private string[] season;
    /// <summary>
    /// Skybox position moved by the number keys. It starts at 0 and does not follow the random pick
    /// made in Start.
    /// </summary>
    private int index;
    private string mySeason;


    // materials 
    public Material ground;
    public Material trees;
    public Material ground_rocks;
    public Material side_rocks;
    public Material water_rocks;
    public Material flowers;

    // textures
    public Texture2D spring_Ground;
    public Texture2D spring_Trees;
    public Texture2D spring_ground_rocks;
    public Texture2D spring_side_rocks;
    public Texture2D spring_water_rocks;
    public Texture2D spring_flowers;
    public Texture2D snow_Ground;
    public Texture2D snow_Trees;
    public Texture2D snow_ground_rocks;
    public Texture2D snow_side_rocks;
    public Texture2D snow_water_rocks;
    public Texture2D snow_flowers;
    public Texture2D autumn_Ground;
    public Texture2D autumn_Trees;
    public Texture2D autumn_ground_rocks;
    public Texture2D autumn_side_rocks;
    public Texture2D autumn_water_rocks;
    public Texture2D autumn_flowers;

    // skybox

    public Material currentSkybox;
    public Material spring;
    public Material spring_dusk;
    public Material snow;
    public Material snow_dusk;
    public Material autumn;
    public Material autumn_dusk;
    public Light directionalLightObj;
    // directional light color

    public Color32 DirectionLightColor_SpringDay;
    public Color32 DirectionLightColor_SpringDust;
    public Color32 DirectionLightColor_SnowDay;
    public Color32 DirectionLightColor_SnowDust;
    public Color32 DirectionLightColor_AutumnDay;
    public Color32 DirectionLightColor_AutumnDust;


    public ParticleSystem SnowEffect;
    public Texture[] TerrainTexture;
    public Texture[] Buildings_Texture;
    public Texture[] Walls_Texture;
    public Texture[] EnemyTexture;
    public Texture[] Ruins_Textures;
    public Texture[] Truck_Textures;
    public Texture[] Suv_Texture;
    public Texture[] Heli_Textures;
    public GameObject[] Buildings;
    public GameObject[] Walls;
    public GameObject[] Ruins;
    public GameObject[] Trucks;
    public GameObject[] Suvs;
    public GameObject Terrain;
    public GameObject QuadTerrain;
    public GameObject EnemyPrefeb;
    public GameObject EnemyDeadBody_Prefeb;

    /// <summary>
    /// Texture set index chosen in Start: 0 spring, 1 snow, 2 autumn.
    /// </summary>
    public int Tex_N;

    void Update()
    {
        // Key 1 steps back with a floor of 0, and key 2 steps forward with a ceiling of 5. For
        // example, at index 5 pressing 2 gives 6, which is clamped back to 5. Every press
        // re-applies the skybox, even when the index did not change.
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            if (index < season.Length)
            {
                index--;
                if (index < 0)
                {
                    index = 0;
                }

            }
            changeSeason(index);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            if (index < season.Length)
            {
                index++;
                if (index > season.Length - 1)
                {
                    index = season.Length - 1;
                }
            }
            changeSeason(index);
        }
    }
}
