/*
 * Shows the stored highscore list as a scrollable full-screen table, laid out at 1920 by 1080 and
 * scaled to the real screen. Start loads the font, builds the styles and measures sample strings
 * before reading the list, so OnGUI can size its rectangles. Update moves the scroll offset from
 * input, or returns to scene 0 on Exit.
 */
using UnityEngine;

public class HigschoreHUD : MonoBehaviour 
{
	// GUI
	private Vector3 GUIsF;
	private float sWidth;
	private float guiRatio;	
	
	private Font spaceFont;
	
	private GUIStyle titleStyle;
	private GUIStyle entryStyle;
	
	private Vector2 titleSize;
	private Vector2 nameSize;
	private Vector2 scoreSize;
	
	/// <summary>
	/// These sample strings are measured in getSizes to fix label widths: the title, a 15-character
	/// name and a six-digit score.
	/// </summary>
	private string[] text =	{"HIGHSCORES", "wwwwwwwwwwwwwww", "999999"};
	
	public Vector2 scrollPosition = Vector2.zero;
	
	// Skores
	private System.Collections.Generic.List<Entry> scoreList;
	
	void Start() 
	{
		init();	

		loadRessources();
		createStyles();
		getSizes();
		
		scoreList = Highscore.Instance.getScoreList ();
	}
	
	private void init() 
	{			
		Screen.showCursor = false;
		
		// A 1280-pixel-wide screen gives 1280 / 1920 = 0.667, the factor applied to every x
		// coordinate.
		guiRatio = Screen.width / 1920f;
	 	GUIsF = new Vector3(guiRatio, Screen.height / 1080f, 1);
	}
	
	private void loadRessources() 
	{
		spaceFont = (Font)Resources.Load("Fonts/space");
	}
	
	private void createStyles()	
	{		
		titleStyle = new GUIStyle();
		titleStyle.fontSize = 120;
		titleStyle.font = spaceFont;
		titleStyle.normal.textColor = Color.white;
		
		entryStyle = new GUIStyle();
		entryStyle.fontSize = 80;
		entryStyle.font = spaceFont;
		entryStyle.normal.textColor = Color.white;
	}
	
	private void getSizes() 
	{
		titleSize = titleStyle.CalcSize(new GUIContent(text[0]));
		nameSize = entryStyle.CalcSize(new GUIContent(text[1]));
		scoreSize = entryStyle.CalcSize(new GUIContent(text[2]));
	}
		
	void OnGUI() 
	{	
		GUI.matrix = Matrix4x4.TRS(new Vector3(GUIsF.x, GUIsF.y, 0), Quaternion.identity, GUIsF);
		
		// Title
		GUI.Label(new Rect((1920 - titleSize.x) / 2f, 50, titleSize.x, titleSize.y), text[0], titleStyle);
		
		// Scores
		scrollPosition = GUI.BeginScrollView(new Rect(0, 200, 1920, 800), scrollPosition, new Rect(0, 0, 1870, scoreList.Count * scoreSize.y + 100));		
		
		GUILayout.BeginVertical();		
		int i = 10;
		foreach(Entry e in scoreList)
		{
			GUI.Label(new Rect(100, i, nameSize.x, nameSize.y), e.name, entryStyle);
			// The shared style switches to right alignment only for the score and back afterwards,
			// so names stay left-aligned.
			entryStyle.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect(1370, i, scoreSize.x, scoreSize.y), "" + e.score, entryStyle);
			entryStyle.alignment = TextAnchor.MiddleLeft;
			i += 100;
		}
		GUILayout.EndVertical();
		
		GUI.EndScrollView();
	}
	
	void Update() 
	{
		if(Input.GetButtonDown("Exit")) 
		{
			Application.LoadLevel(0);
		}
		// Holding the axis shifts the view 10 pixels per frame, with a positive axis scrolling up.
		if(Input.GetButton("Vertical"))
		{	
			if(Input.GetAxis("Vertical") > 0)			
				scrollPosition.y -= 10;
	
			else	
				scrollPosition.y += 10;
		}
		else if(Input.GetButton("Down")) 
		{	
			scrollPosition.y += 10;		
		}
		else if(Input.GetButton("Up")) 
		{	
			scrollPosition.y -= 10;		
		}
	}
}
