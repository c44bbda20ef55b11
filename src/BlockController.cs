/*
 * Runs a five-letter word puzzle on a shelf. The first use while the inventory holds the item with
 * id 10 takes that item and marks the shelf as filled, and every use after that opens a word menu
 * that pauses the game. The menu closes through Escape in Update or through CheckEnteredWord.
 * Either way the five menu letters are read, the shelf's shown letters are cleared, and in each
 * slot the child named after that letter is switched on. Only CheckEnteredWord compares the word
 * with CorrectWord; a match plays the bookcase's open animation and sound and turns off further
 * use of the shelf.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;

public class BlockController : MonoBehaviour
{
	public string CorrectWord;
	/// <summary>
	/// Set once the blocks are taken from the inventory and never cleared, so later uses open the
	/// menu without needing blocks again.
	/// </summary>
	bool containsBlocks;

	UsableBase usableBase;
	Notifications notifs;
	GameObject bookcase;
	Animator bookcaseAnimator;
	AudioSource bookcaseAudio;
	GameObject player;
	InventoryHandler invHandler;
	GameObject wordMenu;

	GameObject firstLetter;
	GameObject secondLetter;
	GameObject thirdLetter;
	GameObject fourthLetter;
	GameObject fifthLetter;

	TextMeshProUGUI menuFirstLetter;
	TextMeshProUGUI menuSecondLetter;
	TextMeshProUGUI menuThirdLetter;
	TextMeshProUGUI menuFourthLetter;
	TextMeshProUGUI menuFifthLetter;

	void Start()
	{
		var shelf = gameObject.transform.Find("BlockShelf");
		usableBase = shelf.GetComponent<UsableBase>();
		notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
		bookcase = gameObject.transform.Find("Bookcase").gameObject;
		bookcaseAnimator = bookcase.GetComponent<Animator>();
		bookcaseAudio = bookcase.GetComponent<AudioSource>();
		player = GameObject.FindGameObjectWithTag("Player");
		invHandler = player.GetComponent<InventoryHandler>();
		wordMenu = FindInactiveObject.ByName("WordMenu");

		firstLetter = shelf.Find("FirstLetter").gameObject;
		secondLetter = shelf.Find("SecondLetter").gameObject;
		thirdLetter = shelf.Find("ThirdLetter").gameObject;
		fourthLetter = shelf.Find("FourthLetter").gameObject;
		fifthLetter = shelf.Find("FifthLetter").gameObject;

		var menuContainer = wordMenu.transform.GetChild(0);

		menuFirstLetter = menuContainer.Find("FirstLetter").GetChild(1).GetComponent<TextMeshProUGUI>();
		menuSecondLetter = menuContainer.Find("SecondLetter").GetChild(1).GetComponent<TextMeshProUGUI>();
		menuThirdLetter = menuContainer.Find("ThirdLetter").GetChild(1).GetComponent<TextMeshProUGUI>();
		menuFourthLetter = menuContainer.Find("FourthLetter").GetChild(1).GetComponent<TextMeshProUGUI>();
		menuFifthLetter = menuContainer.Find("FifthLetter").GetChild(1).GetComponent<TextMeshProUGUI>();
	}

	void Update()
	{
		// Escape closes the menu and keeps the entered letters on the shelf, but skips the
		// CorrectWord check and the bookcase.
		if (Input.GetKeyDown(KeyCode.Escape) && wordMenu.activeSelf)
		{
			string wordResult = string.Empty;
			wordResult += menuFirstLetter.text;
			wordResult += menuSecondLetter.text;
			wordResult += menuThirdLetter.text;
			wordResult += menuFourthLetter.text;
			wordResult += menuFifthLetter.text;

			ResetBlockDisplay();
			SetBlockDisplay(wordResult);

			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
			wordMenu.SetActive(false);

			Time.timeScale = 1f;

		}
	}

	public void UseShelf()
	{
		// Blocks are needed only once: when containsBlocks is already true, the menu opens even
		// with none in the inventory.
		if (PlayerHasBlocks() || containsBlocks)
		{
			if (!containsBlocks)
			{
				PlaceBlocks();
			}
			OpenWordMenu();
		}
		else
		StartCoroutine(notifs.NotifTutorial("You don't have any blocks to place."));
	}

	public bool PlayerHasBlocks()
	{
		var itemIDs = invHandler.inventory.Select(i => i.id).ToList();
		return itemIDs.Contains(10);
	}

	public void PlaceBlocks()
	{
		containsBlocks = true;
		var blocks = invHandler.inventory.Where(i => i.id == 10).FirstOrDefault();
		invHandler.RemoveInventoryItem(blocks);
	}

	public void OpenWordMenu()
	{
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		wordMenu.SetActive(true);
		// Pauses scaled time while the menu is open; Update still runs at a zero time scale, so
		// Escape can still close it.
		Time.timeScale = 0;
	}

	public void CheckEnteredWord()
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		wordMenu.SetActive(false);
		Time.timeScale = 1f;

		string wordResult = string.Empty;
		wordResult += menuFirstLetter.text;
		wordResult += menuSecondLetter.text;
		wordResult += menuThirdLetter.text;
		wordResult += menuFourthLetter.text;
		wordResult += menuFifthLetter.text;

		// Clearing comes first because SetBlockDisplay only switches children on; without it,
		// letters from an earlier word would stay visible.
		ResetBlockDisplay();
		SetBlockDisplay(wordResult);

		// Exact, case-sensitive string equality, so a single differing letter or case gives
		// "Nothing happened."
		if (wordResult == CorrectWord)
		{
			MoveBookCase();
			StartCoroutine(notifs.NotifTutorial("Something opens nearby..."));
			usableBase.canInteract = false;
		}
		else
		StartCoroutine(notifs.NotifTutorial("Nothing happened."));
	}

	public void MoveBookCase()
	{
		bookcaseAnimator.SetBool("open", true);
		bookcaseAudio.Play();
	}

	public void ResetBlockDisplay()
	{
		DeactivateActiveChildLetter(firstLetter);
		DeactivateActiveChildLetter(secondLetter);
		DeactivateActiveChildLetter(thirdLetter);
		DeactivateActiveChildLetter(fourthLetter);
		DeactivateActiveChildLetter(fifthLetter);
	}


	/// <summary>
	/// Expects at least five characters, each naming a child of its slot; for example, letters[2]
	/// switches on the child of thirdLetter that has that name.
	/// </summary>
	public void SetBlockDisplay(string word)
	{
		char[] letters = word.ToCharArray();
		firstLetter.transform.Find(letters[0].ToString()).gameObject.SetActive(true);
		secondLetter.transform.Find(letters[1].ToString()).gameObject.SetActive(true);
		thirdLetter.transform.Find(letters[2].ToString()).gameObject.SetActive(true);
		fourthLetter.transform.Find(letters[3].ToString()).gameObject.SetActive(true);
		fifthLetter.transform.Find(letters[4].ToString()).gameObject.SetActive(true);
	}

	public void DeactivateActiveChildLetter(GameObject toCheck)
	{
		foreach (Transform child in toCheck.transform)
		{
			if (child.gameObject.activeSelf == true)
			{
				child.gameObject.SetActive(false);
			}
		}
	}
}
