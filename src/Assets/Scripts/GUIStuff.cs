/*
 * Draws the screen-space overlay for the dice view: an optional debug box, a checkmark that ends
 * the current camera interaction, and a right-hand options column for the die the DiceManager
 * reports as highlighted. Start caches the DiceManager, the CamControl on the main camera and
 * every GUIStyle from the skin, so the other members need it to have run. Update rebuilds every
 * rect and font size from fractions of the screen whenever the resolution changes. ShowDieOptions
 * turns the options column on, and DrawDieOptions turns it off again once no die is highlighted.
 */
using UnityEngine;

public class GUIStuff : MonoBehaviour 
{
	// public variables
	public GUISkin skin;
	/// <summary>
	/// The box is drawn only when this text is non-empty.
	/// </summary>
	public string DebugText = string.Empty;
	// GameObjects
	public GameObject DiceMgr;
	public GameObject DieSelector;
	public GameObject Shaker;
	
	// private variables
	private string selectedDieType = string.Empty;
	private string selectedDieColor = string.Empty;
	/// <summary>
	/// These start at 0 so the first Update rebuilds the layout.
	/// </summary>
	private int SCREEN_HEIGHT = 0;
	private int SCREEN_WIDTH = 0;
	private DiceManager diceMgr;
	private bool showDieEditor = false;
	private string editMode = "Edit";
	
	// GUI Rect objects
	private Rect debugRect;
	private GUIStyle debugStyle;
	private GUIStyle checkmarkStyle;
	private GUIStyle soundEnabledStyle;
	private GUIStyle soundDisabledStyle;
	private GUIStyle leftArrowStyle;
	private GUIStyle rightArrowStyle;
	private GUIStyle checkmarkDisabledStyle;
	private Rect checkmarkRect;
	private Rect centerTipRect;
	private Rect soundRect;
	private Rect tipRect;
	private Rect fingerDownShakerRect;
	private GUIStyle fingerImageStyle;
	private GUIStyle tipBoxStyle;
	/// <summary>
	/// Set from outside, and cleared here when the checkmark is pressed.
	/// </summary>
	public bool showCheckMark = false;
	
	// visibility settings for various gui things.
	public bool IsBusy = false;
	public bool ShowingDieOptions;

	private Rect tipOKRect;
	public bool ShowOptions = false;
	public bool ShowOptionsButton = false;

	// tap interface
	private Rect do_TypeLabelRect;
	private Rect do_BGRect;
	private Rect do_EditRect;
	private Rect do_LockRect;
	private Rect do_ExplodesRect;
	private GUIStyle do_BGStyle;
	private GUIStyle do_DisabledStyle;
	private GUIStyle do_TypeLabelStyle;
	private GUIStyle do_EditStyle;
	private GUIStyle do_LockStyle;
	private GUIStyle do_LockDisabledStyle;
	private GUIStyle do_BombStyle;
	private GUIStyle do_BombDisabledStyle;
	
	private CamControl cam;
	// Use this for initialization
	void Start () 
	{
		// Initialize our GUI Rect objects.
		do_TypeLabelRect = new Rect();
		do_EditRect = new Rect();
		do_ExplodesRect = new Rect();
		do_BGRect = new Rect();
		soundRect = new Rect();
		checkmarkRect = new Rect();
		fingerDownShakerRect = new Rect();
		tipOKRect = new Rect();
		tipRect = new Rect();
		centerTipRect = new Rect();
		// Camera.main finds the camera tagged MainCamera. That camera needs a CamControl for the
		// checkmark button to work.
		cam = Camera.main.GetComponent<CamControl>();
		
		//Initialize our GUIStyle objects from the skin.
		diceMgr = DiceMgr.GetComponent<DiceManager>();
		debugStyle = skin.GetStyle("debugtext");
		checkmarkStyle = skin.GetStyle("checkmark");
		tipBoxStyle = skin.GetStyle("tipbox");
		fingerImageStyle = skin.GetStyle("finger");
		soundEnabledStyle = skin.GetStyle("soundenabled");
		soundDisabledStyle = skin.GetStyle("sounddisabled");
		leftArrowStyle = skin.GetStyle("leftarrow");
		rightArrowStyle = skin.GetStyle("rightarrow");
		checkmarkDisabledStyle = skin.GetStyle("checkmarkdisabled");
		
		do_BGStyle = skin.GetStyle("do_bg");
		
		do_TypeLabelStyle = skin.GetStyle("dielabel");
		do_DisabledStyle = skin.GetStyle("disabledie");
		do_LockStyle = skin.GetStyle("lockimage");
		do_LockDisabledStyle = skin.GetStyle("disabledlock");
		do_EditStyle = skin.GetStyle("gear");
		do_BombStyle = skin.GetStyle("bomb");
		do_BombDisabledStyle = skin.GetStyle("bombdisabled");
		debugRect = new Rect();
	}
	
