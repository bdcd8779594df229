/*
 * Runs a step-by-step tutorial overlay. showTutor lifts a named UI element out of its screen into
 * the tutorial menu, may place a sized shine behind it, and records where the element came from.
 * closeTutor puts every recorded element back, destroys the shines and marks the step as seen in
 * PlayerPrefs. For some steps it then schedules the next one through a timed coroutine. The two
 * methods share parallel lists of moved elements, original parents and sibling indexes, so each
 * showTutor call is undone by a later closeTutor. Step texts are loaded once in Start and indexed
 * by step number minus one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// shine is the prefab cloned as a highlight behind the target; tutorBack is the backdrop
    /// switched on with every shown step.
    /// </summary>
    public GameObject shine, tutorBack;
    /// <summary>
    /// Delay in seconds before a chained step appears after closeTutor schedules it.
    /// </summary>
    public float tutorTime = 1.5f;
    private int currentTutor;
    private RectTransform viewForAction;
    /// <summary>
    /// indexes, parents and rectObjects are parallel lists: entry i holds the sibling index, the
    /// original parent and the element for the i-th moved element, which closeTutor uses to restore
    /// them.
    /// </summary>
    private List<int> indexes = new List<int>();
    private int siblingIdx;
    private Transform parent;
    private List<Transform> parents = new List<Transform>();
    private List<RectTransform> rectObjects = new List<RectTransform>();
    /// <summary>
    /// Last shine created; addObj keeps every shine of the current step, since step 2 calls
    /// showTutor twice and may create one per call.
    /// </summary>
    private GameObject addedObject;
    private List<GameObject> addObj = new List<GameObject>();
    /// <summary>
    /// Set at the end of each shown step; closeTutor only records a step as seen, and the coroutine
    /// only shows the next step, while it is true.
    /// </summary>
    public bool endTutor = false;
    private IEnumerator showTutorCor;
    public static List<string> tutorText = new List<string>();
    /// <summary>
    /// Set true when closeTutor schedules a next step and when step 2 is shown, false when steps 3,
    /// 4, 5 or 9 are shown.
    /// </summary>
    public static bool currentTutorB = false;

    // Use this for initialization
    void Start()
    {
        // Filled once here; the coroutine reads entries 1 to 4 and 8, so the list needs at least
        // nine texts.
        tutorText = GetComponent<LanguageController>().createTutorial();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// targetParent selects where targetName is searched: "rootstart" the start screen, "rootgame"
    /// the game menu, and any other value a child of the game menu that in turn holds the target.
    /// </summary>
    public void showTutor(int currentTutor, string tutorText, string targetParent, string targetName)
    {
        // A stored 1 under "tutor" plus the step number means the step was closed before; it is
        // then skipped without touching any state.
        if (PlayerPrefs.GetInt("tutor" + currentTutor).Equals(1))
        {
            return;
        }

        // Kept for closeTutor, which picks the follow-up action and the PlayerPrefs key from it.
        this.currentTutor = currentTutor;

        GetComponent<ScreenController>().tutorialMenu.SetActive(true);

        GameObject viewToMove;
        if (targetParent.Equals("rootstart"))
        {
            viewToMove = SFun.getChildGameObject(GetComponent<ScreenController>().startScreen, targetName);
        }
        else
            if (targetParent.Equals("rootgame"))
        {
            viewToMove = SFun.getChildGameObject(GetComponent<ScreenController>().gameMenu, targetName);
        }
        else
        {
            viewToMove = SFun.getChildGameObject(SFun.getChildGameObject(GetComponent<ScreenController>().gameMenu, targetParent), targetName);
        }

        //перемещение объекта на задний план
        SFun.getChildGameObject(GetComponent<ScreenController>().tutorialMenu, "tutor_text").GetComponent<Text>().text = tutorText;
        GetComponent<ScreenController>().tutorialMenu.SetActive(true);
        viewForAction = viewToMove.GetComponent<RectTransform>();
        rectObjects.Add(viewForAction);
        // The original parent and index are saved before reparenting, because SetParent places the
        // element at the end of its new parent's children.
        siblingIdx = viewForAction.GetSiblingIndex();
        indexes.Add(siblingIdx);
        parent = viewForAction.parent;
        parents.Add(parent);

        Transform tutorialMenu = GetComponent<ScreenController>().tutorialMenu.transform;

        // Moving the target into the tutorial menu draws it as part of that menu, above the menu's
        // earlier children.
        viewForAction.transform.SetParent(tutorialMenu);
        
      // Steps 10 and 11, and any target found directly in the game menu, get no shine.
      if ((currentTutor != 11 && currentTutor != 10)&&(!targetParent.Equals("rootgame")))
        {
            addedObject = Instantiate(shine, viewToMove.transform.position, Quaternion.identity);
            addedObject.transform.SetParent(tutorialMenu);// перемещение теней на задний план
            
            switch (currentTutor)
            {
                case 1:
                    // Steps 1 to 4 use a shine 1.4 times the target size, so a 200 by 100 target
                    // gets a 280 by 140 shine.
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 1.4f, SFun.getSizeGameObject(viewToMove).y * 1.4f);
                    break;
                case 2:
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 1.4f, SFun.getSizeGameObject(viewToMove).y * 1.4f);
                    break;
                case 3:
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 1.4f, SFun.getSizeGameObject(viewToMove).y * 1.4f);
                    break;
                case 4:
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 1.4f, SFun.getSizeGameObject(viewToMove).y * 1.4f);
                    break;
                case 5:
                    // Steps 5 and 6 use a narrower, taller shine: 200 by 100 becomes 100 by 120,
                    // and its anchored y is moved 20% toward zero, for example from 50 to 40.
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 0.5f, SFun.getSizeGameObject(viewToMove).y * 1.2f);
                    addedObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(addedObject.GetComponent<RectTransform>().anchoredPosition.x, addedObject.GetComponent<RectTransform>().anchoredPosition.y - addedObject.GetComponent<RectTransform>().anchoredPosition.y * 0.2f);
                    break;
                case 6:
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 0.5f, SFun.getSizeGameObject(viewToMove).y * 1.2f);
                    addedObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(addedObject.GetComponent<RectTransform>().anchoredPosition.x, addedObject.GetComponent<RectTransform>().anchoredPosition.y - addedObject.GetComponent<RectTransform>().anchoredPosition.y * 0.2f);
                    break;
                case 7:
                    // Steps 7 to 9 scale by 1.3, so 200 by 100 becomes 260 by 130.
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 1.3f, SFun.getSizeGameObject(viewToMove).y * 1.3f);
                    break;
                case 8:
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 1.3f, SFun.getSizeGameObject(viewToMove).y * 1.3f);
                    break;
                case 9:
                    addedObject.GetComponent<RectTransform>().sizeDelta = new Vector2(SFun.getSizeGameObject(viewToMove).x * 1.3f, SFun.getSizeGameObject(viewToMove).y * 1.3f);
                    break;
                case 10:
                    break;
                case 11:
                    break;
            }


            // The shine is made last sibling first, so that the target, made last sibling
            // afterwards, is drawn over it.
            addedObject.GetComponent<RectTransform>().SetAsLastSibling();
            addObj.Add(addedObject);
        }

        tutorBack.SetActive(true);
        viewForAction.SetAsLastSibling();
        endTutor = true;
    }

    public void closeTutor()
    {//перемещение обьектов обратно 
        // Only a step that was fully shown is marked; showTutor checks this key on later runs.
        if (endTutor)
            PlayerPrefs.SetInt("tutor" + currentTutor, 1);

        GetComponent<ScreenController>().tutorialMenu.SetActive(false);
        // Each moved element returns to its old parent and index in the order it was moved. Its
        // scale is reset to 1 and its offsets to zero, so its edges again match its anchors.
        for (int i = 0; i < rectObjects.Count; i++)
        {
            rectObjects[i].transform.SetParent(parents[i]);
            rectObjects[i].SetSiblingIndex(indexes[i]);
            rectObjects[i].localScale = new Vector3(1, 1, 1);
            rectObjects[i].offsetMin = new Vector2(0, 0);
            rectObjects[i].offsetMax = new Vector2(0, 0);
        }
        // Destroyed through addObj so that every shine of a step with more than one target is
        // removed.
        for (int i = 0; i < addObj.Count; i++)
        {
            if (addObj[i] != null)
            {
                Destroy(addObj[i]);
            }
        }

        // Lists are emptied so the next step starts with no elements to restore.
        rectObjects.Clear();
        indexes.Clear();
        parents.Clear();
        addObj.Clear();

        if (addedObject != null)
            Destroy(addedObject);


        // Steps 1 to 4 schedule the next step after tutorTime seconds, steps 6 and 7 start the
        // train moving, and step 8 schedules step 9.
        switch (currentTutor)
        {
            case 1:
                if (endTutor)
                {
                    StartCoroutine(showTutor(tutorTime, 2));
                    currentTutorB = true;
                }
                break;
            case 2:
                if (endTutor)
                {
                    // Before step 3 appears, the money counter is reloaded from the saved
                    // "allmoney" value and the passenger counter from MainController's static
                    // count.
                    GetComponent<MainController>().countMoney.number = PlayerPrefs.GetInt("allmoney");
                    GetComponent<MainController>().countPassTrain.number = MainController.countpasstrain;
                    StartCoroutine(showTutor(tutorTime, 3));
                    currentTutorB = true;
                }
                break;
            case 3:
                if (endTutor)
                {
                    StartCoroutine(showTutor(tutorTime, 4));
                    currentTutorB = true;
                }
                break;
            case 4:
                if (endTutor)
                {
                    StartCoroutine(showTutor(tutorTime, 5));
                    currentTutorB = true;
                }
                break;
            case 5:

                break;
            case 6:
                GetComponent<MainController>().startTrainMotion();
                break;
            case 7:
                GetComponent<MainController>().startTrainMotion();
                break;
            case 8:
                if (endTutor)
                {
                    StartCoroutine(showTutor(tutorTime, 8));
                    currentTutorB = true;
                }
                break;
            case 9:

                break;
            case 10:
                break;
        }
    }



    /// <summary>
    /// Waits tutorTime seconds, then shows the given step unless endTutor became false meanwhile.
    /// Each target sits in the cabin panel named "cabin" plus the chosen train, and each case
    /// enables or disables the tutorial menu's Button.
    /// </summary>
    IEnumerator showTutor(float time, int tutorNum)
    {
        yield return new WaitForSeconds(time);
        if (endTutor)
        {
            switch (tutorNum)
            {
                case 2:
                    // Step 2 lifts two targets, the cabin display and the game menu display, into
                    // the same overlay, and one closeTutor restores both. Only this step enables
                    // the menu Button.
                    GetComponent<TutorialController>().showTutor(2, tutorText[1], "cabin" + MainController.choose, "display_c");
                    GetComponent<TutorialController>().showTutor(2, tutorText[1], "rootgame", "display");
                    GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = true;
                    currentTutorB = true;
                    break;
                case 3:

                    GetComponent<TutorialController>().showTutor(3, tutorText[2], "cabin" + MainController.choose, "doors");
                    GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = false;
                    currentTutorB = false;
                    break;
                case 4:
                    GetComponent<TutorialController>().showTutor(4, tutorText[3], "cabin" + MainController.choose, "beep");
                    GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = false;
                    currentTutorB = false;
                    break;
                case 5:
                    GetComponent<TutorialController>().showTutor(5, tutorText[4], "cabin" + MainController.choose, "speed_slider");
                    GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = false;
                    currentTutorB = false;
                    break;
                case 8:
                    // Scheduled under 8 but shows step 9, whose close has no follow-up.
                    GetComponent<TutorialController>().showTutor(9, tutorText[8], "cabin" + MainController.choose, "setprefs");
                    GetComponent<ScreenController>().tutorialMenu.GetComponent<Button>().enabled = false;
                    currentTutorB = false;
                    break;
            }
        }
    }
}
