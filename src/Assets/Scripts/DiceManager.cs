/*
 * Owns the set of dice on the board, keeps that set in PlayerPrefs, and runs a roll from start to
 * finish. Init builds the dice through LoadDice, which calls AddDie once for each saved entry.
 * ShakeDie puts every unlocked die into a shaking state, and each call to ThrowDice releases one
 * random shaking die. Once none are left shaking, Update waits until every enabled die shows a
 * value or is locked. CheckForExploders then either starts the explode shake or calls FinalizeDice
 * to add up the total. StartEdit and StartNewEdit open a die selector, and EndEdit, CancelEdit and
 * RemoveDie save the set and rebuild it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DiceManager : MonoBehaviour {


	public GameObject ExploderObject;
	
	public GameObject guiObject;
	GUIStuff guiControl;

    public GameObject GameDieObject;
    public GameObject DiePreviewObject;
    public GameObject D4SelectorObject;
    public GameObject D6DSelectorObject;
    public GameObject D6NSelectorObject;
    public GameObject D8SelectorObject;
    public GameObject D10_0SelectorObject;
    public GameObject D10_1SelectorObject;
    public GameObject D10_90SelectorObject;
    public GameObject D10_100SelectorObject;
    public GameObject D12SelectorObject;
    public GameObject D20SelectorObject;
    public GameObject ConSelectorObject;
    public bool SelectorActive = false;

    ShakerMover shaker;

    Vector3 _createDiePosition = Vector3.zero;
    Vector3 _throwSpawn = Vector3.zero;
    Vector3 _throwDirection = Vector3.zero;

    public Vector3 PreviewObjectsPosition;
    public float PreviewObjectsSpacing;

    public Rect PreviewsBox;

    /// <summary>
    /// Holds the die type string for each entry in Dice at the same index; SaveDieLoad pairs
    /// _loadedDice[i] with Dice[i], so both lists must be added to and removed from together.
    /// </summary>
    List<string> _loadedDice;
    List<DieManager> Dice;

    /// <summary>
    /// Set by ThrowDice once no die is still shaking; Update then polls the dice each frame until
    /// the roll settles.
    /// </summary>
    bool watchDice = false;


    //results
    List<int> _rollValues;
    int _lastRollTotal = 0;
    int _numRolls = 0;

    GameObject _previewsParent;
    GameObject _throwingDiceParent;

    DieManager dieScript;

    public bool Ready = false;

    public string SelectedDie = string.Empty;
    public string NewSelectedDie = string.Empty;
    public int SelectedDieID = -1;

    public bool HighlightedDieEnabled = false;
    public int HighlightedDieIndex = -1;
    public string HighlightedDieType = string.Empty;
    public bool HighlightedDieLocked = false;
    public bool HighlightedDieExplodes = false;
    public int HighlightedDieModifier = 0;

	public string editMode = "New";

    public GameObject currentSelector;
	
	
	bool adsShown=false;
	
	bool AnalyticsSent = false;

    /// <summary>
    /// Fetched lazily from the main camera in Update; the highlight methods skip camera moves while
    /// it is still null.
    /// </summary>
    ClickScript camController;

    // Audio
    AudioSource completeAudio;
    public AudioClip CompleteSound;

    // Sound & Vibration
    float explodeShakeTime = 2.0f;
    /// <summary>
    /// Counts up to explodeShakeTime (2 s) after an explosion, then Update stops the shaker.
    /// </summary>
    float explodeShakerTimer = 0.0f;
    bool explodeRunning = false;

    /// <summary>
    /// Sum of modifier values added through AddModValue; it is reset to 0 by ShakeDie and shown in
    /// the GUI, but it is not added to _lastRollTotal.
    /// </summary>
    int _modValue = 0;

	// Use this for initialization
	void Start () {
        guiControl = guiObject.GetComponent<GUIStuff>();
		
        Dice = new List<DieManager>();

        // RemoveDie and EndEdit find these parents again by the names given here, so renaming them
        // breaks both.
        _previewsParent = new GameObject();
        _previewsParent.transform.parent = this.gameObject.transform;
        _previewsParent.name = "PreviewObjects";

        _throwingDiceParent = new GameObject();
        _throwingDiceParent.transform.parent = this.gameObject.transform;
        _throwingDiceParent.name = "GameDiceObjects";

        _modValue = 0;

        completeAudio = gameObject.AddComponent <AudioSource>();
        completeAudio.clip = CompleteSound;
        completeAudio.loop = false;
        completeAudio.volume = 0.2f;

        // Set last so that callers can wait for the dice list, the parents and the audio source to
        // exist.
        Ready = true;
    }


    public void Init(Vector3 dieSpawnPosition, Vector3 throwDirection)
    {
        _throwSpawn = dieSpawnPosition;
        _throwDirection = throwDirection;

        LoadDice();
        SetTheme();
    }

    public void SetHighlightedDie(bool dieenabled, int dieindex, bool dielocked, string dietype, bool dieexplodes, int diemodifier)
    {
	    // currentSelector keeps its value after CancelEdit, so once any selector has been shown,
	    // every later call here runs CancelEdit first.
	    if (currentSelector != null)
	    {
		    CancelEdit();
	    }
		
        HighlightedDieEnabled = dieenabled;
        HighlightedDieIndex = dieindex;
        HighlightedDieType = dietype;
        HighlightedDieLocked = dielocked;
        HighlightedDieExplodes = dieexplodes;
        HighlightedDieModifier = diemodifier;
		
		guiControl.gameObject.GetComponent<GUIManager>().ShowOptionsCrumb(false);
		guiControl.gameObject.GetComponent<GUIManager>().HideMods();
		
		if (camController != null)
		{
			camController.GoToOptions();
		}
    }

    public void ClearHighlightedDie()
    {
        HighlightedDieIndex = -1;
        HighlightedDieType = string.Empty;
        HighlightedDieExplodes = false;
        HighlightedDieModifier = 0;

        foreach (DieManager d in Dice)
        {
            d.DeselectDie();
        }
		
		if (camController != null)
		{
			camController.GoToPlay();
		}
    }

    public void SetDieExplodes(bool explodes)
    {
        // Indexes Dice by SelectedDieID, which relies on ids matching list positions, as AddDie
        // assigns them after a LoadDice.
        Dice[SelectedDieID].SetExplodes(explodes);
        SaveDieLoad();
    }

    public void SetTheme()
    {
        GameObject tableObject = GameObject.Find("Board");
        if (tableObject != null)
        {
            // Recolours the Board object and every object tagged "wall" from the current theme;
            // objects not in the scene are skipped.
            tableObject.renderer.material.mainTexture = ThemeManager.Instance.CurrentTheme.ThemeTexture;
        }
        GameObject[] wallObjects = GameObject.FindGameObjectsWithTag("wall");
        for (int i = 0; i < wallObjects.Length; i++)
        {
            wallObjects[i].renderer.material.color = ThemeManager.Instance.CurrentTheme.ThemeColor;
        }
    }

    public int DiceCount()
    {
        return Dice.Count;
    }

    void LoadDice()
    {
        Dice.Clear();
        if (_loadedDice == null)
        {
            _loadedDice = new List<string>();
        }
        _loadedDice.Clear();


        // "None" is the value returned when the key has never been saved; both that case and a
        // saved empty string fall back to six D6DWhite dice, with only the first two enabled.
        string loadKey = PlayerPrefs.GetString("expdieload", "None");
        if (!loadKey.Trim().Equals("None"))
        {
            if (string.IsNullOrEmpty(loadKey))
            {
                AddDie("D6DWhite", true, false);
                AddDie("D6DWhite", true, false);
                AddDie("D6DWhite", false, false);
                AddDie("D6DWhite", false, false);
                AddDie("D6DWhite", false, false);
                AddDie("D6DWhite", false, false);
                SaveDieLoad();
                return;
            }

            // The saved format is entries joined by "-", each entry being type&enabled&explodes,
            // e.g. "D6DWhite&True&False-D6DWhite&False&False" gives two dice, and only the first
            // is enabled.
            string[] uniqueDice = loadKey.Split("-".ToCharArray());
            for (int i = 0; i < uniqueDice.Length; i++)
            {
                string[] thisDie = uniqueDice[i].Split("&".ToCharArray());
                bool dieenabled = false;
                bool dieexplodes = false;
                // Entries with fewer than three parts, or with flags that fail to parse, load as
                // disabled and non-exploding.
                if (thisDie.Length > 2)
                {
                    if (!bool.TryParse(thisDie[1], out dieenabled))
                    {
                        dieenabled = false;
                    }
                    if (!bool.TryParse(thisDie[2], out dieexplodes))
                    {
                        dieexplodes = false;
                    }
                }
                AddDie(thisDie[0], dieenabled, dieexplodes);
            }
        }
        else
        {
            AddDie("D6DWhite", true, false);
            AddDie("D6DWhite", true, false);
            AddDie("D6DWhite", false, false);
            AddDie("D6DWhite", false, false);
            AddDie("D6DWhite", false, false);
            AddDie("D6DWhite", false, false);
            SaveDieLoad();
        }
    }

    void Update()
    {
		// The "Main Scene" screen is logged once, on the first frame where the analytics instance
		// exists; FinalizeDice reports throw counts only after this has happened.
		if (!AnalyticsSent) 
		{
			if (GoogleAnalytics.instance)
			{
				GoogleAnalytics.instance.LogScreen("Main Scene");	
				AnalyticsSent=true;
			}
		}
		
		if (shaker == null)
		{
			GameObject ShakerObject = GameObject.Find("shaker");
			if (ShakerObject!=null)
			{
				shaker = ShakerObject.GetComponent<ShakerMover>();
			}
		}

        if (camController == null)
        {
            camController = Camera.main.GetComponent<ClickScript>();
        }

        if (watchDice)
        {
            // Disabled dice are ignored; the roll counts as finished only when every enabled die
            // is either Showing or Locked.
            bool Finished = true;
            for (int i = 0; i < Dice.Count; i++)
            {
                dieScript = Dice[i];
                if (!dieScript.DieEnabled)
                {
                    continue;
                }
                if ((dieScript.dieState != DieManager.DieState.Showing) &&
                    (dieScript.dieState != DieManager.DieState.Locked))
                {
                    Finished = false;
                    break;
                }
            }
            if (Finished)
            {
                watchDice = false;
                guiControl.DebugText = string.Empty;
                // Runs once per settle, because watchDice is cleared on the line above.
                CheckForExploders();
            }
        }

        if (explodeRunning)
        {
            explodeShakerTimer += Time.deltaTime;
            if (explodeShakerTimer >= explodeShakeTime)
            {
                explodeRunning = false;
                explodeShakerTimer = 0.0f;
                shaker.StopShake();
            }
        }
    }


    public void LockDownDice()
    {
        foreach (DieManager d in Dice)
        {
            if (d.DieEnabled)
            {
                d.LockDownDie();
            }
        }
    }


    public void EnableDie(int id)
    {
        foreach (DieManager d in Dice)
        {
            if (d.ID == id)
            {
                d.SetEnabled(true);
                break;
            }
        }
    }

    public void DisableDie()
    {
        for (int i = 0; i < Dice.Count; i++)
		{
			if (Dice[i].ID == SelectedDieID)
			{
				Dice[i].SetEnabled(false);
			}
		}
    }
	
	public void LockDie()
	{
		for (int i = 0; i < Dice.Count; i++)
		{
			if (Dice[i].ID == SelectedDieID)
			{
				// Toggles the lock on the selected die: a locked die is unlocked, and any other
				// state is locked.
				if (Dice[i].dieState == DieManager.DieState.Locked)
				{
					Dice[i].UnlockDie(true);
				}
				else
				{
					Dice[i].LockDie();
				}
				break;
			}
		}
	}
	
	public void RemoveDie()
	{
		GameObject tempParent = GameObject.Find("GameDiceObjects");
		if (tempParent==null)
		{
			Debug.Log("Null dice parent, aborting");
		}
				
		GameObject destroyObject = null;
		DieManager tempScript;

		// Finds the die object under the dice parent whose id matches SelectedDieID and removes
		// its script from Dice.
		foreach (Transform t in tempParent.transform)
		{
			tempScript=t.GetComponent<DieManager>();	
			if (tempScript.ID == SelectedDieID)
			{
				destroyObject = tempScript.gameObject;
				Dice.Remove(tempScript);
				break;
			}
		}
		
		if (destroyObject!=null)
		{
			// Removes the type string at the same position so that _loadedDice stays aligned with
			// Dice.
			_loadedDice.RemoveAt(SelectedDieID);
			Destroy(destroyObject);			
        }


        //clear all game objects and reload:
        foreach (Transform toDestroy in tempParent.transform)
        {
            Destroy(toDestroy.gameObject);
        }
        // All remaining die objects were destroyed above; saving before loading means LoadDice
        // reads the reduced list back and renumbers the ids from 0.
        SaveDieLoad();
        LoadDice();

		CancelEdit();
	}
    public void AddDie(string dieType, bool dieenabled, bool dieexplodes)
    {
        GameObject tempDie = (GameObject)Instantiate(GameDieObject, Vector3.zero, Quaternion.identity);
        DieManager tempScript = tempDie.GetComponent<DieManager>();
        if (Dice == null)
        {
            Dice = new List<DieManager>();
        }

        // Ids equal the die's position in Dice at creation, so after LoadDice clears the list they
        // run 0..n-1.
        int id = Dice.Count;
        tempScript.Init(this, _throwingDiceParent, _previewsParent, id, dieType, _createDiePosition, _throwSpawn, _throwDirection, dieenabled, dieexplodes);
        Dice.Add(tempScript);
        _loadedDice.Add(dieType);
    }

    public void SetSelector(GameObject selector)
	{
        currentSelector = selector;
    }

    public void StartEdit(string dieType, int dieID)
    {
		if (GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Editor");	
		}
		
		guiObject.GetComponent<GUIManager>().ShowOptionsCrumb(false);
        if (SelectorActive)
        {
            return;
        }

		editMode = "Edit";
        SelectedDie = dieType;
        SelectedDieID = dieID;
		shaker.CanShake=false;
        SelectorActive = true;
		DieSelectManager selectorScript = null;

        // The first three characters of the type choose the selector, so dieType must have at
        // least three characters; a prefix that is not listed activates no selector.
        switch (dieType.Substring(0, 3))
        {
            case "D20":
                D20SelectorObject.SetActive(SelectorActive);
                currentSelector = D20SelectorObject;
                selectorScript = D20SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "D12":
                D12SelectorObject.SetActive(SelectorActive);
                currentSelector = D12SelectorObject;
                selectorScript = D12SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "D10":
                D10_0SelectorObject.SetActive(SelectorActive);
                currentSelector = D10_0SelectorObject;
                selectorScript = D10_0SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "DT9":
                D10_90SelectorObject.SetActive(SelectorActive);
                currentSelector = D10_90SelectorObject;
                selectorScript = D10_90SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "DT1":
                D10_100SelectorObject.SetActive(SelectorActive);
                currentSelector = D10_100SelectorObject;
                selectorScript = D10_100SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "D11":
                D10_1SelectorObject.SetActive(SelectorActive);
                currentSelector = D10_1SelectorObject;
                selectorScript = D10_1SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "D08":
                D8SelectorObject.SetActive(SelectorActive);
                currentSelector = D8SelectorObject;
                selectorScript = D8SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "D6D":
                D6DSelectorObject.SetActive(SelectorActive);
                currentSelector = D6DSelectorObject;
                selectorScript = D6DSelectorObject.GetComponent<DieSelectManager>();
                break;
            case "D6N":
                D6NSelectorObject.SetActive(SelectorActive);
                currentSelector = D6NSelectorObject;
                selectorScript = D6NSelectorObject.GetComponent<DieSelectManager>();
                break;
            case "D04":
                D4SelectorObject.SetActive(SelectorActive);
                currentSelector = D4SelectorObject;
                selectorScript = D4SelectorObject.GetComponent<DieSelectManager>();
                break;
            case "Con":
                ConSelectorObject.SetActive(SelectorActive);
                currentSelector = ConSelectorObject;
                selectorScript = ConSelectorObject.GetComponent<DieSelectManager>();
                break;
        }

        if (selectorScript != null)
        {
            selectorScript.SelectDie(dieType);
        }

    }

    /// <summary>
    /// A new edit always opens the D6D selector with nothing selected, and EndEdit later adds
    /// NewSelectedDie as an enabled die.
    /// </summary>
    public void StartNewEdit()
    {
		editMode = "New";
		SelectedDie=string.Empty;
		SelectedDieID=-1;
		shaker.CanShake=false;
		SelectorActive=true;

        D6DSelectorObject.SetActive(SelectorActive);
        currentSelector = D6DSelectorObject;
        DieSelectManager selectorScript = currentSelector.GetComponent<DieSelectManager>();
        selectorScript.Deselect();
    }

    public void CancelEdit()
    {
        
		SelectedDie=string.Empty;
		NewSelectedDie=string.Empty;
		SelectedDieID=-1;
		editMode = "New";
		shaker.CanShake=true;
		SelectorActive=false;
        // currentSelector must already have been set by StartEdit, StartNewEdit or SetSelector
        // before this runs.
        currentSelector.SetActive(false);
		guiObject.GetComponent<GUIManager>().ShowOptionsCrumb(true);
    }

    public void EndEdit()
    {
		if (editMode.Equals("New"))
		{
			AddDie(NewSelectedDie, true, false);
		}
		else if (!NewSelectedDie.Equals(SelectedDie))
		{
	        // Only the type string changes; the enabled and explodes flags saved next still come
	        // from the existing Dice entry.
	        _loadedDice[SelectedDieID] = NewSelectedDie;
		}
		
		GameObject tempParent = GameObject.Find("GameDiceObjects");
        foreach(Transform toDestroy in tempParent.transform)
        {
            Destroy(toDestroy.gameObject);
        }
        
        // Saving must come before LoadDice, because LoadDice clears Dice and rebuilds it from
        // PlayerPrefs.
        SaveDieLoad();
        LoadDice();


        CancelEdit();
    }

    public void ShakeDie()
    {
		DieManager tempScript;
        for(int i=0;i<Dice.Count;i++)
        {
            tempScript = Dice[i];
			// Locked dice keep their value through the next roll; all others are cleared and start
			// shaking.
			if (tempScript.dieState!=DieManager.DieState.Locked)
			{
		        tempScript.ClearValue();
		        tempScript.Shake();
			}
            
        }
        _modValue = 0;
        guiObject.GetComponent<GUIManager>().SetModText(0);
    }

    public void ThrowDice()
    {
        DieManager tempScript;
        List<DieManager> AvailableToThrow = new List<DieManager>();
        for (int i = 0; i < Dice.Count; i++)
        {
            tempScript = Dice[i];
            if (tempScript.dieState == DieManager.DieState.Shaking)
            {
                AvailableToThrow.Add(tempScript);
            }
        }
        if (AvailableToThrow.Count == 0)
        {
            watchDice = true;
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, so each call picks one
            // index in 0..Count-1 and throws a single die.
            int randomDie = UnityEngine.Random.Range(0, AvailableToThrow.Count);
            AvailableToThrow[randomDie].Throw();
        }
    }


    public void AddModValue(int modvalue)
    {
        _modValue += modvalue;
    }

    void CheckForExploders()
    { 
        bool Explodes = false;
        for (int i=0;i<Dice.Count;i++)
        {
            if (!Dice[i].DieEnabled)
            {
                continue;
            }
            // ExplodeDie is called on every enabled die, even after one has already returned true.
            if (Dice[i].ExplodeDie())
            {
                Explodes = true;
            }
        }
        if (Explodes)
        {
            shaker.StartExplodeShake();
            explodeRunning = true;
            guiObject.GetComponent<GUIManager>().SetModText(_modValue);
        }
        else
        {
            FinalizeDice();
        }
    }

    public void FinalizeDice()
    {
        //analytics tracking:
        if (AnalyticsSent)
        {
	        // Counts only enabled dice, e.g. six dice with two enabled logs "2 Dice Thrown".
	        if (GoogleAnalytics.instance)
	        {
		        int enabledDice = 0;
		        for (int i = 0; i < Dice.Count; i++)
		        {
			        if (Dice[i].DieEnabled)
			        {
				        enabledDice++;
			        }
		        }
		        GoogleAnalytics.instance.LogScreen(enabledDice.ToString() + " Dice Thrown");
	        }
        }
		
		if (_rollValues == null)
		{
			_rollValues = new List<int>();
		}
		_rollValues.Clear();
		_lastRollTotal = 0;
        // The total and the value list include only enabled dice, in Dice order.
        for (int i = 0; i < Dice.Count; i++)
        {
            if (!Dice[i].DieEnabled)
            {
                continue;
            }
            int dieValue = Dice[i].GetDieValue();
            _lastRollTotal += dieValue;
            _rollValues.Add(dieValue);
        }
		
        // Passes false to UnlockDie on every die after the total is taken, whereas LockDie passes
        // true for a single die.
        UnlockDice();

        _numRolls++;
        guiObject.GetComponent<GUIManager>().UpdateTotal(_lastRollTotal);

        if (AppManager.RollCompSoundEnabled)
        {
            completeAudio.Play();
        }
        shaker.ReadyShaker();
		guiObject.GetComponent<GUIManager>().ShowOptionsCrumb(true);
    }

    public void UnlockDice()
    {
        for (int i = 0; i < Dice.Count; i++)
        {
            Dice[i].UnlockDie(false);
        }
    }

    public void SaveDieLoad()
    {
        string saveData = string.Empty;
        for (var i = 0; i < Dice.Count; i++)
        {
            if (!string.IsNullOrEmpty(saveData))
            {
                saveData = saveData + "-";
            }
            // Writes one entry per die using the same & and - separators that LoadDice splits on.
            saveData = saveData + _loadedDice[i] + "&" + Dice[i].DieEnabled.ToString() + "&" + Dice[i].Explodes.ToString();
        }
        PlayerPrefs.SetString("expdieload", saveData);
    }
}
