/*
 * Controls one level scene. Each frame it reacts to screen rotation and to the back button. It
 * also handles the restart, next and solution buttons. On completion it turns the move count into
 * stars, saves the best moves and stars, and logs an analytics event. The lose flag set by
 * Map.stopAll, and the back flag set on leaving, make compleateGame do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {
    public static GameController instance;
    public SelectedRelic selectedRelic;
    public Marker marker;
    public MapLoader mapLoader;

    public bool back;

    public Transform background;
    public bool lose;

    public Canvas buttonsCanvas;

    private float lastTimeBackButton;

    public GameObject bulbButton;

    void Awake() {
        instance = this;

        // Landscape is taken from the screen shape, and the canvas scaler and camera fitting read
        // it later.
        Util.landscape = Screen.width > Screen.height;
        // Starting at -5 keeps the first back press outside the 4-second window, so it shows a
        // warning instead of leaving.
        lastTimeBackButton = -5f;
    }

    void Start() {
        // The canvas matches height in landscape (1) and width in portrait (0).
        buttonsCanvas.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = Util.landscape ? 1 : 0;
        Util.TOP_GAME_MARGIN = 0.05f * Camera.main.orthographicSize;
    }

    // Update is called once per frame
    void Update() {
        if (Util.screenChangeRotation()) {
            changeOrientation();
        }

        if (Util.clickBackButton()) {
            backButton();
        }
    }

    void changeOrientation() {
        buttonsCanvas.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = Util.landscape ? 1 : 0;
        Map.instance.updateCameraSize();
        marker.changeOrientation();
    }

    void OnDestroy() {
        instance = null;
    }

    public void goBack() {
        // Setting the time to now makes backButton see a gap of 0 seconds, so the on-screen button
        // leaves at once.
        lastTimeBackButton = Time.time;
        backButton();
    }

    public void backButton(){
        // A second press within 4 seconds leaves, as does any press while a lose or complete menu
        // is showing; map -1 goes back to the editor.
        if (Time.time - lastTimeBackButton < 4 || (LoseMenu.exists || CompleateMenu.exits)) {
            back = true;
            SceneManager.LoadScene(Util.CURRENT_MAP == -1 ? Util.SCENE.editor : Util.SCENE.menu);
        } else {
            PopupText.showText(Lang.getTraslation(Lang.LangKey.goBack), 3f);
            lastTimeBackButton = Time.time;
        }
    }

    public void restarButton() {
        back = true;
        SceneManager.LoadScene(Util.SCENE.game);
    }

    public void nextButton() {
        back = true;
        if (Util.CURRENT_MAP != -1) {
            TextAsset map = Resources.Load<TextAsset>("Maps/map" + (Util.CURRENT_MAP + 1));
            // Twelve maps to a page, maps 1 to 12 on page 0, so CURRENT_MAP/12 is the next map's page.
            int page = Util.CURRENT_MAP/12;

            // The game moves on only when the next map asset exists and its page is unlocked;
            // otherwise it returns to the menu.
            if (map != null && ! MenuPage.isLocked(page)) {
                Util.CURRENT_MAP++;
                SceneManager.LoadScene(Util.SCENE.game);
            } else {
                SceneManager.LoadScene(Util.SCENE.menu);
            }
        } else { 
            SceneManager.LoadScene(Util.SCENE.menu);
        }
    }

    public void compleateGame() {
        if (lose) {
            return;
        }
        if (back) {
            return;
        }

        bulbButton.SetActive(false);

        int stars;

        // With movements3 10 and movements2 5, a finish in 10 moves gets 3 stars, 15 gets 2 and 16
        // gets 1.
        if (marker.currentMovement <= marker.movements3) {
            stars = 3;
        } else if (marker.currentMovement <= marker.movements3 + marker.movements2) {
            stars = 2;
        } else {
            stars = 1;
        }
        Time.timeScale = 1;

        // Disabling the event manager stops any queued events from running after the level is
        // complete.
        EventManager.instance.enabled = false;

        // Replays are not recorded, so they change no best moves, stars or analytics.
        if (ModeManager.instance.mode != ModeManager.EMode.replay) {     // no registramos las resoluciones
            BestMovements.endGame(mapLoader.mapString, marker.currentMovement);

            // Below 3 stars only the star count is sent; a 3-star finish also sends the move
            // count.
            if(stars < 3) {
                string log = "EndGame_" + Util.CURRENT_MAP;     // nombre de la columna
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("stars", stars.ToString());

                Flurry.logEvent(log, parameters);
            } else {    // si ha conseguido 3 estrellas
                string log = "EndGame_" + Util.CURRENT_MAP;     // nombre de la columna
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("stars", stars.ToString());
                parameters.Add("movs", marker.currentMovement.ToString());

                Flurry.logEvent(log, parameters);
            }


            Data.setStars(Util.CURRENT_MAP, stars, true);
        }
        // A replay with hacks enabled goes straight to the menu without the completion menu.
        if(ModeManager.instance.mode ==  ModeManager.EMode.replay && Hack.hacksEnabled) {
            SceneManager.LoadScene(Util.SCENE.menu);
        } else {
            Instantiate(Resources.Load<GameObject>("Prefabs/Menu/CompleateMenu")).GetComponent<CompleateMenu>().init(stars, marker.currentMovement);
        }
    }

    public void updateBackground() {
        // On screens more than twice as tall as they are wide, the scale follows height over
        // width; otherwise it follows width over height. For example, ortho size 5 on 1080x1920
        // gives 5 * 1080/1920 * 2 = 5.625.
        if (Screen.height > Screen.width * 2) {
            float scale = Camera.main.orthographicSize * Screen.height / Screen.width / 2;
            background.localScale = new Vector3(scale, scale, scale);
        } else {
            float scale = Camera.main.orthographicSize * Screen.width / Screen.height * 2f;
            background.localScale = new Vector3(scale, scale, scale);
        }
        float markerSize = (Camera.main.orthographicSize * 2);
        // For the same screen the limit is (10 * 0.5625 * 2 - 10) / 2 * 0.99, about 0.62, so the
        // background moves by at most that much up or down.
        float scaleLimit = (Camera.main.orthographicSize * 2f * Screen.width/Screen.height * 1600 / 800 - markerSize) / 2 * 0.99f;
        background.position = new Vector3(0, Random.Range(-scaleLimit, scaleLimit), background.position.z);
        // The integer Random.Range excludes its maximum, so this picks background1 to background3.
        background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/General/background" + Random.Range(1, 3 + 1));
    }

    public void openSolutionMenu() {
        SolutionMenu.loadMenu();
    }
}
