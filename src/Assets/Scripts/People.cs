/*
 * Models the player character's survival state: needs, health, status effects, derived combat and
 * travel stats, fights while exploring, and movement over the world map. InitPeople restores saved
 * values from DataManager, recomputes stats from the equipment panel and any vehicle, and starts
 * three timed loops for need decay, temperature and status-effect progression. Those loops,
 * BeAttacked and checkDead all read and write the additionalStatus flags and the HP, satiety,
 * thirsty and fatigue values clamped to peopleData maxima. EnterMap starts an auto-attack loop
 * that runs while exploreMap is set and HP is above zero. The movement coroutines raise
 * Time.timeScale to 15 and set isMoveProgress, which IsCanOperation checks to refuse other
 * actions.
 */
using UnityEngine;
using System.Collections;
using DRADELIX;
using System.Linq;
using System;

/// <summary>
/// The GameObject also needs an AudioSource, fetched in Start, and an InitResource, read by
/// SetPeopleInitResources.
/// </summary>
public class People : MonoBehaviour
{
	/// <summary>
	/// Base values and maxima: current needs are clamped to these, and derived stats are base times
	/// a percentage plus equipment bonuses.
	/// </summary>
	public Data peopleData;
	/// <summary>
	/// Non-null only between EnterMap and LeaveMap; it gates the attack loop and IsCanOperation,
	/// and gets ExploreFail when the player dies.
	/// </summary>
	Map exploreMap;
	/// <summary>
	/// Set true by IE_move and IE_moveVehicle, and false on arrival or in StopMoveToMap.
	/// </summary>
	public bool isMoveProgress = false;

	[Header ("People Current Parameter")]
	public float HP; 			//生命值
	public float satiety;	//饱食度
	public float thirsty;	//口渴值
	public float fatigue;	//疲劳值
	public float defense; 	//防御
	public float attack; 	//攻击
	public float bareHandsAttack;	//徒手攻击
	public float moveSpeed;	//移动速度
	public float additionalSightDistance;//增加视线距离
	public float warm;	//温暖指数
	public float weight;	//携带重量
	public int backpackGridCount; //可携带格子数量
	/// <summary>
	/// Bit flags set with |= and cleared with &amp;= ~; zero means no effect, which HP regeneration
	/// in IE_updateByTime requires.
	/// </summary>
	public AdditionalStatus additionalStatus;	//附加状态
	public int goodEvilVaule;  //善恶值

	/// <summary>
	/// Cached by resetWeapon from the equipment slots, null when a slot is empty; the attack loop
	/// tests the weapon before its bullet ID, so a stale ID from an emptied slot is not reached.
	/// </summary>
	Weapon primaryWeapon;
	Weapon secondWeapon;
	Weapon meleeWeapon;
	string primaryWeaponBulletID;
	string secondWeaponBulletID;

	/// <summary>
	/// Time.time of each slot's last strike, for isAttackProgress; starting at 0 blocks a slot
	/// until Time.time reaches its interval.
	/// </summary>
	float lastHandsAttackTime = 0;
	float lastPrimaryWeaponAttackTime = 0;
	float lastSecondWeaponAttackTime = 0;
	float lastMeleeWeaponAttackTime = 0;

	AudioSource soundAudio; 

	/// <summary>
	/// Cached once in Start and used by BeAttacked; ToFormatAdditionalStatusName asks
	/// LocalizationManager on every call.
	/// </summary>
	private bool isChinese;

	/// <summary>
	/// When set, moveSpeed and weight come from the vehicle's data instead of the body;
	/// useVehicleGas is the fuel item checked each travel step, and null lets the vehicle move
	/// without fuel.
	/// </summary>
	Vehicle currentVehicle;
	BaseObject useVehicleGas;

	/// <summary>
	/// Kept so StopMoveToMap can stop whichever movement coroutine MoveToMap started.
	/// </summary>
	Coroutine moveCoroutine;


	void Start ()
	{
		soundAudio = GetComponent<AudioSource> ();
		isChinese = LocalizationManager.instance.IsChinese();
	}

	void Update ()
	{
		// Checked every frame so HP lost in BeAttacked or the status loop is caught before the
		// next needs tick.
		checkDead ();
	}

	/// <summary>
	/// Restores map scroll, position, needs, flags and vehicle, then recomputes stats; each call
	/// starts another copy of the three loops, which only StopAllCoroutines in checkDead ends.
	/// </summary>
	public void InitPeople ()
	{
		UI_GameCanvas.controller.SetMapMove (DataManager.Instance.GetMapPosition ());
		transform.localPosition = DataManager.Instance.GetPlayerPosition ();
		UI_GameCanvas.controller.OnLocationClick ();
		HP = DataManager.Instance.GetHP ();
		satiety = DataManager.Instance.GetSatiety ();
		thirsty = DataManager.Instance.GetThirsty ();
		fatigue = DataManager.Instance.GetFatigue ();
		additionalStatus = DataManager.Instance.GetAdditionalStateus();
		goodEvilVaule = DataManager.Instance.GetGoodEvil ();
		currentVehicle = DataManager.Instance.GetUseVehicle ();
		if (currentVehicle != null) {
			UI_GameCanvas.controller.ResetVehivleState (true);
			if (currentVehicle.vehicleData.GasObj != null) {
				useVehicleGas = currentVehicle.vehicleData.GasObj.GetComponent<BaseObject> ();
				Debug.Log ("Use Gas:" + useVehicleGas.NameCN);  
			}else {
				useVehicleGas = null;
			}
		}else {
			UI_GameCanvas.controller.ResetVehivleState (false);
		}
		// Runs after currentVehicle is restored so resetMoveSpeed and resetWeight pick up the
		// vehicle's values.
		CalculatePeopleParameters ();
		StartCoroutine (IE_updateByTime ());
		StartCoroutine (IE_checkWarmByTime ());
		StartCoroutine (IE_checkAdditionalsResult ());
	}

