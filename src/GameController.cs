/*
 * Runs a word-guessing game one round at a time. startnewgame, startcontinuegame and startnextgame
 * set up a secret word of the chosen length through the word controller. _enteruserword and
 * nextwhischance play turns, and each turn ends with savegame. State lives in four counters here
 * (tries left, level, free hints, word length) plus string fields on the word controller, and the
 * GUI texts are rewritten from them after each change. Saves are one PlayerPrefs string per
 * language and word length, while hints earned by rewarded video are a separate PlayerPrefs
 * counter shared by every slot.
 */
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.UI;
using System; 

public class GameController : MonoBehaviour  {


	/// <summary>
	/// Starts as an empty lambda so setlang can invoke it even when nothing has subscribed.
	/// </summary>
	public static Action GameControllerChangeLang= () => { 
	};

	public Canvas canvas;
	public GameObject wordcontroller;
	public GameObject guicontroller;
	public GameObject purchasecontroller;


	GUIController _guicontroller;
	wordController _wordcontroller;

	HandlerPurchase _purchasecontroller;


	 
	/// <summary>
	/// Guesses left in the round, reset to lenword*5, so a 5-letter word gives 25; once it reaches
	/// 0 the next submitted word ends the round as a loss.
	/// </summary>
	int trying;

	int level;

	/// <summary>
	/// Free hints for the current game: set to 4 on a new game, plus one for each word solved
	/// without a hint, and shown added to the stored add_try count.
	/// </summary>
	public int usechance;

	int lenword;

	// Use this for initialization
	IEnumerator Start () {
	// Until this wait ends the controller fields are null, so the public methods must not run
	// before Start completes.
	yield return new WaitForSeconds(2);



		_wordcontroller = wordcontroller.GetComponent<wordController> ();

		_guicontroller = guicontroller.GetComponent<GUIController> ();

		_purchasecontroller = purchasecontroller.GetComponent<HandlerPurchase> ();


		GoogleMobileAdsScript.Instanse.RewardBasedVideoCallBack+= RewardBasedVideoCallBack;
		GoogleMobileAdsScript.Instanse.RewardBasedVideoCallBackActive+= RewardBasedVideoCallBackActive;
	

		_wordcontroller.loaddict (0);

	}



	void savegame()
    {
		// Fields are joined with "@@@" in the fixed order loadgame reads back by index: 0 level, 1
		// usechance, 2 lenword, 3 trying, 4 to 7 the word controller's letter and word strings, 8
		// the by-list, 9 the secret word; level 2, usechance 3, lenword 5, trying 24 starts
		// "2@@@3@@@5@@@24@@@".
		string som= level + "@@@" + usechance + "@@@" + lenword + "@@@" + trying + "@@@" + _wordcontroller.knowletters + "@@@" + _wordcontroller.outletters + "@@@" + _wordcontroller.wordby + "@@@" + _wordcontroller.bywords + "@@@" + _wordcontroller.getWordtoByListConvertToString () + "@@@" + _wordcontroller.word;


		print (som);

		// The key is "savesome" plus language index plus word length, so language 1 with 5 letters
		// writes "savesome15".
		PlayerPrefs.SetString ("savesome" + PlayerPrefs.GetInt ("lang",0) + lenword, som);
		 
	}

	bool loadgame()
    {
		// Reads the slot for the current language and lenword, so lenword must be set first; a
		// missing slot gives an empty string, which splits into one element and returns false with
		// no state changed.
		string[] som= PlayerPrefs.GetString ("savesome" + PlayerPrefs.GetInt ("lang",0) +lenword,string.Empty).Split(new string[] { "@@@" }, StringSplitOptions.None);

		if (som.Length < 3)
			return false;
		// TryParse writes 0 into the field when a part is not a number.
		int.TryParse (som [0], out level);

		int.TryParse (som [1], out usechance);


		int.TryParse (som [2], out lenword);

		int.TryParse (som [3], out trying);



		_wordcontroller.knowletters= som [4];
		_wordcontroller.outletters= som [5];
		_wordcontroller.wordby= som [6];
		_wordcontroller.bywords= som [7];



		// Part 8 holds the by-list entries separated by "###"; an empty part adds nothing.
		if (som[8].Length>0){
		string[] _worbylist= som [8].Split(new string[] { "###" }, StringSplitOptions.None);
			foreach (string _w in _worbylist)
				_wordcontroller.addWordtoByList(_w);
		}
		_wordcontroller.word= som [9];



		return true;		 
	}

