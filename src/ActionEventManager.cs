/*
 * Runs the key-sequence attack against the registered ActionEvents. Each frame it makes sure a
 * target is selected, compares the pressed direction with that target's sequence and records a hit
 * or a miss per step. When every step matches, it sends "Defeated" to the target. keySequenz,
 * hitSucess and attackPos are shared progress that selectNewTarget and the Start button reset and
 * OnGUI draws. A miss locks input until Start is pressed, and removeEvent clears the selection so
 * the next Update picks index 0.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class ActionEventManager : MonoBehaviour {
    private int attackPos;
    /// <summary>
    /// One value per step: 0 pending, 1 hit, 2 missed. It is also the second index into arrows.
    /// </summary>
    private int[] hitSucess;
    private int[] keySequenz;
    private int selectedID;
    private bool isLocked;
    private bool isSelected;
    private bool isFinished;
    public AudioClip up;
    public AudioClip down;
    public AudioClip left;
    public AudioClip right;
    public AudioClip success;
    public AudioClip fail;
    private List<ActionEvent> actionObjects;
    private Font spaceFont;
    private Texture[][] arrows;
    private GUIStyle attackStyle;
    /// <summary>
    /// GUI scale against a 1920x1080 layout, so 1280x720 gives about (0.667, 0.667, 1). It is
    /// computed once in Awake, so a later resolution change is not picked up.
    /// </summary>
    private Vector3 GUIsF;

    void Awake() {
        attackPos = 0;
        actionObjects = new List<ActionEvent>();
        loadTextures();
        GUIsF = new Vector3(Screen.width / 1920.0f, Screen.height / 1080.0f, 1f);
        spaceFont = (Font)Resources.Load("Fonts/space");
        attackStyle = new GUIStyle();
        attackStyle.fontSize = 60;
        attackStyle.font = spaceFont;
        attackStyle.normal.textColor = Color.white;
    }

    void Update() {
        // While paused or reversing, everything here is skipped, including target switching and
        // the Start reset.
        if (GameData.Instance.isTimeReverse || GameData.Instance.isPaused) {
            return;
        }
        if (actionObjects.Count > 0) {
            //auto select a new target if there is none
            if (!isSelected) {
                selectNewTarget(0);
            }
            //check key inputs (reset attack instead)
            if (isSelected && !isLocked && !isFinished) {
                //0 up, 1, down, 2 left, 3 right
                int input = -1;
                if (Input.GetButtonDown("Up")) {
                    input = 0;
                    audio.PlayOneShot(up);
                }else if (Input.GetButtonDown("Down")) {
                    input = 1;
                    audio.PlayOneShot(down);
                }else if (Input.GetButtonDown("Left")) {
                    input = 2;
                    audio.PlayOneShot(left);
                }else if (Input.GetButtonDown("Right")) {
                    input = 3;
                    audio.PlayOneShot(right);
                }
                //if an input was made. 
                if (input >= 0) {
                    // Input is only read while not locked or finished, which keeps attackPos
                    // inside the sequence. A miss sets isLocked, and the last correct step sets
                    // isFinished, before attackPos moves past the end.
                    if (input == keySequenz[attackPos]) {
                        hitSucess[attackPos] = 1;
                        //finished sequenz
                        if (attackPos == keySequenz.Length - 1) {
                            isFinished = true;
                            audio.PlayOneShot(success);
                        }
                    }else {
                        hitSucess[attackPos] = 2;
                        isLocked = true;
                        audio.PlayOneShot(fail);
                    }
                    attackPos++;
                }
            }
            // Unlocks input and restarts the current target at step 0, whether the last attempt
            // missed or not.
            if (Input.GetButtonDown("Start")) {
                isLocked = false;
                hitSucess = new int[keySequenz.Length];
                attackPos = 0;
            }
            //select new target if LB or RB is pressed
            if (Input.GetButtonDown("TargetLeft")) {
                // Adding Count before the modulo keeps the index non-negative: with 3 targets and
                // selectedID 0 it gives (0 - 1 + 3) % 3 = 2.
                int newID = (selectedID - 1 + actionObjects.Count) % actionObjects.Count;
                selectNewTarget(newID);
            }else if (Input.GetButtonDown("TargetRight")) {
                int newID = (selectedID + 1) % actionObjects.Count;
                selectNewTarget(newID);
            }
        }
        //send kill message to enemy if the full key sequenz is done correctly.
        if (isFinished) {
            //defeat enemy
            actionObjects[selectedID].gameObject.SendMessage("Defeated", SendMessageOptions.DontRequireReceiver);
            // Cleared in the same frame so "Defeated" is sent once per completed sequence.
            isFinished = false;
        }
    }

    //sets isSelected to false if the object is destroyed
    public void removeEvent(ActionEvent aEvent) {
        actionObjects.Remove(aEvent);
        // Whichever event was removed, the next Update reselects starting from index 0.
        isSelected = false;
    }

    void OnGUI() {
        // Scales the fixed coordinates used below so they fit the actual screen.
        GUI.matrix = Matrix4x4.TRS(new Vector3(GUIsF.x, GUIsF.y, 0), Quaternion.identity, GUIsF);
        if (isSelected && !GameData.Instance.isGameOver) {
            GUI.Label(new Rect(20, 100, 330, 50), "Attack: ", attackStyle);
            //draw the arrows in the middle
            for (int i = 0; i < keySequenz.Length; i++) {
                //keysequenz for direction, 0 to be done, 1 for pressed successfully, 2 for missed
                GUI.DrawTexture(new Rect(360 + 100 * i, 100, 64, 64), arrows[keySequenz[i]][hitSucess[i]]);
            }
        }
    }

    private void selectNewTarget(int ID) {
        //make old target transparent
        if (selectedID >= actionObjects.Count) {
            selectedID = 0;
        }else {
            actionObjects[selectedID].select(false);
        }
        //make new target opaque
        selectedID = ID;
        actionObjects[selectedID].select(true);
        isSelected = true;
        // Uses the event's own array, while hitSucess is newly created, so switching targets
        // always restarts progress.
        keySequenz = actionObjects[selectedID].getKeySequenz();
        hitSucess = new int[keySequenz.Length];
        attackPos = 0;
    }

    public void addActionEvent(ActionEvent newEvent) {
        actionObjects.Add(newEvent);
    }

    //loads in textures for the keysequenz
    private void loadTextures() {
        arrows = new Texture[4][];
        for (int i = 0; i < arrows.Length; i++) {
            arrows[i] = new Texture[3];
            for (int j = 0; j < arrows[i].Length; j++) {
                // Files are named direction_state, so "Textures/Arrow/2_1" is the left arrow drawn
                // after a hit.
                arrows[i][j] = (Texture)Resources.Load("Textures/Arrow/" + i + "_" + j);
            }
        }
    }
}
