/*
 * Runs one die-selection panel whose child objects are named after die types. Clicking a die calls
 * SelectDie, which records the type in the DiceManager and moves the "SelectMarker" object under
 * the matching child. OnGUI draws the confirm, disable, previous/next and info controls, and the
 * confirm button is only live while a die is marked. The previous/next arrows hand control to a
 * neighbouring panel and re-select the same die there. Update rebuilds the screen-relative layout
 * whenever the resolution changes.
 */
using UnityEngine;

public class DieSelectManager : MonoBehaviour
{
	public GameObject DiceManagerObject;
	private DiceManager diceMgr;
	/// <summary>
	/// Cached screen size. It starts at 0 so the first Update always differs from Screen and builds
	/// the rects.
	/// </summary>
	private int SCREEN_HEIGHT = 0;
	private int SCREEN_WIDTH = 0;
	
	public GUISkin skin;
	public string DieSides = string.Empty;
	public string DieValues = string.Empty;
	private GUIStyle checkmarkStyle;
	private GUIStyle dieDisabledStyle;
	private GUIStyle checkmarkDisabledStyle;
	/// <summary>
	/// This is true only after SelectDie found a child with the requested name and placed the
	/// marker there. It decides whether OK is a button or a greyed label.
	/// </summary>
	private bool dieSelected = false;

	public GameObject PreviousSelector;
	public GameObject NextSelector;

	private GUIStyle infoStyle;
	private GUIStyle rightArrowStyle;
	private GUIStyle leftArrowStyle;

	private string infoText = string.Empty;
	
	//positions/sizes
	private Rect OKRect;
	private Rect _disableRect;
	private Rect nextSelectRect;
	private Rect prevSelectRect;
	private Rect infoRect;
	
	// Use this for initialization
	void Start ()
	{
		diceMgr = DiceManagerObject.GetComponent<DiceManager>();
		OKRect = new Rect();
		_disableRect = new Rect();
		nextSelectRect = new Rect();
		prevSelectRect = new Rect();
		infoStyle = skin.GetStyle("selectinfo");
		checkmarkStyle = skin.GetStyle("checkmark");
		dieDisabledStyle = skin.GetStyle("disabledie");
		checkmarkDisabledStyle = skin.GetStyle("checkmarkdisabled");
		rightArrowStyle = skin.GetStyle("rightarrow");
		leftArrowStyle = skin.GetStyle("leftarrow");
		
		// The info label shows two lines: the sides text, then the values text.
		infoText = DieSides + "\n" + DieValues;

	}
	
	// Update is called once per frame
	void Update ()
	{
		// This runs UpdateRects on the first frame and again only when width or height changes, so
		// the layout is not recomputed every frame.
		if(SCREEN_HEIGHT != Screen.height || SCREEN_WIDTH != Screen.width)
		{
			SCREEN_WIDTH = Screen.width;
			SCREEN_HEIGHT = Screen.height;
			
			UpdateRects();
		}
	}
	
	private void UpdateRects()
	{
		
		SCREEN_WIDTH = Screen.width;
		SCREEN_HEIGHT = Screen.height;
		
		infoRect.width = SCREEN_WIDTH*0.75f;
		infoRect.height = SCREEN_HEIGHT*0.05f;
		infoRect.x = (SCREEN_WIDTH - infoRect.width) / 2;
		infoRect.y = SCREEN_HEIGHT*0.15f;
		// The font scales with screen width against a 500 px base. At 1000 px wide the size is 24
		// * 2 = 48.
		infoStyle.fontSize = (int)(24 * ((float)SCREEN_WIDTH / 500));
		
		_disableRect.width = 0.15f*SCREEN_WIDTH;
		_disableRect.height = 0.08f*SCREEN_HEIGHT;
		_disableRect.x = SCREEN_WIDTH*0.32f;
		_disableRect.y = SCREEN_HEIGHT*0.79f;
		
		OKRect.width = 0.15f*SCREEN_WIDTH;
		OKRect.height = 0.1f*SCREEN_HEIGHT;
		OKRect.x = SCREEN_WIDTH*0.52f;
		OKRect.y = SCREEN_HEIGHT*0.78f;
		
		nextSelectRect.width = SCREEN_WIDTH*0.15f;
		// The arrow buttons are squares, so their height copies their width.
		nextSelectRect.height = nextSelectRect.width;
		nextSelectRect.x = SCREEN_WIDTH*0.72f;
		nextSelectRect.y = SCREEN_HEIGHT*0.78f;
		
		prevSelectRect.width = SCREEN_WIDTH*0.15f;
		prevSelectRect.height = prevSelectRect.width;
		prevSelectRect.x = SCREEN_WIDTH*0.13f;
		prevSelectRect.y = SCREEN_HEIGHT*0.78f;
	}
	