	private void RewardBasedVideoCallBackActive()
	{
	}

	private void RewardBasedVideoCallBack()
	{
	 
		// One key with no language or length suffix, so earned hints carry over to every game.
		int _add_try = PlayerPrefs.GetInt ("add_try", 0);
		_add_try++;
		PlayerPrefs.SetInt ("add_try", _add_try);
		PlayerPrefs.Save ();
		updatechancewithtrytext ();

	}


	public void setlang(int lang)
    {


		// Stored first because every save-slot key built afterwards reads "lang" from PlayerPrefs.
		PlayerPrefs.SetInt ("lang",lang);
		PlayerPrefs.Save ();

		_wordcontroller.loaddict (0);

		GameControllerChangeLang();
		startnewgame ();

		// Checked once the new game has started, so it shows the new language's slot as it now is.
		if (PlayerPrefs.GetString ("savesome" + PlayerPrefs.GetInt ("lang",0) + lenword,string.Empty) != string.Empty)
			_guicontroller.button_continue.SetActive (true);
		else
			_guicontroller.button_continue.SetActive (false);
	}


	public void startnewgame(){

		  


		// Word length comes from the GUI selection; tries are five per letter, so 6 letters gives
		// 30.
		lenword = _guicontroller.wordlenght;
		trying=lenword*5;

		level = 1;

		usechance = 4;

		// The secret word must be picked before the texts below, which read its length from
		// _wordcontroller.word.
		_wordcontroller.clearwords ();
		_wordcontroller.cleabywordslist ();

		_guicontroller.clearalltext ();

		_wordcontroller._setwordsanylitters (lenword);
		_wordcontroller._getwordanylitters ();


		// Blanks this language's slot for the chosen length, so a continue finds nothing until
		// savegame writes the new round.
		PlayerPrefs.SetString ("savesome" + PlayerPrefs.GetInt ("lang",0) + lenword, string.Empty);

		_guicontroller.firstword.GetComponent<Text>().text= localizationController.localization(new string[]{ "Некое слово из " + _wordcontroller.word.Length.ToString()+ " букв","Some word from " + _wordcontroller.word.Length.ToString()+ " letters"});
		_guicontroller.InputFieldWord_Placeholder.text= localizationController.localization(new string[]{ "Введите сюда существительное в ед.числе из " +_wordcontroller.word.Length+ " букв...","Enter here a noun in the singular from " +_wordcontroller.word.Length+ " letters..."});

		
	_guicontroller.alphabet.GetComponent<Text>().text=_wordcontroller.setnewalphabet ();

		_guicontroller.guitrying.GetComponent<Text>().text= trying.ToString ();
		_guicontroller.levels.GetComponent<Text>().text= level.ToString ();
		// The hint counter shows both kinds together, so usechance 4 and add_try 2 displays 6.
		_guicontroller.chance_text.GetComponent<Text>().text= (usechance+ PlayerPrefs.GetInt ("add_try",0)).ToString ();
	_guicontroller.showfastmessage (localizationController.localization(new string[]{"Начали","Started"}));
	}


	public void startcontinuegame(){ 
				// Same reset as startnewgame, so when loadgame finds no save and returns false a
				// fresh round of the selected length is already in place.
				lenword = _guicontroller.wordlenght;
		trying=lenword*5;

		level = 1;

		usechance = 4;

		_wordcontroller.clearwords ();
		_wordcontroller.cleabywordslist ();


		_guicontroller.clearalltext ();

		_wordcontroller._setwordsanylitters (lenword);
		_wordcontroller._getwordanylitters ();



		// Overwrites the counters, letter strings, by-list and secret word from the slot for the
		// selected length.
		loadgame ();
		_guicontroller.unknowlettrs.GetComponent<Text> ().text=_wordcontroller.outletters.ToUpper();
		_guicontroller.knowlettrs.GetComponent<Text> ().text=_wordcontroller.knowletters.ToUpper();


		_guicontroller.alphabet.GetComponent<Text>().text=_wordcontroller.setnewalphabet ();
		_guicontroller.makebywordslist(_wordcontroller.bywords.Split ('\n'));
		_guicontroller.firstword.GetComponent<Text>().text= localizationController.localization(new string[]{ "Некое слово из " + _wordcontroller.word.Length.ToString()+ " букв","Some word from " + _wordcontroller.word.Length.ToString()+ " letters"});
		_guicontroller.InputFieldWord_Placeholder.text= localizationController.localization(new string[]{ "Введите сюда существительное в ед.числе из " +_wordcontroller.word.Length+ " букв...","Enter here a noun in the singular from " +_wordcontroller.word.Length+ " letters..."});
		
		_guicontroller.alphabet.GetComponent<Text>().text=_wordcontroller.setnewalphabet ();

		_guicontroller.guitrying.GetComponent<Text>().text= trying.ToString ();
		_guicontroller.levels.GetComponent<Text>().text= level.ToString ();
		_guicontroller.chance_text.GetComponent<Text>().text= (usechance+ PlayerPrefs.GetInt ("add_try",0)).ToString ();
		_guicontroller.showfastmessage (localizationController.localization(new string[]{"Начали","Started"}));
	}


