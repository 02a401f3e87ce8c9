/*
 * Drives a demo control panel for the environment system. On start it finds the object tagged
 * "EnvGat" and turns off that object's own EnvG_GUI. It then shows a draggable IMGUI window where
 * the user picks a start hour, a season, and a current and a forecast weather. In the debug state
 * the window can write those choices to an EGStartSettings XML file through STL_FileManager,
 * replacing any existing file. Each frame, Update lets the Z key start the weather system when god
 * mode is off, and keeps the attached AudioSource playing or stopped to match audioOn. The window
 * can also load another scene, hide itself, or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// With this attribute Awake, Update and OnGUI also run in the editor, so the audio block in Update
/// checks Application.isPlaying before touching the AudioSource.
/// </summary>
[ExecuteInEditMode]
public class DemoManager : MonoBehaviour

{

    /// <summary>
    /// debug turns on the Debug.Log messages and the XML generation row in the window; build hides
    /// both.
    /// </summary>
    public enum DemoStates { debug, build };

    /// <summary>
    /// Stays null when no object tagged "EnvGat" exists, and Update then ignores the Z key.
    /// </summary>
    private EnvironmentGator accessEG;
    private Texture2D stlIco;




    public DemoStates demoState;

    List<GameObject> sceneObjects = new List<GameObject>();

    private bool showInterface;

    string[] Seasons;
    /// <summary>
    /// Index into Seasons. It starts at 0, so "summer" is chosen until the user clicks another
    /// cell.
    /// </summary>
    int selectSeasonGridInt;
    /// <summary>
    /// Slider value from 0 to 24, truncated to an int for both the label and the XML, so 13.9 is
    /// shown and saved as "13".
    /// </summary>
    float startHour = 12f;

    /// <summary>
    /// Chooses which of the two weather indices the single weather grid edits. The index that is
    /// not shown keeps its last value.
    /// </summary>
    bool currentOrForecast = true;
    string[] WeatherTypes;
    int selectedCurrentWexType;
    int selectedForecastWexType;


    // Gui
    public Rect windowRect;
    private Vector2 windowSize;

    private AudioSource audioOut;

    public bool audioOn;



    /// <summary>
    /// Build index passed to Application.LoadLevelAsync by the "Load Level" button.
    /// </summary>
    public int LevelToLoad = 1;



    void Awake()
    {
        // The "as" cast leaves stlIco null if the resource is missing or is not a Texture2D.
        stlIco = Resources.Load("stlIco") as Texture2D;

        // The AudioSource is optional. Without one, audioOut stays null and Update skips all audio
        // handling.
        if (transform.GetComponent<AudioSource>())
        {
            audioOut = transform.GetComponent<AudioSource>();
        }
        else
        {
            if(demoState == DemoStates.debug){
                Debug.Log("Warning: DemoManager.cs. No audioSource component found!");
            }
        }


    }

    void Start()
    {

        if (GameObject.FindGameObjectWithTag("EnvGat"))
        {
            accessEG = GameObject.FindGameObjectWithTag("EnvGat").transform.GetComponent<EnvironmentGator>();
            // Assumes EnvG_GUI sits on the same object as EnvironmentGator. It is switched off so
            // only this panel is drawn.
            accessEG.GetComponent<EnvG_GUI>().IsGuiOn = false;


        }
        else
        {
            if (demoState == DemoStates.debug)
            {
                Debug.Log("EG not found!");
            }
            accessEG = null;
        }



        windowSize = new Vector2(260, 480);
        // Centers the 260 x 480 window roughly on screen. For example, on 1920 x 1080 its top-left
        // corner lands at (825, 300).
        windowRect = new Rect(Screen.width / 2 - 135, Screen.height / 2 - 240, windowSize.x, windowSize.y);
        // These strings are both the button labels and the exact values written into the XML file.
        Seasons = new string[] { "summer", "autumn", "winter", "spring" };
        WeatherTypes = new string[] { "clear", "partlycloudy", "overcast", "lightrain", "heavyrain", "lightsnow", "heavysnow" };


        if (demoState == DemoStates.debug)
        {
            Debug.Log("DemoManager.cs State : Debug");
        }


    }

    void Update()
    {

        if (accessEG != null)
        {
            // GetKeyUp is true only in the frame the key is released, so one press starts the
            // weather system once.
            if (!accessEG.GodModeOn && Input.GetKeyUp(KeyCode.Z))
            {

                accessEG.StartWCS();

            }
        }



        // When audioOn is true, a stopped source is started and a playing one is held at full
        // volume. When audioOn is false, Stop is called every frame.
        if (Application.isPlaying && audioOut != null)
        {
            if (audioOn && !audioOut.isPlaying)
            {
                audioOut.Play();
            }
            else if (audioOn && audioOut.isPlaying)
            {
                audioOut.volume = 1f;
            }
            else
            {
                audioOut.Stop();
            }
        }




    }

    void OnGUI()
    {


        // While collapsed, only a centered "Interface" button is drawn. The second check runs in
        // the same pass, so a click opens the window in that same OnGUI call.
        if (!showInterface)
        {
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 50, Screen.height / 2, 100, 50));
            if (GUILayout.Button("Interface"))
                showInterface = true;
            GUILayout.EndArea();
        }

        if (showInterface)
        {
            // The returned rect is stored back so a dragged position carries into the next frame.
            // doWindow draws the window contents.
            windowRect = GUI.Window(0, windowRect, doWindow, "Environment Gator " + EnvironmentGator.VersionNumber + " Demo. ");

        }


    }


    void doWindow(int id)
    {
        GUILayout.Space(8);

        GUILayout.BeginVertical("Box");
        GUILayout.Label("Start Time");

        GUILayout.BeginHorizontal();
        startHour = GUILayout.HorizontalSlider(startHour, 0.0f, 24.0f);


        GUILayout.Label("h" + ((int)startHour).ToString());
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();




        GUILayout.BeginVertical("Box");
        GUILayout.Label("Season");
        // Two columns, so the four seasons form a 2 x 2 grid. The same layout puts the seven
        // weather types into four rows.
        selectSeasonGridInt = GUILayout.SelectionGrid(selectSeasonGridInt, Seasons, 2);



        GUILayout.EndVertical();




        GUILayout.BeginVertical("Box");

        GUILayout.BeginVertical("Box");
        GUILayout.Label("Weather Selection");
        GUILayout.BeginVertical();
        if (GUILayout.Button("Start Weather"))
        {
            currentOrForecast = true;
        }
        if (GUILayout.Button("Forecast"))
        {

            currentOrForecast = false;
        }
        GUILayout.EndVertical();
        GUILayout.EndVertical();

        GUILayout.BeginHorizontal("Box");

        if (currentOrForecast == true)
        {
            selectedCurrentWexType = GUILayout.SelectionGrid(selectedCurrentWexType, WeatherTypes, 2);

        }
        else
        {

            selectedForecastWexType = GUILayout.SelectionGrid(selectedForecastWexType, WeatherTypes, 2);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();





        if (demoState == DemoStates.debug)
        {
            GUILayout.BeginHorizontal("Box");
            GUILayout.Label("Generate XML file");

            if (GUILayout.Button("Generate"))
            {


                // In the editor the file manager is initialized with false and the project folder
                // EnvironmentGator/Resources/Xml; in a built player it gets true and an empty
                // folder.
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                {
                    STL_FileManager.Instance.Initialize(false, "EnvironmentGator/Resources/Xml");
                }
                else
                {
                    STL_FileManager.Instance.Initialize(true, string.Empty);
                }


                if (STL_FileManager.Instance.CheckFile("EGStartSettings.xml") == false)
                {
                    // The five names line up with the five values by position, and the group
                    // counts 2 and 3 add up to those five. The last value, "dyn", is fixed.
                    STL_FileManager.Instance.CreateXMLFile(string.Empty, "EGStartSettings", "xml", STL_FileManager.Instance.BuildXMLData("EGStartSettings", new string[] { "TimeSettings", "WeatherSettings" }, new int[] { 2, 3 }, new string[] { "startAt", "season", "currentWeather", "forecastWeather", "wexType" }, new string[] { ((int) startHour).ToString(), Seasons[selectSeasonGridInt], WeatherTypes[selectedCurrentWexType], WeatherTypes[selectedForecastWexType], "dyn" }));

                }
                else
                {
                    if (demoState == DemoStates.debug)
                    {
                        Debug.Log("File already exist! Delete and Replace.");
                    }

                    // An existing file is deleted first, then recreated with the same data as the
                    // branch above.
                    STL_FileManager.Instance.DeleteFile("EGStartSettings.xml");
                    STL_FileManager.Instance.CreateXMLFile(string.Empty, "EGStartSettings", "xml", STL_FileManager.Instance.BuildXMLData("EGStartSettings", new string[] { "TimeSettings", "WeatherSettings" }, new int[] { 2, 3 }, new string[] { "startAt", "season", "currentWeather", "forecastWeather", "wexType" }, new string[] { ((int) startHour).ToString(), Seasons[selectSeasonGridInt], WeatherTypes[selectedCurrentWexType], WeatherTypes[selectedForecastWexType], "dyn" }));

                }
            }

            GUILayout.EndHorizontal();

        }

      
        GUILayout.BeginVertical("Box");
        if (GUILayout.Button("Load Level"))
        {
            // Starts loading the scene with build index LevelToLoad in the background.
            Application.LoadLevelAsync(LevelToLoad);

        }

        GUILayout.EndVertical();


        GUILayout.BeginVertical("Box");

        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Hide"))
        {
            showInterface = false;

        }

        if (GUILayout.Button("Quit"))
        {
            Application.Quit();

        }


        GUILayout.EndHorizontal();

        GUILayout.Space(2);

        GUILayout.BeginHorizontal();

        GUILayout.Label(" www.dalvodor.example @2014");
        if (GUILayout.Button(stlIco, GUILayout.Width(40), GUILayout.Height(40)))
        {
            Application.OpenURL("http://www.dalvodor.example/");

        }

        GUILayout.EndHorizontal();


        GUILayout.EndVertical();



        // Called last with no rect, so the whole window works as a drag handle and the buttons
        // above still get their clicks first.
        GUI.DragWindow();
    }


}
