/*
 * Runs an on-screen dialogue window. LoadXml fills Speeches from a per-language XML file, then
 * Show picks one speech, places its speaker's portrait on the left or right, writes its first
 * phrase and slides the window in. Clicks on the frame call Next, which steps through the phrases
 * and at the end reports to Cutscenes, then either chains into the next speech through CinemaShow
 * or closes. The window's local y doubles as state: -150 is hidden and 0 is fully open, and Next
 * and both slide animations test it. Awake must run first, because it caches the child transforms
 * every other method uses.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

[System.Serializable]
public class Dialogue : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the latest instance; other scripts reach the dialogue through it.
    /// </summary>
    public static Dialogue instance;

    public System.Collections.Generic.List<Speech> Speeches = new System.Collections.Generic.List<Speech>();
    /// <summary>
    /// Index of the phrase Next shows next; Show writes phrase 'from' and leaves this at from + 1.
    /// </summary>
    private int _currentPhrase = 0;
    private Speech _currentSpeech;

    private Transform _bg;
    private tk2dTextMesh _text;
    private tk2dSprite _text_bg;

    private bool direction = false;
    private int AvatarPos = 0;

    private bool hlavatars = false;

    /// <summary>
    /// p_up is this object's parent and p_down its sibling named cinema_skip; Update rescales both.
    /// </summary>
    private Transform p_up;
    private Transform p_down;

    /// <summary>
    /// Portraits on the left and right sides, kept so a new speaker on the same side can hide the
    /// old one.
    /// </summary>
    private Transform person1;
    private Transform person2;

    /// <summary>
    /// True while showAvatar fades a portrait in; Next ignores clicks meanwhile.
    /// </summary>
    private bool anim;

    /// <summary>
    /// Button under the pointer, whose "hl" child is made visible.
    /// </summary>
    private Transform btn;

    void Awake()
    {
        instance = this;
        // Child paths are fixed; if one is missing, FindChild returns null and the following
        // GetComponent call throws.
        _bg = transform.FindChild("window");
        _text = (tk2dTextMesh)_bg.FindChild("frame/text_back/text").GetComponent(typeof(tk2dTextMesh));
        _text_bg = (tk2dSprite)_bg.FindChild("frame/text_back").GetComponent(typeof(tk2dSprite));
        ((clickable)_bg.FindChild("frame/bg").GetComponent(typeof(clickable))).OnClick = ob => Next();

        clickable btnSkip = (clickable)_bg.FindChild("btnSkip").GetComponent(typeof(clickable));
        btnSkip.OnDown = ob => btnDown();
        btnSkip.OnUp = ob => btnUp();
        btnSkip.OnIn = btnIn;
        btnSkip.OnOut = ob => btnOut();
        btnSkip.OnClick = ob => Skip();

        p_up = transform.parent;
        p_down = p_up.parent.FindChild("cinema_skip");
    }

    void Update()
    {
        // s = Screen.height / 768, e.g. 1536 px high gives s = 2, so the UI laid out for a 768 px
        // height keeps its share of the screen.
        float s = 1f / (768f / Screen.height);
        p_up.localScale = new Vector3(s, s, 1);
        p_down.localScale = new Vector3(s, s, 1);
    }

    public virtual void btnIn(GameObject ob)
    {
        // Only one button is lit at a time, so the previous one is dimmed first.
        if (btn)
            btnOut();

        btn = ob.transform;
        // Color is a struct, so it is read, changed and assigned back.
        Color c = ((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color;
        c.a = 1;
        ((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color = c;
    }

    public virtual void btnOut()
    {
        if (btn)
        {
            Color c = ((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color;
            c.a = 0;
            ((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color = c;
        }

        btn = null;
    }

    void Start()
    {
    }

    public virtual void btnDown()
    {
        // A pressed button shrinks to 90% until btnUp restores it.
        if (btn)
            btn.localScale = new Vector3(0.9f, 0.9f, 1);
    }
    public virtual void btnUp()
    {
        if (btn)
            btn.localScale = new Vector3(1, 1, 1);
    }

	/// <summary>
	/// Fetches Dialogues_&lt;language&gt;.xml from streaming assets; paths with "://" cannot be
	/// read from disk, so they are downloaded with WWW first. New speeches are appended to
	/// Speeches, and earlier ones are kept.
	/// </summary>
	public virtual IEnumerator LoadXml(Language_js lng){
		XmlDocument xml = new XmlDocument();
		string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "Dialogues_" + lng + ".xml");
		
		if(filePath.Contains("://")){
			WWW www = new WWW(filePath);
			yield return www;
			xml.LoadXml(www.text);
		}
			
		try {		
			// One buffer, reused for each speech and cleared after its phrases are copied out.
			UnityScript.Lang.Array	_phrases = new UnityScript.Lang.Array();
			if(!filePath.Contains("://"))
		        xml.Load(filePath);
		    XmlNode _globalNode = xml.SelectSingleNode("Speeches");
		    foreach(XmlNode _speechNodes in _globalNode.SelectNodes("speech"))
		    {
		    Speech	_speech = new Speech();
		    // Each speech needs name, persona and next attributes; pos is optional.
		    string _spName = _speechNodes.Attributes.GetNamedItem("name").Value;
		    string _spPers = _speechNodes.Attributes.GetNamedItem("persona").Value;
		    string _spNext = _speechNodes.Attributes.GetNamedItem("next").Value;
		       
		    foreach (XmlNode _phraseNodes in _speechNodes.SelectNodes("phrase")) 
		    {
		        // "#n" in a phrase becomes a line break.
		        _phrases.Add(_phraseNodes.Attributes.GetNamedItem("text").Value.Replace("#n",System.Environment.NewLine));
		    }
		    XmlNode _pos = _speechNodes.Attributes.GetNamedItem("pos");
		    // pos "r" puts the speaker on the right; any other value, or none, puts them on the
		    // left.
		    _speech.SetSpeech(_spName,_spPers, (string[])_phrases.ToBuiltin(typeof(string)), _spNext,_pos != null && _pos.Value == "r" ? Speech.Pos.right : Speech.Pos.left);
		     _phrases.Clear();
		     Speeches.Add(_speech);
		    }
		}
		catch(XmlException e)
		{
		    print(e);	
		}

	}
	
	/// <summary>
	/// Resets asked, so every speech can be shown again.
	/// </summary>
	public virtual void Clear()
	{
		foreach(Speech _speech in Speeches)
		{
			_speech.asked = false;
		}
	}

	public virtual void Show(string sp)
	{
		Show(sp, 0, false);	
	}

    /// <summary>
    /// Hides all five portraits, picks a background by level, shows the speech without marking it
    /// asked, and tells Cutscenes it started with an empty previous name.
    /// </summary>
    public virtual void CinemaShow(string sp)
    {
        _bg.FindChild("frame/abraham").active = false;
		_bg.FindChild("frame/anna").active = false;
		_bg.FindChild("frame/jim").active = false;
		_bg.FindChild("frame/monk").active = false;
		_bg.FindChild("frame/scientist").active = false;
		
		try
		{
			// The level number comes from the last two characters of LevelName; (level_num - 1) /
			// 15 gives 0 for levels 1 to 15 and 1 for 16 to 30. A parse failure is swallowed, and
			// the background stays as it was.
			int level_num = int.Parse(LevelController.instance.LevelName.Substring(LevelController.instance.LevelName.Length - 2, 2));
			((tk2dSprite)(_bg.FindChild("frame/back").GetComponent(typeof(tk2dSprite)))).SetSprite("Dialoge_bg" + ((level_num-1)/15).ToString());
		}
		catch(System.Exception){}
		
	   Show(sp, 0, true);
       Cutscenes.instance.DialogEvents("", sp);
    }

	/// <summary>
	/// cinema is cast to bool, so it must hold a bool.
	/// </summary>
	public virtual void Show(string sp, int from, object cinema)
	{
		Speech _speech = null;
		// Takes the first speech with this name that has not been asked yet.
		foreach(Speech s in Speeches)
		{
		    if(s.speech == sp && !s.asked)
		    {
		        _speech = s;
		        break;		    
		    }		
		}
		
		if(_speech == null)
		    return;
		if(_speech.count == 0)
		    return;
		    
		_currentSpeech = _speech;		
		// Only non-cinema shows mark a speech asked, so speeches chained through CinemaShow can
		// play again.
		if (!(bool)cinema)
		    _currentSpeech.asked = true;		    
		   
		if (_currentSpeech.pos == Speech.Pos.left) {
            if (person1 && person1.name != _currentSpeech.person)
                person1.active = false;

            person1 = _bg.FindChild("frame/" + _currentSpeech.person);
            // The right side uses a negative x scale, mirroring the portrait and flipping the text
            // background to match.
            person1.localScale = new Vector3(0.5f, 0.5f, 1);
            person1.localPosition = new Vector3(-250, person1.localPosition.y, person1.localPosition.z);
            _text_bg.scale = new Vector3(1, _text_bg.scale.y, _text_bg.scale.z);
            // A speaker already showing is not faded in again.
            if(!person1.active) StartCoroutine(showAvatar(person1));
		}
		else {
            if (person2 && person2.name != _currentSpeech.person)
                person2.active = false;

            person2 = _bg.FindChild("frame/" + _currentSpeech.person);
            person2.localScale = new Vector3(-0.5f, 0.5f, 1);
            person2.localPosition = new Vector3(250, person2.localPosition.y, person2.localPosition.z);
            _text_bg.scale = new Vector3(-1, _text_bg.scale.y, _text_bg.scale.z);
            if(!person2.active) StartCoroutine(showAvatar(person2));
		}
		
		AvatarPos++;	 
		_bg.active = true;
		_currentPhrase = from;
		// from must be below the speech's phrase count.
		_text.text = _currentSpeech.phrases[_currentPhrase];
		_text.Commit();
		_currentPhrase++;

        // AnimShow returns at once unless the window sits at -150, so a Show while it is open only
        // swaps the text.
        StartCoroutine(AnimShow());

	}
    
    /// <summary>
    /// Moves the portrait to the "Dualogue" layer, which 2D/cam_dialogue renders into a screen-size
    /// texture on the "!avatar_rt!" quad. It fades that quad from alpha 0 to 1, returns the
    /// portrait to the GUI layer, and then removes the quad and its texture.
    /// </summary>
    public virtual IEnumerator showAvatar(Transform persona) {
        Camera camera = null;
        GameObject go = null;
        anim = true;
        axiTools.SetLayerRecursively(persona.gameObject, LayerMask.NameToLayer("Dualogue"));

        if (!transform.FindChild("!avatar_rt!")) {
            camera = (Camera)GameObject.Find("2D/cam_dialogue").GetComponent(typeof(Camera));
            
            go = new GameObject("!avatar_rt!");
            go.layer=LayerMask.NameToLayer("GUI");
            go.AddComponent(typeof(MeshFilter));
            go.AddComponent(typeof(MeshRenderer));
            go.transform.parent = LevelController.instance.transform;
            go.transform.localPosition = new Vector2(0, 0);

            Vector3 pos = go.transform.position;
            pos.z = persona.position.z;
            go.transform.position = pos;

            // The inverse of Update's scale, so the quad's Screen.width by Screen.height mesh
            // spans the screen.
            float s = 768f / Screen.height;
            go.transform.localScale = new Vector3(s, s, 1);

            axiTools.CreateMesh(go, Screen.width, Screen.height, 0, 0);

            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            rt.anisoLevel = 0;
            rt.filterMode = FilterMode.Bilinear;
            rt.useMipMap = false;
            rt.Create();
            Material mat = new Material(Shader.Find("GAME/2DBackfaceCulled"));

            axiTools.SetColor(go, new Color(1, 1, 1, 0));
            mat.mainTexture = rt;
            go.renderer.material = mat;

            camera.clearFlags = CameraClearFlags.Color;
            camera.targetTexture = rt;

            persona.active = true;
        }

        float tmr = 0;
        while (tmr < 1) {
            // The step is twice deltaTime, so the fade lasts about half a second.
            tmr += Time.deltaTime * 2;
            axiTools.SetColor(go, new Color(1, 1, 1, tmr));
            yield return null;
        }
        axiTools.SetColor(go, new Color(1, 1, 1, 1));

        // The side is read from the current speech when the fade ends.
        if (_currentSpeech.pos == Speech.Pos.left)
            axiTools.SetLayerRecursively(person1.gameObject, LayerMask.NameToLayer("GUI"));
        else if (person2)
            axiTools.SetLayerRecursively(person2.gameObject, LayerMask.NameToLayer("GUI"));

        camera.targetTexture = null;
        camera.clearFlags = CameraClearFlags.Depth;
        // The texture and material were created in code, so they are destroyed explicitly along
        // with the quad.
        Destroy(go.renderer.material.mainTexture);
        Destroy(go.renderer.material);
        Destroy(go);
        anim = false;
    }
    
    /// <summary>
    /// Slides the window from -150 to 0 over about a third of a second with SmoothStep, while
    /// fading the frame sprites and the text in.
    /// </summary>
    public virtual IEnumerator AnimShow(){
		if(_bg.localPosition.y != -150)
		    yield break;
	    Transform frame = transform.FindChild("window/frame");
		// true includes inactive children, so hidden sprites get their alpha set too.
		Component[] frames = frame.GetComponentsInChildren(typeof(tk2dBaseSprite), true);
		frame.active = true;
		
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime * 3;
			_bg.localPosition = new Vector3( _bg.localPosition.x, Mathf.SmoothStep(-150, 0, tmr), _bg.localPosition.z);
			frame.position = new Vector3(683, Screen.height/2+250, -21);
		
			for (int i = 0 ; i < frames.Length; i++)
			    ((tk2dBaseSprite)frames[i]).color = new Color(((tk2dBaseSprite)frames[i]).color.r, ((tk2dBaseSprite)frames[i]).color.g, ((tk2dBaseSprite)frames[i]).color.b, Mathf.Lerp(0, 1, tmr));
			    
			_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.Lerp(0,1,tmr));
			yield return null;
		}
	}

    // Next phrase
    public virtual void Next()
    {
        
        // Clicks count only when the window is fully open, not while it slides.
        if (_bg.localPosition.y != 0)
            return;

        if (anim)
            return;

        if (_currentPhrase < _currentSpeech.count)
        {
			_text.text = _currentSpeech.phrases[_currentPhrase++];
			_text.Commit();
        }
        else
        {
            // Cutscenes is told which speech ended and which one follows before the chain
            // continues.
            Cutscenes.instance.DialogEvents(_currentSpeech.speech, _currentSpeech.next);
	        if(_currentSpeech.next != string.Empty)
	        {
            	CinemaShow(_currentSpeech.next);
	        }
	        else 
	        {
	            Close();	    
	        }
        }
            
    }

    public virtual void Skip()
    {
        // Moving to the end makes Next take its final branch; that branch is still blocked while
        // the window moves or a portrait fades.
        _currentPhrase = _currentSpeech.count;
        Next();
    }

    /// <summary>
    /// Hides the window at once and resets it to -150, so the next Show slides it in again;
    /// portraits and frame are left as they are.
    /// </summary>
    public virtual void FastClose()
    {
        _bg.active = false;
        _bg.localPosition = new Vector3(_bg.localPosition.x, -150, _bg.localPosition.z);
        AvatarPos = 0;
    }

	public virtual void Close(){
	    StartCoroutine(AnimClose());
	}

    // Close
	public virtual IEnumerator AnimClose()
	{
        // Hides both portraits, slides the window down over about half a second if it is open,
        // then deactivates the frame and window and asks Tasks to check for a win.
        if (person1)
            person1.active = false;
        if (person2)
            person2.active = false;
            
	    Transform frame = null;
		if(_bg.localPosition.y == 0){
			frame = transform.FindChild("window/frame");
			Component[] frames = frame.GetComponentsInChildren(typeof(tk2dBaseSprite), true);
			
			float tmr = 0;
			while (tmr < 1) {
				tmr += Time.deltaTime * 2;
				_bg.localPosition = new Vector3(_bg.localPosition.x, Mathf.SmoothStep(0, -150, tmr),_bg.localPosition.z);
				frame.position = new Vector3(683, Screen.height/2+250, -21);
				for (int i = 0 ; i < frames.Length; i++)
				    ((tk2dBaseSprite)frames[i]).color = new Color(((tk2dBaseSprite)frames[i]).color.r, ((tk2dBaseSprite)frames[i]).color.g, ((tk2dBaseSprite)frames[i]).color.b, Mathf.Lerp(1, 0, tmr));
				
				_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.Lerp(1,0,tmr));
				yield return null;
			}
		}
		frame.active = false;
		_bg.active = false;
		AvatarPos = 0;
		Tasks.instance.PreCheckWin(null);
	}
	
	/// <summary>
	/// True while the window object is active.
	/// </summary>
	public virtual bool IsShown(){
	    return _bg.active;	    
	}
	
}
