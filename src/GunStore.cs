using UnityEngine;
using UnityEngine.UI;

public class GunStore : MonoBehaviour
{

    public GameDataReader GunData;
    [Header("\tUI")]
    [Space(10)]
    public Text CurrentGunName;
    public Text CurrentGunPrice;
    public Image priceIcon;
    public Sprite cashIcon, goldIcon;
    public Button buyBtn;
    public Sprite buySprite, equipSprite, equippedSprite;


    public GameObject RifleContent, SniperContent;
    public GameController GC;
    public string priceType;
    public string priceOfGun;
    public string Name;
    public string TypeOfGun;
    public AudioClip clicksound;

    [Header("\tUI Values")]
    [Space(10)]
    public Image rangeBar;
    public Image clipBar;
    public Image accuracyBar;
    public Image damageBar;
    public Image GunImg;
    public Sprite[] GunSprites; //list of gunsprites
    public Sprite selected, unselected;
    public Button RifleGuns, SniperGuns;





    public void sounds()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(clicksound);
        }
    }





    // Use this for initialization
    void Start()
    {
      
        GunData = FindObjectOfType<GameDataReader>();
        GC = FindObjectOfType<GameController>();

        foreach (Sprite GunSprite in GunSprites)//if the gun status is not stored then its stored as unpurchased
        { 
            if(!PlayerPrefs.HasKey(GunSprite.name+"_status"))
            {
                PlayerPrefs.SetString(GunSprite.name + "_status", "unpurchased");
            }
        }

        if (!PlayerPrefs.HasKey("CurrentGunType"))
        {
            PlayerPrefs.SetString("CurrentGunType", "Sniper");
        }

        if (!PlayerPrefs.HasKey("CurrentGunName"))
        {
            PlayerPrefs.SetString("CurrentGunName", "M 107");
        }



        getDataForGun(PlayerPrefs.GetString("CurrentGunType"), PlayerPrefs.GetString("CurrentGunName"));


    }

    public void openGunType(string gunType)//find the gun type
    {
        if (gunType.Equals("Sniper"))//if the gun type is Sniper
        {
            PlayerPrefs.SetString("CurrentGunType", "Sniper");//store the gun type as "Sniper"

            openGunName("M 107");//then find the gun name as "M 107" and go to the next function
        }
        else if (gunType.Equals("Rifle"))//if the gun type is Rifle
        {
            PlayerPrefs.SetString("CurrentGunType", "Rifle");//store the gun type as "Rifle"

            openGunName("AK 47");//then find the gun name as "AK 47" and go to the next function
        }
    }

    public void openGunName(string gunName)//find the gun type/ gun name
    {
        getDataForGun(PlayerPrefs.GetString("CurrentGunType"), gunName);//get the data for the particular gun and proceed to the next function
    }



    // Update is called once per frame
    void Update()
    {

    }

    public void getDataForGun(string gunType, string gunName)//pass the gun type/ gun name
    {
        TypeOfGun = gunType;//gun type
        PlayerPrefs.SetString("CurrentGunType", TypeOfGun);

        Name = gunName;//gun name
        if (TypeOfGun.Equals("Sniper"))//if the gun type is Sniper
        {
            SniperContent.SetActive(true);//then the Sniper content gets activated
            RifleContent.SetActive(false);
            SniperGuns.image.sprite = selected;
            RifleGuns.image.sprite = unselected;
        }
        else if (TypeOfGun.Equals("Rifle"))//if the gun type is Rifle
        {
            SniperContent.SetActive(false);
            RifleContent.SetActive(true);//then the Rifle content gets activated
            SniperGuns.image.sprite = unselected;
            RifleGuns.image.sprite = selected;
        }


        for (int i = 0; i < GunData.AllGuns.Count; i++)
        {
            if (GunData.AllGuns[i].Name.Equals(gunType))
            {
                for (int ii = 0; ii < GunData.AllGuns[i].listOfGuns.Count; ii++)
                {
                    if (GunData.AllGuns[i].listOfGuns[ii].Name.Equals(gunName))
                    {
                        CurrentGunName.text = GunData.AllGuns[i].listOfGuns[ii].Name;
                        CurrentGunPrice.text = GunData.AllGuns[i].listOfGuns[ii].Price.ToString();
                        priceOfGun = GunData.AllGuns[i].listOfGuns[ii].Price.ToString();
                        if (GunData.AllGuns[i].listOfGuns[ii].PriceType.Equals("cash"))
                        {
                            priceIcon.sprite = cashIcon;
                        }
                        else if (GunData.AllGuns[i].listOfGuns[ii].PriceType.Equals("gold"))
                        {
                            priceIcon.sprite = goldIcon;
                        }
                        priceType = GunData.AllGuns[i].listOfGuns[ii].PriceType;
                        rangeBar.fillAmount = GunData.AllGuns[i].listOfGuns[ii].Range * 1f / 100;
                        clipBar.fillAmount = GunData.AllGuns[i].listOfGuns[ii].Clip * 1f / 100;
                        damageBar.fillAmount = GunData.AllGuns[i].listOfGuns[ii].Damage * 1f / 100;
                        accuracyBar.fillAmount = GunData.AllGuns[i].listOfGuns[ii].Accuracy * 1f / 100;
                        foreach (Sprite GunSprite in GunSprites)//to find the correct name
                        {
                            if (GunSprite.name == Name)
                            {
                                GunImg.sprite = GunSprite;
                                print(PlayerPrefs.GetString("CurrentGunName") + " Gun Name : " + Name);
                                if (PlayerPrefs.GetString(GunSprite.name + "_status") == "unpurchased")//check if the gun is purchased or unpurchased
                                {
                                    buyBtn.GetComponent<Image>().sprite = buySprite;//if the gun is unpurchased then we give the option to Buy it
                                }
                                else if (PlayerPrefs.GetString("CurrentGunName") == GunSprite.name)//check if the gun is equiped
                                {
                                    buyBtn.GetComponent<Image>().sprite = equippedSprite;//if the gun is equipped then we niether show Buy/Equip button
                                }
                                else
                                {
                                    buyBtn.GetComponent<Image>().sprite = equipSprite;//if the gun is not equiped and is purchased then we give the option to Equip it
                                }
                            }

                        }



                    }

                }

            }

        }
    }

    public void buyGun()
    {
        if (PlayerPrefs.GetString(Name + "_status") == "unpurchased")//check if the gun is purchased or unpurchased
        {
            if (priceType.Equals("cash"))//check if the price type is cash or gold
            {
                if (GC.buyFromCash(int.Parse(CurrentGunPrice.text)))//if the price type is cash
                {
                    GameObject popupObj = Instantiate(GC.popup);
                    popupObj.GetComponent<PopUp>().setPopUp("Congratulations!", "You have successfully purchased\n" + CurrentGunName.text, "OK", "ok");//pop-up message saying the gun has been successfully purchased
                    popupObj.transform.SetParent(GC.gameObject.transform, false);
                    PlayerPrefs.SetString(CurrentGunName.text + "_status", "purchased");//the gun is stored in the device memory as purchsed
                    PlayerPrefs.SetString(TypeOfGun+"_Gun", "Unlocked");
                    buyBtn.GetComponent<Image>().sprite = equipSprite;
                }
                else
                {
                    GameObject popupObj = Instantiate(GC.popup);
                    popupObj.name = "NotEnoughCash";
                    popupObj.GetComponent<PopUp>().setPopUp("Not Enough Cash", "You have insufficient 'Cash'!\n\nWatch Video Ads to get more cash.", "Watch Ads", "FreeSpinVideo");
                    popupObj.gameObject.transform.SetParent(GC.gameObject.transform, false);
                    buyBtn.GetComponent<Image>().sprite = buySprite;

                }
            }
            else if (priceType.Equals("gold"))
            {
                if (GC.buyFromGold(int.Parse(CurrentGunPrice.text)))
                {
                    GameObject popupObj = Instantiate(GC.popup);
                    popupObj.GetComponent<PopUp>().setPopUp("Congratulations!", "You have successfully purchased\n" + CurrentGunName.text, "OK", "ok");//pop-up message saying the gun has been successfully purchased
                    popupObj.transform.SetParent(GC.gameObject.transform, false);
                    PlayerPrefs.SetString(CurrentGunName.text + "_status", "purchased");//the gun is stored in the device memory as purchsed
                    buyBtn.GetComponent<Image>().sprite = equipSprite;
                    PlayerPrefs.SetString(TypeOfGun + "_Gun", "Unlocked");
                }
                else
                {
                    GameObject popupObj = Instantiate(GC.popup);
                    popupObj.name = "NotEnoughGold";
                    popupObj.GetComponent<PopUp>().setPopUp("Not Enough Gold", "You have insufficient 'Gold'!\nDo you want to purchase Gold Packs?", "Store", "nogold");
                    popupObj.gameObject.transform.SetParent(GC.gameObject.transform, false);
                    buyBtn.GetComponent<Image>().sprite = buySprite;
                }
            }
        }
        else
        {
            if (PlayerPrefs.GetString("CurrentGunName") == CurrentGunName.text)//check if the gun is already equpped
            {
                GameObject popupObj = Instantiate(GC.popup);
                popupObj.name = "NotEnoughGold";
                popupObj.GetComponent<PopUp>().setPopUp("Already Equiped", CurrentGunName.text+" is already equiped", "OK", "ok");
                popupObj.gameObject.transform.SetParent(GC.gameObject.transform, false);
                buyBtn.GetComponent<Image>().sprite = equippedSprite;
            }
            else
            {
                PlayerPrefs.SetString(CurrentGunName.text + "_status", "equiped");//the gun is stored in the device memory as equiped
                buyBtn.GetComponent<Image>().sprite = equippedSprite;
                PlayerPrefs.SetString("CurrentGunName", CurrentGunName.text);

            }

        }
    }
}
