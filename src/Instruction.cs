/*
 * Pages through six fixed instruction texts in a Unity UI, with next and prev moving a shared page
 * counter around the range 1 to 6 in a loop. Each call first writes the text of the neighbouring
 * page into textbox, then moves the counter and copies it into pageNum. After any call, page k is
 * showing line k. Start only resets the counter and does not write either text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Instruction : MonoBehaviour {

	/// <summary>
	/// Current page number, held within 1..6 by the wraparound checks in next and prev; after
	/// either call it names the lineN string now on screen.
	/// </summary>
	private int page;
	/// <summary>
	/// Both must be assigned before next or prev runs, because every call writes to both.
	/// </summary>
	public Text textbox, pageNum;
	/// <summary>
	/// Text for page 1; it is shown when next wraps from page 6 or when prev steps back from page
	/// 2.
	/// </summary>
	string line1="Quick Instruction:\n\nSimple Mode\n - Catch numbers, they will automatically be added  "+
				"together if the goal is higher than your current number value. They will subtract otherwise.\n\n"+
				"Equation Builder Mode\n - You will build your own equation to get the target goal.\n - Catching numbers "+
				"will put then in the leftside part of the equation. Operators will move you to the right side part. Once "+
				"you are on the right side, catching a number will automatically solve the whole equation.\n\nGun Mode\n"+
				" - You can't tap UFOs but you can now shoot them. Shooting at the falling fireballs also destroys them.\n"+
				" - Same gameplay as Equation Builder Mode.";
	string line2="You are one of the space soldiers fighting against bad aliens, but your spaceship has been damaged!\n\n"+
				"\nCollect broken pieces of special metals that were scattered all around so that you can patch up the ship's "+
				"holes while dodging meteorites from space and aliens. You can also tap on the aliens a few times to destroy "+
				"them and get their ship's metals.\n\nIn Gun Mode, you won't be able to tap on them, but you can tap on your "+
				"ship to shoot condensed energy!\n";
	string line3="\nIn order to close the ship's gaping holes, you need the metal sizes to fit (space metals are extra strong!). "+
				"That is, matching them with the \"goal\". Everytime you reach a goal, the speed increases!\n\n"+
				"\nAlso, keep in mind that there is a space storm brewing. Every 30 seconds, the movements in space become "+
				"stronger and faster!\n\nYou will have to start with the smaller holes first, and then move on to the larger "+
				"ones.\n";
	string line4="SIMPLE MODE:\n\nIn this mode, every piece of metal that you catch will be added to your "+
				"box (For \"Ship Patching\" purposes) and their size (Shown below your health and current goal) is "+
				"automatically increased everytime you catch another piece.\n\nFor example:\n"+
				" - You currently have size 7 metal piece and then you caught a size 3 metal piece, it will "+
				"automatically become size 10.\n - Unless you caught a operational symbol before the size 3 metal. "+
				"If you had size 7, and an operational symbol of Multiplication \"X\", it will become size 21 instead "+
				"after catching the size 3.\n\n\n\n";
	string line5="EQUATION BUILDER MODE:\n\nA.k.a. Hard Mode.\nYou will need "+
				" advanced brain thinking for this!\nEach metal piece you catch will be inserted into the right side "+
				"of the current number!\n\nFor example: \n"+
				" - You currently have 7 in your box.\n"+
				" - And then you caught a 2.\n"+
				" - It will become 72 (The number 2 was added to the right).\n"+
				" - And now you see 8 speeding down, you caught it and it kicked the 7 away! It became 28! It was attached to the right!\n";
	string line6="\nGUN MODE:\n\nThe hardest mode. You are in the middle of the enemy alien's headquarters and every space metal that "+
				"has been flying around is already taken by them! You will only be able to acquire space metals by destroying "+
				"their spaceships.. but you can't tap on them anymore! Thankfully, you now have your Space Gun available to "+
				"shoot them (and the fireballs) down!\n\n\nBut OFCOURSE! There will be twists!\n\nIt's the presence of "+
				"Operational Symbols!\n\nThe addition, subtraction, multiplication, and division symbols are here to "+
				"make your life easier (or much much harder..) so keep your eyes out for them!\nDon't worry if you got "+
				"confused, you might understand better once you try it.\n\nGoodluck, Space Soldier!";

	// Use this for initialization
	void Start () {
		// Starting at page 1 means the first next shows line2 and the first prev shows line6.
		page=1;
	}

	public void next(){
		//switching textbox content
		if (page == 1) {
			textbox.text = line2;
		} else if (page == 2) {
			textbox.text = line3;
		} else if (page == 3) {
			textbox.text = line4;
		} else if (page == 4) {
			textbox.text = line5;
		} else if (page == 5) {
			textbox.text = line6;
		} else if (page == 6) {
			textbox.text = line1;
		}
		page++;

		//cyclic pages
		if (page > 6) {
			page = 1;
		}

		//showing current page
		pageNum.text = page.ToString ();
	}

	public void prev(){
		//switching textbox content
		if (page == 1) {
			textbox.text = line6;
		} else if (page == 2) {
			textbox.text = line1;
		} else if (page == 3) {
			textbox.text = line2;
		} else if (page == 4) {
			textbox.text = line3;
		} else if (page == 5) {
			textbox.text = line4;
		} else if (page == 6) {
			textbox.text = line5;
		}
		page--;

		//cyclic pages
		if (page < 1) {
			page = 6;
		}

		//showing current page
		pageNum.text = page.ToString ();
	}
}
