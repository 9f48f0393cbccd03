/// <summary>
/// Drives a level's ambient weather, with Awake publishing the object through the static instance.
/// Begin picks rain or snow particles from the two characters after the first in the level name,
/// shows day or night props, and starts the coroutines. Animate alternates a dry pause with a
/// weather spell, each of a random length drawn by Reset, and toggles the particles and, for rain
/// only, the rain sound. AnimBird re-places and replays the bird every 15 to 35 seconds. fogPlay
/// fades two tiled fog sprites in to half alpha while fog is set and out after fogStop clears it.
/// </summary>
[System.Serializable]
public class Rainfall : UnityEngine.MonoBehaviour
{
	
	[System.NonSerialized]
	public static Rainfall instance;
	
	public virtual void  Awake ()
	{
		instance = this;
	}
	
	public virtual void  Start ()
	{
	}
	
	public int min_raining_pause;
	public int max_raining_pause;
	public int min_raining_length;
	public int max_raining_length;
	
	/// <summary>
	/// Starts false, so Animate opens with a dry pause; flipped each time the current phase runs
	/// out.
	/// </summary>
	private bool raining;
	private int pause;
	private int length;
	private float time;
	
	private UnityEngine.ParticleSystem ps;
	
	private bool init;
	
	public virtual void  Begin ()
	{
		fogReset();
		
		string type = "rain";
		
		int i = - 1;
		try
		{
			// If those two characters are 35, i is 35 and snow is chosen; a short or non-numeric
			// name throws, leaving i at -1, so rain and day.
			string levelNumber = LevelController.instance.LevelName.Substring(1, 2);
			i = System.Int32.Parse (levelNumber);
			if (i >= 31 && i <= 40) type = "snow";
		}
		catch (global::System.Exception)
		{
		}
		
		// The child name is built from type, so both rain_particles and snow_particles children
		// must exist.
		ps = ((UnityEngine.ParticleSystem) transform.FindChild(type + "_particles").GetComponent(typeof(UnityEngine.ParticleSystem)));
		
		// Must run before Animate starts so time, pause and length hold fresh values.
		Reset();
		
		// Only levels 41 to 45 are night; there the weather and bird coroutines are not started.
		bool night = i >= 41 && i <= 45;
		
		transform.FindChild("clouds_animation").active = ! night;
		transform.FindChild("light_rays").active = ! night;
		transform.FindChild("moon_light").active = night;
		transform.FindChild("bird").active = ! night;
		
		
		if (! night)
		{
			StartCoroutine_Auto(Animate());
			StartCoroutine_Auto(AnimBird());
		}
	}
	
	public virtual void  OnEnable ()
	{
	}
	
	public virtual void  End ()
	{
		if (ps) ps.Stop();
	}
	
	public virtual void  Reset ()
	{
		time = 0;
		// The integer overload excludes the maximum, so min 5 and max 10 give 5 to 9 seconds.
		pause = UnityEngine.Random.Range(this.min_raining_pause, this.max_raining_pause);
		length = UnityEngine.Random.Range(this.min_raining_length, this.max_raining_length);
	}
	
	public virtual System.Collections.IEnumerator  Animate ()
	{
		while (iUI.instance.LevelLoaded)
		{	
			// Seconds since the last Reset, compared against length while raining and pause
			// otherwise.
			time += UnityEngine.Time.deltaTime;
			if (raining)
			{
				if (!ps.isPlaying)
				{
					if (ps.name == "rain_particles") bgMusic.inst.play("rain", true);
					ps.Play();
				}
				
				// Flipping and then Reset zeroes time, so the next frame stops the particles and
				// the pause countdown begins.
				if (time > length)
				{
					raining = ! raining;
					this.Reset();
				}					
			}
			else
			{
				if (ps.isPlaying)
				{
					if (ps.name == "rain_particles") bgMusic.inst.stop("rain");
					ps.Stop();
				}
				
				if (time > pause)
				{					
					raining = ! raining;						
					this.Reset();
				}
			}
			
			yield return null;
		}
	}
	
