/*
 * Opens a fragment-purchase dialog for a weapon, hero or mech, and fills it from game data. Each
 * entry method first prices the item and shows the dialog. It then walks the children of Root,
 * showing and stacking one row for each place where the fragment can be found (slot, level map,
 * end slot, TJL), and wires each row's button to jump there. A second pass over the dialog's own
 * children sets the title, icon, texts, price and the Build and Close buttons. The Build handler
 * spends gold and gems from GameRunningData, grants the item and tells the matching panel
 * controller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using P31RestKit;

/// <summary>
/// One reusable dialog instance serves all three item kinds. Each entry method rewrites every label
/// and button handler it touches, so calls can come in any order.
/// </summary>
public class DNADialog : MonoBehaviour
{

	/// <summary>
	/// Parent of the source rows. Children are matched by exact name ("Slot", "Map", "EndSlot",
	/// "TJL"), and a child with any other name is left untouched.
	/// </summary>
	public Transform Root;

	/// <summary>
	/// which is the fragment's position within the weapon, counted from 1, since it indexes
	/// weaponFragmentList as which - 1. An out-of-range value throws before the dialog is shown.
	/// </summary>
	public void DNABuildWeapon(int which, WeaponData _weaponData)
	{
		// Counts the rows made visible so far, so each visible row is stacked below the previous
		// one without gaps left by hidden rows.
		int offsetPos = 0;
		PriceItem _price = Util.GetWeaponPrice(_weaponData);
		// fragment is 1/4
		_price.GoldSize /= 4;
		// Integer division truncates: a gold price of 1000 becomes 250, and a gem price of 3
		// becomes 0.
		_price.GemSize /= 4;
		// Packs weapon id and fragment position into one id, for example weapon 12 fragment 3
		// gives 1203. The slot, end-slot and level-reward tables below are matched against this
		// exact value.
		int FragmentID = _weaponData.Id * 100 + which;
		int[] weaponFragmentList = FragmentUtils.GetWeaponFragment(_weaponData.Id);
		// A value of 1 means this fragment is already owned, so the dialog is not opened.
		if (weaponFragmentList[which - 1] == 1)
		{
			return;
		}
		// Shown before the rows are filled, so the setup below runs on an active object.
		gameObject.SetActive(true);
		// to have
		for (int j = 0; j < Root.childCount; ++j)
		{
			Transform item = Root.GetChild(j);
			if (item.name.Equals("Slot"))
			{
				// have a slot?
				List<SlotData> slotList = new List<SlotData>();
				foreach (var slotData in DataManager.SlotDatas.Objects)
				{
					// Only slot entries of the weapon-fragment type whose ExtraData equals this
					// exact fragment id count.
					if (slotData.Type == (int)Fragment_Type.WeaponFramgent && slotData.ExtraData == FragmentID)
					{
						slotList.Add(slotData);
					}
				}
				// The row needs both the SlotDeclaration flag set to 1 and at least one matching
				// slot entry. Otherwise it is hidden and takes no place in the stack.
				if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && slotList != null && slotList.Count > 0)
				{
					item.gameObject.SetActive(true);
					// Row y is 45 - 70 * offsetPos, so the first visible row sits at 45, the
					// second at -25 and the third at -95.
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					item.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
					var onClick = item.GetComponentInChildren<UIButton>().onClick;
					// Clearing first keeps a handler registered by an earlier opening of this
					// reused dialog, bound to other data, from also firing.
					onClick.Clear();
					// Closes this dialog and the shop window's current view, then shows its main
					// view and presses its slot button, sending the player to the slot screen.
					Util.AddEventDelegate(onClick, () =>
					                      {
						gameObject.SetActive(false);
						ShopUIControler.m_pIns.gameObject.SetActive(false);
						ShopUIControler.m_pIns.m_Main.SetActive(true);
						ShopUIControler.m_pIns.slotButton.OnClick();
					});
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("Map"))
			{
				List<LevelRewardData> list = new List<LevelRewardData>();
				foreach (var rewardData in DataManager.LevelRewads.Objects)
				{
					// Levels below 51 belong to this Map row and levels above 50 to the TJL row,
					// so any matching reward lands in exactly one of the two.
					if (rewardData.LevelId < 51 && rewardData.LootWeaponFragment == FragmentID)
					{
						list.Add(rewardData);
					}
				}
				if (list != null && list.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					// Only the first matching reward in table order decides the level shown and
					// the button target.
					LevelData level = DataManager.Levels.GetObject(list[0].LevelId);
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, level.ZoneId, level.StreetName);
					// A level is reachable up to one past the current level. With CurrLevel 7,
					// level 8 shows "To" and level 9 shows NOTOPEN with no handler attached.
					if (list[0].LevelId > GameRunningData.Instance.CurrLevel + 1)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						// level is declared inside this branch, so the handler keeps the level
						// found for this row.
						GameUIControler.m_pIns.m_QuestUIControler.InitData(level);
					});
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("EndSlot"))
			{
				EndSlotData rewardData = null;
				foreach (var card in DataManager.EndSlotDatas.Objects)
				{
					// Takes the first end-slot entry for this fragment and ignores any later ones.
					if (card.Type == (int)Fragment_Type.WeaponFramgent && card.ExtraData == FragmentID)
					{
						rewardData = card;
						break;
					}
				}
				if (rewardData != null)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;

					// The end-slot entry's own Id is used as the level id for the lookup and for
					// the lock check below.
					LevelData level = DataManager.Levels.GetObject(rewardData.Id);
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, level.ZoneId, level.StreetName);
					if (level.Id > GameRunningData.Instance.CurrLevel + 1)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestUIControler.InitData(level);
					});
					}


				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("TJL"))
			{
				List<LevelRewardData> list = new List<LevelRewardData>();
				foreach (var rewardData in DataManager.LevelRewads.Objects)
				{
					if (rewardData.LevelId > 50 && rewardData.LootWeaponFragment == FragmentID)
					{
						list.Add(rewardData);
					}
				}
				if (list != null && list.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					bool tjlOpen = true;
					LevelData level = DataManager.Levels.GetObject(list[0].LevelId);
					// Unlike Map rows, a TJL row is open only when the level's id appears in
					// TJLScore, regardless of CurrLevel.
					if (GameRunningData.Instance.TJLScore.Contains(level.Id))
					{
						tjlOpen = true;
					}
					else
					{
						tjlOpen = false;
					}
					// Passes the zone, the street name and the degree from Util.GetTJLDegree as
					// the format arguments of DNABuildTJLText.
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, level.ZoneId, level.StreetName, Util.GetTJLDegree(level.Id));
					if (!tjlOpen)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(level);
					});
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}
		// Second pass: fills the dialog's own direct children by name. These are separate from the
		// source rows under Root.
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform item = transform.GetChild(i);
			if (item.name.Equals("Title"))
			{
				item.GetComponent<UILabel>().text = _weaponData.Name;
			}
			else if (item.name.Equals("HeadRoot"))
			{
				// The icon prefab is instantiated afresh on every call.
				GameObject go = Instantiate(_weaponData.IconPrefab) as GameObject;
				// Removes the icon left by a previous opening before the new one is attached, so
				// icons do not pile up.
				item.DestroyAllChild();
				item.AttachChild(go.transform, true);
				// Shrinks the instantiated icon to 30% of its prefab scale.
				go.transform.localScale *= .3f;
				foreach (var child in go.GetComponentsInChildren<UI2DSprite>())
				{
					// Each sprite in the icon is raised by 3 depth levels so it draws over the
					// dialog's own widgets.
					child.depth = child.depth + 3;
				}
			}
			else if (item.name.Equals("Text2"))
			{
				item.GetComponent<UILabel>().text = GlobalText.WeaponBuildText;
			}
			else if (item.name.Equals("Text1"))
			{
				// The fragment number is appended to the name text, for example "…3" for which =
				// 3.
				item.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + which;
			}
			else if (item.name.Equals("Build"))
			{
				item.GetComponentInChildren<UILabel>().text = GlobalText.LijiHuode;
				var onClick = item.GetComponentInChildren<UIButton>().onClick;
				onClick.Clear();
				// The handler captures _price as computed when the dialog opened, so a price
				// change made while the dialog is open is not seen.
				Util.AddEventDelegate(onClick, () =>
				{
					// Both currencies are deducted together, so a zero component costs nothing. If
					// CanBuy fails, the buy-gems dialog is shown and nothing is granted.
					if (Util.CanBuy(_price.GoldSize, _price.GemSize))
					{
						GameRunningData.Instance.GemSize -= _price.GemSize;
						GameRunningData.Instance.GoldSize -= _price.GoldSize;
					}
					else
					{
						DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize, null);
						return;
					}
					// Grants one fragment with the packed id from above, then records the purchase
					// and notifies the weapon panel only after payment.
					Util.GetItem(Item_Type.WeaponFragment, FragmentID, 1, true);
					CollectInfoManager.BuyWeaponPart(new string[]{_weaponData.Name, FragmentID.ToString()});
					gameObject.SetActive(false);
					PanelWeaponControler.m_pIns.DNABuildSuccess();
				});
			}
			else if (item.name.Equals("Price"))
			{
				// Only one currency is shown. When gold is 0, the gem amount is shown even if it
				// is also 0.
				if (_price.GoldSize > 0)
				{
					item.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
				}
				else
				{
					item.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
				}
			}
			else if (item.name.Equals("CloseButton"))
			{
				var onClick = item.GetComponentInChildren<UIButton>().onClick;
				onClick.Clear();
				Util.AddEventDelegate(onClick, () =>
				                      {
					gameObject.SetActive(false);
				});
			}
		}
	}

	/// <summary>
	/// Same layout as the weapon variant, but it sells the remaining fragments of a hero at once
	/// and prices them by how many are still missing.
	/// </summary>
	public void DNABuildHero(HeroData _heroData)
	{
		int offsetPos = 0;
		// Number of fragments already held, used for both the price and the Text2 message.
		int dna = FragmentUtils.GetHeroFragment(_heroData.Id);
		PriceItem _price = Util.GetHeroPrice(_heroData);
		// The price scales with the missing share, multiplied before the integer division. With a
		// price of 900, FragmentTotal 30 and 10 held, this gives 900 * 20 / 30 = 600.
		// FragmentTotal must be nonzero or the division throws.
		_price.GoldSize = _price.GoldSize * (_heroData.FragmentTotal - dna) / _heroData.FragmentTotal;
		_price.GemSize = _price.GemSize * (_heroData.FragmentTotal - dna) / _heroData.FragmentTotal;
		// With fragments at or above the total, the scaled price would be zero or negative, so
		// both prices are forced to 0.
		if (dna >= _heroData.FragmentTotal)
		{
			_price.GoldSize = 0;
			_price.GemSize = 0;
		}
		gameObject.SetActive(true);

		// to have

		for (int j = 0; j < Root.childCount; ++j)
		{
			Transform item = Root.GetChild(j);
			if (item.name.Equals("Slot"))
			{
				// have a slot?
				List<SlotData> slotList = new List<SlotData>();
				foreach (var slotData in DataManager.SlotDatas.Objects)
				{
					// Matches by base fragment id against the hero's original id, so every
					// fragment variant sharing that base counts, not one exact id.
					if (slotData.Type == (int)Fragment_Type.HeroFramgent && FragmentUtils.GetFragmentBaseID(slotData.ExtraData) == Util.GetOriginalID(_heroData.Id))
					{
						slotList.Add(slotData);
					}
				}
				// Same gating as the weapon slot row: the SlotDeclaration flag must be 1 and at
				// least one entry must match.
				if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && slotList != null && slotList.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					item.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
					var onClick = item.GetComponentInChildren<UIButton>().onClick;
					onClick.Clear();
					Util.AddEventDelegate(onClick, () =>
					                      {
						ShopUIControler.m_pIns.gameObject.SetActive(false);
						ShopUIControler.m_pIns.m_Main.SetActive(true);
						ShopUIControler.m_pIns.slotButton.OnClick();
						gameObject.SetActive(false);
					});
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("EndSlot"))
			{
				EndSlotData rewardData = null;
				foreach (var card in DataManager.EndSlotDatas.Objects)
				{
					if (card.Type == (int)Fragment_Type.HeroFramgent && FragmentUtils.GetFragmentBaseID(card.ExtraData) == Util.GetOriginalID(_heroData.Id))
					{
						rewardData = card;
						break;
					}
				}
				if (rewardData != null)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;

					// As in the weapon variant, the end-slot entry's Id serves as the level id.
					LevelData level = DataManager.Levels.GetObject(rewardData.Id);
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, level.ZoneId, level.StreetName);
					if (level.Id > GameRunningData.Instance.CurrLevel + 1)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestUIControler.InitData(level);
					});
					}


				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("Map"))
			{
				List<LevelRewardData> list = new List<LevelRewardData>();
				foreach (var rewardData in DataManager.LevelRewads.Objects)
				{
					// Same 50/51 level split between the Map and TJL rows as for weapons, applied
					// to LootHeroFragment by base id.
					if (rewardData.LevelId < 51 && FragmentUtils.GetFragmentBaseID(rewardData.LootHeroFragment) == Util.GetOriginalID(_heroData.Id))
					{
						list.Add(rewardData);
					}
				}
				if (list != null && list.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					LevelData level = DataManager.Levels.GetObject(list[0].LevelId);
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, level.ZoneId, level.StreetName);
					if (list[0].LevelId > GameRunningData.Instance.CurrLevel + 1)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestUIControler.InitData(level);
					});
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("TJL"))
			{
				List<LevelRewardData> list = new List<LevelRewardData>();
				foreach (var rewardData in DataManager.LevelRewads.Objects)
				{
					if (rewardData.LevelId > 50 && FragmentUtils.GetFragmentBaseID(rewardData.LootHeroFragment) == Util.GetOriginalID(_heroData.Id))
					{
						list.Add(rewardData);
					}
				}
				if (list != null && list.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					bool tjlOpen = true;
					LevelData level = DataManager.Levels.GetObject(list[0].LevelId);
					if (GameRunningData.Instance.TJLScore.Contains(level.Id))
					{

						tjlOpen = true;
					}
					else
					{
						tjlOpen = false;
					}
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, level.ZoneId, level.StreetName, Util.GetTJLDegree(level.Id));
					if (!tjlOpen)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(level);
					});
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}

		// buy things


		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform item = transform.GetChild(i);
			if (item.name.Equals("Title"))
			{
				// The name goes in Title; HeadPrefab below supplies the icon rather than an icon
				// prefab.
				item.GetComponent<UILabel>().text = _heroData.Name;
			}
			else if (item.name.Equals("HeadRoot"))
			{
				GameObject go = Instantiate(_heroData.HeadPrefab) as GameObject;
				item.DestroyAllChild();
				item.AttachChild(go.transform, true);
				go.transform.localScale *= .3f;
				foreach (var child in go.GetComponentsInChildren<UI2DSprite>())
				{
					child.depth = child.depth + 3;
				}
			}
			else if (item.name.Equals("Text1"))
			{
				item.GetComponent<UILabel>().text = GlobalText.HeroFragmentName;
			}
			else if (item.name.Equals("Text2"))
			{
				// Shows how many fragments are still missing, or the full text once none are
				// missing.
				if (_heroData.FragmentTotal - dna > 0)
				{
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildText, _heroData.FragmentTotal - dna);
				}
				else
				{
					item.GetComponent<UILabel>().text = GlobalText.DNABuildFullText;
				}
			}
			else if (item.name.Equals("Build"))
			{
				item.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouJian;
				// GetComponent, not GetComponentInChildren: here the UIButton must sit on the
				// Build object itself.
				var onClick = item.GetComponent<UIButton>().onClick;
				onClick.Clear();
				Util.AddEventDelegate(onClick, () =>
				{
					// When BuildByFragment returns true, payment and grants are skipped, and the
					// dialog closes and the panel is notified all the same.
					if (!FragmentUtils.BuildByFragment(Fragment_Type.Hero, _heroData.Id))
					{
						// With a zero price, as when the fragments are complete, both deductions
						// subtract 0.
						if (Util.CanBuy(_price.GoldSize, _price.GemSize))
						{
							GameRunningData.Instance.GemSize -= _price.GemSize;
							GameRunningData.Instance.GoldSize -= _price.GoldSize;
						}
						else
						{
							DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize, null);
							return;
						}
						// Uses dna as captured when the dialog opened, not a fresh count.
						int remainDNA = _heroData.FragmentTotal - dna;
						// Passes the negative of the held count to take away the fragments the
						// build consumes, then grants the hero itself.
						Util.GetItem(Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID(_heroData.Id), -dna, false);
						Util.GetItem(Item_Type.Character, _heroData.Id, 1, false);
						CollectInfoManager.CollectUnlockRole(new string[]{_heroData.Id.ToString()});
						// Logs the hero name, its fragment id and how many fragments were bought.
						CollectInfoManager.BuyRoleDNA(new string[]{_heroData.Name,FragmentUtils.GetFragmentIDByHeroMechID(_heroData.Id).ToString(),remainDNA.ToString()});

					}
					gameObject.SetActive(false);
					PanelHeroControler.m_pIns.DNABuildSuccess();
				});
			}
			else if (item.name.Equals("Price"))
			{
				// With both prices 0, the last branch runs and no currency label is selected.
				if (_price.GoldSize > 0)
				{
					item.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
				}
				else if (_price.GemSize > 0)
				{
					item.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
				}
				else
				{
					item.SetChildActive(string.Empty);
				}
			}
			else if (item.name.Equals("CloseButton"))
			{
				var onClick = item.GetComponentInChildren<UIButton>().onClick;
				onClick.Clear();
				Util.AddEventDelegate(onClick, () =>
				                      {
					gameObject.SetActive(false);
				});
			}
		}
	}

	/// <summary>
	/// Mirrors the hero variant for mechs: the price scales with missing fragments, rows are
	/// matched by base id against the mech's original id, and the panel notified is
	/// PanelMechControler.
	/// </summary>
	public void DNABuildMech(MechData _mechData)
	{
		int offsetPos = 0;
		// Fragments held for this mech. FragmentTotal must be nonzero for the price scaling below.
		int dna = FragmentUtils.GetMechFragment(_mechData.Id);
		PriceItem _price = Util.GetMechPrice(_mechData);
		// Example: price 600, FragmentTotal 20, 5 held gives 600 * 15 / 20 = 450.
		_price.GoldSize = _price.GoldSize * (_mechData.FragmentTotal - dna) / _mechData.FragmentTotal;
		_price.GemSize = _price.GemSize * (_mechData.FragmentTotal - dna) / _mechData.FragmentTotal;
		// Clamps to 0 once enough fragments are held, so the price never goes negative.
		if (dna >= _mechData.FragmentTotal)
		{
			_price.GoldSize = 0;
			_price.GemSize = 0;
		}
		gameObject.SetActive(true);

		// to have

		for (int j = 0; j < Root.childCount; ++j)
		{
			Transform item = Root.GetChild(j);
			if (item.name.Equals("Slot"))
			{
				// have a slot?
				List<SlotData> slotList = new List<SlotData>();
				foreach (var slotData in DataManager.SlotDatas.Objects)
				{
					// The entry type compared here is HeroFramgent, the same value the hero
					// variant uses, so mech and hero fragments share this table filter.
					if (slotData.Type == (int)Fragment_Type.HeroFramgent && FragmentUtils.GetFragmentBaseID(slotData.ExtraData) == Util.GetOriginalID(_mechData.Id))
					{
						slotList.Add(slotData);
					}
				}
				if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && slotList != null && slotList.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					item.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
					var onClick = item.GetComponentInChildren<UIButton>().onClick;
					onClick.Clear();
					Util.AddEventDelegate(onClick, () =>
					                      {
						ShopUIControler.m_pIns.gameObject.SetActive(false);
						ShopUIControler.m_pIns.m_Main.SetActive(true);
						ShopUIControler.m_pIns.slotButton.OnClick();
						gameObject.SetActive(false);
					});
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("EndSlot"))
			{
				EndSlotData rewardData = null;
				foreach (var card in DataManager.EndSlotDatas.Objects)
				{
					if (card.Type == (int)Fragment_Type.HeroFramgent && FragmentUtils.GetFragmentBaseID(card.ExtraData) == Util.GetOriginalID(_mechData.Id))
					{
						rewardData = card;
						break;
					}
				}
				if (rewardData != null)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;

					// The end-slot entry's Id doubles as the level id, as in the other two
					// variants.
					LevelData level = DataManager.Levels.GetObject(rewardData.Id);
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, level.ZoneId, level.StreetName);
					if (level.Id > GameRunningData.Instance.CurrLevel + 1)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestUIControler.InitData(level);
					});
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}

			}
			else if (item.name.Equals("Map"))
			{
				List<LevelRewardData> list = new List<LevelRewardData>();
				foreach (var rewardData in DataManager.LevelRewads.Objects)
				{
					// Levels below 51 feed the Map row and levels above 50 feed the TJL row below.
					if (rewardData.LevelId < 51 && FragmentUtils.GetFragmentBaseID(rewardData.LootHeroFragment) == Util.GetOriginalID(_mechData.Id))
					{
						list.Add(rewardData);
					}
				}
				if (list != null && list.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					LevelData level = DataManager.Levels.GetObject(list[0].LevelId);
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, level.ZoneId, level.StreetName);
					if (list[0].LevelId > GameRunningData.Instance.CurrLevel + 1)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestUIControler.InitData(level);
					});
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (item.name.Equals("TJL"))
			{
				List<LevelRewardData> list = new List<LevelRewardData>();
				foreach (var rewardData in DataManager.LevelRewads.Objects)
				{
					if (rewardData.LevelId > 50 && FragmentUtils.GetFragmentBaseID(rewardData.LootHeroFragment) == Util.GetOriginalID(_mechData.Id))
					{
						list.Add(rewardData);
					}
				}
				if (list != null && list.Count > 0)
				{
					item.gameObject.SetActive(true);
					item.localPosition = new Vector3(-78, 45 - offsetPos * 70, 0);
					offsetPos++;
					bool tjlOpen = true;
					LevelData level = DataManager.Levels.GetObject(list[0].LevelId);
					// The TJL row opens only when TJLScore contains the level id.
					if (GameRunningData.Instance.TJLScore.Contains(level.Id))
					{
						tjlOpen = true;
					}
					else
					{
						tjlOpen = false;
					}
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, level.ZoneId, level.StreetName, Util.GetTJLDegree(level.Id));
					if (!tjlOpen)
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(true);
						item.FindChild("To").gameObject.SetActive(false);
					}
					else
					{
						item.FindChild("NOTOPEN").gameObject.SetActive(false);
						item.FindChild("To").gameObject.SetActive(true);
						var onClick = item.GetComponentInChildren<UIButton>().onClick;
						onClick.Clear();
						Util.AddEventDelegate(onClick, () =>
						                      {
						gameObject.SetActive(false);
						GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(level);
					});
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform item = transform.GetChild(i);
			if (item.name.Equals("Title"))
			{
				item.GetComponent<UILabel>().text = _mechData.Name;
			}
			else if (item.name.Equals("HeadRoot"))
			{
				GameObject go = Instantiate(_mechData.HeadPrefab) as GameObject;
				item.DestroyAllChild();
				item.AttachChild(go.transform, true);
				go.transform.localScale *= .3f;
				foreach (var child in go.GetComponentsInChildren<UI2DSprite>())
				{
					child.depth = child.depth + 3;
				}
			}
			else if (item.name.Equals("Text1"))
			{
				item.GetComponent<UILabel>().text = GlobalText.HeroFragmentName;
			}
			else if (item.name.Equals("Text2"))
			{
				// Missing count is FragmentTotal - dna. For example, 20 - 5 shows 15, and 0 or
				// less switches to the full text.
				if (_mechData.FragmentTotal - dna > 0)
				{
					item.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildText, _mechData.FragmentTotal - dna);
				}
				else
				{
					item.GetComponent<UILabel>().text = GlobalText.DNABuildFullText;
				}
			}
			else if (item.name.Equals("Build"))
			{
				item.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouJian;
				// The UIButton is read from the Build object itself, as in the hero variant.
				var onClick = item.GetComponent<UIButton>().onClick;
				onClick.Clear();
				Util.AddEventDelegate(onClick, () =>
				                      {
					// Payment and granting happen only when BuildByFragment returns false. Both
					// paths close the dialog and notify the mech panel.
					if (!FragmentUtils.BuildByFragment(Fragment_Type.Mech, _mechData.Id))
					{
						if (Util.CanBuy(_price.GoldSize, _price.GemSize))
						{
							GameRunningData.Instance.GemSize -= _price.GemSize;
							GameRunningData.Instance.GoldSize -= _price.GoldSize;
						}
						else
						{
							DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize, null);
							return;
						}
						// Computed from the dna captured at open time, and used only for the
						// purchase log.
						int remainDNA = _mechData.FragmentTotal - dna;
						Util.GetItem(Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID(_mechData.Id), -dna, false);
						Util.GetItem(Item_Type.Character, _mechData.Id, 1, false);
						CollectInfoManager.CollectUnlockRole(new string[]{_mechData.Id.ToString()});
						CollectInfoManager.BuyRoleDNA(new string[]{_mechData.Name,FragmentUtils.GetFragmentIDByHeroMechID(_mechData.Id).ToString(),remainDNA.ToString()});
					}
					gameObject.SetActive(false);
					PanelMechControler.m_pIns.DNABuildSuccess();
				});
			}
			else if (item.name.Equals("Price"))
			{
				// Gold is preferred, then gems. With neither above 0, no currency label is named.
				if (_price.GoldSize > 0)
				{
					item.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
				}
				else if (_price.GemSize > 0)
				{
					item.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
				}
				else
				{
					item.SetChildActive(string.Empty);
				}
			}
			else if (item.name.Equals("CloseButton"))
			{
				var onClick = item.GetComponentInChildren<UIButton>().onClick;
				onClick.Clear();
				Util.AddEventDelegate(onClick, () =>
				                      {
					gameObject.SetActive(false);
				});
			}
		}
	}
}