	/// <summary>
	/// Puts each InitResource entry into the backpack, using the sprite from the resource's
	/// SpriteRenderer, then saves once; a null array adds nothing and skips the save.
	/// </summary>
	public void SetPeopleInitResources ()
	{
		InitResource.Data[] items = gameObject.GetComponent<InitResource> ().dataInitResources;
		if (items != null) {
			for (int i = 0; i < items.Length; i++) {
				UI_GameCanvas.controller.BackpackPanel.PutBackpackItem (items [i].resourceObj.GetComponent<SpriteRenderer> ().sprite, items [i].count, items [i].resourceObj, 1);			
			}
			DataManager.Instance.SaveGameData ();
		}			
	}

	/// <summary>
	/// Waits are in game time, so while travel sets timeScale to 15 these checks run 15 times as
	/// often in real time.
	/// </summary>
	IEnumerator IE_checkWarmByTime ()
	{
		while (true) {
			float temperature = WeatherController.Instance.timeTemperature;
			// Else-if chain: heatstroke is rolled only when the cold test fails, and removal only
			// when neither holds. Example: temperature 10 and warm 5 give 15 < 18, so a 0.8% Cold
			// chance per tick; temperature 32, warm 45 and thirsty 25 of 100 (below 30) give a 10%
			// Heatstroke chance.
			if (temperature + warm < 18) {
				if (UnityEngine.Random.Range (0f, 1f) < 0.008f) {
					additionalStatus |= AdditionalStatus.Cold;
				}
			} else if (WeatherController.Instance.timeTemperature > 30 && warm > 40 && thirsty < peopleData.Thirsty * 0.3f) {
				Debug.Log ("检查中暑");
				if (UnityEngine.Random.Range (0f, 1f) < 0.1f) {
					additionalStatus |= AdditionalStatus.Heatstroke;
				}
			} else if ((additionalStatus & AdditionalStatus.Heatstroke) == AdditionalStatus.Heatstroke && thirsty > peopleData.Thirsty * 0.8f) {
				Debug.Log ("移除中暑");
				additionalStatus &= ~AdditionalStatus.Heatstroke;
			}
			yield return new WaitForSeconds (2);
		}
	}

	IEnumerator IE_updateByTime ()
	{
		while (true) {
			// Waits ten current frame times, then decays by that same span, so the rates are
			// roughly per game second: at 60 fps a tick is about 0.167 s and satiety drops about
			// 0.013.
			yield return new WaitForSeconds (Time.deltaTime * 10);
			satiety -= Time.deltaTime * 10 * 0.08f;
			thirsty -= Time.deltaTime * 10 * 0.06f;
			fatigue += Time.deltaTime * 10 * 0.03f;
			satiety = Mathf.Clamp (satiety, 0, peopleData.Satiety);
			thirsty = Mathf.Clamp (thirsty, 0, peopleData.Thirsty);
			fatigue = Mathf.Clamp (fatigue, 0, peopleData.Fatigue);
			// The 1 HP is per tick, not per second, so at about 0.167 s per tick each empty need
			// costs about 6 HP per second.
			if (satiety <= 0) {
				HP -= 1;
			}
			if (thirsty <= 0) {
				HP -= 1;
			}
			// Regeneration of 0.4 per tick needs no status flags, both needs at 60% or more, and
			// fatigue below 60%.
			if (additionalStatus == 0 && satiety / peopleData.Satiety >= 0.6f && thirsty / peopleData.Thirsty >= 0.6f && fatigue / peopleData.Fatigue < 0.6f) {
				HP += 0.4f;  
			}
			// At 80% needs and fatigue under 40%, Weak and Dizzy clear and stats return to full
			// percentage; the HP checks below run after, so HP under 40 sets Dizzy again in the
			// same tick.
			if (satiety / peopleData.Satiety >= 0.8f && thirsty / peopleData.Thirsty >= 0.8f && fatigue / peopleData.Fatigue < 0.4f) {
				additionalStatus &= ~AdditionalStatus.Weak;
				additionalStatus &= ~AdditionalStatus.Dizzy;
				RecoveryPeople ();
			}

			if (HP < 40) {
				additionalStatus |= AdditionalStatus.Dizzy;
			}
			if (HP < 20) {
				additionalStatus |= AdditionalStatus.Weak;
			}
			// Clamped after the threshold checks, which therefore see the unclamped value.
			HP = Mathf.Clamp (HP, 0, peopleData.HP);
			// Thresholds are absolute values, not ratios of the maxima.
			if (HP < 20 || satiety < 20 || thirsty < 20) {
				UI_GameCanvas.controller.OnShowPlayerStatePrompt ();
			} else {
				UI_GameCanvas.controller.OnClosePlayerStatePrompt ();
			}
			checkDead ();
		}
	}

