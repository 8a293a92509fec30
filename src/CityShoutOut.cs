/*
 * Animates a TextMesh through a comma-separated list of names, one at a time: each name slides
 * from its starting x to x = 0 at a random height, then out to the mirrored x. The iTween
 * completion callbacks chain ShoutOutThis and MakeBig into a loop until the list runs out.
 * Instances register in a shared static list, so StartShouting on any one of them starts every
 * instance of the chosen group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityShoutOut : MonoBehaviour 
{
	public static List<CityShoutOut> allShout;
	Vector3 originalPosition;
	TextMesh tm;
	/// <summary>
	/// Index of the next entry to show; it rises on every ShoutOutThis call and is never reset, so
	/// each instance plays its list once.
	/// </summary>
	int currentIndex = 0;
	/// <summary>
	/// Zero selects shoutOuts2 and an immediate start; any other value selects shoutOuts2Hack and a
	/// start 0.25 seconds later.
	/// </summary>
	public int hack = 0;
	int maxIndex = 0;
	string shoutouts = "Nebulon,Quasimo,Tarvik,Orbella,Zentrix,Pyxel,Vortan,Lumio,Krayta,Solvane,Fennix,Dravo,Mirell,Ostrin";
	string shoutOuts2 = "Crew01,Crew02,Crew03,Crew04,Crew05,Crew06,Crew07,Crew08,Crew09,Crew10,Crew11,Crew12,Crew13,Crew14,Crew15,Crew16,Crew17,Crew18,Crew19,Crew20,Crew21,Crew22,Crew23";
	string shoutOuts2Hack = "Team01,Team02,Team03,Team04,Team05,Team06,Team07,Team08,Team09,Team10,Team11,Team12,Team13,Team14,Team15,Team16,Team17,Team18,Team19,Team20,Team21,Team22,Team23";
	string shoutouts3 = "Guest001,Guest002,Guest003,Guest004,Guest005,Guest006,Guest007,Guest008,Guest009,Guest010,Guest011,Guest012,Guest013,Guest014,Guest015,Guest016,Guest017,Guest018,Guest019,Guest020,Guest021,Guest022,Guest023,Guest024,Guest025,Guest026,Guest027,Guest028,Guest029,Guest030,Guest031,Guest032,Guest033,Guest034,Guest035,Guest036,Guest037,Guest038,Guest039,Guest040,Guest041,Guest042,Guest043,Guest044,Guest045,Guest046,Guest047,Guest048,Guest049,Guest050,Guest051,Guest052,Guest053,Guest054,Guest055,Guest056,Guest057,Guest058,Guest059,Guest060,Guest061,Guest062,Guest063,Guest064,Guest065,Guest066,Guest067,Guest068,Guest069,Guest070,Guest071,Guest072,Guest073,Guest074,Guest075,Guest076,Guest077,Guest078,Guest079,Guest080,Guest081,Guest082,Guest083,Guest084,Guest085,Guest086,Guest087,Guest088,Guest089,Guest090,Guest091,Guest092,Guest093,Guest094,Guest095,Guest096,Guest097,Guest098,Guest099,Guest100,Guest101,Guest102,Guest103,Guest104,Guest105,Guest106,Guest107,Guest108,Guest109,Guest110,Guest111,Guest112,Guest113,Guest114,Guest115,Guest116,Guest117,Guest118,Guest119,Guest120,Guest121,Guest122,Guest123,Guest124,Guest125,Guest126,Guest127,Guest128,Guest129,Guest130,Guest131,Guest132,Guest133,Guest134,Guest135,Guest136,Guest137,Guest138,Guest139,Guest140,Guest141,Guest142,Guest143,Guest144,Guest145,Guest146,Guest147,Guest148,Guest149,Guest150,Guest151,Guest152,Guest153,Guest154,Guest155,Guest156,Guest157,Guest158,Guest159,Guest160,Guest161,Guest162,Guest163,Guest164,Guest165,Guest166,Guest167,Guest168,Guest169,Guest170,Guest171,Guest172";
	[HideInInspector]
	public bool isOrganizers = true;
	
	string targetString = "";

	void Awake () 
	{
		// The static list is shared by every instance; each one leaves it in OnDestroy.
		if (allShout == null) {
			allShout = new List<CityShoutOut>();
		}
		allShout.Add(this);
		// isOrganizers and hack choose the list only here, so changing them after Awake does not
		// switch the text source.
		if(isOrganizers){
			targetString = shoutouts;
		}else{
			if(hack == 0){
				targetString = shoutOuts2;
			}else{
				targetString = shoutOuts2Hack;
			}
		}
		originalPosition = transform.localPosition;
		// Every Awake overwrites this, so it holds the most recently awakened instance.
		instance = this;
		tm = gameObject.GetComponent<TextMesh>();
		// Entry count. For example, the organizer list has 14 entries; at 0.55 seconds each (0.25
		// in, then a 0.15 delay and 0.15 out), it runs for about 7.7 seconds.
		maxIndex = targetString.Split(new char[] { ',' } ).Length;
	}

	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}

	void OnDestroy ()
	{
		allShout.Remove(this);
	}

	Vector3 targetPosition = Vector3.zero;

	/// <summary>
	/// Starts every registered instance whose isOrganizers equals the argument, not only the
	/// instance it is called on.
	/// </summary>
	public void StartShouting(bool organizer){
		foreach(CityShoutOut cso in allShout){
			if(organizer == cso.isOrganizers){
				if(!cso.isOrganizers){
					//run immediatly on game group
					if(cso.hack == 0){
						cso.ShoutOutThis();
					}//run hackers with delay
					else{
						// The coroutine runs on the calling instance, not on cso.
						StartCoroutine(StartWithDelay(0.25f,cso));
					}
				}
				//run immediatly on organizers
				else{
					cso.ShoutOutThis();
				}
			}
		}
	}

	public IEnumerator StartWithDelay(float seconds, CityShoutOut cso){
		yield return new WaitForSeconds(seconds);
		cso.ShoutOutThis();
	}

	public static CityShoutOut instance = null;

	public void ShoutOutThis(){
		// Once currentIndex reaches maxIndex nothing animates, so no oncomplete message fires and
		// the loop with MakeBig ends.
		if(currentIndex < maxIndex){
			transform.localScale = Vector3.zero;
			targetPosition = originalPosition;
			// The random height from 0 to 20 is kept in targetPosition so that MakeBig exits at
			// the same height.
			targetPosition.y = Random.Range(0f,20f);
			transform.localPosition = targetPosition;
			// The string is split again on every call; the guard above keeps currentIndex inside
			// the array.
			tm.text = targetString.Split(new char[] { ',' } )[currentIndex];
			// iTween sends the oncomplete message to this gameObject, so MakeBig runs when the
			// slide to x = 0 finishes.
			iTween.MoveTo
			(
				gameObject,
				iTween.Hash
				(
					"position",
					new Vector3(0,targetPosition.y,originalPosition.z),
					"islocal",
					true,
					"easetype",
					iTween.EaseType.easeInSine,
					"time",0.25f,
					"oncomplete",
					"MakeBig"
				)
			);
			
			iTween.ScaleTo
			(
				gameObject,
				iTween.Hash
				(
					"scale",
					Vector3.one,
					"islocal",
					true,
					"easetype",
					iTween.EaseType.easeInOutSine,
					"time",
					0.1f,
					"delay",
					0.05f
				)
			);
		}
		currentIndex ++;
	}

	void MakeBig (){

		iTween.ScaleTo
		(
			gameObject,
			iTween.Hash
			(
				"scale",
				Vector3.one,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"time",
				0.1f,
				"delay",
				0.05f
			)
		);
		// Exits to the mirror of the start x; for example, a start x of 30 ends at -30. Its
		// oncomplete then calls ShoutOutThis for the next entry.
		iTween.MoveTo
		(
			gameObject,
			iTween.Hash
			(
				"position",
				new Vector3(-originalPosition.x,targetPosition.y,originalPosition.z),
				"islocal",
				true,
				"easetype",
				iTween.EaseType.easeOutSine,
				"time",
				0.15f,
				"delay",
				0.15f,
				"oncomplete",
				"ShoutOutThis"
			)
		);
	}
	
	void FadeOut (){
	}
}