	// draws the GUI
	void OnGUI()
	{	
		// Since debug text is blank by default, this won't show up unless it has be set to something.
		if(!string.IsNullOrEmpty(DebugText))
		{
			// The debug box is centred, 75% of the width by 35% of the height.
			GUI.Box(debugRect, DebugText, debugStyle);
		}
		if(showCheckMark)
		{
			if(GUI.Button(checkmarkRect, string.Empty, checkmarkStyle))
			{
				// Pressing the checkmark stops dragging, starts the camera's return, and clears
				// the checkmark and busy flags together.
				cam.IsDragging = false;
				// this needs to be called so that the camera can return to it's original rotation
				cam.StartLeaving();
				showCheckMark = false;
				IsBusy = false;
			}
		}
		if(ShowingDieOptions)
		{
			DrawDieOptions();
		}
	}
	
	private void DrawDieOptions()
	{
		// An index of -1 means nothing is highlighted. The else branch then switches the column
		// off.
		if(diceMgr.HighlightedDieIndex != -1)
		{
			GUI.Label(do_BGRect, string.Empty, do_BGStyle);
			// Only the first three characters of the type are shown, so a type name needs at least
			// three characters.
			GUI.Label(do_TypeLabelRect, diceMgr.HighlightedDieType.Substring(0,3), do_TypeLabelStyle);
			// Lock and bomb are live buttons only for an enabled die. For a disabled die they are
			// drawn as greyed labels.
			if(diceMgr.HighlightedDieEnabled)
			{
				if(GUI.Button(do_LockRect, string.Empty, do_LockStyle))
				{
					// Each button copies the highlighted index into SelectedDieID before calling
					// the manager, then clears the highlight.
					diceMgr.SelectedDieID = diceMgr.HighlightedDieIndex;
					diceMgr.LockDie();
					diceMgr.ClearHighlightedDie();
				}
				// The bomb button toggles: a die that does not explode is set to explode, and one
				// that does is set back.
				if(!diceMgr.HighlightedDieExplodes)
				{
					if(GUI.Button(do_ExplodesRect, string.Empty, do_BombStyle))
					{
						diceMgr.SelectedDieID = diceMgr.HighlightedDieIndex;
						diceMgr.SetDieExplodes(true);
						diceMgr.ClearHighlightedDie();
					}
				}
				else
				{
					if(GUI.Button(do_ExplodesRect, string.Empty, do_BombStyle))
					{
						diceMgr.SelectedDieID = diceMgr.HighlightedDieIndex;
						diceMgr.SetDieExplodes(false);
						diceMgr.ClearHighlightedDie();
					}
				}
			}
			else
			{
				GUI.Label(do_LockRect, string.Empty, do_LockDisabledStyle);
				GUI.Label(do_ExplodesRect, string.Empty, do_BombDisabledStyle);
			}
			if(GUI.Button(do_EditRect, string.Empty, do_EditStyle))
			{
				diceMgr.SelectedDieID = diceMgr.HighlightedDieIndex;
				// The edit button passes both the highlighted type and index to StartEdit.
				diceMgr.StartEdit(diceMgr.HighlightedDieType, diceMgr.HighlightedDieIndex);
				diceMgr.ClearHighlightedDie();
			}
			
		}
		else
		{
			ShowingDieOptions = false;
		}
	}
	
	public void ShowDieOptions(bool show)
	{
		// The flag is only read in OnGUI, so the change shows on the next GUI pass.
		ShowingDieOptions = show;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// check to see if the screen size has changed so we can adjust the GUI elements dimensions and positions.
		if(SCREEN_HEIGHT != Screen.height || SCREEN_WIDTH != Screen.width)
		{
			SCREEN_WIDTH = Screen.width;
			SCREEN_HEIGHT = Screen.height;
			
			UpdateRects();
		}
	}
	
	/// <summary>
	/// Places the tip box at caller-given pixel coordinates and puts the finger image directly
	/// under its left edge. The finger size uses the cached screen width, so it is only right after
	/// Update has run.
	/// </summary>
	public void EnableTip(float tipx, float tipy, float tipwidth, float tipheight, string tipText)
	{
		tipRect.width = tipwidth;
		tipRect.height = tipheight;
		tipRect.x = tipx;
		tipRect.y = tipy;
		
		fingerDownShakerRect.width = SCREEN_WIDTH*0.3f;
		fingerDownShakerRect.height = fingerDownShakerRect.width;
		fingerDownShakerRect.x = tipx;
		fingerDownShakerRect.y = tipRect.yMax;
	}
	