	/// <summary>
	/// The OverPanel check makes the death branch run once. With a resurrection item the player
	/// revives at 80% HP, 60% satiety and thirst, and 20% fatigue with flags cleared; otherwise
	/// every coroutine on this component stops, the backpack and equipment are emptied, and the
	/// save is written then deleted.
	/// </summary>
	void checkDead ()
	{
		if (HP <= 0 && !UI_GameCanvas.controller.OverPanel.gameObject.activeSelf) {
			Debug.Log ("People is dead!");   
			if (UI_GameCanvas.controller.BackpackPanel.IsHaveResurrectionObject ()) {
				if (exploreMap != null) {
					exploreMap.ExploreFail ();
				}
				HP = peopleData.HP * 0.8f;
				satiety = peopleData.Satiety * 0.6f;
				thirsty = peopleData.Thirsty * 0.6f;
				fatigue = peopleData.Fatigue * 0.2f;
				additionalStatus = 0;
				CalculatePeopleParameters ();
				UI_GameCanvas.controller.OnOpenUseResurrectionPrompt ();
				DataManager.Instance.SaveGameData ();
			} else {
				StopAllCoroutines ();
				if (exploreMap != null) {
					exploreMap.ExploreFail ();
				}
				UI_GameCanvas.controller.OverPanel.OnOpenOverPanel ();
				additionalStatus = 0; 
				UI_GameCanvas.controller.BackpackPanel.RemoveAllResources();
				UI_GameCanvas.controller.EquipmentPanel.RemoveAllResources();
				DataManager.Instance.SaveGameData ();
				DataManager.Instance.DeleteAllData ();
			}
		}
	}