	public void nextwhischance(){
		// A hint is spent from usechance first, then from the stored add_try; with neither the
		// shop panel opens instead. GetInt without a default gives 0 for a missing key.
		if (usechance>0 || PlayerPrefs.GetInt ("add_try")>0){

			if (usechance > 0)
				usechance--;
			else
				PlayerPrefs.SetInt ("add_try", PlayerPrefs.GetInt ("add_try") - 1);

			
			_guicontroller.chance_text.GetComponent<Text> ().text = (usechance + PlayerPrefs.GetInt ("add_try",0)).ToString ();
		

			// When every letter is known, the hint submits the secret word itself with usedchance
			// true, so the win does not give the hint back.
			if (_wordcontroller.knowletters.Length == lenword) {
				_enteruserword (_wordcontroller.word, true);	
			} else {

		
			_wordcontroller.openunknowletter ();

			_guicontroller.enterword.GetComponent<InputField> ().text = string.Empty;



		_guicontroller.guitrying.GetComponent<Text>().text= trying.ToString ();

		
			bool cancontinue = false;

			// Repeats while setanyletters reports true: each pass filters bywords through
			// converttoclearoutletters, stores it, feeds its newline-separated lines to the GUI
			// list, setknowletters and setanyletters, then redraws the letter texts. An empty
			// bywords ends after one pass.
			do {

				cancontinue = false;


				_wordcontroller.bywords = _wordcontroller.converttoclearoutletters (_wordcontroller.bywords);


				string _words = _wordcontroller.bywords;


				if (_words.Length > 0) {


					_guicontroller.makebywordslist (_words.Split ('\n'));

					_wordcontroller.setknowletters(_words.Split ('\n'));


					cancontinue = _wordcontroller.setanyletters (_words.Split ('\n'));


				}

				_guicontroller.unknowlettrs.GetComponent<Text> ().text = _wordcontroller.outletters.ToUpper ();
				_guicontroller.knowlettrs.GetComponent<Text> ().text = _wordcontroller.knowletters.ToUpper ();
		_guicontroller.alphabet.GetComponent<Text>().text=_wordcontroller.setnewalphabet ();



			} while(	cancontinue);

			}

		}else{

			_guicontroller.panel_shop.SetActive (true);

		}



		// With no hints of either kind left, the counter shows "+50" instead of 0.
		if (usechance + PlayerPrefs.GetInt ("add_try") == 0)
			_guicontroller.chance_text.GetComponent<Text> ().text = "+50";



		savegame ();
	}

	public void updatechancewithtrytext(){
		
		_guicontroller.chance_text.GetComponent<Text> ().text = (usechance + PlayerPrefs.GetInt ("add_try",0)).ToString ();


	}



	public void startnextgame(){
		// Only tries reset and level rises; usechance and the by-list carry over from the previous
		// round.
		trying=lenword*5;
		level++;

		_wordcontroller.clearwords ();
		_guicontroller.cleartextnextlevel ();

		// An empty result means no word could be picked, so the dead-end dialog opens and the
		// texts stay as they were; the save below still runs.
		if (_wordcontroller._getwordanylitters () == string.Empty) {
			_guicontroller.opendialogdeadend ();
		} else {

		_guicontroller.showfastmessage (localizationController.localization(new string[]{"Начали","Started"}));
	

		_guicontroller.firstword.GetComponent<Text>().text= localizationController.localization(new string[]{ "Некое слово из " + _wordcontroller.word.Length.ToString()+ " букв","Some word from " + _wordcontroller.word.Length.ToString()+ " letters"});
		
		
		_guicontroller.alphabet.GetComponent<Text>().text=_wordcontroller.setnewalphabet ();

		_guicontroller.guitrying.GetComponent<Text>().text= trying.ToString ();
		_guicontroller.levels.GetComponent<Text>().text= level.ToString ();
		_guicontroller.chance_text.GetComponent<Text>().text= (usechance+ PlayerPrefs.GetInt ("add_try",0)).ToString ();

		if (usechance + PlayerPrefs.GetInt ("add_try") == 0)
			_guicontroller.chance_text.GetComponent<Text> ().text = "+50"; 

		}

		savegame ();
	}



