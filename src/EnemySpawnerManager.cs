/*
 * Runs enemy waves for the current level. Start reads the level's design row from the
 * EconomyManager, splits static and moving enemies across waves and spawns the first wave at spawn
 * group random, which is taken from the WeaponController. Each reported kill goes through
 * SetEnemyKillCounter, which updates the UI, brings in SUVs or helicopters on later levels, starts
 * a truck when a kill threshold is reached and finishes the level once every enemy is down.
 * BringOut_Enemies spawns a further wave through spawnEnemy with the same per-wave counts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
public class EnemySpawnerManager : MonoBehaviour 
{
	[System.Serializable]
	public class SpawnPoints{
		public GameObject[] Covers;
		public GameObject[] Static;
		public GameObject[] HidenApear;
		public GameObject SpawnAgainPoint;
	}
	/// <summary>
	/// Indexed by random; each group pairs cover, static and hidden points with the point where
	/// repeat waves appear.
	/// </summary>
	public SpawnPoints[] spawnpoints;
	public GameObject[] Suv_SpawnPoints;
	public GameObject[] Suv_DesPoints;
	public GameObject[] Heli_SpawnPoints;
	public GameObject[] Heli_Destination;
	public GameObject[] TruckSpawnPoint;
	public GameObject[] Truck_Paths;
	public GameObject[] EnemiesPrefeb;
	public GameObject[] StaticEnemiesPrefebs;
	public GameObject[] HideEnemies;
	public EconomyManager ecomanager;
    public GameObject Truck;
    public GameObject Player; 
	public GameObject Suv;
	public GameObject Heli;
	/// <summary>
	/// Has 50 slots; each loop in spawnEnemy writes from slot 0 upward, so later loops overwrite
	/// earlier references.
	/// </summary>
	GameObject[] SpawnedEnemies ;
  

	private int StaticEnemies;
	private int MovingEnemies;
	private int SEnemies;
    private int MEnemies;
    private int Kills=0,numberofwaves = 2;
  
	
	private int TotalEnemies = 10;
	public Text ScoreValue;
	public Text ProgressValue;
	public Text RemainingValue;
	public WeaponController controller;
	public GamePlayController GPC;
	private int random;
	public int Sn,Hn;
	int ExtraEnemies;
	int num;


	protected static EnemySpawnerManager _instance = null;
	public static EnemySpawnerManager Instance
	{
		get 
		{
			if(_instance ==null)
			{

				_instance = FindObjectOfType(typeof(EnemySpawnerManager)) as EnemySpawnerManager;

			}
			
			return _instance;
		}
	}
    // Use this for initialization
    void Start()
    {
		numberofwaves = ecomanager.economymanager [ecomanager.GetCurrentLevel() - 1].Leveldesign.NoOfWaves;
		TotalEnemies = ecomanager.economymanager [ecomanager.GetCurrentLevel() - 1].Leveldesign.TotalEnemies;
		StaticEnemies = ecomanager.economymanager [ecomanager.GetCurrentLevel() - 1].Leveldesign.StaticEnemies;
		MovingEnemies = ecomanager.economymanager [ecomanager.GetCurrentLevel() - 1].Leveldesign.MovingEnemies;

		SpawnedEnemies = new GameObject[50];
		// Integer division per wave, and NoOfWaves must not be 0. With 7 moving enemies over 2
		// waves, MEnemies is 3.
		SEnemies = (StaticEnemies/numberofwaves);
		MEnemies = (MovingEnemies/numberofwaves);
		random = controller.tempo;
		spawnEnemy (MEnemies, SEnemies, false,random);
		// The first wave is already out, so from here numberofwaves counts the waves still to
		// come.
		numberofwaves = numberofwaves - 1;
		Debug.Log ("Current Level = "+ecomanager.GetCurrentLevel());
		ProgressValue.text =Kills.ToString();
		RemainingValue.text = TotalEnemies.ToString();

    }
	public void Active_Truck()
	{
		// random picks both the truck's spawn point and its path, so those two arrays are paired
		// by index.
		GameObject T = Instantiate(Truck,TruckSpawnPoint[random].transform.position,Quaternion.identity) as GameObject;
		T.GetComponent<hoMove> ().pathContainer = Truck_Paths [random].GetComponent<PathManager> ();
	}
	public void BringOut_Enemies()
	{
         StartCoroutine(SpawnAgain());
		
	}
    public IEnumerator SpawnAgain()
    {
        // A zero wait still resumes on a later frame, so the wave is spawned after the caller's
        // frame.
        yield return new WaitForSeconds(0);
        spawnEnemy(MEnemies, SEnemies, true,random);
        
    }

	// Update is called once per frame
	void Update () 
	{
       
         
	         
	}

	public void BringOut_Suv()
	{
		// Each spawn group owns two SUV points: random 0 picks index 0 or 1, 1 picks 2 or 3, and 2
		// picks 4 or 5, since integer Random.Range excludes its upper bound. Any other value keeps
		// the previous Sn.
		switch(random){
		case 0:
			Sn = Random.Range(0,2);
			break;
		case 1:
			Sn = Random.Range(2,4);
			break;
		case 2:
			Sn = Random.Range(4,6);
			break;
		}
		GameObject Su = Instantiate(Suv,Suv_SpawnPoints[Sn].transform.position,Quaternion.identity) as GameObject;
		Su.GetComponent<hoMove> ().pathContainer = Suv_DesPoints [Sn].GetComponent<PathManager> ();

	}
	public void BringOut_Heli()
	{
		switch(random){
		case 0:
			Hn = Random.Range(0,2);
			break;
		case 1:
			Hn = Random.Range(2,4);
			break;
		case 2:
			Hn = Random.Range(4,6);
			break;
		}
		GameObject Hl = Instantiate(Heli,Heli_SpawnPoints[Hn].transform.position,Quaternion.identity) as GameObject;
		Hl.GetComponent<hoMove> ().pathContainer = Heli_Destination [Hn].GetComponent<PathManager> ();
	}
   public void SetEnemyKillCounter(int Count)
   {
	   Kills ++; 
		// Above level 3, kills 7 and 13 bring an SUV; above level 5, kills 9 and 15 bring a
		// helicopter. Each one adds to ExtraEnemies, which raises the kill total needed to finish.
		if (ecomanager.GetCurrentLevel () > 3) {
		   if(Kills == 7 || Kills == 13){
				   BringOut_Suv();
				   ExtraEnemies++;
				   num =1;
			   }
	   }
		if (ecomanager.GetCurrentLevel () > 5) {
		   if(Kills == 9 || Kills == 15 ){
				   BringOut_Heli();
				   ExtraEnemies++;
				   num =1;
			   }
	   }
	   // The level ends once kills reach TotalEnemies plus extras; Kills resets and the saved
	   // level advances by one.
	   if(Kills >= (TotalEnemies+ExtraEnemies)){
		   Kills =0;
		   GPC.OnGameComplete();
		   ecomanager.SetCurrentLevel (ecomanager.GetCurrentLevel()+1);
	   	}else if(Kills >= (TotalEnemies/(numberofwaves+1)) && numberofwaves >0){
		   Debug.Log ("numberofwaves inside = "+numberofwaves);
			   Active_Truck();
			   numberofwaves = numberofwaves - 1;
		   }

	   ProgressValue.text =Kills.ToString();
	   RemainingValue.text = (TotalEnemies+ExtraEnemies).ToString();


   }

   public int GetEnemyKillCounter()
   {
       return Kills;
   }
	public void spawnEnemy(int Normal, int Static,bool Again,int Index)
	{
		if (Again) {
						// Repeat wave: every enemy appears at SpawnAgainPoint. Regular enemies
						// number Normal plus Static minus the hidden count and head for cover
						// points, then one hidden enemy follows per hidden point, and each is told
						// to alert.
						for (int j = 0; j < (Normal+Static)-spawnpoints[Index].HidenApear.Length; j++) {
								SpawnedEnemies [j] = Instantiate (EnemiesPrefeb [Random.Range (0, EnemiesPrefeb.Length)], spawnpoints[Index].SpawnAgainPoint.transform.position, Quaternion.identity) as GameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().Des_Pos = spawnpoints[Index].Covers [j].transform.GetChild (0).gameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().PlayerBody = Player;
						SpawnedEnemies [j].GetComponent<Enemy_Controller> ().TimetoAlert();
						}
						for (int j = 0; j < spawnpoints[Index].HidenApear.Length; j++) {
								SpawnedEnemies [j] = Instantiate (HideEnemies [Random.Range (0, HideEnemies.Length)], spawnpoints[Index].SpawnAgainPoint.transform.position, Quaternion.identity) as GameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().Des_Pos = spawnpoints[Index].HidenApear [j].transform.GetChild (0).gameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().PlayerBody = Player;
						SpawnedEnemies [j].GetComponent<Enemy_Controller> ().TimetoAlert();
						}
				} else {
						// First wave: regular enemies number Normal minus the hidden count and
						// start on their cover points, e.g. Normal 5 with 2 hidden points gives 3.
						// Covers needs at least that many entries.
						for (int j = 0; j < Normal-spawnpoints[Index].HidenApear.Length; j++) {
								SpawnedEnemies [j] = Instantiate (EnemiesPrefeb [Random.Range (0, EnemiesPrefeb.Length)], spawnpoints[Index].Covers [j].transform.position, Quaternion.identity) as GameObject;
								// Each enemy's destination is the first child of its point.
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().Des_Pos = spawnpoints[Index].Covers [j].transform.GetChild (0).gameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().PlayerBody = Player;
						}
						for (int j = 0; j < Static; j++) {
								SpawnedEnemies [j] = Instantiate (StaticEnemiesPrefebs [Random.Range (0, StaticEnemiesPrefebs.Length)], spawnpoints[Index].Static [j].transform.position, Quaternion.identity) as GameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().Des_Pos = spawnpoints[Index].Static [j].transform.GetChild (0).gameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().PlayerBody = Player;
						}
						for (int j = 0; j <spawnpoints[Index].HidenApear.Length; j++) {
								SpawnedEnemies [j] = Instantiate (HideEnemies [Random.Range (0, HideEnemies.Length)], spawnpoints[Index].HidenApear [j].transform.position, Quaternion.identity) as GameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().Des_Pos = spawnpoints[Index].HidenApear [j].transform.GetChild (0).gameObject;
								SpawnedEnemies [j].GetComponent<Enemy_Controller> ().PlayerBody = Player;
						}
				}
		}
}
