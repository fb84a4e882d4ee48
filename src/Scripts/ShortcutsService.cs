/*
 * Keeps keyboard bindings for game actions in PlayerModel.Instance.settings.shortcutList and
 * answers whether a bound action is being pressed. Get looks up an action and, when it is missing,
 * merges the defaults from initShortcuts into the saved list so custom keys survive. Editing and
 * the press checks build on that lookup. Each binding is key1 alone or key1 plus key2, and every
 * change is saved through settings.Save.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShortcutsService {
	public ShortcutsService() {}

	/// <summary>
	/// Returns the live settings list, so changes made through it alter the saved settings
	/// directly.
	/// </summary>
	public static List<PlayerShortcut> GetShortcutList() {
		return PlayerModel.Instance.settings.shortcutList;
	}

	public static PlayerShortcut Get(ShortcutAction action) {

		foreach(PlayerShortcut shortcut in GetShortcutList()) {
			if(shortcut.action == action) {
				return shortcut;
			}
		}
		// Keeps the current list, lets initShortcuts replace it with the defaults, then adds each
		// default whose action is missing and puts the merged list back, so existing bindings are
		// kept. Null comes back only for an action with no default.
		List<PlayerShortcut> savedShortcuts = GetShortcutList();
		initShortcuts();
		foreach(PlayerShortcut defaultShortcut in GetShortcutList()) {
			if(!savedShortcuts.Any(s => s.action == defaultShortcut.action)) {
				savedShortcuts.Add(defaultShortcut);
			}
		}
		PlayerModel.Instance.settings.shortcutList = savedShortcuts;
		PlayerModel.Instance.settings.Save();
		foreach(PlayerShortcut shortcut in GetShortcutList()) {
			if(shortcut.action == action) {
				return shortcut;
			}
		}

		return null;
	}

	/// <summary>
	/// An existing binding has its keys updated in place and the same instance stored back at its
	/// index; a new entry is added only when Get finds none.
	/// </summary>
	public static void SaveOrEditShortcut(PlayerShortcut shortcut) {
		PlayerShortcut shortcutInSharedPref = Get(shortcut.action);
		if(shortcutInSharedPref != null) {
			int index = PlayerModel.Instance.settings.shortcutList.IndexOf(shortcutInSharedPref);
			shortcutInSharedPref.key1 = shortcut.key1;
			shortcutInSharedPref.key2 = shortcut.key2;

			if(index != -1) {
				PlayerModel.Instance.settings.shortcutList[index] = shortcutInSharedPref;
			}

		}
		else {
			PlayerModel.Instance.settings.shortcutList.Add(shortcut);
		}
		PlayerModel.Instance.settings.Save();
	}


	/// <summary>
	/// For a key1 outside Shortcut.CTRL_KEYS, any stored binding with the same key1 clashes. For a
	/// key1 inside it, a stored binding clashes when its key2 matches, whatever its own key1; for
	/// example, modifier plus Z clashes with any stored binding ending in Z. The stored entry for
	/// the same action is compared too.
	/// </summary>
	public static bool Exist(PlayerShortcut shortcut) {
		foreach(PlayerShortcut shortcutInSharedPref in GetShortcutList()) {
			if(shortcut.key1 == shortcutInSharedPref.key1) {
				if(Shortcut.CTRL_KEYS.Contains(shortcut.key1)) {
					if(shortcut.key2 == shortcutInSharedPref.key2) {
						return true;
					}
				}
				else {
					return true;
				}
			}
			else if(Shortcut.CTRL_KEYS.Contains(shortcut.key1)) {
				if(shortcut.key2 == shortcutInSharedPref.key2) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Fires on release. A single key is reported on the frame it is let go. A pair needs key2
	/// released while key1 is held or released the same frame; for example, LeftShift held while A
	/// is let go triggers SPELL_1.
	/// </summary>
	public static bool doesShortcutPressedByPlayer(ShortcutAction shortcutAction) {
		PlayerShortcut playerShortcut = Get(shortcutAction);
		if(Input.GetKeyUp(playerShortcut.key1) || (playerShortcut.key2 != KeyCode.None && Input.GetKey(playerShortcut.key1))) {
			if(playerShortcut.key2 != KeyCode.None) {
				if(Input.GetKeyUp(playerShortcut.key2)) {
					return true;
				}
			}
			else {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// True on every frame the binding is held; for a pair, both keys must be down.
	/// </summary>
	public static bool doesShortcutPressedInContinueByPlayer(ShortcutAction shortcutAction) {
		PlayerShortcut playerShortcut = Get(shortcutAction);
		if(Input.GetKey(playerShortcut.key1)) {
			if(playerShortcut.key2 != KeyCode.None) {
				if(Input.GetKey(playerShortcut.key2)) {
					return true;
				}
			}
			else {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Replaces the whole list with seventeen defaults and saves it, dropping custom bindings; Get
	/// uses it only as a source of defaults to merge.
	/// </summary>
	public static void initShortcuts() {
		List<PlayerShortcut> shortcuts = new List<PlayerShortcut>();

		PlayerShortcut shortcutMoveDown = new PlayerShortcut();
		shortcutMoveDown.action = ShortcutAction.MOVE_DOWN;
		shortcutMoveDown.key1 = KeyCode.DownArrow;
		shortcuts.Add(shortcutMoveDown);

		PlayerShortcut shortcutMoveTop = new PlayerShortcut();
		shortcutMoveTop.action = ShortcutAction.MOVE_TOP;
		shortcutMoveTop.key1 = KeyCode.UpArrow;
		shortcuts.Add(shortcutMoveTop);

		PlayerShortcut shortcutMoveLeft = new PlayerShortcut();
		shortcutMoveLeft.action = ShortcutAction.MOVE_LEFT;
		shortcutMoveLeft.key1 = KeyCode.LeftArrow;
		shortcuts.Add(shortcutMoveLeft);

		PlayerShortcut shortcutMoveRight = new PlayerShortcut();
		shortcutMoveRight.action = ShortcutAction.MOVE_RIGHT;
		shortcutMoveRight.key1 = KeyCode.RightArrow;
		shortcuts.Add(shortcutMoveRight);

		PlayerShortcut shortcutSpell1 = new PlayerShortcut();
		shortcutSpell1.action = ShortcutAction.SPELL_1;
		// Spell defaults pair LeftShift as key1 with a letter as key2; the movement, skill and
		// camera defaults set only key1.
		shortcutSpell1.key1 = KeyCode.LeftShift;
		shortcutSpell1.key2 = KeyCode.A;
		shortcuts.Add(shortcutSpell1);

		PlayerShortcut shortcutSpell2 = new PlayerShortcut();
		shortcutSpell2.action = ShortcutAction.SPELL_2;
		shortcutSpell2.key1 = KeyCode.LeftShift;
		shortcutSpell2.key2 = KeyCode.Z;
		shortcuts.Add(shortcutSpell2);

		PlayerShortcut shortcutSpell3 = new PlayerShortcut();
		shortcutSpell3.action = ShortcutAction.SPELL_3;
		shortcutSpell3.key1 = KeyCode.LeftShift;
		shortcutSpell3.key2 = KeyCode.E;
		shortcuts.Add(shortcutSpell3);

		PlayerShortcut shortcutSkill1 = new PlayerShortcut();
		shortcutSkill1.action = ShortcutAction.SKILL_1;
		shortcutSkill1.key1 = KeyCode.Keypad1;
		shortcuts.Add(shortcutSkill1);

		PlayerShortcut shortcutSkill2 = new PlayerShortcut();
		shortcutSkill2.action = ShortcutAction.SKILL_2;
		shortcutSkill2.key1 = KeyCode.Keypad2;
		shortcuts.Add(shortcutSkill2);

		PlayerShortcut shortcutSkill3 = new PlayerShortcut();
		shortcutSkill3.action = ShortcutAction.SKILL_3;
		shortcutSkill3.key1 = KeyCode.Keypad3;
		shortcuts.Add(shortcutSkill3);

		PlayerShortcut shortcutSkill4 = new PlayerShortcut();
		shortcutSkill4.action = ShortcutAction.SKILL_4;
		shortcutSkill4.key1 = KeyCode.Keypad4;
		shortcuts.Add(shortcutSkill4);

		PlayerShortcut shortcutSkill5 = new PlayerShortcut();
		shortcutSkill5.action = ShortcutAction.SKILL_5;
		shortcutSkill5.key1 = KeyCode.Keypad5;
		shortcuts.Add(shortcutSkill5);

		PlayerShortcut shortcutSkill6 = new PlayerShortcut();
		shortcutSkill6.action = ShortcutAction.SKILL_6;
		shortcutSkill6.key1 = KeyCode.Keypad6;
		shortcuts.Add(shortcutSkill6);


		PlayerShortcut shortcutCameraTop = new PlayerShortcut();
		shortcutCameraTop.action = ShortcutAction.CAMERA_TOP;
		// Provisoire
		if(Application.systemLanguage.Equals(SystemLanguage.French)) {
			shortcutCameraTop.key1 = KeyCode.Z;
		}
		else {
			shortcutCameraTop.key1 = KeyCode.W;
		}
		shortcuts.Add(shortcutCameraTop);

		PlayerShortcut shortcutCameraLeft = new PlayerShortcut();
		shortcutCameraLeft.action = ShortcutAction.CAMERA_LEFT;
		// Provisoire
		if(Application.systemLanguage.Equals(SystemLanguage.French)) {
			shortcutCameraLeft.key1 = KeyCode.Q;
		}
		else {
			shortcutCameraLeft.key1 = KeyCode.A;
		}
		shortcuts.Add(shortcutCameraLeft);

		PlayerShortcut shortcutCameraDown = new PlayerShortcut();
		shortcutCameraDown.action = ShortcutAction.CAMERA_DOWN;
		shortcutCameraDown.key1 = KeyCode.S;
		shortcuts.Add(shortcutCameraDown);

		PlayerShortcut shortcutCameraRight = new PlayerShortcut();
		shortcutCameraRight.action = ShortcutAction.CAMERA_RIGHT;
		shortcutCameraRight.key1 = KeyCode.D;
		shortcuts.Add(shortcutCameraRight);

		PlayerModel.Instance.settings.shortcutList = shortcuts;
		PlayerModel.Instance.settings.Save();
	}
}