	public virtual System.Collections.IEnumerator  AnimBird ()
	{
		UnityEngine.Transform birdbody;
		birdbody = transform.FindChild("bird");
		UnityEngine.Animator bird;
		bird = ((UnityEngine.Animator) birdbody.transform.FindChild("eagle_parent").GetComponent(typeof(UnityEngine.Animator)));
		bool firsttime = true;
		while (iUI.instance.LevelLoaded)
		{
			int height;
			UnityEngine.Vector3 position;
			height = UnityEngine.Random.Range(500, -250);
			position = birdbody.localPosition;
			position.y = height;
			birdbody.localPosition = position;
			// On the first pass the bird plays with a 40% chance; later passes always play.
			if ((firsttime && UnityEngine.Random.value > 0.6f) || ! firsttime)
			{
				// Normalized time 0 restarts the clip from its start even if it is already
				// playing.
				bird.Play("eagle_anim", -1, 0);
				bird.Play("eagle_anim");
			}
			firsttime = false;
			yield return new UnityEngine.WaitForSeconds(15 + (UnityEngine.Random.value * 20));
		}
	}
	
	public virtual void  StopFog ()
	{		
		fogStop();
	}
	
	public virtual System.Collections.IEnumerator  fogPlay ()
	{		
		// Starting the coroutine turns fog on; it runs until fog is cleared and alpha has faded
		// back to zero, then hides the sprites.
		fog = true;
		
		UnityEngine.Transform fut1;
		UnityEngine.Transform fdt1;
		
		fut1 = transform.FindChild("fogu1");
		fdt1 = transform.FindChild("fogd1");
		
		tk2dTiledSprite fus1;
		tk2dTiledSprite fds1;
		
		fus1 = ((tk2dTiledSprite) fut1.GetComponent(typeof(tk2dTiledSprite)));
		fds1 = ((tk2dTiledSprite) fdt1.GetComponent(typeof(tk2dTiledSprite)));
		
		UnityEngine.Vector3 pointu;
		UnityEngine.Vector3 pointd;
		UnityEngine.Vector2 delta;
		float tmr;
		
		pointu = new UnityEngine.Vector3();
		pointd = new UnityEngine.Vector3();
		delta = new UnityEngine.Vector2();

		tmr = 0;
		
		fut1.active = true;
		fdt1.active = true;
		
		float alpha = 0;
		
		while (true)
		{
			UnityEngine.Color upColor;
			UnityEngine.Color downColor;
			if (fog && alpha < 0.5f) 
			{
				// At 0.5 per second, reaching the 0.5 cap takes about one second.
				alpha += UnityEngine.Time.deltaTime * 0.5f;
				
				alpha = UnityEngine.Mathf.Clamp(alpha, 0, 0.5f);
				
				upColor = fus1.color;
				upColor.a = alpha;
				fus1.color = upColor;
				
				downColor = fds1.color;
				downColor.a = alpha;
				fds1.color = downColor;
			}
			else if (! fog)
			{
				if (alpha > 0)
				{
					alpha -= UnityEngine.Time.deltaTime * 0.5f;
					
					alpha = UnityEngine.Mathf.Clamp(alpha, 0, 0.5f);
				
					upColor = fus1.color;
					upColor.a = alpha;
					fus1.color = upColor;
					
					downColor = fds1.color;
					downColor.a = alpha;
					fds1.color = downColor;
				}
				else break;
			}
			
			// Recomputed each frame so the sprites stay anchored to the left edge at the top and
			// bottom of the current screen size.
			pointu = new UnityEngine.Vector3(- UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0.1f);
			pointd = new UnityEngine.Vector3(- UnityEngine.Screen.width / 2, - UnityEngine.Screen.height / 2, 0.1f);
			
			// Scrolls 20 units per second and subtracts 668 once past it, keeping the offset
			// bounded.
			if (delta.x < 668) delta.x += UnityEngine.Time.deltaTime * 20;
			else delta.x -= 668;
			
			fut1.localPosition = pointu - (UnityEngine.Vector3) delta;
			fdt1.localPosition = pointd - (UnityEngine.Vector3) delta;
			
			yield return null;
		}
		
		fut1.active = false;
		fdt1.active = false;
	}
	
	public virtual void  fogReset ()
	{
		fog = false;

		UnityEngine.Transform fut1;
		UnityEngine.Transform fut2;
		
		UnityEngine.Transform fdt1;
		UnityEngine.Transform fdt2;

		fut1 = transform.FindChild("fogu1");
		fut2 = transform.FindChild("fogu2");
		
		fdt1 = transform.FindChild("fogd1");
		fdt2 = transform.FindChild("fogd2");
		
		fut1.active = false;
		fut2.active = false;
		
		fdt1.active = false;
		fdt2.active = false;
	}
	
	private bool fog;
	
	public virtual void  fogStop ()
	{		
		// fogPlay notices on its next frame and fades out over about one second.
		fog = false;
	}
}
