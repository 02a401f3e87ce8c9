/*
 * Runs the main menu's fade sequence. A splash image fades in, then at three seconds it fades out
 * while the first two buttons fade in, and the splash object is switched off. Button handlers swap
 * between the game-mode, map-select and authors panels, fading further buttons in with staggered
 * delays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;



public class MenuController : MonoBehaviour {
 [SerializeField] private GameObject gameModeButtons;
 [SerializeField] private GameObject mapSelectButtons;
 [SerializeField] private GameObject authorsPanel;

 [SerializeField] private Image evraraImage;
 [SerializeField] private Image[] menuButtons;

    [SerializeField] private Image evraraImageParent;
    private GameObject evrara;

    void Awake()
    {
        // Looked up in Awake, so it is set before Start schedules its deactivation.
        evrara=GameObject.Find("EVRARA Image");
    }

    // Use this for initialization
    void Start () {
        mapSelectButtons.SetActive(false);
        StartCoroutine(ButtonEnable(evraraImage, 0.1f));
        DisableEvraraImage();
        // Buttons from index 2 on start hidden until MapSelectButton fades them in, which needs at
        // least six entries.
        for (int i=2;i<menuButtons.Length;i++)
        {
            menuButtons[i].enabled = false;
        }
    }



    /// <summary>
    /// Alpha equals the summed frame times, e.g. 0.5 after frames totalling half a second, and each
    /// step waits deltaT. So the fade lasts at least a second and may end slightly above 1.
    /// </summary>
    IEnumerator ButtonEnable(Image button, float time)
    {
        yield return new WaitForSeconds(time);
        button.enabled = true;
        float nowTime = 0;
        float speed = 1;

        while (nowTime < 1)
        {
            float deltaT = Time.deltaTime;
            nowTime += deltaT;
            float percent = nowTime * speed;
            percent /= 1f;
            Color temp = button.color;
            temp.a = percent;
            button.color = temp;
            yield return new WaitForSeconds(deltaT);
        }

    }

    IEnumerator DisableObject(float time, GameObject obj)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(false);
    }

    /// <summary>
    /// Mirrors ButtonEnable, with alpha falling from 1 toward 0; the image stays enabled, only
    /// transparent.
    /// </summary>
    IEnumerator ButtonDisable(Image button, float time)
    {
        yield return new WaitForSeconds(time);
        button.enabled = true;
        float nowTime = 1;
        float speed = 1;

        while (nowTime > 0)
        {
            float deltaT = Time.deltaTime;
            nowTime -= deltaT;
            float percent = nowTime * speed;
            percent /= 1f;
            Color temp = button.color;
            temp.a = percent;
            button.color = temp;
            yield return new WaitForSeconds(deltaT);
        }

    }

    public void DisableEvraraImage()
    {
        // Both splash fades begin at 3 s and take about a second, so the object is switched off at
        // 4.3 s, after they finish.
        StartCoroutine(ButtonDisable(evraraImage, 3f));
        StartCoroutine(ButtonDisable(evraraImageParent, 3f));
        StartCoroutine(ButtonEnable(menuButtons[0], 3.1f));
        StartCoroutine(ButtonEnable(menuButtons[1], 3.1f));
        StartCoroutine(DisableObject(4.3f, evrara));
    }

    public void MapSelectButton()
    {
        gameModeButtons.SetActive(false);
        mapSelectButtons.SetActive(true);
        StartCoroutine(ButtonEnable(menuButtons[2], 0.3f));
        StartCoroutine(ButtonEnable(menuButtons[3], 0.5f));
        StartCoroutine(ButtonEnable(menuButtons[4], 0.7f));
        StartCoroutine(ButtonEnable(menuButtons[5], 0.9f));

    }

    public void SettingButton()
    {
        mapSelectButtons.SetActive(false);
        authorsPanel.SetActive(false);
        gameModeButtons.SetActive(true);
        StartCoroutine(ButtonEnable(menuButtons[0], 0f));
        StartCoroutine(ButtonEnable(menuButtons[1], 0f));

    }
    public void ActiveAuthors()
    {
     
        gameModeButtons.SetActive(false);
        authorsPanel.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

}