	/// <summary>
	/// Ticks once per game second. Effects chain: Hemorrhage can lead to Inflammation, Inflammation
	/// to HighFever, HighFever to Weak and Dizzy, each at 0.1% per tick; Cold and Heatstroke can
	/// cause Dizzy at 0.1% and 0.2%.
	/// </summary>
	IEnumerator IE_checkAdditionalsResult ()
	{
		while (true) {
		if ((additionalStatus & AdditionalStatus.Cold) == AdditionalStatus.Cold && UnityEngine.Random.Range (0f, 1f) < 0.001f) {
			additionalStatus |= AdditionalStatus.Dizzy;
		}
		if ((additionalStatus & AdditionalStatus.Heatstroke) == AdditionalStatus.Heatstroke && UnityEngine.Random.Range (0f, 1f) < 0.002f) {
			additionalStatus |= AdditionalStatus.Dizzy;
		}
		if ((additionalStatus & AdditionalStatus.HighFever) == AdditionalStatus.HighFever && UnityEngine.Random.Range (0f, 1f) < 0.001f) {
			additionalStatus |= AdditionalStatus.Weak;
			additionalStatus |= AdditionalStatus.Dizzy;
		}
		if ((additionalStatus & AdditionalStatus.Inflammation) == AdditionalStatus.Inflammation && UnityEngine.Random.Range (0f, 1f) < 0.001f) {
			additionalStatus |= AdditionalStatus.HighFever;
		}
		
		// Poisoning costs 0.02 HP and bleeding 0.1 HP per tick, applied with no cap besides the
		// clamp in IE_updateByTime.
		if ((additionalStatus & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning) {
			HP -= 0.02f * 1;
		}
		if ((additionalStatus & AdditionalStatus.Hemorrhage) == AdditionalStatus.Hemorrhage) {
			HP -= 0.1f * 1;
			if (UnityEngine.Random.Range (0f, 1f) < 0.001f) {
				additionalStatus |= AdditionalStatus.Inflammation;
			}
		}
		
		// Reapplied every tick so penalties survive RecoveryPeople while the flag stays set; when
		// both flags are set the Weak block runs second, so its 70% values win.
		if ((additionalStatus & AdditionalStatus.Dizzy) == AdditionalStatus.Dizzy) {
			resetDefense (0.8f);
			resetAttack (0.8f);
			UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment (this);
		}
		if ((additionalStatus & AdditionalStatus.Weak) == AdditionalStatus.Weak) {
			resetDefense (0.7f);
			resetAttack (0.7f);
			resetMoveSpeed (0.7f);
			resetWeight (0.8f);
			UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment (this);
		}		
		yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// Resets the four percentage-based stats to 100% without touching the status flags.
	/// </summary>
	public void RecoveryPeople ()
	{
		resetDefense (1);
		resetAttack (1);
		resetMoveSpeed (1);
		resetWeight (1);
	}

	/// <summary>
	/// Full recompute from equipment and vehicle; Weak or Dizzy penalties are lifted until the
	/// status loop's next tick reapplies them.
	/// </summary>
	public void CalculatePeopleParameters ()
	{
		RecoveryPeople ();
		resetWarm ();
		resetBackpackGridCount ();
		resetAdditionalSightDistance ();
		resetWeapon ();
		UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment (this);
	}

	/// <summary>
	/// Bullet IDs come from each gun's Bullet object's BaseObject; the melee slot has none.
	/// </summary>
	void resetWeapon ()
	{
		if (UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon.resourceObj != null) {
			primaryWeapon = UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon.resourceObj.GetComponent<Weapon> ();
			primaryWeaponBulletID = primaryWeapon.weaponData.Bullet.GetComponent<BaseObject> ().ID;
		} else {
			primaryWeapon = null;
		}

		if (UI_GameCanvas.controller.EquipmentPanel.SecondWeapon.resourceObj != null) {
			secondWeapon = UI_GameCanvas.controller.EquipmentPanel.SecondWeapon.resourceObj.GetComponent<Weapon> ();
			secondWeaponBulletID = secondWeapon.weaponData.Bullet.GetComponent<BaseObject> ().ID;
		} else {
			secondWeapon = null;
		}
		
		if (UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj != null) {
			meleeWeapon = UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon.resourceObj.GetComponent<Weapon> ();
		} else {
			meleeWeapon = null;
		}		
	}
	

	/// <summary>
	/// Example: base 10, equipment 5, Dizzy at 0.8 gives 5 + 8 = 13.
	/// </summary>
	void resetDefense (float percentage)
	{
		defense = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsDefense () + peopleData.Defense * percentage;

	}

	/// <summary>
	/// bareHandsAttack leaves out equipment: it is the hand strike and is added to a melee weapon's
	/// attack. Example: base 20 while Weak gives 14.
	/// </summary>
	void resetAttack (float percentage)
	{
		attack = UI_GameCanvas.controller.EquipmentPanel.GetWeaponsAttack () + peopleData.Attack * percentage;	
		bareHandsAttack = peopleData.Attack * percentage;
	}

	/// <summary>
	/// warm comes only from equipment and is added to the air temperature in IE_checkWarmByTime.
	/// </summary>
	void resetWarm ()
	{
		warm = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsWarm ();
		Debug.Log ("Warm:" + warm);
	}

	/// <summary>
	/// A vehicle's speed ignores the percentage, so Weak does not slow vehicle travel.
	/// </summary>
	void resetMoveSpeed (float percentage)
	{
		if (currentVehicle != null) {
			moveSpeed = currentVehicle.vehicleData.MoveSpeed;
		} else {
			moveSpeed = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsMoveSpeed () + peopleData.MoveSpeed * percentage;
		}
		UI_GameCanvas.controller.EquipmentPanel.ResetPeopleDataInEquipment (this);
	}

	/// <summary>
	/// The final value is the vehicle's capacity or base times percentage; the backpack panel
	/// refreshes after each assignment.
	/// </summary>
	void resetWeight (float percentage)
	{
		weight = peopleData.Weight * percentage;
		UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData ();

		if (currentVehicle != null) {
			weight = currentVehicle.vehicleData.Weight;
		} else {
			weight = peopleData.Weight * percentage;
		}
		UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData ();
	}

	void resetBackpackGridCount ()
	{
		// Equipment slots add to the base count, and the backpack panel is rebuilt to match.
		backpackGridCount = UI_GameCanvas.controller.EquipmentPanel.GetEquipmentsBackpackGridCount () + peopleData.BackpackCount;
		UI_GameCanvas.controller.BackpackPanel.ResetNewBackpack (true);
	}

	void resetAdditionalSightDistance ()
	{
		additionalSightDistance = UI_GameCanvas.controller.EquipmentPanel.GetSightDistance ();
	}

	public string GetAdditionalStatus ()
	{
		return ToFormatAdditionalStatusName (additionalStatus, "\n");
	}

	/// <summary>
	/// Appends names in fixed flag order, each followed by division except Heatstroke; TrimEnd
	/// drops trailing commas and newlines. Example: Cold|Weak with "\n" gives "Cold\nWeak\n",
	/// trimmed to "Cold\nWeak".
	/// </summary>
	public static string ToFormatAdditionalStatusName (AdditionalStatus status, string division)
	{
		string strStatus = string.Empty;
		if (LocalizationManager.instance.IsChinese()) {
			if ((status & AdditionalStatus.Cold) == AdditionalStatus.Cold) {
				strStatus += "感冒" + division;		
			}
			if ((status & AdditionalStatus.HighFever) == AdditionalStatus.HighFever) {
				strStatus += "高烧" + division;
			}
			if ((status & AdditionalStatus.Hemorrhage) == AdditionalStatus.Hemorrhage) {
				strStatus += "流血" + division;
			}
			if ((status & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning) {
				strStatus += "中毒" + division;
			}
			if ((status & AdditionalStatus.Inflammation) == AdditionalStatus.Inflammation) {
				strStatus += "发炎" + division;
			}
			if ((status & AdditionalStatus.Weak) == AdditionalStatus.Weak) {
				strStatus += "虚弱" + division;
			}
			if ((status & AdditionalStatus.Dizzy) == AdditionalStatus.Dizzy) {
				strStatus += "晕眩" + division;
			}
			if ((status & AdditionalStatus.Heatstroke) == AdditionalStatus.Heatstroke) {
				strStatus += "中暑";
			}
		} else {
			if ((status & AdditionalStatus.Cold) == AdditionalStatus.Cold) {
				strStatus += "Cold" + division;		
			}
			if ((status & AdditionalStatus.HighFever) == AdditionalStatus.HighFever) {
				strStatus += "HighFever" + division;
			}
			if ((status & AdditionalStatus.Hemorrhage) == AdditionalStatus.Hemorrhage) {
				strStatus += "Hemorrhage" + division;
			}
			if ((status & AdditionalStatus.Poisoning) == AdditionalStatus.Poisoning) {
				strStatus += "Poisoning" + division;
			}
			if ((status & AdditionalStatus.Inflammation) == AdditionalStatus.Inflammation) {
				strStatus += "Inflammation" + division;
			}
			if ((status & AdditionalStatus.Weak) == AdditionalStatus.Weak) {
				strStatus += "Weak" + division;
			}
			if ((status & AdditionalStatus.Dizzy) == AdditionalStatus.Dizzy) {
				strStatus += "Dizzy" + division;
			}
			if ((status & AdditionalStatus.Heatstroke) == AdditionalStatus.Heatstroke) {
				strStatus += "Heatstroke";
			}
		}
		return strStatus.TrimEnd (',', '\n');
	}
	
	/// <summary>
	/// The attack loop started here ends when LeaveMap clears exploreMap or HP reaches zero.
	/// </summary>
	public void EnterMap (Map map)
	{
		exploreMap = map;
		CalculatePeopleParameters ();
		Debug.Log ("附加视线：" + additionalSightDistance);
		StartCoroutine (IE_toAttack ());
	}
	
	public void LeaveMap ()
	{
		exploreMap = null;
	}
		
	//被攻击
	public void BeAttacked (Enemy.Data enemyData)
	{
		float attack = enemyData.Attack;
		if (!TimeController.Instance.IsDaylight ()) {
			attack = enemyData.Attack * 1.4f ;
		}	
		if (attack > defense) {
			float reduceHP = attack - defense;
			if (reduceHP >= 50) {
				additionalStatus |= AdditionalStatus.Hemorrhage;
			}
			if (reduceHP >= 30) {
				additionalStatus |= AdditionalStatus.Inflammation;
			}
			HP -= reduceHP;

			string strExtra = string.Empty;
			if (UnityEngine.Random.Range (0f, 1f) < enemyData.PeopleAdditionalProbability) {
				additionalStatus |= AdditionalStatus.Poisoning;
				if (isChinese) {
					strExtra = "，并且中毒了";
				} else {
					strExtra = ",and poisoned";
				}
			}
			UI_GameCanvas.controller.ExporePanel.ShowReduceHP ();
			UI_GameCanvas.controller.ExporePanel.AddTiggerEvent (UI_ExplorePanel.LogType.BeAttack, "受到" + enemyData.NameCN + "攻击，血量减少" + reduceHP + strExtra, "Attack by "+ enemyData.Name +" reduced HP by " + reduceHP + strExtra);   
		} else {
			UI_GameCanvas.controller.ExporePanel.AddTiggerEvent (UI_ExplorePanel.LogType.BeAttack, "受到" + enemyData.NameCN + "攻击，没有造成伤害", "Attack by "+ enemyData.Name +"no reduced HP");  
		}		
		UI_GameCanvas.controller.EquipmentPanel.ResetEquipmentLoss(attack * 0.1f);
	}

	/// <summary>
	/// Every 0.02 s strikes the nearest enemy with at most one slot per tick, in priority primary,
	/// secondary, melee, then bare hands; a slot that is toggled off, out of range, cooling down or
	/// without one bullet falls through to the next.
	/// </summary>
	IEnumerator IE_toAttack ()
	{
		while (HP > 0 && exploreMap != null) {
			Enemy enemy = getNearestEnemy ();
			if (enemy != null) {
				if (UI_GameCanvas.controller.ExporePanel.isPrimaryWeaponToggle.isOn && primaryWeapon && enemy.distanceToPlayer <= primaryWeapon.weaponData.Distance && !isAttackProgress (lastPrimaryWeaponAttackTime, primaryWeapon.weaponData.Interval) && UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource (primaryWeaponBulletID, 1, true)) {
					lastPrimaryWeaponAttackTime = Time.time;
					// Guns tagged "Mult" hit every enemy within the weapon's distance through
					// DamageToRange. Gun damage is scaled by Firearms from the CareerController's
					// people: Firearms 5 gives times 1.5.
					if (primaryWeapon.tag == "Mult") {
						exploreMap.DamageToRange (primaryWeapon.weaponData.Distance, primaryWeapon.weaponData.Attack * (1f + CareerController.Instance.people.peopleData.Firearms / 10f), Weapon.Type.PrimaryWeapon);
					} else {
						enemy.BeAttacked (Weapon.Type.PrimaryWeapon, primaryWeapon.weaponData.Attack * (1f + CareerController.Instance.people.peopleData.Firearms / 10f));
					}
					float value = UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss (Weapon.Type.PrimaryWeapon);
					UI_GameCanvas.controller.ExporePanel.primaryWeapon.UseWeapon (value);
				} else if (UI_GameCanvas.controller.ExporePanel.isSecondWeaponToggle.isOn && secondWeapon && enemy.distanceToPlayer <= secondWeapon.weaponData.Distance && !isAttackProgress (lastSecondWeaponAttackTime, secondWeapon.weaponData.Interval) && UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource (secondWeaponBulletID, 1, true)) {
					lastSecondWeaponAttackTime = Time.time;
					enemy.BeAttacked (Weapon.Type.SecondWeapon, secondWeapon.weaponData.Attack * (1f + CareerController.Instance.people.peopleData.Firearms / 10f));
					float value = UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss (Weapon.Type.SecondWeapon);
					UI_GameCanvas.controller.ExporePanel.secondWeapon.UseWeapon (value);
				} else if (UI_GameCanvas.controller.ExporePanel.isMeleeWeaponToggle.isOn && meleeWeapon && enemy.distanceToPlayer <= meleeWeapon.weaponData.Distance && !isAttackProgress (lastMeleeWeaponAttackTime, meleeWeapon.weaponData.Interval)) {
					lastMeleeWeaponAttackTime = Time.time;
					enemy.BeAttacked (Weapon.Type.MeleeWeapon, bareHandsAttack + meleeWeapon.weaponData.Attack);
					float value = UI_GameCanvas.controller.EquipmentPanel.ResetWeaponLoss (Weapon.Type.MeleeWeapon);
					UI_GameCanvas.controller.ExporePanel.meleeWeapon.UseWeapon (value);
				} else if (enemy.distanceToPlayer <= peopleData.AttackDistance && !isAttackProgress (lastHandsAttackTime, peopleData.AttackInterval)) {
					lastHandsAttackTime = Time.time;
					enemy.BeAttacked (Weapon.Type.Hand, bareHandsAttack);
				}
			}
			yield return new WaitForSeconds (0.02f);
		}
	}
	
	/// <summary>
	/// True while less than intervalTime has passed since lastTime.
	/// </summary>
	bool isAttackProgress (float lastTime, float intervalTime)
	{
		if (lastTime + intervalTime > Time.time) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Linear scan over triggerEnemys; on equal distances the earlier index wins, and an empty list
	/// yields null.
	/// </summary>
	Enemy getNearestEnemy ()
	{
		var enemys = exploreMap.triggerEnemys;
		if (enemys.Count <= 0) {		
			return null;
		} else {
			float distance = Mathf.Infinity;
			int nearestIndex = 0;
			for (int i = 0; i < enemys.Count; i++) {
				if (enemys [i].distanceToPlayer < distance) {
					distance = enemys [i].distanceToPlayer;
					nearestIndex = i;
				}
			}
			return enemys [nearestIndex];
		}				
	}
	
	/// <summary>
	/// Shows the no-control prompt itself when refusing. The fatigue limit 95 is absolute, not a
	/// ratio of the maximum.
	/// </summary>
	public bool IsCanOperation ()
	{
		bool isCan = (exploreMap == null && !isMoveProgress && fatigue < 95);
		if (!isCan) {
			Debug.Log ("不可以进行复杂操作");
			UI_GameCanvas.controller.OnOpenNoCtrlPrompt ();
		}
		return isCan;
	}

	/// <summary>
	/// Only positive amounts also use up needs, 5% to satiety and 3% to thirst: a 0.02 travel step
	/// costs 0.001 satiety. Negative amounts lower fatigue alone.
	/// </summary>
	public void ResetFatigue (float addFatigue)
	{
		fatigue += addFatigue;
		fatigue = Mathf.Clamp (fatigue, 0, peopleData.Fatigue);
		if (addFatigue > 0) {
			satiety -= addFatigue * 0.05f;
			thirsty -= addFatigue * 0.03f;
			satiety = Mathf.Clamp (satiety, 0, peopleData.Satiety);
			thirsty = Mathf.Clamp (thirsty, 0, peopleData.Thirsty);
		}
	}

	public void MoveToMap (Vector3 target)
	{
		if (IsCanOperation ()) {
			if (currentVehicle != null) {
				moveCoroutine = StartCoroutine (IE_moveVehicle (target));
			} else {
				moveCoroutine = StartCoroutine (IE_move (target));
			}
			UI_GameCanvas.controller.ShowStopMoveBtn ();
		}
	}

	/// <summary>
	/// Undoes what the movement coroutines do on arrival, including timeScale back to 1, so
	/// stopping partway leaves the same state as arriving.
	/// </summary>
	public void StopMoveToMap ()
	{
		if (moveCoroutine != null) {
			StopCoroutine(moveCoroutine);
		}
		UI_GameCanvas.controller.HideStopMoveBtn ();
		Time.timeScale = 1;
		soundAudio.Stop ();
		UI_GameCanvas.controller.MapExplainPanel.HideTargetFlag ();
		UI_GameCanvas.controller.HideNoCtrlPrompt ();
		isMoveProgress = false;
		if (currentVehicle != null) {
			UI_GameCanvas.controller.ResetVehivleState (true);
		}
	}

	/// <summary>
	/// Each 0.5 s step moves the smaller of 0.5 × moveSpeed × 0.1 / OverweightPercentage and the
	/// remaining distance, so the last step lands on target. Example: speed 5, not overweight,
	/// gives 0.25 units per step.
	/// </summary>
	IEnumerator IE_move (Vector3 target)
	{
		isMoveProgress = true;
		Time.timeScale = 15.0f;
		soundAudio.clip = UI_GameCanvas.controller.runSound;
		soundAudio.Play ();
		Vector3 direction = (target - transform.position).normalized;
		float willMoveDistance = Vector3.Distance (transform.position, target); 
		float moveDistance = 0;
		while (willMoveDistance > 0) {
			ResetFatigue (0.02f);
			UI_GameCanvas.controller.EquipmentPanel.ResetShoesLoss (0.008f);
			moveDistance = Mathf.Min (0.5f * moveSpeed * 0.1f / OverweightPercentage (), willMoveDistance);
			transform.position += direction * moveDistance;
			willMoveDistance -= moveDistance;
			yield return new WaitForSeconds (0.5f);
		}
		Time.timeScale = 1;
		soundAudio.Stop ();
		UI_GameCanvas.controller.MapExplainPanel.HideTargetFlag ();
		UI_GameCanvas.controller.HideNoCtrlPrompt ();
		isMoveProgress = false;
		UI_GameCanvas.controller.HideStopMoveBtn ();
	}

	/// <summary>
	/// Each step needs FuelConsumption units of fuel when the vehicle uses any; without it,
	/// remaining distance is set to zero, the loop exits where the player stands and a no-gas
	/// prompt shows.
	/// </summary>
	IEnumerator IE_moveVehicle (Vector3 target)
	{
		isMoveProgress = true;
		Time.timeScale = 15f;	//Move Very Fast
		UI_GameCanvas.controller.ResetVehivleState (false);
		soundAudio.clip = UI_GameCanvas.controller.vechileSound;
		soundAudio.Play ();
		Vector3 direction = (target - transform.position).normalized;
		float willMoveDistance = Vector3.Distance (transform.position, target); 
		float moveDistance = 0;
		while (willMoveDistance > 0) {
			if (useVehicleGas == null || (useVehicleGas != null && UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource (useVehicleGas.ID, currentVehicle.vehicleData.FuelConsumption, true))) {
				ResetFatigue (0.003f);
				moveDistance = Mathf.Min (0.5f * moveSpeed * 0.1f / OverweightPercentage (), willMoveDistance);
				transform.position += direction * moveDistance;
				willMoveDistance -= moveDistance;
				yield return new WaitForSeconds (0.5f);
			} else {
				Debug.Log ("No Gas Stop Move");
				willMoveDistance = 0f;
				UI_GameCanvas.controller.OnOpenNoGasPrompt ();
			}
		}
		Time.timeScale = 1;
		soundAudio.Stop ();
		UI_GameCanvas.controller.MapExplainPanel.HideTargetFlag ();
		UI_GameCanvas.controller.HideNoCtrlPrompt ();
		UI_GameCanvas.controller.ResetVehivleState (true);
		isMoveProgress = false;	
		UI_GameCanvas.controller.HideStopMoveBtn ();
		Debug.Log ("Vehicle Move Finish");
	}

	/// <summary>
	/// Game-time seconds matching the movement steps, 0.1 × moveSpeed units per second. Example:
	/// distance 10 at speed 5 gives 20 s, about 1.3 real seconds at timeScale 15.
	/// </summary>
	public float MoveArrivalUseTime (Vector3 target)
	{
		float distance = Vector3.Distance (transform.position, target); 
		return distance / (moveSpeed * 0.1f / OverweightPercentage ());
		
	}

	public bool IsOverweight ()
	{
		return UI_GameCanvas.controller.BackpackPanel.allWeight > weight;
	}

	/// <summary>
	/// Divisor for travel speed: 1 up to capacity, then three times the load ratio. Example: 60
	/// carried against 50 gives 3.6, so speed falls below a third.
	/// </summary>
	public float OverweightPercentage ()
	{
		if (!IsOverweight ()) {
			return 1;
		}
		return UI_GameCanvas.controller.BackpackPanel.allWeight * 3 / weight;
	}

	/// <summary>
	/// Without a vehicle, map must be given; the key is the BaseObject ID of the map's
	/// EspecialObject special object, and for a vehicle, of the vehicle's own Map.
	/// </summary>
	public bool IsHaveKey4Vehicle (Map map = null)
	{
		if (currentVehicle == null) {
			return UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource (map.mapData.EspecialObject.specialObj.GetComponent<BaseObject> ().ID, 1, false);
		}
		return UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource (currentVehicle.GetComponent<Map> ().mapData.EspecialObject.specialObj.GetComponent<BaseObject> ().ID, 1, false);
	}

	/// <summary>
	/// Refused under the IsCanOperation rules; the vehicle's MapID is saved so InitPeople can
	/// restore it.
	/// </summary>
	public bool EnterVehicle (Vehicle vehicle)
	{
		if (IsCanOperation ()) {
			currentVehicle = vehicle;
			if (vehicle.vehicleData.GasObj != null) {
				useVehicleGas = vehicle.vehicleData.GasObj.GetComponent<BaseObject> ();
				Debug.Log ("Use Gas:" + useVehicleGas.NameCN);  
			}else {
				useVehicleGas = null;
			}
			resetMoveSpeed (1);
			resetWeight (1);
			DataManager.Instance.SaveUseVehicle (vehicle.GetComponent<Map> ().mapData.MapID);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Does nothing outside a vehicle; otherwise recomputes speed and capacity from the body and
	/// saves an empty vehicle ID.
	/// </summary>
	public void ExitVehicle ()
	{
		if (currentVehicle == null) {
			return;
		}
		if (IsCanOperation ()) {
			currentVehicle.OutFromVehicl();
			currentVehicle = null;
			useVehicleGas = null;
			resetMoveSpeed (1);
			resetWeight (1);
			DataManager.Instance.SaveUseVehicle (string.Empty);
		}
	}

	public Map GetPeopleVehicleMap ()
	{
		if (currentVehicle == null) {
			return null;
		}
		return currentVehicle.GetComponent<Map> ();
	}

	/// <summary>
	/// Reads the weight from ToBeFoundPanel, falling back to the vehicle's saved weight when the
	/// panel reports zero.
	/// </summary>
	public float GetVehicleWeight ()
	{
		if (currentVehicle == null) {
			return 0;
		}
		float weight = UI_GameCanvas.controller.ToBeFoundPanel.GetAllItemsUseWeight ();
		if (weight == 0) {//If it's 0, restore from data
			weight = currentVehicle.GetSaveAllItemsWeight ();
		}
		return weight;
	}

	public void ResetGoodEvil (int value)
	{
		goodEvilVaule += value;
	}

	/// <summary>
	/// Per-character tuning edited in the Inspector; attributes range 0 to 10, and Firearms scales
	/// gun damage in IE_toAttack.
	/// </summary>
	[Serializable]
	public class Data
	{
		[Header ("Attribute")]
		[Range (0, 10)]
		[Tooltip ("幸运值")]
		public int Lucky; 	//幸运值
		[Range (0, 10)]
		[Tooltip ("口才")]
		public int Eloquence;	//口才
		[Range (0, 10)]
		[Tooltip ("枪械")]
		public int Firearms;	//枪械
		[Range (0, 10)]
		[Tooltip ("制作")]
		public int Make;//制作
		[Range (0, 10)]
		[Tooltip ("烹饪")]
		public int Cooking;	//烹饪
		[Range (0, 10)]
		[Tooltip ("医疗")]
		public int Treatment;	//医疗
		[Range (0, 10)]
		[Tooltip ("拆卸")]
		public int Break; 	//拆卸
	

		[Header ("Parameter")]
		[Tooltip ("健康值")]
		public float HP = 100; 			//健康值
		[Tooltip ("饱食度")]
		public float Satiety = 100;	//饱食度
		[Tooltip ("口渴值")]
		public float Thirsty = 100;	//口渴值
		[Tooltip ("疲劳值")]
		public float Fatigue = 100;	//疲劳值
		[Tooltip ("负重")]
		public float Weight = 50;	//携带重量
		[Tooltip ("防御")]
		public float Defense = 10;	//防御
		[Tooltip ("攻击力")]
		public float Attack = 20;	//攻击
		[Tooltip ("徒手攻击间隔")]
		public float AttackInterval = 2;	//攻击频率
		[Tooltip ("徒手攻击距离")]
		public float AttackDistance = 0.6f;	//攻击距离
		[Tooltip ("移动速度")]
		public float MoveSpeed = 5;	//移动速度
		[Tooltip ("初始背包容量")]
		public int BackpackCount = 2;	//携带数量
		[Range (0, 10)]
		[Tooltip ("逃跑带走物资")]
		public int Escape = 3; //逃跑带走物资
	}

	/// <summary>
	/// Powers of two so values combine as flags in one int; zero is the no-effect state.
	/// </summary>
	public enum AdditionalStatus : int
	{
		Cold = 1,	//感冒
		HighFever = 2,	//高烧
		Hemorrhage = 4,	//流血
		Poisoning = 8,	//中毒
		Inflammation = 16, //发炎
		Weak = 32,	//虚弱
		Dizzy = 64,	//晕眩
		Heatstroke = 128, //中暑
	}
}
