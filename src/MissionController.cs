/*
 * Tracks a numbered series of missions and stores each one's progress as JSON in PlayerPrefs under
 * "mission" plus its number. Start loads the mission texts, converts older integer progress keys
 * into that JSON form and fills in any missing entries, and then checkMission makes the first
 * uncompleted mission the current one and refreshes the icons and counters. Gameplay code reports
 * progress through startMission, which counts only for the current mission. Reaching a limit marks
 * the mission complete and shows the completion dialog, and missionCompletedHide and
 * missionNextHide chain the dialogs and restart the train.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionController: MonoBehaviour
{
	/// <summary>
	/// Both lists are filled in Start and read by mission number minus one, so they need at least
	/// missionCount entries.
	/// </summary>
	public static List<string> missionArray = new List<string>();
	public static List<string> missionNumArray = new List<string>();

	public bool debugMode;

	/// <summary>
	/// Target value for each mission, at index mission minus one; its length sets how many missions
	/// exist.
	/// </summary>
	public List<int> missionLimits = new List<int>();
	Text missionText;
	int missionCount;
	/// <summary>
	/// Index 0 is the sprite for a stored mission, 2 for a completed one and 1 for the current one,
	/// so at least three sprites are needed.
	/// </summary>
	public List<Sprite> iconMission = new List<Sprite>();
	Vector3 targetPos;
	/// <summary>
	/// Serialized with JsonUtility; a tempvalue of -1 means no distance baseline has been recorded
	/// yet.
	/// </summary>
	public class Mission
	{
		public bool completed;
		public int value;
		public int tempvalue = -1;
	}
	/// <summary>
	/// One-based, and set by checkMission; startMission ignores progress for any other mission.
	/// </summary>
	int currentMission = 1;

	void Start () {
		missionArray = GetComponent<LanguageController>().createMissions();
		missionNumArray = GetComponent<LanguageController>().createMissionNum();
		missionText = SFun.getChildGameObject(GetComponent<ScreenController> ().gameMenu, "mission_text_current").GetComponent<Text> ();
		missionCount = missionLimits.Count;
		// missionCount is read before clearing, so debug mode keeps the same number of missions
		// but makes every limit 1, and the first progress report completes a mission.
		if (debugMode) {
			missionLimits.Clear ();
			for (int i = 0; i < missionCount; i++) {
				missionLimits.Add (1);
			}
		}
		for (int i = 1; i <= missionCount; i++)
		{
			SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu, "mission_num"+i).GetComponent<Text>().text = i+".";
		}
		// Migration runs first, and its fixMission call ends in checkMission, so the UI is built
		// from the converted data.
		migrationMissions();
	}

	void Update () {
		
	}
	/// <summary>
	/// Each old nonzero key becomes a Mission JSON, often under a different number (for example
	/// "mission3km" becomes "mission2"), and most source keys are then deleted. The flags for 3, 8
	/// and 11 are read up front because later blocks here write strings to those same keys.
	/// </summary>
	void migrationMissions() {
		int mission3Done = PlayerPrefs.GetInt ("mission3");
		int mission8Done = PlayerPrefs.GetInt ("mission8");
		int mission11Done = PlayerPrefs.GetInt ("mission11");
		if (PlayerPrefs.GetInt ("mission1station") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission1station");
			if (PlayerPrefs.GetInt ("mission1") != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission1", dataAsJson);
			PlayerPrefs.DeleteKey ("mission1station");


		}
		if (PlayerPrefs.GetInt ("mission2pass") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission2pass");
			if (PlayerPrefs.GetInt ("mission2") != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission3", dataAsJson);
			PlayerPrefs.DeleteKey ("mission2pass");


		}
		if (PlayerPrefs.GetInt ("mission3km") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission3km");
			// Carries the old odometer baseline, so the distance mission keeps counting from the
			// same start.
			p.tempvalue = PlayerPrefs.GetInt ("mission3countkm");
			if (mission3Done != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission2", dataAsJson);
			PlayerPrefs.DeleteKey ("mission3km");


		}
		if (PlayerPrefs.GetInt ("mission4") != 0) {
			Mission p = new Mission ();
			// The old flag holds no progress value, so a fixed value is stored and the mission is
			// marked done.
			p.value = 150;
			p.completed = true;

			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission8", dataAsJson);


		}
		if (PlayerPrefs.GetInt ("mission6beep") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission6beep");
			if (PlayerPrefs.GetInt ("mission6") != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission5", dataAsJson);
			PlayerPrefs.DeleteKey ("mission6beep");


		}
		if (PlayerPrefs.GetInt ("mission7stop") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission7stop");
			if (PlayerPrefs.GetInt ("mission7") != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission7", dataAsJson);
			PlayerPrefs.DeleteKey ("mission7stop");


		}
		if (PlayerPrefs.GetInt ("mission8st") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission8st");
			if (mission8Done != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission12", dataAsJson);
			PlayerPrefs.DeleteKey ("mission8st");


		}
		if (PlayerPrefs.GetInt ("mission9pass") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission9pass");
			if (PlayerPrefs.GetInt ("mission9") != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission16", dataAsJson);
			PlayerPrefs.DeleteKey ("mission9pass");


		}
		if (PlayerPrefs.GetInt ("mission10") != 0) {
			Mission p = new Mission ();
			p.value = 1;
			p.completed = true;

			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission11", dataAsJson);


		}
		if (PlayerPrefs.GetInt ("mission11km") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission11km");
			p.tempvalue = PlayerPrefs.GetInt ("mission11countkm");
			if (mission11Done != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission18", dataAsJson);
			PlayerPrefs.DeleteKey ("mission11km");


		}
		if (PlayerPrefs.GetInt ("mission13station") != 0) {
			Mission p = new Mission ();
			p.value = PlayerPrefs.GetInt ("mission13station");
			if (PlayerPrefs.GetInt ("mission13") != 0) {
				p.completed = true;
			}
			string dataAsJson = JsonUtility.ToJson (p);
			PlayerPrefs.SetString ("mission19", dataAsJson);
			PlayerPrefs.DeleteKey ("mission13station");


		}
		// A fixnum of 0 forces nothing complete; the call only creates the missing entries.
		fixMission (0);
	}
	/// <summary>
	/// Writes a fresh Mission for every number with no stored string; numbers up to fixnum start
	/// completed. For example, with fixnum 3 and an empty store, missions 1 to 3 are done and the
	/// rest are open with tempvalue -1.
	/// </summary>
	void fixMission(int fixnum) {
		for (int i = 1; i <= missionCount; i++) {
			string json = PlayerPrefs.GetString ("mission" + i);
			if (json.Equals (string.Empty)) {
				Mission p = new Mission ();
				if (i <= fixnum) {
					p.completed = true;
				}
				string dataAsJson = JsonUtility.ToJson (p);
				PlayerPrefs.SetString ("mission" + i, dataAsJson);
			}
		}
		checkMission ();
	}
	public void startMission(int mission, int missionValue) {
		if (mission != currentMission) {
			return;
		}
		string json = PlayerPrefs.GetString ("mission" + mission);
		Mission p;
		if (!json.Equals (string.Empty)) {
			p = JsonUtility.FromJson<Mission> (json);
		} else {
			p = new Mission ();
		}
		// For these missions, a value under the limit only updates the text and returns without
		// saving, so nothing accumulates. With a limit of 5, a value of 3 shows "3/5" and stores
		// nothing, while a value of 5 falls through and is added.
		if (mission == 4 && !p.completed || mission == 9 && !p.completed || mission == 10 && !p.completed || mission == 13 && !p.completed || mission == 15 && !p.completed || mission == 17 && !p.completed || mission == 20 && !p.completed ) {
			if (missionValue < missionLimits [mission - 1]) {
				missionText.text = LanguageController.curMissionsS [LanguageController.langNum] + " " + mission + ": " + missionValue + "/" + missionLimits [mission - 1];
				return;
			}
		}
		// A completed mission is never counted again.
		if (p.completed) {
			return;
		}
		// Distance missions record "countkm" as their baseline on the first report only.
		if (mission == 2 || mission == 18) {
			if (p.tempvalue == -1) {
				p.tempvalue = PlayerPrefs.GetInt ("countkm");
			}
		}
		// Distance is measured from the baseline: with a baseline of 120 and a report of 135, the
		// value becomes 15. Other missions add each report to the total.
		if (mission == 2 || mission == 18) {
			p.value = missionValue - p.tempvalue;
		} else {
			p.value += missionValue;
		}
		missionText.text = LanguageController.curMissionsS [LanguageController.langNum] + " " + mission + ": " + p.value + "/" + missionLimits [mission - 1];
		// completed is set before the JSON is written below, so the saved entry keeps the
		// completed state.
		if (p.value >= missionLimits [mission - 1]) {
			p.completed = true;
			setMissionComplete (mission);
		}
		string dataAsJson = JsonUtility.ToJson (p);
		PlayerPrefs.SetString ("mission" + mission, dataAsJson);
	}
	/// <summary>
	/// The first pass counts completed entries and resets their icons. The second pass marks the
	/// first stored, uncompleted mission as current.
	/// </summary>
	public void checkMission() {
		int completedCount = 0;
		for (int i = 1; i <= missionCount; i++) {
			string json = PlayerPrefs.GetString ("mission" + i);
			if (!json.Equals (string.Empty)) {
				Mission p = JsonUtility.FromJson<Mission> (json);
				SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu, "mission"+i).GetComponent<Image>().sprite = iconMission[0];
				if (p.completed) {
					SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu, "mission"+i).GetComponent<Image>().sprite = iconMission[2];
					completedCount++;
				}
			}
		}
		SFun.getChildGameObject(GetComponent<ScreenController>().gameMenu, "mission_text").GetComponent<Text>().text = LanguageController.missionsS[LanguageController.langNum] + " " + completedCount + "/" + missionCount;

		// If every mission is completed, the loop never assigns, so the current mission falls back
		// to 1 and the progress text is left as it was.
		int currentMissionTempNum = 1;
		Mission currentMissionTemp = null;
		for (int i = 1; i <= missionCount; i++) {
			string json = PlayerPrefs.GetString ("mission" + i);
			if (!json.Equals (string.Empty)) {
				Mission p = JsonUtility.FromJson<Mission> (json);
				if (!p.completed) {
					currentMissionTempNum = i;
					currentMissionTemp = p;
					SFun.getChildGameObject(GetComponent<ScreenController>().missionMenu, "mission"+i).GetComponent<Image>().sprite = iconMission[1];
					break;
				}
			}
		}
		currentMission = currentMissionTempNum;
		if (currentMissionTemp != null) {
			missionText.text = LanguageController.curMissionsS [LanguageController.langNum] + " " + currentMission + ": " + currentMissionTemp.value + "/" + missionLimits [currentMissionTempNum - 1];
		}
		// Prepares the text for the next-mission dialog that missionCompletedHide may show.
		SFun.getChildGameObject(GetComponent<ScreenController>().missionNext, "missionnext").GetComponent<Text>().text = missionNumArray[currentMission-1]+"\n"+missionArray[currentMission-1];
	}
	void setMissionComplete(int missionNum) {
		// Only missions before the last one open the completion screen and stop the train; the
		// last one just plays the sound.
		if (missionNum < missionCount) {
			GetComponent<ScreenController> ().showScreen (Enums.ScreenState.MissionComplete);
			SFun.getChildGameObject(GetComponent<ScreenController>().missionComplete, "missionnum").GetComponent<Text>().text = missionNumArray[missionNum-1] + LanguageController.missionCompletedS[LanguageController.langNum];
			GetComponent<MainController> ().stopTrainMotion ();

		}

		// Checking isPlaying keeps the sound from restarting if it is already playing.
		if (!GetComponent<MainController>().endS.isPlaying) {
			GetComponent<MainController>().endS.Play ();
		}
		checkMission ();
	}	
	/// <summary>
	/// When the last mission is not yet complete, the next-mission screen is shown and
	/// missionNextHide later restarts the train; otherwise the train starts moving again right
	/// away.
	/// </summary>
	public void missionCompletedHide() {
		GetComponent<ScreenController>().missionComplete.SetActive (false);
		string json = PlayerPrefs.GetString ("mission" + missionCount);
		Mission p = null;
		if (!json.Equals (string.Empty)) {
			p = JsonUtility.FromJson<Mission> (json);
		} 
		if (p == null || !p.completed) {
			GetComponent<ScreenController> ().showScreen (Enums.ScreenState.MissionNext);
		} else {
			GetComponent<MainController> ().startTrainMotion ();
		}
		checkMission ();
	}
	public void missionNextHide() {
		GetComponent<ScreenController>().missionNext.SetActive (false);
		GetComponent<MainController> ().startTrainMotion ();
	}
	/// <summary>
	/// The box state is set before showBox is called, and the train stops while the current
	/// mission's text is shown.
	/// </summary>
	public void showMission() {
		ScreenController.showBoxState = Enums.ShowBox.ShowMission;
		GetComponent<MainController>().stopTrainMotion();
		GetComponent<ScreenController>().showBox(missionNumArray[currentMission-1] + "\n" + missionArray[currentMission-1] + ".",false,false,true,false);
	}
}
