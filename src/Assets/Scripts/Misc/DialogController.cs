/*
 * Plays dialog scripts in a speech bubble that follows whichever UI object is speaking. Load
 * parses an XML asset from Resources/Dialogs into a DialogTreeTextGroup. Run flattens that tree
 * into entries of the form "text|actor|duration" or "[PAUSE]|duration" and starts the
 * RecursiveShowText chain, so Load must be called before Run. On the Map scene, each entry also
 * swaps portrait sprites through StartTalking and StopTalking, and Ta'bi's lines slide the keeper,
 * shop and bounty buttons in and out. DialogueSelection picks a script with random rolls based on
 * the level and the chosen character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.Linq;

public class DialogController : MonoBehaviour {

	//Timers for transition
	private float showTextTime = 5.0f; //5.0 default
	/// <summary>
	/// Caps the background width in pixels. A line of up to 26 characters gets 14 pixels per
	/// character instead, and 26 * 14 = 364 stays under this cap.
	/// </summary>
	private int textBoxMaxWidth = 380;
	/// <summary>
	/// Duration in seconds of both slide coroutines. RecursiveShowText also waits this long plus
	/// 0.2 s before it shows a Ta'bi line.
	/// </summary>
	private float slideTabiInTime = 0.6f;

	//Speech bubble
	private RectTransform speechBubble;
	/// <summary>
	/// RectTransform of the GameObject named in the current entry. Update copies its position onto
	/// the bubble every frame.
	/// </summary>
	private RectTransform actor;
	/// <summary>
	/// An empty value means nobody is talking. The next text entry then calls StartTalking without
	/// calling StopTalking first.
	/// </summary>
	private string curActorName; //name of the character currently talking
	private Text textBox;
	private RectTransform background;
	[HideInInspector] public bool isRunning; // "True" if currently showing dialog

	//The script
	DialogTreeTextGroup dialogTree;
	public static int oldManDialogLength = 2;

	/// <summary>
	/// Static, and Start resets it to "TheOldMan" whenever a controller starts. DialogueSelection
	/// switches on it.
	/// </summary>
	public static string chosenCharacter;
	/// <summary>
	/// Set when a Ta'bi line slid the keeper in, so that StopTalking runs SlideTabiOut only after a
	/// matching SlideTabiIn.
	/// </summary>
	private bool hasTabiSlideIn = false;
	/// <summary>
	/// Set by SlideTabiIn when the bounty button was left in place. SlideTabiOut reads and clears
	/// it so the button is not moved back up by 75.
	/// </summary>
	private bool shouldVoidBountyBtnLerp = false;

	#region Default Methods
	void Start() {
		isRunning = false;
		// Requires a child named SpeechBubble that holds TextBox and Background children.
		// Otherwise a component lookup fails at start.
		speechBubble = transform.FindChild("SpeechBubble").GetComponent<RectTransform>();
		textBox = speechBubble.FindChild("TextBox").GetComponent<Text>();
		background = speechBubble.FindChild("Background").GetComponent<RectTransform>();
		speechBubble.gameObject.SetActive(false);

		chosenCharacter = "TheOldMan";
		curActorName = string.Empty;
	}

	void Update() {
		// Keeps the bubble on the speaker even when the speaker moves.
		if (isRunning && actor != null) { //if dialog running and there is an actor
			speechBubble.position = actor.position; //follow the actor
		}
	}
	#endregion

	#region DialogTreeTextGroup Methods
	/// <summary>
	/// Loads a dialog script.
	/// </summary>
	/// <param name="name">The name of the dialog file (minus extension).</param>
	public void Load(string name) {
		// Prepare:
		XmlDocument xml = new XmlDocument();
		// Resources.Load returns null for a missing asset, and reading .text on it then throws.
		TextAsset xmlTextAsset = (TextAsset) Resources.Load("Dialogs/" + name);
		xml.LoadXml(xmlTextAsset.text);

		// Populate dialogTree:
		dialogTree = new DialogTreeTextGroup(xml);
	}

	/// <summary>
	/// A non-empty tag is handed to the tree root as an override for tag selectors.
	/// StopAllCoroutines cancels every coroutine on this component, including the talking loop, the
	/// slide animations and the previous text chain.
	/// </summary>
	public void Run(string tag = "") {
		//if already running, stop all
		if(isRunning) {
			StopAllCoroutines();
			speechBubble.gameObject.SetActive(false);
			textBox.text = string.Empty;
		}
		isRunning = true;
		//start running new dialog & show text
		List<string> texts = dialogTree.run(tag);
		
		StartCoroutine(RecursiveShowText(texts));
	}
	#endregion

	#region Character Talking Animation Methods
	/// <summary>
	/// Does nothing outside the Map scene. For Ta'bi, the bubble is mirrored and the text is
	/// mirrored back so it reads normally. For anyone else, a Talking coroutine is started by name
	/// so StopCoroutine("Talking") can end it.
	/// </summary>
	private void StartTalking(string name) {
		//If in level
		if(Application.loadedLevelName != "Map") 
			return;
		if(name == "Ta'bi") {
			GameObject.Find("KeeperButton").GetComponent<Button>().enabled = false;
			speechBubble.localScale = new Vector3(-1, 1, 1);
			textBox.GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
			int width; int length = textBox.text.Length;
			// Shifts the text right by its estimated width. For example, 10 characters give 140
			// pixels and anything over 26 characters gives 380. StopTalking later resets this
			// shift.
			if(length <= 26) width = 14 * length; else width = textBoxMaxWidth;
			textBox.GetComponent<RectTransform>().anchoredPosition += new Vector2(width, 0);
			   
		}
		else
			StartCoroutine("Talking", name);
	}

	/// <summary>
	/// Also does nothing outside the Map scene. Other speakers get their closed-mouth sprite back,
	/// with the portrait found under the parent of the GameObject with this name.
	/// </summary>
	private void StopTalking(string name) {
		GameObject portrait;

		//If in level
		if(Application.loadedLevelName != "Map") 
			return;
		//Hide Tabi if on map
		if(name == "Ta'bi") {

			speechBubble.localScale = new Vector3(1, 1, 1);
			textBox.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			// Sets the position absolutely, which undoes the += shift that StartTalking added.
			textBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -2);
			if (hasTabiSlideIn)
			{
				hasTabiSlideIn = false;
				StartCoroutine("SlideTabiOut");
			}
		}
		//Default state
		else {
			StopCoroutine("Talking");
			portrait = GameObject.Find(name);
			if(portrait != null)
				portrait.transform.parent.Find("PortraitMask").Find("Portrait").GetComponent<Image>().sprite = 
					Resources.Load<Sprite>("Sprites/" + name.Replace(" ", string.Empty));
		}
	}
	#endregion

	#region Button Animation Methods
	/// <summary>
	/// Disables all three buttons. Over slideTabiInTime it raises the keeper by 228 and lowers the
	/// shop button by 75, and it lowers the bounty button by 75 unless the bounty board is open or
	/// moving. Only SlideTabiOut re-enables the buttons.
	/// </summary>
	private IEnumerator SlideTabiIn()
	{
		//Shop Button
		GameObject shopObj = GameObject.Find("ShopButton");
		shopObj.GetComponent<Button>().enabled = false;
		RectTransform shopBtn = shopObj.GetComponent<RectTransform>();
		Vector3 shopStartPos = shopBtn.localPosition;
		Vector3 shopEndPos = shopStartPos + Vector3.down * 75;

		//Bounty Button
		GameObject bountyObj = GameObject.Find("BountyButton");
		bountyObj.GetComponent<Button>().enabled = false;
		RectTransform bountyBtn = bountyObj.GetComponent<RectTransform>();
		Vector3 bountyStartPos = bountyBtn.localPosition;
		BountyBoard bountyBoard = FindObjectOfType<BountyBoard>();
		Vector3 bountyEndPos;
		if (bountyBoard.isOpen || (!bountyBoard.isOpen && bountyBoard.isLerping))
		{
			bountyEndPos = bountyStartPos;
			shouldVoidBountyBtnLerp = true;
		}
		else
		{
			bountyEndPos = bountyStartPos + Vector3.down * 75;
		}


		//Tabi
		GameObject keeper = GameObject.Find("KeeperButton");
		keeper.GetComponent<Button>().enabled = false;
		RectTransform tabi = keeper.GetComponent<RectTransform>();
		Vector3 startPos = tabi.localPosition;
		Vector3 endPos = startPos + Vector3.up * 228;


		// Because factor is 1, the first branch is always taken, which is a quadratic ease-out.
		// For example, halfway through the time, t = 0.5 gives 1 - 0.25 = 0.75 of the distance.
		float factor = 1.0f;
		float elapsedTime = 0;
		while(elapsedTime < slideTabiInTime) {
			float perc = elapsedTime / slideTabiInTime;
			if(factor == 1)
				perc = 1 - (1 - perc) * (1 - perc);
			else 
				perc = 1 - Mathf.Pow(1 - perc, 2 * factor);
			tabi.localPosition = Vector3.Lerp(startPos, endPos, perc);
			shopBtn.localPosition = Vector3.Lerp(shopStartPos, shopEndPos, perc);
			bountyBtn.localPosition = Vector3.Lerp(bountyStartPos, bountyEndPos, perc);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// The loop exits before perc reaches 1, so the final positions are snapped exactly.
		tabi.localPosition = endPos;
		shopBtn.localPosition = shopEndPos;
		bountyBtn.localPosition = bountyEndPos;
	}

	/// <summary>
	/// Reverses SlideTabiIn linearly: the keeper goes down 228, and the shop and bounty buttons go
	/// up 75 each (the bounty button stays put when the flag was set). At the end it re-enables all
	/// three buttons.
	/// </summary>
	private IEnumerator SlideTabiOut()
	{
		//Shop Button
		GameObject shopObj = GameObject.Find("ShopButton");
		shopObj.GetComponent<Button>().enabled = false;
		RectTransform shopBtn = shopObj.GetComponent<RectTransform>();
		Vector3 shopStartPos = shopBtn.localPosition;
		Vector3 shopEndPos = shopStartPos + Vector3.up * 75;

		//Bounty button
		GameObject bountyObj = GameObject.Find("BountyButton");
		bountyObj.GetComponent<Button>().enabled = false;
		RectTransform bountyBtn = bountyObj.GetComponent<RectTransform>();
		Vector3 bountyStartPos = bountyBtn.localPosition;
		Vector3 bountyEndPos;
		if (shouldVoidBountyBtnLerp)
		{
			bountyEndPos = bountyStartPos;
			shouldVoidBountyBtnLerp = false;
		}
		else
		{
			bountyEndPos = bountyStartPos + Vector3.up * 75;
		}
 
		//Tabi
		GameObject keeper = GameObject.Find("KeeperButton");
		RectTransform tabi = keeper.GetComponent<RectTransform>();
		Vector3 startPos = tabi.localPosition;
		Vector3 endPos = startPos + Vector3.down * 228;

		//Lerp
		float elapsedTime = 0;
		while(elapsedTime < slideTabiInTime) {
			float perc = elapsedTime / slideTabiInTime;
			tabi.localPosition = Vector3.Lerp(startPos, endPos, perc);
			shopBtn.localPosition = Vector3.Lerp(shopStartPos, shopEndPos, perc);
			bountyBtn.localPosition = Vector3.Lerp(bountyStartPos, bountyEndPos, perc);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		tabi.localPosition = endPos;
		shopBtn.localPosition = shopEndPos;
		bountyBtn.localPosition = bountyEndPos;
		keeper.GetComponent<Button>().enabled = true;
		shopObj.GetComponent<Button>().enabled = true;
		bountyObj.GetComponent<Button>().enabled = true;
	}
	#endregion

	//Coroutines
	private IEnumerator Talking(string name) {
		// Loads the "<name>Talk" and "<name>" sprites with spaces removed from the name. It
		// alternates them every 0.1 to 0.25 s, chosen at random, and never ends on its own.
		GameObject portrait = actor.parent.Find("PortraitMask").Find("Portrait").gameObject;
		Sprite open = Resources.Load<Sprite>("Sprites/" + name.Replace(" ", string.Empty) + "Talk");
		Sprite closed = Resources.Load<Sprite>("Sprites/" + name.Replace(" ", string.Empty));
		while(true) {
			portrait.GetComponent<Image>().sprite = open;
			float rand = Random.Range(0.1f, 0.25f); yield return new WaitForSeconds(rand);
			portrait.GetComponent<Image>().sprite = closed;
			rand = Random.Range(0.1f, 0.25f); yield return new WaitForSeconds(rand);
		}
	}

	/// <summary>
	/// Recursively create each dialog box. 
	/// </summary>
	/// <param name="texts">List of text to be displayed.</param>
	/// <param name="index">Index of text to be displayed.</param>
	private IEnumerator RecursiveShowText(List<string> texts, int index = 0) {
		// Each call shows one entry and then starts a fresh coroutine for the next index, until
		// the list runs out. At the end the bubble is hidden and emptied, except in the Tutorial
		// scene. Talking then stops and isRunning is cleared.
		if(index >= texts.Count) {
			if(Application.loadedLevelName != "Tutorial") {
				speechBubble.position = new Vector3(1000, 1000, 1000);
				speechBubble.gameObject.SetActive(false);
				textBox.text = string.Empty;
				background.sizeDelta = new Vector2(0, 0);
			}
			StopTalking(curActorName);
			curActorName = string.Empty;
			isRunning = false;
			yield break;
		}
		string actorName = string.Empty;
		float dur;
		//Pause
		string text = texts[index].Substring(0, texts[index].IndexOf("|"));
		if(text == "[PAUSE]") {
			speechBubble.gameObject.SetActive(false);
			StopTalking(curActorName);
			dur = float.Parse(texts[index].Substring(texts[index].IndexOf("|") + 1));
			if(dur < 0.01f) dur = 0.01f; //some edge cases (floating point calculations) might make it 0
			yield return new WaitForSeconds(dur);
		} 
		//Text div
		else {
			// For an entry "Hi|X|2.5", the rest is "X|2.5", so dur becomes 2.5 and actorName
			// becomes "X". That name must match a GameObject with a RectTransform.
			actorName = texts[index].Substring(texts[index].IndexOf("|") + 1);
			dur = float.Parse(actorName.Substring(actorName.IndexOf("|") + 1));
			actorName = actorName.Substring(0, actorName.IndexOf("|"));
			actor = GameObject.Find(actorName).GetComponent<RectTransform>();
			textBox.text = text;

			// The keeper slides in only when the shop is closed and not moving. The bubble stays
			// hidden for 0.6 + 0.2 = 0.8 s so that it appears after the slide finishes.
			if (actorName == "Ta'bi" && !FindObjectOfType<Inventory>().shopIsOpen && !FindObjectOfType<Shop>().isLerping)
			{
				speechBubble.gameObject.SetActive(false);
				hasTabiSlideIn = true;
				StartCoroutine("SlideTabiIn");
				yield return new WaitForSeconds(slideTabiInTime + 0.2f);
				speechBubble.gameObject.SetActive(true);
			}

			//If first talking character
			if(curActorName == string.Empty) { 
				curActorName = actorName;
				StartTalking(curActorName);
			}
			//if switching characters
			else if(actorName != curActorName) { 
				// When the speaker changes, the old speaker's animation is stopped before the new
				// one starts, and only then does curActorName move on.
				StopTalking(curActorName);
				StartTalking(actorName);
				curActorName = actorName;
			}
			//if starting dialog
			if(index == 0) {
				// Later entries rely on the bubble staying active, or on the reactivation after
				// the wait below.
				speechBubble.gameObject.SetActive(true);
			}
		}
		// Lets a short time pass after the text is set, before the text box height is read for
		// sizing.
		yield return new WaitForSeconds(0.01f);

		//Adjust dialog box
		if(speechBubble.gameObject.activeSelf) {
			// Adds 20 pixels of padding on each axis. For example, a 10-character line makes the
			// background 160 pixels wide, and a 40-character line makes it 400.
			float height = textBox.GetComponent<RectTransform>().sizeDelta.y + 20;
			int len = textBox.text.Length;
			float width;
			if(len <= 26)
				width = 14 * len;
			else 
				width = textBoxMaxWidth;
			background.sizeDelta = new Vector2(width + 20, height);
		}
		// An entry duration of 0, which is what a text node gets without a dur attribute, falls
		// back to showTextTime, 5 s.
		yield return new WaitForSeconds((dur > 0.0f) ? dur : showTextTime); //Stagger duration of each segment of dialog
		// After a pause or a Ta'bi line, the bubble is shown again and curActorName is cleared.
		// The next speaker is then treated as the first talker.
		if(!speechBubble.gameObject.activeSelf) {
			if(text == "[PAUSE]" || curActorName == "Ta'bi") {
				speechBubble.gameObject.SetActive(true);
				curActorName = string.Empty;
			}
		}


		// The chain runs through StartCoroutine, so StopAllCoroutines in Run cuts it off.
		StartCoroutine(RecursiveShowText(texts, ++index));
	}

	/// <summary>
	/// Dialogue Selection for each level and special cases
	/// </summary>
	public void DialogueSelection(int level)
	{

		// Random.Range(0, 100) yields 0 to 99, so values under 10 (a 10% chance) pick the
		// character-specific branch. Otherwise only levels 1 to 3 play anything.
		int chance = Random.Range(0, 100);
		if (chance < 10) // 10% chance of playing a Playable-Specific Dialogue
		{

			//Special Cases -- Realistically this is the 10% Occurence for a given Character
			switch (chosenCharacter)
			{
			case "TheOldMan":
				OldManAsPlayerDialogue();
				break;
			case "Xezemoth":
				XezemothAsPlayerDialogue();
				break;
			case "Emerald Jones":
				EmeraldJoneshAsPlayerDialogue();
				break;
			case "Rade Lawson":
				RadeLawsonAsPlayerDialogue();
				break;
			}
		}
		else if (chance >= 10)
		{
			switch (level) //Inside Levels
			{
			case 1: //Level 1

				chance = Random.Range(0, 100);
				// The test <= 90 accepts 91 of the 100 values. In the same way, <= 80 accepts 81
				// and <= 60 accepts 61.
				if (chance <= 90)        //90% chance of playing Random 
					StartingDialogeChoises();
				else
					TheStoryOfTheOldMan(); //10% chance of playing TheStoryOftheOldMan        
				break;

			case 2:  //Level 2
				
				chance = Random.Range(0, 100);
				if (chance <= 80)        //80% chance of playing Random 
					StartingDialogeChoises();
				else
					RandomDialogeChoises();  //20% chance of playing Random Dialoges without introductions
										
				break;

			case 3:	//Level 3
				
				chance = Random.Range(0, 100);
				if (chance <= 60)        //60% chance of playing Random 
					StartingDialogeChoises();
				else
					RandomDialogeChoises();  //40% chance of playing Random Dialoges without introductions
				
				break;
			}
		}
	}

	public void OldManAsPlayerDialogue()
	{
	}

	public void XezemothAsPlayerDialogue()
	{
	}

	public void EmeraldJoneshAsPlayerDialogue()
	{
	}

	public void RadeLawsonAsPlayerDialogue()
	{
	}

	public void StartingDialogeChoises()
	{
		Load("StartingInteractions");
		// The integer Random.Range excludes its upper bound, so tags "0" to "6" are possible.
		int rand = Random.Range(0, 7);
		Run(rand.ToString());
	}

	public void TheStoryOfTheOldMan()
	{
		// Reloads the saved data, plays the part whose tag is the current key, then increments and
		// saves it so the next call plays the following part.
		Global.instance.LoadDialogData();
		Load("TheStoryOfTheOldMan");
		Run(Global.instance.oldManCurrentKey.ToString());
		Global.instance.oldManCurrentKey++;
		Global.instance.SaveDialogData();
	}

	public void RandomDialogeChoises()
	{
		Load("RandomInteractions");
		// Picks one of the tags "0" to "7".
		int rand = Random.Range(0, 8);
		Run(rand.ToString());
	}
}
