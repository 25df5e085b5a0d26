/*
 * Drives the in-game pause menu. When shown, it takes weapon references from SceneManager.Instance
 * and puts the machine gun's horizontal look sensitivity on the slider. The slider applies one
 * value to both axes of both weapons and saves it as sens. Each button restores Time.timeScale to
 * 1, then either resumes or hands replay or main menu to GamePlayController, and finally destroys
 * the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

    public AudioClip click;
    public Slider SensitivitySlider;

    public MouseLookingMachine Mouse;
    public GameObject Player;

    public GameObject MachineGun;
    public GameObject Rocket;

    void OnEnable()
    {
        Player = SceneManager.Instance.Player;
        MachineGun = SceneManager.Instance.MachineGun;
        Rocket = SceneManager.Instance.RocketLauncher;


        // Only the machine gun's X value is read; setValue keeps all four values equal.
        SensitivitySlider.value = MachineGun.GetComponent<MouseLookingMachine>().sensitivityX;

        PlayerPrefs.SetFloat("sens", SensitivitySlider.value);
    }

    public void setValue(float value)
    {
        PlayerPrefs.SetFloat("sens", value);
        MachineGun.GetComponent<MouseLookingMachine>().sensitivityX = value;
        MachineGun.GetComponent<MouseLookingMachine>().sensitivityY = value;
        Rocket.GetComponent<MouseLookingMachine>().sensitivityX = value;
        Rocket.GetComponent<MouseLookingMachine>().sensitivityY = value;
    }

    public void ClickButton(string name)
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(click);
        }
        if (name.Equals("resume"))
        {
            GameObject.FindObjectOfType<GamePlayController>().setPauseStatus(false);
            Player.SetActive(true);
            Time.timeScale = 1;
        }
        else if (name.Equals("replay"))
        {
            // Time.timeScale persists across scene loads, so it is reset before the action hands
            // off.
            Time.timeScale = 1;
            GameObject.FindObjectOfType<GamePlayController>().pauseButtonsAction("replay");
            AllAds.Instance.ShowInterstitialAd();
        }
        else if (name.Equals("main"))
        {
            Time.timeScale = 1;
            GameObject.FindObjectOfType<GamePlayController>().pauseButtonsAction("main");
            AllAds.Instance.ShowInterstitialAd();

        }
        // Reached for every name, including unknown ones, so any button closes the menu.
        Destroy(this.gameObject);

    }
}