	public void _enterword(string word){
		_enteruserword (word);
	}




	public void _enteruserword(string word, bool usedchance=false ){


		// Input made only of spaces returns here without using a try or saving.
		word = word.Replace (" ", string.Empty);

		if (word.Length == 0)
			return;



		word = word.ToLower ();

	

		// The round ends on a case-insensitive match or when no tries are left; the second fires
		// on any non-empty input, so after a wrong guess takes trying from 1 to 0 the next
		// submission opens the loss dialog.
		if (_wordcontroller.word.ToUpper () == word.ToUpper () || trying == 0) {
			
			// Counts finished rounds; on the third the counter exceeds 2, an interstitial shows
			// and the counter resets to 0.
			PlayerPrefs.SetInt ("ShowInterstitial", PlayerPrefs.GetInt ("ShowInterstitial", 0)+1);
			PlayerPrefs.Save ();
			if (PlayerPrefs.GetInt ("ShowInterstitial", 0) > 2) {
				GoogleMobileAdsScript.Instanse.ShowInterstitial ();
				PlayerPrefs.SetInt ("ShowInterstitial", 0);
				PlayerPrefs.Save ();
			}




			if (trying == 0) {				
				_guicontroller.opendialog (false, _wordcontroller.word.ToUpper () + " - " + _wordcontroller.findgetworddict (_wordcontroller.word), level);
			} else {

			if (!usedchance)
				usechance++;


			// Records the level reached as the score for this word length.
			PlayerPrefs.SetInt ("labels_score_" + lenword, level);

					 


			_guicontroller.opendialog (true, word.ToUpper () + " - " + _wordcontroller.findgetworddict (word), level);
			_wordcontroller.addWordtoByList (word.ToUpper ());
			}
		} else {



		// A guess costs a try only if it is in the dictionary, has the secret word's length and
		// was not tried before; each failed check just shows a message.
		if (_wordcontroller.check_word(word)) {
			

			if (word.Length == _wordcontroller.word.Length) {

				if (!_wordcontroller._wordby (word)) {

					trying--;

					// The count of letters shared with the secret word is stored with the guess,
					// and a guess sharing none also has its letters added to the out letters.
					int _letters = _wordcontroller.countlettersinword (_wordcontroller.word, word);


					if (_letters > 0) {
						_wordcontroller.addbywords (word,_letters);
						_wordcontroller.addwordletters (word);
					} else {
						_wordcontroller.addbywords (word,0);
						_wordcontroller.addwordtooutletters (word);
						_wordcontroller.addwordletters (word);

					}



				} else {
					_guicontroller.showfastmessage (localizationController.localization(new string[]{"Слово было","The word has already been"}));
				}

			} else {
				_guicontroller.showfastmessage (localizationController.localization(new string[]{"Слово не той длинны","The word is not that long"}));
			}


		} else {
			_guicontroller.showfastmessage (localizationController.localization(new string[]{"В словаре нет такого слова","There is no such word in the dictionary"}));
		}


		// Every non-final guess, accepted or not, clears the input and reruns the deduction loop.
		_guicontroller.enterword.GetComponent<InputField> ().text = string.Empty;



		_guicontroller.guitrying.GetComponent<Text>().text= trying.ToString ();

	
		bool cancontinue = false;

		do {

			cancontinue = false;


			_wordcontroller.bywords = _wordcontroller.converttoclearoutletters (_wordcontroller.bywords);


			string _words = _wordcontroller.bywords;


				if (_words.Length > 0) {


				_guicontroller.makebywordslist (_words.Split ('\n'));

				_wordcontroller.setknowletters(_words.Split ('\n'));


				cancontinue = _wordcontroller.setanyletters (_words.Split ('\n'));


			}

			_guicontroller.unknowlettrs.GetComponent<Text> ().text = _wordcontroller.outletters.ToUpper ();
			_guicontroller.knowlettrs.GetComponent<Text> ().text = _wordcontroller.knowletters.ToUpper ();


		_guicontroller.alphabet.GetComponent<Text>().text=_wordcontroller.setnewalphabet ();

		} while(	cancontinue);

		}


			// Runs after every non-empty submission, including the one that ends the round.
			savegame ();
	}
}