	// selects the dice type to edit and marks it with an arrow
	public void SelectDie(string dietype)
	{
		// SelectDie can be reached from another panel in the same frame it is activated, before
		// this panel's Start has cached the manager, so the manager is fetched here if needed.
		if(diceMgr == null)
			diceMgr = DiceManagerObject.GetComponent<DiceManager>();
		
		dieSelected = false;
		// The manager gets the new type even when no child matches it.
		diceMgr.NewSelectedDie = dietype;
		foreach(Transform child in this.transform)
		{
			if (child.name.Equals(dietype))
			{
				// The marker is looked up globally by name. If it is absent, dieSelected stays
				// false and the panel falls back to Deselect.
				GameObject arrow = GameObject.Find("SelectMarker");
				if (arrow != null)
				{
					Vector3 pos = child.position;
					// The marker sits half a unit below the chosen die.
					pos.y -= 0.5f;
					arrow.transform.position = pos;
					arrow.renderer.enabled = true;
					dieSelected = true;
				}
				break;
			}
		}
		// When no child matched or no marker exists, the marker is hidden and OK stays disabled.
		if(!dieSelected)
			Deselect();
	}

	public void Deselect()
	{
		GameObject arrow = GameObject.Find("SelectMarker");
		if (arrow != null)
		{
			arrow.renderer.enabled = false;
			dieSelected = false;
		}
	}
	
	void OnGUI()
	{
		if(dieSelected)
		{
			if(GUI.Button(OKRect, string.Empty, checkmarkStyle))
			{
				// Enable the selected die	
				diceMgr.EnableDie(diceMgr.SelectedDieID);
				diceMgr.EndEdit();
			}
		}
		else
		{
			GUI.Label(OKRect, string.Empty, checkmarkDisabledStyle);
		}
		// The disable path runs three manager calls in order: disable the die, save the load, then
		// cancel the edit.
		if(GUI.Button(_disableRect, string.Empty, dieDisabledStyle))
		{
			diceMgr.DisableDie();
			diceMgr.SaveDieLoad();
			diceMgr.CancelEdit();
		}
		if(PreviousSelector != null)
		{
			if(GUI.Button(prevSelectRect, string.Empty, leftArrowStyle))
			{
				// The target panel is activated before this one is deactivated. The manager is
				// then told which selector is current, and the same die type is re-selected there
				// so the marker follows.
				PreviousSelector.SetActive(true);
				this.gameObject.SetActive(false);
				diceMgr.SetSelector(PreviousSelector);
				DieSelectManager dm = PreviousSelector.GetComponent<DieSelectManager>();
				dm.SelectDie(diceMgr.SelectedDie);
			}
		}
		if(NextSelector != null)
		{
			if(GUI.Button(nextSelectRect, string.Empty, rightArrowStyle))
			{
				NextSelector.SetActive(true);
				this.gameObject.SetActive(false);
				diceMgr.SetSelector(NextSelector);
				DieSelectManager dm = NextSelector.GetComponent<DieSelectManager>();
				dm.SelectDie(diceMgr.SelectedDie);
			}
		}
		// The info label is drawn every pass, whatever the selection state.
		GUI.Label(infoRect, infoText, infoStyle);
	}
}