	// updates the GUI Rect objects.
	private void UpdateRects()
	{
		// Debug text
		debugRect.width = SCREEN_WIDTH*0.75f;
		debugRect.height = SCREEN_HEIGHT*0.35f;
		debugRect.x = (SCREEN_WIDTH - debugRect.width) / 2;
		debugRect.y = (SCREEN_HEIGHT - debugRect.height) / 2;
		
		// Check mark
		checkmarkRect.width = SCREEN_WIDTH*0.2f;
		checkmarkRect.height = SCREEN_HEIGHT*0.12f;
		checkmarkRect.x = (SCREEN_WIDTH - checkmarkRect.width) / 2;
		checkmarkRect.y = SCREEN_HEIGHT*0.75f;
		
		fingerDownShakerRect.width = SCREEN_WIDTH*0.3f;
		fingerDownShakerRect.height = fingerDownShakerRect.width;
		fingerDownShakerRect.x = (SCREEN_WIDTH - fingerDownShakerRect.width)/2;
		fingerDownShakerRect.y = (SCREEN_HEIGHT - fingerDownShakerRect.height)/2;
		
		tipRect.width = SCREEN_WIDTH*0.5f;
		tipRect.height = SCREEN_HEIGHT*0.2f;
		tipRect.x = (SCREEN_WIDTH - tipRect.width)/2;
		// The tip sits just above the centred finger. On a 1000x800 screen the finger is 300x300
		// at y = 250, and the tip is 160 high at y = 250 - 160 = 90.
		tipRect.y = fingerDownShakerRect.yMin - tipRect.height;
		
		tipOKRect.width = SCREEN_WIDTH*0.15f;
		tipOKRect.height = tipOKRect.width;
		// The tip's OK square is centred horizontally in the tip and aligned to its bottom edge.
		tipOKRect.x = tipRect.x+(tipRect.width/2) - tipOKRect.width/2;
		tipOKRect.y = tipRect.yMax - tipOKRect.height;
		
		soundRect.width = SCREEN_WIDTH*0.4f;
		// The sound button keeps a fixed aspect ratio, with height at 32% of its width.
		soundRect.height = soundRect.width*0.32f;
		soundRect.x = (SCREEN_WIDTH - soundRect.width)/2;
		soundRect.y = SCREEN_HEIGHT*0.21f;
		
		do_BGRect.width = SCREEN_WIDTH*0.17f;
		do_BGRect.height = SCREEN_HEIGHT*0.70f;
		// The options column is flush with the right edge. Each control below the label is placed
		// from the previous control's yMax plus a gap scaled to its own height.
		do_BGRect.x = SCREEN_WIDTH - do_BGRect.width;
		do_BGRect.y = SCREEN_HEIGHT*0.05f;
		
		do_TypeLabelRect.width = SCREEN_WIDTH*0.17f;
		do_TypeLabelRect.height = do_TypeLabelRect.width;
		do_TypeLabelRect.x = SCREEN_WIDTH - do_TypeLabelRect.width;
		do_TypeLabelRect.y = SCREEN_HEIGHT*0.085f;
		
		do_EditRect.width = SCREEN_WIDTH*0.13f;
		do_EditRect.height = do_EditRect.width;
		do_EditRect.x = SCREEN_WIDTH - do_EditRect.width*1.1f;
		// On a 500 px wide screen the label is 85 px square and the gear is 65 px, starting 13 px
		// below the label's bottom.
		do_EditRect.y = do_TypeLabelRect.yMax + do_EditRect.height*0.2f;
		
		do_LockRect.width = SCREEN_WIDTH*0.16f;
		do_LockRect.height = do_LockRect.width;
		do_LockRect.x = SCREEN_WIDTH - do_LockRect.width*1.05f;
		do_LockRect.y = do_EditRect.yMax + do_LockRect.height * 0.5f;
		
		do_ExplodesRect.width = SCREEN_WIDTH*0.15f;
		do_ExplodesRect.height = do_ExplodesRect.width;
		do_ExplodesRect.x = SCREEN_WIDTH - do_ExplodesRect.width;
		do_ExplodesRect.y = do_LockRect.yMax + do_ExplodesRect.height * 0.5f;
		
		// recalculate font sizes to adjust for device resolution changes.
		do_TypeLabelStyle.fontSize = (int)(28 * ((float)SCREEN_WIDTH / 500));
		tipBoxStyle.fontSize = (int)(32 * ((float)SCREEN_WIDTH / 500));
		debugStyle.fontSize = (int)(24 * ((float)SCREEN_WIDTH / 500));
	}
}
