/*
 * Drives the dice screen's UI: ad loading and the exit flow for non-pro builds, a first-run tip
 * panel, an options panel that previews themes by index before applying one, sound toggles, and
 * the modifier and total labels. GUIBusy is raised while the tip or options panel is open and
 * lowered when it closes. On exit, ShowClosingInterstitial either shows the preloaded
 * interstitial, whose AdClosed handler then quits, or quits at once.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GUIManager : MonoBehaviour 
{
	/// <summary>
	/// Set true only by OptionsCrumbClick and EnableTipPanel, and false only by the options
	/// Done/Cancel handlers and TipPanelDoneClick.
	/// </summary>
	public bool GUIBusy = false;
	public GameObject OptionsTableDoneButton;
	public GameObject ProVersOnlyText;
	public GameObject TipPanel;
	public GameObject OptionsCrumb;
	public GameObject OptionsPanelObj;
	public GameObject OptionsTableSpriteObj;
	public GameObject OptionsTableLeftButton;
	public GameObject OptionsTableRightButton;
	public GameObject OptionsTableName;
	public GameObject ShakeSoundsSpeaker;
	public GameObject CompSoundsSpeaker;
	public Sprite SoundEnabledSprite;
	public Sprite SoundDisabledSprite;
	public GameObject ModTextPanel;
	public GameObject ModTextObj;
	public GameObject TotalText;

	/// <summary>
	/// Theme previewed in the options panel; it is applied only when Done is clicked.
	/// </summary>
	private clsTheme _selectedTheme;
	private int _selectedThemeIndex = 0;
	private BannerView bannerView;
	private InterstitialAd closingInterstitialAd;
	/// <summary>
	/// Set by the AdLoaded handler; ShowClosingInterstitial uses it to choose between showing the
	/// ad and quitting at once.
	/// </summary>
	private bool closingInterstitialLoaded;
	
	// Use this for initialization
	void Start () 
	{
		// Pro builds create no ads, so bannerView and closingInterstitialAd stay null; later code
		// repeats this check or tests for null.
		if(!AppManager.ProVersion)
		{
			bannerView = new BannerView("BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Top);

			AdRequest request = new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
					.AddTestDevice("TEST_DEVICE_ID_1")
					.AddTestDevice("TEST_DEVICE_ID_2")
					.AddTestDevice("TEST_DEVICE_ID_3")
					.AddTestDevice("TEST_DEVICE_ID_4")
					.AddTestDevice("TEST_DEVICE_ID_5")
					.Build();
			
			bannerView.LoadAd(request);
			
			closingInterstitialAd = new InterstitialAd("INTERSTITIAL_AD_UNIT_ID");
			// Hooked before LoadAd so the loaded flag and the quit-on-close path are in place
			// whenever the request completes.
			closingInterstitialAd.AdClosed += closingInterstitialAd_AdClosed;
			closingInterstitialAd.AdLoaded += closingInterstitialAd_AdLoaded;
			
			AdRequest clrequest = new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
					.AddTestDevice("TEST_DEVICE_ID_1")
					.AddTestDevice("TEST_DEVICE_ID_2")
					.AddTestDevice("TEST_DEVICE_ID_3")
					.AddTestDevice("TEST_DEVICE_ID_4")
					.AddTestDevice("TEST_DEVICE_ID_5")
					.Build();
			closingInterstitialAd.LoadAd(clrequest);
		}
		
		// EnableTipPanel writes 1 under this key, so the tip opens automatically only until it has
		// been shown once.
		int tipshown = PlayerPrefs.GetInt("tshown", 0);
		if(tipshown == 0)
		{
			EnableTipPanel();
		}

	}
	
	/// <summary>
	/// When the interstitial is shown, quitting waits until here, so the app exits only after the
	/// ad is dismissed.
	/// </summary>
	void closingInterstitialAd_AdClosed (object sender, System.EventArgs e) 
	{
		closingInterstitialAd.Destroy();
		Application.Quit();
		
	}
	
	void closingInterstitialAd_AdLoaded (object sender, System.EventArgs e) 
	{
		closingInterstitialLoaded = true;
	}
	
	public void ShowClosingInterstitial()
	{
		if(!AppManager.ProVersion)
		{
			bannerView.Hide();
			bannerView.Destroy();
			
			// An ad that never loaded raises no AdClosed, so the app must quit directly.
			if(closingInterstitialLoaded)
			{
				closingInterstitialAd.Show();
			}
			else
			{
				closingInterstitialAd.Destroy();
				Application.Quit();
			}
		}
		else
		{
			Application.Quit();
		}
	}
	
	public void ClosingScene()
	{
		// The null check covers pro builds, where no banner exists.
		if(bannerView != null)
			bannerView.Destroy();
	}
	
	public void OptionsCrumbClick()
	{
		InitOptionsPanel();
		OptionsPanelObj.GetComponent<Animator>().SetTrigger("PanelEnter");
		GUIBusy = true;
	}
	
	private void InitOptionsPanel()
	{
		// Browsing starts from the applied theme, so the panel opens on the current choice.
		_selectedThemeIndex = ThemeManager.Instance.CurrentTheme.ThemeIndex;
		UpdateOptionsPanel();
	}
	
	private void UpdateOptionsPanel()
	{
		_selectedTheme = ThemeManager.Instance.GetTheme(_selectedThemeIndex);
		// Pro-only themes can still be previewed, but Done is disabled so they cannot be applied.
		if(_selectedTheme.ProOnly && !AppManager.ProVersion)
		{
			OptionsTableDoneButton.GetComponent<Button>().interactable = false;
			ProVersOnlyText.SetActive(true);
		}
		else
		{
			OptionsTableDoneButton.GetComponent<Button>().interactable = true;
			ProVersOnlyText.SetActive(false);
		}
		// Show or Hide the left and right shift buttons.
		OptionsTableLeftButton.gameObject.SetActive(_selectedThemeIndex > 0);
		// The arrow click handlers never bound-check the index; hiding an arrow at each end keeps
		// it within 0..Themes.Length-1. For example, with 3 themes, index 2 hides the right arrow.
		OptionsTableRightButton.gameObject.SetActive(_selectedThemeIndex < ThemeManager.Instance.Themes.Length - 1);
		
		// Get the theme texture, create a sprite out of it and place it in the panel image.
		Texture2D tex = _selectedTheme.ThemeTexture;
		// A new sprite is built on every update from the full texture, with its pivot at the
		// bottom-left corner.
		Sprite bg = Sprite.Create( _selectedTheme.ThemeTexture, new Rect(0, 0, tex.width, tex.height), Vector2.zero );			
		OptionsTableSpriteObj.GetComponent<Image>().sprite = bg;
		
		// Update the name of the texture.
		OptionsTableName.GetComponent<Text>().text = _selectedTheme.ThemeName;
		
		UpdateShakeSoundButton();
		UpdateCompSoundButton();
		
	}
	
	public void OptionsTableRightButtonClick()
	{
		_selectedThemeIndex++;
		UpdateOptionsPanel();
	}
	
	public void OptionsTableLeftButtonClick()
	{
		_selectedThemeIndex--;
		UpdateOptionsPanel();
	}
	
	public void OptionsDoneButtonClick()
	{
		ThemeManager.Instance.SetTheme(_selectedTheme.ThemeIndex);	
		OptionsPanelObj.GetComponent<Animator>().SetTrigger("PanelLeave");
		GUIBusy = false;
	}
	
	public void OptionsCancel()
	{
		OptionsPanelObj.GetComponent<Animator>().SetTrigger("PanelLeave");
		GUIBusy = false;
	}
	
	public void ShakeSoundsClick()
	{
		// Flips the stored flag, then redraws the icon from the new value.
		AppManager.EnableShakeSound(!AppManager.ShakeSoundEnabled);
		UpdateShakeSoundButton();
	}
	
	public void CompleteSoundsClick()
	{
		AppManager.EnableCompSound(!AppManager.RollCompSoundEnabled);
		UpdateCompSoundButton();
	}
	
	private void UpdateShakeSoundButton()
	{
		if(AppManager.ShakeSoundEnabled)
		{
			ShakeSoundsSpeaker.GetComponent<Image>().sprite = SoundEnabledSprite;
		}
		else
		{
			ShakeSoundsSpeaker.GetComponent<Image>().sprite = SoundDisabledSprite;
		}
	}
	
	private void UpdateCompSoundButton()
	{
		if(AppManager.RollCompSoundEnabled)
		{
			CompSoundsSpeaker.GetComponent<Image>().sprite = SoundEnabledSprite;
		}
		else
		{
			CompSoundsSpeaker.GetComponent<Image>().sprite = SoundDisabledSprite;
		}
	}
	
	public void SetModText(int modAmount)
	{
		// Zero or negative hides the panel; 3 shows "3 !" and replays the animation.
		if(modAmount > 0)
		{
			ModTextPanel.SetActive(true);
			ModTextObj.GetComponent<Text>().text = modAmount.ToString() + " !";
			ModTextObj.GetComponent<Animator>().SetTrigger("ModTextChanged");
		}
		else
		{
			ModTextPanel.SetActive(false);
		}
	}
	
	public void HideMods()
	{
		ModTextPanel.SetActive(false);
	}
	
	public void UpdateTotal(int total)
	{
		// Zero or less shows "?" without animating.
		if(total > 0)
		{
			TotalText.GetComponent<Text>().text = total.ToString();
			TotalText.GetComponent<Animator>().SetTrigger("ModTextChanged");
		}
		else
		{
			TotalText.GetComponent<Text>().text = "?";
		}
	}
	
	public void ShowOptionsCrumb(bool show)
	{
		OptionsCrumb.SetActive(show);
		
	}
	
	public void EnableTipPanel()
	{
		GUIBusy = true;
		TipPanel.SetActive(true);
		ShowOptionsCrumb(false);
		// The tip is marked as shown when it opens, not when it is dismissed.
		PlayerPrefs.SetInt("tshown", 1);
		
	}
	
	public void TipPanelDoneClick()
	{
		TipPanel.SetActive(false);
		ShowOptionsCrumb(true);	
		GUIBusy = false;
	}
	
	public void LaunchProLink()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.dravenix.real3ddicepro");
	}

}
