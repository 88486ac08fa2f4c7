using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The word logic: the dictionary, the hidden word and what the guesses tell about its letters.
/// All strings are lower case; a letter stands at most once in knowletters and in outletters.
/// </summary>
public class wordController : MonoBehaviour {

	public string word = string.Empty;
	// letters known to be in the word, and known not to be
	public string knowletters = string.Empty;
	public string outletters = string.Empty;
	// the words tried this round, ',' between
	public string wordby = string.Empty;
	// the tried words shown to the player: a line each, the word, a space and its shared letters
	public string bywords = string.Empty;

	string[] alphabets = { "абвгдежзийклмнопрстуфхцчшщъыьэюя", "abcdefghijklmnopqrstuvwxyz" };

	Dictionary<string, string> dict = new Dictionary<string, string> ();
	List<string> pool = new List<string> ();
	// the words solved in this game, in capitals
	ArrayList bywordslist = new ArrayList ();

	/// <summary>
	/// Reads the dictionary of the stored language: a line a word, a tab, its meaning.
	/// </summary>
	public void loaddict(int n){
		dict.Clear ();
		TextAsset asset = Resources.Load<TextAsset> ("dict" + PlayerPrefs.GetInt ("lang", 0));
		foreach (string line in asset.text.Split ('\n')) {
			string[] parts = line.Trim ().Split ('\t');
			if (parts [0].Length > 0)
				dict [parts [0].ToLower ()] = parts.Length > 1 ? parts [1] : string.Empty;
		}
	}

	/// <summary>
	/// The hidden word's pool: the words of n letters that all differ, so that knowing every letter
	/// means knowletters holds n of them.
	/// </summary>
	public void _setwordsanylitters(int n){
		pool = dict.Keys.Where (w => w.Length == n && w.Distinct ().Count () == n).ToList ();
	}

	/// <summary>
	/// A random pool word not solved yet becomes the hidden word; string.Empty when none is left.
	/// </summary>
	public string _getwordanylitters(){
		List<string> free = pool.FindAll (w => !bywordslist.Cast<string> ().Any (b => string.Equals (b, w, System.StringComparison.OrdinalIgnoreCase)));
		if (free.Count == 0)
			return string.Empty;
		word = free [Random.Range (0, free.Count)];
		return word;
	}

	public void clearwords(){
		knowletters = string.Empty;
		outletters = string.Empty;
		wordby = string.Empty;
		bywords = string.Empty;
	}

	public void cleabywordslist(){
		bywordslist.Clear ();
	}

	public void addWordtoByList(string w){
		bywordslist.Add (w);
	}

	public ArrayList getWordtoByList(){
		return bywordslist;
	}

	public string getWordtoByListConvertToString(){
		return string.Join ("###", bywordslist.ToArray ());
	}

	public bool check_word(string w){
		return dict.ContainsKey (w);
	}

	public bool _wordby(string w){
		return wordby.Split (',').Contains (w);
	}

	public void addwordletters(string w){
		wordby += (wordby.Length > 0 ? "," : string.Empty) + w;
	}

	/// <summary>
	/// How many distinct letters of guess occur in hidden.
	/// </summary>
	public int countlettersinword(string hidden, string guess){
		return guess.Distinct ().Count (c => hidden.IndexOf (c) >= 0);
	}

	public void addbywords(string w, int n){
		bywords += (bywords.Length > 0 ? "\n" : string.Empty) + w + " " + n;
	}

	public void addwordtooutletters(string w){
		outletters = new string ((outletters + w).Distinct ().ToArray ());
	}

	/// <summary>
	/// The list with every excluded letter taken out of each line's word; the counts stay.
	/// </summary>
	public string converttoclearoutletters(string list){
		if (list.Length == 0)
			return list;
		string[] lines = list.Split ('\n');
		for (int i = 0; i < lines.Length; i++) {
			string[] parts = lines [i].Split (' ');
			lines [i] = new string (parts [0].Where (c => outletters.IndexOf (c) < 0).ToArray ()) + " " + parts [1];
		}
		return string.Join ("\n", lines);
	}

	/// <summary>
	/// Where a line's remaining distinct letters number exactly its count, they are all in the word.
	/// </summary>
	public void setknowletters(string[] lines){
		foreach (string line in lines) {
			string[] parts = line.Split (' ');
			string letters = new string (parts [0].Distinct ().ToArray ());
			if (letters.Length == int.Parse (parts [1]))
				knowletters = new string ((knowletters + letters).Distinct ().ToArray ());
		}
	}

	/// <summary>
	/// Where a line's count equals how many of its letters are known, its other letters are not in
	/// the word. True when outletters grew.
	/// </summary>
	public bool setanyletters(string[] lines){
		int before = outletters.Length;
		foreach (string line in lines) {
			string[] parts = line.Split (' ');
			if (parts [0].Distinct ().Count (c => knowletters.IndexOf (c) >= 0) == int.Parse (parts [1]))
				addwordtooutletters (new string (parts [0].Where (c => knowletters.IndexOf (c) < 0).ToArray ()));
		}
		return outletters.Length > before;
	}

	/// <summary>
	/// The hint: the first letter of the word not known yet becomes known.
	/// </summary>
	public void openunknowletter(){
		foreach (char c in word)
			if (knowletters.IndexOf (c) < 0) {
				knowletters += c;
				return;
			}
	}

	/// <summary>
	/// The stored language's alphabet in capitals, less the known and excluded letters.
	/// </summary>
	public string setnewalphabet(){
		return new string (alphabets [PlayerPrefs.GetInt ("lang", 0)].Where (c => knowletters.IndexOf (c) < 0 && outletters.IndexOf (c) < 0).ToArray ()).ToUpper ();
	}

	public string findgetworddict(string w){
		string meaning;
		return dict.TryGetValue (w.ToLower (), out meaning) ? meaning : string.Empty;
	}
}
