/// <summary>
/// Holds one dialogue entry (speech text, person, phrase list, next string, left or right side),
/// all set by one SetSpeech call; afterwards only the asked flag can change.
/// </summary>
[System.Serializable]
[SerializeAll]
public class Speech {
	[System.Serializable]
	public enum Pos{
		left,
		right
	};

	public Speech(){}
	/// <summary>
	/// Overwrites every field except asked, so the asked flag keeps its value when an entry is set
	/// again.
	/// </summary>
	public virtual void SetSpeech(
		string sp,
		string person,
		string[] ph,
		string next,
		Pos pos
	){
		_speech = sp;
		_person = person;
		_phrases = ph;
		_next = next;
		_pos = pos;
	}
	public virtual string speech{
		get{
			return _speech;
		}
	}
	public virtual string person{
		get{
			return _person;
		}
	}
	public virtual string next{
		get{
			return _next;
		}
	}
	public virtual string[] phrases{
		get{
			return _phrases;
		}
	}
	public virtual int count{
		get{
			// Needs SetSpeech to have supplied a non-null phrases array first, because this reads
			// its Length directly.
			return _phrases.Length;
		}
	}
	public virtual bool asked{
		get{
			return _asked;
		}
		set{
			_asked = value;
		}
	}
	public virtual Pos pos{
		get{
			return _pos;
		}
	}
	private string _speech;
	private bool _asked;
	private string _person;
	private string _next;
	private string[] _phrases;
	private Pos _pos;
}
